/// <summary>
/// A paged list panel using its base's paging unchanged.
/// </summary>
public class OnePicPanel : ListDataBasePanel {
}
