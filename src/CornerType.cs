/// <summary>
/// Corner badge of a shop-window item (VideoPayTag).
/// </summary>
public enum CornerType
{
    None,
    AlreadyBuy,
    CompilationPay,
    ProgramPackagePay,
    ProgramPay,
    DynamicProgram,
}
