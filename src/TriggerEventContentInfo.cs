/*
 * One row of trigger-event text from JSON. Clone copies each field into a new instance.
 */
using System;
using UnityEngine;
[Serializable]
public class TriggerEventContentInfo
{
	public int ID;

	public string Title;

	public string Content;

	public string ButtonString;

	public int TriggerEventID;

	public TriggerEventContentInfo Clone()
	{
		return new TriggerEventContentInfo
		{
			ID = ID,
			Title = Title,
			Content = Content,
			ButtonString = ButtonString,
			TriggerEventID = TriggerEventID
		};
	}
}
