/*
 * Wraps a flat list of event table entries in presenters. LoadFromList folds each run of adjacent
 * multi-action entries that share an event index and object type into one presenter. SaveToList
 * flattens the presenters back into a flat list in the same order. GetListForDeviceObject picks
 * out the presenters whose event belongs to a given device object.
 */
using System;
using Selnotor.SelriNo.Controls;
using Selnotor.Bdk.VendorInterface;

namespace Selnotor.SelriNo.Presenters
{
    public class EventTableEntryList : System.Collections.Generic.List<EventTableEntryPresenter>
    {
        /// <summary>
        /// Both indexes are read before any change. Each RemoveAt plus Insert at the same index
        /// replaces one slot without shifting the others, so i1 still points to e1's old slot after
        /// e1 is written at i2.
        /// </summary>
        public void Swap(EventTableEntryPresenter e1, EventTableEntryPresenter e2)
        {
            int i1 = IndexOf(e1);
            int i2 = IndexOf(e2);

            RemoveAt(i2);
            Insert(i2, e1);

            RemoveAt(i1);
            Insert(i1, e2);

        }

        public System.Collections.Generic.List<EventTableEntryPresenter> GetListForDeviceObject(DeviceObjectImagePresenter presenter)
        {
            System.Collections.Generic.List<EventTableEntryPresenter> list = new System.Collections.Generic.List<EventTableEntryPresenter>();
            foreach (EventTableEntryPresenter t in this)
            {
                // A presenter matches only when both the event index and the object type equal
                // those of the device object.
                if (t.EventTableEntry.Event.Index == presenter.DeviceObject.Index && t.EventTableEntry.Event.ObjectType == presenter.DeviceObject.ObjectType)
                    list.Add(t);
            }
            return list;
        }

        public void LoadFromList(System.Collections.Generic.List<EventTableEntry> list)
        {
            int index = 0;

            while (index < list.Count)
            {
                EventTableEntry e = list[index];

                // For example, entries [A multi obj1, B multi obj1, C single] load as two
                // presenters, one holding A and B and one holding C.
                if (e.ActionType == ActionType.MultiAction)
                {
                    // Monta multi
                    EventTableEntryPresenter p = new EventTableEntryPresenter(e);
                    p.EventTableEntries = new System.Collections.Generic.List<EventTableEntry>();

                    // On the first pass list[index] is e itself, so index always moves forward at
                    // least once and the outer loop cannot stall.
                    while (e.Event.Index == list[index].Event.Index && e.Event.ObjectType == list[index].Event.ObjectType && list[index].ActionType == ActionType.MultiAction)
                    {
                        p.EventTableEntries.Add(list[index]);
                        index++;
                        // Stops before list[index] is read past the end when the run reaches the
                        // last entry.
                        if (index >= list.Count)
                            break;
                    }
                    Add(p);
                }
                else
                {
                    Add(new EventTableEntryPresenter(e));
                    index++;
                }
            }
        }

        public System.Collections.Generic.List<EventTableEntry> SaveToList()
        {
            System.Collections.Generic.List<EventTableEntry> list = new System.Collections.Generic.List<EventTableEntry>();
            foreach (EventTableEntryPresenter p in this)
            {
                // A multi-action presenter writes out its grouped entries in their stored order,
                // which keeps the order that LoadFromList read.
                if (p.EventTableEntry.ActionType == ActionType.MultiAction)
                {
                    foreach (EventTableEntry e in p.EventTableEntries)
                    {
                        list.Add(e);
                    }
                }
                else
                {
                    list.Add(p.EventTableEntry);
                }
            }
            return list;
        }
    }

}
