/// <summary>
/// Plain serializable data record of integer and string fields, with no logic of its own.
/// </summary>
[System.Serializable]
public class ContentInfo
{
    /// <summary>
    /// Leaves every field at its default: ints at zero, strings null.
    /// </summary>
    public ContentInfo()
    {
    }

    public int ID;
    public int SpeakerID;
    public string Content;
    public int HasOption;
    public int NextContentID;
    public int IsOver;
    public string Option1;
    public string Option2;
    public int Option1NextContentID;
    public int Option2NextContentID;
    public int PropertyType;
    public int PropertyValue;
}
