using Alvario.Infrastructure.Interfaces;
using CleanMyPC.Common;

namespace CleanMyPC.Service
{
    /// <summary>
    /// Hands the modules the program's settings.
    /// </summary>
    public class SettingsService : ISettingsService
    {
        public IUserSettings GetUserSettings()
        {
            return UserSettings.Current;
        }
    }
}
