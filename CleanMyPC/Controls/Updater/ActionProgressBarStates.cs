namespace CleanMyPC.Controls.Updater
{
    /// <summary>
    /// The steps of an update the progress bar shows.
    /// </summary>
    public enum ActionProgressBarStates
    {
        Download,
        Verifying,
        Install
    }
}
