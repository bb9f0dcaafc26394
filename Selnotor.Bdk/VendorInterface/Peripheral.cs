using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// Defines a list of vendor only peripherals that can be queried
    /// for suport in the device.
    /// </summary>
    [Flags,SuppressMessage("Microsoft.Usage", "CA2217:DoNotMarkEnumsWithFlags" ,Justification="Accessed as bit mask from unmanaged code")]
    public enum Peripheral : uint
    {
        /// <summary>
        /// Each member is one bit, so a capability mask can combine several, e.g. Barcode | Speaker
        /// is 0x09.
        /// </summary>
        Barcode             = 0x01,
        Joystick            = 0x02,
        Trackball           = 0x04,
        Speaker             = 0x08,
        Microphone          = 0x10,
        ExternalSpeaker     = 0x20,
        ExternalMicrophone  = 0x40,
        DspCoproc           = 0x80,
        /// <summary>
        /// Values must stay distinct powers of two; the mask is read as bits by unmanaged code.
        /// </summary>
        Dsp                 = 0x100
    }
}
