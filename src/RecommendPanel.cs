/// <summary>
/// ListData类模板类的继承方式，继承ListDataBasePanel，格式大同小异
/// </summary>
public class RecommendPanel : ListDataBasePanel {
}
