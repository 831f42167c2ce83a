/// <summary>
/// Page layers ordered by value, from front at 0 to under at 2.
/// </summary>
public enum EPageLayer
{
	front = 0,
	middle = 1,
	under = 2,
}
