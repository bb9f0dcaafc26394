using System;
using System.Runtime.InteropServices;

namespace Selnotor.Bdk.Utils
{
    /// <summary>
    /// Copies structs to and from their marshalled bytes.
    /// </summary>
    public static class BinarySerializer
    {
        /// <summary>
        /// An array shorter than the struct leaves the remaining bytes zero; a longer one is cut
        /// to the struct's size.
        /// </summary>
        public static unsafe T FromByteArray<T>(byte[] data)
        {
            byte[] buffer = new byte[Marshal.SizeOf(typeof(T))];
            Array.Copy(data, buffer, Math.Min(data.Length, buffer.Length));
            fixed (byte* p = buffer)
            {
                return FromBytePointer<T>(p);
            }
        }

        public static unsafe byte[] ToByteArray(object obj)
        {
            byte[] buffer = new byte[Marshal.SizeOf(obj)];
            fixed (byte* p = buffer)
            {
                Marshal.StructureToPtr(obj, (IntPtr)p, false);
            }
            return buffer;
        }

        /// <summary>
        /// Reads as many bytes as the struct holds from the pointer.
        /// </summary>
        public static unsafe T FromBytePointer<T>(byte* data)
        {
            return (T)Marshal.PtrToStructure((IntPtr)data, typeof(T));
        }
    }
}
