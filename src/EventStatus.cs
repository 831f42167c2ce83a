/// <summary>
/// Event states starting at 1, so a default zero matches neither member.
/// </summary>
public enum EventStatus
{
    New=1,
    Done=2,
}
