namespace Alvario.Infrastructure.Interfaces.Extension
{
    /// <summary>
    /// A browser extension a result item stands for (ResultInfo.ExtensionItem).
    /// </summary>
    public interface IExtension
    {
    }
}
