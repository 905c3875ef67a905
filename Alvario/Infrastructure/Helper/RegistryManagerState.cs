/*
 * Lists the dashboard run states and a cleaner state that a registry manager can be in.
 */
namespace Alvario.Infrastructure.Helper
{
    public enum RegistryManagerState
    {
        DashboardFirstRun,

        DashboardNormalRun,

        DashboardCleanComplete,

        DashboardCleanStopComplete,

        DashboardRegistryClean,

        Cleaner
    }
}
