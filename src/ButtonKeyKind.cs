namespace RallaLia.MySearchPage
{
    /// <summary>
    /// These are the key kinds the search page keyboard tells apart.
    /// </summary>
    public enum ButtonKeyKind
    {
        number,
        letter,
        punctuationLock,
        capsLock,
        space
    }
}
