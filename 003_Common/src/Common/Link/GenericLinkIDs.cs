namespace Common.Link
{
    /// <summary>
    /// The actions of the tracked links (TdsLinks.GetLink) the screens open.
    /// </summary>
    public static class GenericLinkIDs
    {
        public const string PageHelp = "help";

        public const string EULAWeb = "eula";
    }
}
