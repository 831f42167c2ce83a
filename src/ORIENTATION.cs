/// <summary>
/// Layout direction, vertical as 1 and horizontal as 2; zero is undefined.
/// </summary>
public enum ORIENTATION
{
    VERTICAL=1,
    HORIZONTAL=2
}
