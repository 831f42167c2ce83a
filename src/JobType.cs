/// <summary>
/// Job kinds numbered 1 to 10, with member names used as written.
/// </summary>
public enum JobType
{
    游戏设计师 = 1,
    开发工程师 = 2,
    行政文员 = 3,
    销售经理 = 4,
    建筑工程师 = 5,
    服务员 = 6,
    理发师 = 7,
    AI工程师 = 8,
    机械设计工程师 = 9,
    美术设计师 = 10,
}
