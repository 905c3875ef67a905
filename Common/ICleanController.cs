namespace Common
{
    /// <summary>
    /// Follows a clean run: ResultInfo.Clean tells it which kind of item it deletes.
    /// </summary>
    public interface ICleanController
    {
        string CurrentCleanType { get; set; }
    }
}
