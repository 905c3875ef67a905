namespace CleanMyPC.Updates
{
    /// <summary>
    /// The older preferences window's update run; the window stops it on closing.
    /// </summary>
    public class Updater
    {
        public bool Cancel { get; set; }
    }
}
