/// <summary>
/// Red-dot kinds numbered 0 to 8 in declaration order, nine in all.
/// </summary>
public enum ERedDotType
{
    sign_red=0,
    task_red,
    keji_red,
    tisheng_red,
    kongtou_red,
    smallTarget_red,
    ex_red,
    guyuan_red,
    more_red,
}
