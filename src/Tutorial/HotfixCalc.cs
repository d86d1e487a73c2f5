// Stand-in for xLua's hotfix sample class, which TestOutDelegate takes as its first argument.
public class HotfixCalc
{
}
