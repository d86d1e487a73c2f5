/// <summary>
/// Kind of a danmaku comment; the number is the server's "type".
/// </summary>
public enum BarrageType
{
    Normal = 0,
    Admin = 1,
    AdminSticky = 2,
    Robot = 3,
}
