/// <summary>
/// tv视图所需要的结构
/// </summary>
public class TVListPanel : ListDataBasePanel {
}
