/*
 * Shows the event-to-action entries of the selected device object in a grid and lets the user add,
 * remove, reorder, load and save them. Device changes arrive through the static
 * MainForm.DeviceSelectionChanged event and device object changes through
 * presenter_DeviceObjectImagePresenterSelected; both update CurrentDevice or
 * CurrentDeviceObjectImagePresenter and then call LoadActionsForCurrentDeviceObject. That method
 * rebinds the grid to a list fetched from CurrentDevice.EventTableEntryList and refreshes the
 * toolbar through SetActionButtons. Every edit changes the device-wide EventTableEntryList first
 * and then re-fetches the grid's list rather than editing the bound list. Grid selection changes
 * pass the chosen entry to ActionUserControlUtility, which shows its editor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Selnotor.SelriNo.Presenters;
using Selnotor.SelriNo.Utils;
using Selnotor.SelriNo.Utils.Help;
using Selnotor.SelriNo.Windows;

namespace Selnotor.SelriNo.Controls
{
    public partial class DeviceConfigurationControl : UserControl
    {
        /// <summary>
        /// InitializeComponent must run first so the grid and toolbar exist. Turning off
        /// AutoGenerateColumns keeps only the three designer columns bound by DataPropertyName. The
        /// toolbar stays disabled until a device is selected.
        /// </summary>
        public DeviceConfigurationControl()
        {
            Log.Logger.Log("DeviceConfigurationControl Initializing...");
            InitializeComponent();
            MainForm.DeviceSelectionChanged += MainForm_DeviceSelectionChanged;
            deviceObjectEventsDataGrid.AutoGenerateColumns = false;
            SetActionButtons();
            ActionUserControlUtility = new ActionUserControlUtility(this);
            toolStrip1.Enabled = false;
        }

        /// <summary>
        /// Only a different device resets the object selection. The reload then shows "Please
        /// select device object", and the editor is hidden. The toolbar state is updated on every
        /// call, and a null device disables it.
        /// </summary>
        private void MainForm_DeviceSelectionChanged(DeviceManager deviceManager)
        {
            if(CurrentDevice != deviceManager)
            {
                CurrentDevice = deviceManager;
                CurrentDeviceObjectImagePresenter = null;
                LoadActionsForCurrentDeviceObject();
                ActionUserControlUtility.HideCurrentActionUserControl();
            }
            toolStrip1.Enabled = deviceManager==null?false:true;
        }
   
        /// <summary>
        /// Any exception from the save becomes negative feedback, and its details are not kept.
        /// </summary>
        private void SaveActionsToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                CurrentDevice.SaveEventsToDevice();
                FeedbackUtil.Positive("Successfully saved actions to device.");
            }
            catch
            {
                FeedbackUtil.Negative("Error while saving actions to device.");
                return;
            }
        }

        /// <summary>
        /// The grid is reloaded even after a failed load, so it shows whatever the list now holds.
        /// </summary>
        private void LoadActionsToolStripButton_Click(object sender, EventArgs e)
        {
            Log.Logger.Log("Loading events from device...");
            try
            {
                CurrentDevice.LoadEventsFromDevice();
                FeedbackUtil.Positive("Successfully loaded actions from device.");
            }
            catch
            {
                FeedbackUtil.Negative("Error while loading actions from device.");
            }
            LoadActionsForCurrentDeviceObject();
        }

        #region action manipulation button block

        /// <summary>
        /// Needs a selected device object; SetActionButtons disables this button when there is
        /// none. After the grid is rebound, the new entry's position in the freshly fetched list
        /// chooses the row to select.
        /// </summary>
        private void AddActionToolStripButton_Click(object sender, EventArgs e)
        {
            var newActionWindow = new NewActionWindow(CurrentDeviceObjectImagePresenter.DeviceObject);
            newActionWindow.Owner = MainForm.MainFormReference;
            if(newActionWindow.ShowDialog() == global::System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }
            CurrentDevice.EventTableEntryList.Add(newActionWindow.EventTableEntryPresenter);

            LoadActionsForCurrentDeviceObject();

            List<EventTableEntryPresenter> presenterList = GetCurrentEventTableList();
            SelectRow(deviceObjectEventsDataGrid.Rows[presenterList.IndexOf(newActionWindow.EventTableEntryPresenter)]);
        }

        private void RemoveActionToolStripButton_Click(object sender, EventArgs e)
        {
            int nSelected = deviceObjectEventsDataGrid.SelectedRows.Count;
            if(nSelected == 0)
            {
                return;
            }
            if(MessageBox.Show(string.Format("Remove selected action(s) ({0} selected)?",nSelected), "Warning", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
            {
                return;
            }

            // All selected entries are removed before the grid is rebound, so SelectedRows and
            // their bound items stay valid during the loop.
            for(int i = 0; i < nSelected; i++)
            {
                var presenter = deviceObjectEventsDataGrid.SelectedRows[i].DataBoundItem as EventTableEntryPresenter;
                CurrentDevice.EventTableEntryList.Remove(presenter);
            }

            LoadActionsForCurrentDeviceObject();

            // Once the object has no actions left, help falls back to the general device
            // configuration section.
            if(GetCurrentEventTableList().Count == 0)
            {

                HelpContext.SetHelpContext(HelpSectionUri.DeviceConfiguration);
            }
            
        }

        /// <summary>
        /// Returns null when the grid is unbound or bound to another type.
        /// </summary>
        private List<EventTableEntryPresenter> GetCurrentEventTableList()
        {
            return deviceObjectEventsDataGrid.DataSource as List<EventTableEntryPresenter>;
        }

        /// <summary>
        /// Setting CurrentCell raises CurrentCellChanged when the cell changes, so the editor
        /// follows the new row.
        /// </summary>
        private void SelectRow(DataGridViewRow row)
        {
            deviceObjectEventsDataGrid.ClearSelection();
            row.Selected = true;
            deviceObjectEventsDataGrid.CurrentCell = row.Cells[0];
        }

        /// <summary>
        /// Relies on SetActionButtons disabling this button for the first row and for multiple
        /// selection, so i - 1 is never below 0. For example, an entry at index 2 swaps with index
        /// 1 in the device-wide list, the grid is rebound, and row 1 is selected.
        /// </summary>
        private void MoveActionUpToolStripButton_Click(object sender, EventArgs e)
        {
            var presenterList = GetCurrentEventTableList();
            var thepresenter = GetSelectedEventTableEntryPresenter();
            int i = presenterList.IndexOf(thepresenter);
            var otherpresenter = presenterList[i - 1];
            CurrentDevice.EventTableEntryList.Swap(thepresenter, otherpresenter);

            LoadActionsForCurrentDeviceObject();
            SelectRow(deviceObjectEventsDataGrid.Rows[i - 1]);

            SetActionButtons();
        }

        /// <summary>
        /// Mirrors the move up: the button is disabled for the last row, so i + 1 stays in range.
        /// </summary>
        private void MoveActionDownToolStripButton_Click(object sender, EventArgs e)
        {
            var presenterList = GetCurrentEventTableList();
            var thepresenter = GetSelectedEventTableEntryPresenter();
            int i = presenterList.IndexOf(thepresenter);
            var otherpresenter = presenterList[i + 1];
            CurrentDevice.EventTableEntryList.Swap(thepresenter, otherpresenter);

            LoadActionsForCurrentDeviceObject();
            SelectRow(deviceObjectEventsDataGrid.Rows[i + 1]);

            SetActionButtons();
        }

        #endregion

        /// <summary>
        /// With several rows selected, only the first entry in SelectedRows is returned; null means
        /// nothing is selected.
        /// </summary>
        private EventTableEntryPresenter GetSelectedEventTableEntryPresenter()
        {
            EventTableEntryPresenter presenter = null;
            if(deviceObjectEventsDataGrid.SelectedRows.Count > 0)
            {
                presenter = deviceObjectEventsDataGrid.SelectedRows[0].DataBoundItem as EventTableEntryPresenter;
            }
            return presenter;
        }

        /// <summary>
        /// A multiple selection clears the editor, since it edits one entry at a time.
        /// </summary>
        private void eventsTable_SelectionChanged(object sender, EventArgs e)
        {
            // more than one selected
            if(deviceObjectEventsDataGrid.SelectedRows.Count > 1)
            {
                ActionUserControlUtility.ShowActionUserControl(null);
                SetActionButtons();
                return;
            }
            
            var presenter = GetSelectedEventTableEntryPresenter();
            // With nothing selected, except on macOS, the editor falls back to the first entry of
            // a non-empty list. An empty or unbound list leaves presenter null, and the editor is
            // cleared.
            if(presenter == null && Brabevia.SharpHid.ExecutingPlatform.Platform != Brabevia.SharpHid.Platform.MacOS)
            {
                var list = deviceObjectEventsDataGrid.DataSource as List<EventTableEntryPresenter>;
                if(list != null && list.Count > 0)
                {
                    presenter = list[0];    
                }
            }
            ActionUserControlUtility.ShowActionUserControl(presenter);
            SetActionButtons();

        }

        /// <summary>
        /// Every button except add starts disabled and is re-enabled only from the current
        /// selection. Add needs a selected device object. With one entry selected in a three-entry
        /// list: at index 0 only Down is enabled, at index 1 both are, and at index 2 only Up is. A
        /// one-entry list enables neither.
        /// </summary>
        private void SetActionButtons()
        {
            var presenter = GetSelectedEventTableEntryPresenter();

            addActionToolStripButton.Enabled = CurrentDeviceObjectImagePresenter == null ? false : true;
            removeActionToolStripButton.Enabled = false;
            moveActionUpToolStripButton.Enabled = false;
            moveActionDownToolStripButton.Enabled = false;

            bool moreThanOneSelected = false;
            if(presenter == null)
            {
                return;
            }
            if(deviceObjectEventsDataGrid.SelectedRows.Count > 1)
            {
                moreThanOneSelected = true;
            }

            var presenterList = deviceObjectEventsDataGrid.DataSource as List<EventTableEntryPresenter>;

            removeActionToolStripButton.Enabled = true;

            if(!moreThanOneSelected && presenter != presenterList[0])
            {
                moveActionUpToolStripButton.Enabled = true;
            }
            if(!moreThanOneSelected && presenter != presenterList[presenterList.Count - 1])
            {
                moveActionDownToolStripButton.Enabled = true;
            }

        }

        /// <summary>
        /// With no device object, the grid is unbound and SetActionButtons then disables every
        /// button. Otherwise the grid is bound to that object's entries. An empty list hides the
        /// editor; a non-empty one leaves the editor to the selection handler.
        /// </summary>
        public void LoadActionsForCurrentDeviceObject()
        {
            if(this.CurrentDeviceObjectImagePresenter == null)
            {
                actionListGroupBox.Text = "Please select device object";
                this.deviceObjectEventsDataGrid.DataSource = null;
                SetActionButtons();
                return;
            }
            actionListGroupBox.Text = "Actions for: " + CurrentDeviceObjectImagePresenter.DeviceObject.Name;
            var list = CurrentDevice.EventTableEntryList.GetListForDeviceObject(CurrentDeviceObjectImagePresenter);
            this.deviceObjectEventsDataGrid.DataSource = list;
            SetActionButtons();
            if(list.Count == 0)
            {
                ActionUserControlUtility.ShowActionUserControl(null);
            }
        }


        public DeviceObjectImagePresenter CurrentDeviceObjectImagePresenter
        {
            get;
            set;
        }
        public DeviceManager CurrentDevice
        {
            get;
            set;
        }

        private ActionUserControlUtility ActionUserControlUtility
        {
            get;
            set;
        }

        /// <summary>
        /// Public entry point for device object selection; reloading also re-enables the add button
        /// through SetActionButtons.
        /// </summary>
        public void presenter_DeviceObjectImagePresenterSelected(DeviceObjectImagePresenter presenter)
        {
            this.CurrentDeviceObjectImagePresenter = presenter;
            LoadActionsForCurrentDeviceObject();
        }

        /// <summary>
        /// Only a confirmed dialog reloads the grid, since a cancel leaves the entries unchanged.
        /// </summary>
        private void loadProfileToolStripButton_Click(object sender, EventArgs e)
        {
            var loadWindow = new LoadActionsFromProfileWindow(CurrentDevice);
            loadWindow.Owner = MainForm.MainFormReference;
            if(loadWindow.ShowDialog() == global::System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }
            LoadActionsForCurrentDeviceObject();
        }

        /// <summary>
        /// Saving to a profile does not change the entries, so there is no reload.
        /// </summary>
        private void saveProfileToolStripButton_Click(object sender, EventArgs e)
        {
            var saveWindow = new SaveActionsToProfileWindow(CurrentDevice);
            saveWindow.Owner = MainForm.MainFormReference;
            saveWindow.ShowDialog();
        }


        /// <summary>
        /// Repaints the grid so edited values show without rebinding, which keeps the current
        /// selection.
        /// </summary>
        public void EventTableEntryPresenterChanged(EventTableEntryPresenter presenter)
        {
            deviceObjectEventsDataGrid.Invalidate();
        }

        /// <summary>
        /// Returns false when no entry is selected; otherwise it re-shows that entry's editor and
        /// button state and returns true.
        /// </summary>
        public bool ReloadHelp()
        {
            var presenter = GetSelectedEventTableEntryPresenter();
            if(presenter == null)
            {
                return false;
            }

            ActionUserControlUtility.ShowActionUserControl(presenter);
            SetActionButtons();
            return true;
        }


    }
}
