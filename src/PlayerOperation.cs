/*
 * Holds one list of ints, ListSendResume, and has no behaviour.
 */
using System.Collections.Generic;

public class PlayerOperation
{
	public List<int> ListSendResume = new List<int>();
}
