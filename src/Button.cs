/// <summary>
/// Button kinds and hiring steps; steps reuse values 2 to 4 of matching buttons.
/// </summary>
public enum ButtonType
{
    PopupHireInfoPanel=1,
    InteractiveFirstReview=2,
    InteractiveLastReview=3,
    PopupOfferInfoPanel=4
    
}

public enum CompanyOperationType
{
    FirstInterview = 2,
    SecondInterview = 3,
    SendOffer = 4
}
