/// <summary>
/// Kind of a shop-window item or of the container it was opened from.
/// </summary>
public enum ShopWindowType
{
    Film,
    Teleplay,
    LiveRadio,
    Arrange,
    Recommendpage,
    ShowList,
    ShowPlace,
    ContentPackage,
    SingleBuyContentPackage,
    ContentPageMovie,
    ContentPageNonMovie,
    BrandZone,
    DynamicProgram,
    FootBall,
    Activity,
    LocalMedia,
    CacheMedia,
    Media,
}
