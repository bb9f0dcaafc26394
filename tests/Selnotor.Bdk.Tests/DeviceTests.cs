/*
 * Tests that run against the single attached test device. They check that only one of its two HID
 * interfaces yields a device, and that the version, capabilities, serial number and hardware
 * revision read as expected. They also check that each query counts as a handled command and that
 * a refused command surfaces the device's status code in the exception. Device() is the shared
 * accessor that the other test classes also use.
 */
using System;

using Brabevia.SharpHid;

using Selnotor.Bdk.VendorInterface;

using Xunit;

// The stand-in device keeps its state for the whole test process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Selnotor.Bdk.Tests
{
    public class DeviceTests
    {
        /// <summary>
        /// The one attached device, opened on its vendor interface.
        /// </summary>
        internal static BuddyDevice Device()
        {
            // Assert.Single fails the test unless exactly one device is found, and it returns that
            // device.
            return Assert.Single(BuddyDevice.GetBuddyDevices());
        }

        [Fact]
        public void OnlyTheVendorInterfaceYieldsABuddyDevice()
        {
            IHidDevice hid = Assert.Single(HidFactory.getHid().listDevices(0, 0x1773));
            // The HID device exposes two interfaces, yet GetBuddyDevices yields a single device,
            // and that device is on the vendor interface.
            Assert.Equal(2, hid.Interfaces.Length);
            Assert.True(Device().IHidInterface.isVendorInterface());
        }

        [Fact]
        public void ReadsVersionAndCapabilities()
        {
            BuddyDevice device = Device();
            FirmwareVersion v = device.GetDeviceVersion();
            // The expected version comes from HIDAPI_STUB_VERSION when it is set, and is otherwise
            // 1.2.300, which means Major 1, Minor 2 and Build 300.
            Assert.Equal(Environment.GetEnvironmentVariable("HIDAPI_STUB_VERSION") ?? "1.2.300",
                v.Major + "." + v.Minor + "." + v.Build);
            Assert.Equal(Peripheral.Joystick | Peripheral.Speaker | Peripheral.Microphone | Peripheral.Dsp,
                device.GetDeviceCapabilities().Peripherals);
        }

        [Fact]
        public unsafe void DecodesTheSerialNumberFromTheDeviceDetails()
        {
            BuddyDevice device = Device();
            BootloaderDeviceDetails details = device.GetBootloaderDeviceDetails();
            // The serial decoded from the 32-byte details buffer must equal the serial reported by
            // the HID layer.
            Assert.Equal(((LinHidDevice)device.IHidDevice).getSerial(),
                new string((sbyte*)details.SerialNumber, 0, 32).TrimEnd('\0'));
            Assert.Equal(3, details.HardwareRevision);
        }

        [Fact]
        public void DiagnosticsCountTheCommandsHandled()
        {
            BuddyDevice device = Device();
            uint handled = device.GetDeviceDiagnosticsReport().CommandsHandled;
            // The first report is itself a handled command, so the second read is exactly one
            // higher than the first.
            Assert.Equal(handled + 1, device.GetDeviceDiagnosticsReport().CommandsHandled);
        }

        [Fact]
        public void ARefusedCommandThrowsWithTheDeviceStatus()
        {
            BuddyDevice device = Device();
            // A bootloader command in normal mode, and an aux write past the 4096-byte storage.
            Assert.Equal(VendorCommandStatus.VENDOR_STATUS_NOT_PROCESSED, Assert.Throws<BuddyDeviceException>(
                () => device.PrepareForFirmwareUpdate()).VendorCommandStatus);
            // 2 × 4096 bytes is twice the storage size, so the device answers with a parameter
            // error instead of writing.
            Assert.Equal(VendorCommandStatus.VENDOR_STATUS_PARAM_ERROR, Assert.Throws<BuddyDeviceException>(
                () => device.WriteAuxStorage(new byte[2 * 4096])).VendorCommandStatus);
        }
    }
}
