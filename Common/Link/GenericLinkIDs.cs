namespace Common.Link
{
    /// <summary>
    /// Actions of the tracked links (TdsLinks.GetLink) the help screen opens.
    /// </summary>
    public static class GenericLinkIDs
    {
        public const string PageHelp = "help";

        public const string EULAWeb = "eula";
    }
}
