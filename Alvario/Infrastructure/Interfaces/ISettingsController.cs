namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// A settings object that loads and saves itself. No caller goes through this contract, so it
    /// names no members.
    /// </summary>
    public interface ISettingsController
    {
    }
}
