/// <summary>
/// Property ids of the PropertyType table; the names are the table's Name column.
/// 1 to 5 are the five stats in PlayerLevelInfo's order.
/// </summary>
public enum PropertyType
{
    学力 = 1,
    事务力 = 2,
    会话力 = 3,
    影响力 = 4,
    魅力 = 5,
    学校 = 8,
    公司 = 9,
    人气 = 10,
    金钱 = 13,
}
