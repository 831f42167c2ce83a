/// <summary>
/// EventContent ids of the two interview chats.
/// </summary>
public enum EventContent
{
    firstInterview = 1,
    secondInterview = 2,
}
