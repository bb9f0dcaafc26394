/*
 * Wraps one EventTableEntry and computes its display strings on every property read. The event and
 * action names come from Convert.ToDisplayName, and the description comes from ActionsUtility,
 * working from the entry's action.
 */
using System;
using System.Collections.Generic;
using Selnotor.Bdk.VendorInterface;
using Selnotor.SelriNo.Utils;

namespace Selnotor.SelriNo.Presenters
{
	public class EventTableEntryPresenter
	{
		#region Fields
	
		public EventTableEntry EventTableEntry;
        public List<EventTableEntry> EventTableEntries = null;

		#endregion

		#region EventTableEntry

		public EventTableEntryPresenter(EventTableEntry ete)
		{
			this.EventTableEntry = ete;
		}

		public string EventName
		{
            // Dereferences EventTableEntry.Event, so a null entry or a null Event throws when this
            // property is read.
            get { return Selnotor.SelriNo.Utils.Convert.ToDisplayName(EventTableEntry.Event.EventType); }
		}

		public string ActionName
        {
            get { return Selnotor.SelriNo.Utils.Convert.ToDisplayName(EventTableEntry.ActionType); }
		}

		public string Description
		{
            get
            {
                // The entry is first turned into its action, and then that action is described.
                return Selnotor.SelriNo.Utils.ActionsUtility.GetActionDescription(ActionsUtility.GetEventTableEntryAction(EventTableEntry));
            }
		}

		#endregion
	}
}
