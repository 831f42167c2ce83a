/// <summary>
/// What the player did with a company this week. FirstInterview and SecondInterview carry the
/// numbers of CompanyOperationType, so the tables' PlayerOperationType column means the same in both.
/// </summary>
public enum PlayerOperationType
{
    none = 0,
    SendResume = 1,
    FirstInterview = 2,
    SecondInterview = 3,
    AcceptOffer = 4,
    StartCareer = 5,
}
