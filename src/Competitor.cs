/// <summary>
/// Serializable competitor record holding avatar id, name and points.
/// </summary>
[System.Serializable]
public class Competitor
{
    public int AvatarId;
    public string Name;
    public int Point;

    /// <summary>
    /// Returns a new instance carrying all three field values.
    /// </summary>
    public Competitor Clone()
    {
        return new Competitor()
        {
            AvatarId = AvatarId,
            Name = Name,
            Point = Point
        };
    }
}
