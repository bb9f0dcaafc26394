using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

using Xunit;

namespace Selnotor.Bdk.Tests
{
    /// <summary>
    /// Trips to the bootloader and back; each ends with the device in normal mode.
    /// </summary>
    public class BootloaderTests : IDisposable
    {
        /// <summary>
        /// Runs after each test: a test that failed half way leaves no bootloader for the others.
        /// </summary>
        public void Dispose()
        {
            BuddyDevice device = DeviceTests.Device();
            if (device.IsBootloader)
                device.StartNewFirmware();
        }

        [Fact]
        public void FirmwareIsWrittenInTheBootloader()
        {
            BuddyDevice device = DeviceTests.Device();
            uint pages = device.GetDeviceDiagnosticsReport().FirmwarePagesWritten;
            device.RequestBootloader();
            BuddyDevice bootloader = DeviceTests.Device();
            Assert.True(bootloader.IsBootloader);

            // Pages 0 and 2 and the partial page 3 hold data; page 1 is all 0xFF and is not sent.
            // The stand-in reports the image's first 4 bytes as its version.
            byte[] image = new byte[3 * 256 + 10];
            image[0] = 9;
            image[1] = 8;
            image[3] = 7;
            for (int i = 256; i < 512; i++)
                image[i] = 0xFF;
            bootloader.PrepareForFirmwareUpdate();
            bootloader.WriteFirmwareImage(image);
            bootloader.StartNewFirmware();

            device = DeviceTests.Device();
            Assert.False(device.IsBootloader);
            Assert.Equal(pages + 3, device.GetDeviceDiagnosticsReport().FirmwarePagesWritten);
            Assert.Equal(7, device.GetDeviceVersion().Build);

            // An update with no pages brings back the stand-in's own version for the other tests.
            device.RequestBootloader();
            DeviceTests.Device().PrepareForFirmwareUpdate();
            DeviceTests.Device().StartNewFirmware();
        }

        [Fact]
        public void PollingReportsTheDeviceLeavingForTheBootloaderAndComingBack()
        {
            BlockingCollection<string> events = new BlockingCollection<string>();
            BuddyDevicePluggedInHandler pluggedIn = d => events.Add("in " + d.GetProductId().ToString("X"));
            BuddyDevicePluggedOutHandler pluggedOut = d => events.Add("out " + d.GetProductId().ToString("X"));
            BuddyDevice.BuddyDevicePluggedIn += pluggedIn;
            BuddyDevice.BuddyDevicePluggedOut += pluggedOut;
            BuddyDevice.StartDevicePolling();
            try
            {
                Assert.Equal("in 7001", Next(events));
                DeviceTests.Device().RequestBootloader();
                Assert.Equal("out 7001", Next(events));
                Assert.Equal("in 7002", Next(events));
                DeviceTests.Device().StartNewFirmware();
                Assert.Equal("out 7002", Next(events));
                Assert.Equal("in 7001", Next(events));

                // The polls at 2 s and 4 s find the tracked device again and close what they open.
                BuddyDevice.StartDevicePolling();
                int handles = OpenHandles();
                Thread.Sleep(5000);
                Assert.Equal(handles, OpenHandles());
            }
            finally
            {
                BuddyDevice.StopDevicePolling();
                BuddyDevice.BuddyDevicePluggedIn -= pluggedIn;
                BuddyDevice.BuddyDevicePluggedOut -= pluggedOut;
            }
        }

        [DllImport("libc")]
        static extern int readlink(string path, byte[] buffer, int size);

        /// <summary>
        /// The stand-in device holds /dev/null open for each open handle.
        /// </summary>
        static int OpenHandles()
        {
            byte[] target = new byte[256];
            return Directory.GetFiles("/proc/self/fd").Count(fd =>
                Encoding.ASCII.GetString(target, 0, Math.Max(0, readlink(fd, target, target.Length))) == "/dev/null");
        }

        /// <summary>
        /// The next event, waiting up to five polls of 2 s.
        /// </summary>
        static string Next(BlockingCollection<string> events)
        {
            string e;
            return events.TryTake(out e, 10000) ? e : "no event within 10 s";
        }
    }
}
