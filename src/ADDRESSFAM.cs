/// <summary>
/// Address family asked of GameGlobal.GetIPAddress.
/// </summary>
public enum ADDRESSFAM
{
    IPv4,
    IPv6,
}
