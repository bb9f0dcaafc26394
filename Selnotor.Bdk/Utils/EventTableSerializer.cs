using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Selnotor.Bdk.VendorInterface;

namespace Selnotor.Bdk.Utils
{
    /// <summary>
    /// The table's bytes: the entry count as a little endian UInt16, then each entry's struct
    /// bytes. The count marks the table's end, so bytes after it are ignored and an all-zero
    /// buffer is an empty table.
    /// </summary>
    public static class EventTableSerializer
    {
        public static byte[] Serialize(List<EventTableEntry> eventTable)
        {
            int size = Marshal.SizeOf(typeof(EventTableEntry));
            byte[] data = new byte[2 + eventTable.Count * size];
            data[0] = (byte)eventTable.Count;
            data[1] = (byte)(eventTable.Count >> 8);
            for (int i = 0; i < eventTable.Count; ++i)
            {
                Array.Copy(BinarySerializer.ToByteArray(eventTable[i]), 0, data, 2 + i * size, size);
            }
            return data;
        }

        public static List<EventTableEntry> DeSerialize(byte[] data)
        {
            int size = Marshal.SizeOf(typeof(EventTableEntry));
            int count = data[0] | (data[1] << 8);
            List<EventTableEntry> eventTable = new List<EventTableEntry>();
            for (int i = 0; i < count; ++i)
            {
                byte[] entry = new byte[size];
                Array.Copy(data, 2 + i * size, entry, 0, size);
                eventTable.Add(BinarySerializer.FromByteArray<EventTableEntry>(entry));
            }
            return eventTable;
        }
    }
}
