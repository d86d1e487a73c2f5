/// <summary>
/// 电影列表，使用完全的双缓冲队列滚动方法。
/// </summary>
public class MovieListPanel : ListDataDoubleRollPanel {
}
