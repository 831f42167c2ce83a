/// <summary>
/// Follow-up option kinds numbered 1 to 3; zero matches no member.
/// </summary>
public enum NextOptionType
{
    PureOption=1,
    EventOption=2,
    EventContent=3,
}
