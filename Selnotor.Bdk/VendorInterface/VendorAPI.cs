using System;

using Brabevia.SharpHid;

using Selnotor.Bdk.Utils;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// Sends a command as a feature report to the vendor interface and reads the device's answer,
    /// which has the same layout as the command.
    /// </summary>
    public static class VendorAPI
    {
        public static VendorCommand ExecuteCommand(IHidInterface iface, VendorCommand command)
        {
            return BinarySerializer.FromByteArray<VendorCommand>(
                Execute(iface, command.Command, command));
        }

        public static VendorBootloaderCommand ExecuteBootloaderCommand(IHidInterface iface,
            VendorBootloaderCommand command)
        {
            return BinarySerializer.FromByteArray<VendorBootloaderCommand>(
                Execute(iface, command.Command, command));
        }

        /// <summary>
        /// Returns the answer's ReportBuffer read as T.
        /// </summary>
        public static unsafe T ExecuteCommandAndCastReportBuffer<T>(IHidInterface iface,
            VendorCommand command)
        {
            VendorCommand answer = ExecuteCommand(iface, command);
            return BinarySerializer.FromBytePointer<T>(answer.ReportBuffer);
        }

        /// <summary>
        /// Throws a BuddyDeviceException unless the answer's status is VENDOR_STATUS_PASS. The
        /// status is byte 1 in both command layouts; an answer too short to hold one counts as
        /// not processed.
        /// </summary>
        private static byte[] Execute(IHidInterface iface, VendorCommandType commandType,
            object command)
        {
            iface.setFeatureReport(BinarySerializer.ToByteArray(command));
            byte[] answer = iface.getFeatureReport();
            VendorCommandStatus status = answer.Length > 1 ? (VendorCommandStatus)answer[1]
                : VendorCommandStatus.VENDOR_STATUS_NOT_PROCESSED;
            if (status != VendorCommandStatus.VENDOR_STATUS_PASS)
                throw new BuddyDeviceException(String.Format("Vendor command {0} failed with status {1}",
                    commandType, status), status);
            return answer;
        }
    }
}
