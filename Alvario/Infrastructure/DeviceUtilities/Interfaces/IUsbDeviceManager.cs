/*
 * Declares a USB device contract whose scan and clean operations each pair a start call with a
 * cancel call.
 */
namespace Alvario.Infrastructure.DeviceUtilities.Interfaces
{
    public interface IUsbDeviceManager
    {
        string[] GetRemovedDriverLoaded(string driverLoad);

        #region Usb Actions
        void StartScan(string pnpId, string driveName);
        void CancelScan();

        void StartClean();
        void CancelClean();
        #endregion
    }
}
