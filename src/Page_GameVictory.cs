/// <summary>
/// Victory page whose Open passes its arguments straight to BasePage.Open.
/// </summary>
public class Page_GameVictory : BasePage
{
    public override void Open(params object[] args)
    {
        base.Open(args);
    }

    public void Jump()
    {

    }

}
