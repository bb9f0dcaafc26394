/*
 * One interface of a HID device, opened and closed around reading and writing feature reports.
 */
using Selnotor.Log;

namespace Brabevia.SharpHid
{
    public interface IHidInterface
    {
        int getID();

        IHidDevice getDevice();

        byte[] getFeatureReport();
        void setFeatureReport(byte[] report);
        int getFeatureReportSize();
        void open();
        void close();
        bool isVendorInterface();
    }
}
