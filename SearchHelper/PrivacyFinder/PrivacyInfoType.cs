namespace SearchHelper.PrivacyFinder
{
    /// <summary>
    /// The kinds of usage traces the privacy guard finds.
    /// </summary>
    public enum PrivacyInfoType
    {
        /// <summary>Recent-documents shortcuts, or a browser's history files.</summary>
        Files,
        /// <summary>Jump lists Windows keeps for each program (AutomaticDestinations).</summary>
        AutomaticDestinations,
        /// <summary>Jump lists the programs write themselves (CustomDestinations).</summary>
        JumpListsApplication,
        /// <summary>Explorer's thumbnail caches.</summary>
        ThumbCache,
        /// <summary>The Run dialog's command list (RunMRU).</summary>
        RunComand,
        /// <summary>The paths typed into Explorer's address bar (TypedPaths).</summary>
        TypedPath,
        /// <summary>Explorer's search history (WordWheelQuery).</summary>
        RecordSearch
    }
}
