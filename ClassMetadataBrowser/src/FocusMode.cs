namespace ClassMetadataBrowser
{
    /// <summary>
    /// Which list the browser shows and focuses: the active document's members or the solution's files.
    /// </summary>
    public enum FocusMode
    {
        MembersSearch,
        SolutionFileSearch
    }
}
