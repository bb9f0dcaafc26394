namespace Selnotor.SelriNo.Controls
{
    partial class DeviceConfigurationControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceConfigurationControl));
            this.deviceObjectEventsDataGrid = new System.Windows.Forms.DataGridView();
            this.Event = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Action = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.addActionToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.removeActionToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.moveActionUpToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.moveActionDownToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.loadActionsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveActionsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.actionListGroupBox = new System.Windows.Forms.GroupBox();
            this.toolStripContainerMain = new System.Windows.Forms.ToolStripContainer();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.deviceObjectEventsDataGrid)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.actionListGroupBox.SuspendLayout();
            this.toolStripContainerMain.ContentPanel.SuspendLayout();
            this.toolStripContainerMain.TopToolStripPanel.SuspendLayout();
            this.toolStripContainerMain.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // deviceObjectEventsDataGrid
            // 
            this.deviceObjectEventsDataGrid.AllowUserToAddRows = false;
            this.deviceObjectEventsDataGrid.AllowUserToDeleteRows = false;
            this.deviceObjectEventsDataGrid.AllowUserToResizeRows = false;
            this.deviceObjectEventsDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.deviceObjectEventsDataGrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.deviceObjectEventsDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.deviceObjectEventsDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Event,
            this.Action,
            this.Description});
            this.deviceObjectEventsDataGrid.Location = new System.Drawing.Point(6, 19);
            this.deviceObjectEventsDataGrid.Name = "deviceObjectEventsDataGrid";
            this.deviceObjectEventsDataGrid.ReadOnly = true;
            this.deviceObjectEventsDataGrid.RowHeadersVisible = false;
            this.deviceObjectEventsDataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.deviceObjectEventsDataGrid.Size = new System.Drawing.Size(500, 91);
            this.deviceObjectEventsDataGrid.TabIndex = 4;
            this.deviceObjectEventsDataGrid.CurrentCellChanged += new System.EventHandler(this.eventsTable_SelectionChanged);
            this.deviceObjectEventsDataGrid.SelectionChanged += new System.EventHandler(this.eventsTable_SelectionChanged);
            // 
            // Event
            // 
            this.Event.DataPropertyName = "EventName";
            this.Event.HeaderText = "Event";
            this.Event.Name = "Event";
            this.Event.ReadOnly = true;
            // 
            // Action
            // 
            this.Action.DataPropertyName = "ActionName";
            this.Action.HeaderText = "Action";
            this.Action.Name = "Action";
            this.Action.ReadOnly = true;
            // 
            // Description
            // 
            this.Description.DataPropertyName = "Description";
            this.Description.HeaderText = "Description";
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            this.Description.Width = 270;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addActionToolStripButton,
            this.removeActionToolStripButton,
            this.toolStripSeparator1,
            this.moveActionUpToolStripButton,
            this.moveActionDownToolStripButton,
            this.toolStripSeparator2,
            this.loadActionsToolStripButton,
            this.saveActionsToolStripButton,
            this.toolStripSeparator3,
            this.toolStripButton3,
            this.toolStripButton4});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(502, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // addActionToolStripButton
            // 
            this.addActionToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addActionToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("addActionToolStripButton.Image")));
            this.addActionToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addActionToolStripButton.Name = "addActionToolStripButton";
            this.addActionToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.addActionToolStripButton.Text = "Add new action to currently selected device object.";
            this.addActionToolStripButton.Click += new System.EventHandler(this.AddActionToolStripButton_Click);
            // 
            // removeActionToolStripButton
            // 
            this.removeActionToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeActionToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("removeActionToolStripButton.Image")));
            this.removeActionToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeActionToolStripButton.Name = "removeActionToolStripButton";
            this.removeActionToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.removeActionToolStripButton.Text = "Delete selected action.";
            this.removeActionToolStripButton.Click += new System.EventHandler(this.RemoveActionToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // moveActionUpToolStripButton
            // 
            this.moveActionUpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.moveActionUpToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("moveActionUpToolStripButton.Image")));
            this.moveActionUpToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.moveActionUpToolStripButton.Name = "moveActionUpToolStripButton";
            this.moveActionUpToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.moveActionUpToolStripButton.Text = "Move selected action up.";
            this.moveActionUpToolStripButton.Click += new System.EventHandler(this.MoveActionUpToolStripButton_Click);
            // 
            // moveActionDownToolStripButton
            // 
            this.moveActionDownToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.moveActionDownToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("moveActionDownToolStripButton.Image")));
            this.moveActionDownToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.moveActionDownToolStripButton.Name = "moveActionDownToolStripButton";
            this.moveActionDownToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.moveActionDownToolStripButton.Text = "Move selected action down.";
            this.moveActionDownToolStripButton.Click += new System.EventHandler(this.MoveActionDownToolStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // loadActionsToolStripButton
            // 
            this.loadActionsToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("loadActionsToolStripButton.Image")));
            this.loadActionsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.loadActionsToolStripButton.Name = "loadActionsToolStripButton";
            this.loadActionsToolStripButton.Size = new System.Drawing.Size(87, 22);
            this.loadActionsToolStripButton.Text = "Load actions";
            this.loadActionsToolStripButton.ToolTipText = "Load actions from device.";
            this.loadActionsToolStripButton.Click += new System.EventHandler(this.LoadActionsToolStripButton_Click);
            // 
            // saveActionsToolStripButton
            // 
            this.saveActionsToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("saveActionsToolStripButton.Image")));
            this.saveActionsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveActionsToolStripButton.Name = "saveActionsToolStripButton";
            this.saveActionsToolStripButton.Size = new System.Drawing.Size(88, 22);
            this.saveActionsToolStripButton.Text = "Save actions";
            this.saveActionsToolStripButton.ToolTipText = "Save actions to device.";
            this.saveActionsToolStripButton.Click += new System.EventHandler(this.SaveActionsToolStripButton_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(108, 22);
            this.toolStripButton3.Text = "Load from profile";
            this.toolStripButton3.Click += new System.EventHandler(this.loadProfileToolStripButton_Click);
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton4.Image")));
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(97, 22);
            this.toolStripButton4.Text = "Save to profile";
            this.toolStripButton4.ToolTipText = "Save actions to profile.";
            this.toolStripButton4.Click += new System.EventHandler(this.saveProfileToolStripButton_Click);
            // 
            // actionListGroupBox
            // 
            this.actionListGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.actionListGroupBox.Controls.Add(this.deviceObjectEventsDataGrid);
            this.actionListGroupBox.Location = new System.Drawing.Point(3, 3);
            this.actionListGroupBox.Name = "actionListGroupBox";
            this.actionListGroupBox.Size = new System.Drawing.Size(512, 116);
            this.actionListGroupBox.TabIndex = 7;
            this.actionListGroupBox.TabStop = false;
            this.actionListGroupBox.Text = "Action List";
            // 
            // toolStripContainerMain
            // 
            this.toolStripContainerMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // toolStripContainerMain.ContentPanel
            // 
            this.toolStripContainerMain.ContentPanel.Controls.Add(this.splitContainer);
            this.toolStripContainerMain.ContentPanel.Size = new System.Drawing.Size(524, 330);
            this.toolStripContainerMain.Location = new System.Drawing.Point(3, 3);
            this.toolStripContainerMain.Name = "toolStripContainerMain";
            this.toolStripContainerMain.Size = new System.Drawing.Size(524, 355);
            this.toolStripContainerMain.TabIndex = 9;
            this.toolStripContainerMain.Text = "toolStripContainer2";
            // 
            // toolStripContainerMain.TopToolStripPanel
            // 
            this.toolStripContainerMain.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.actionListGroupBox);
            this.splitContainer.Panel1MinSize = 120;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.AutoScroll = true;
            this.splitContainer.Panel2MinSize = 80;
            this.splitContainer.Size = new System.Drawing.Size(524, 330);
            this.splitContainer.SplitterDistance = 121;
            this.splitContainer.SplitterWidth = 8;
            this.splitContainer.TabIndex = 8;
            // 
            // DeviceConfigurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainerMain);
            this.Name = "DeviceConfigurationControl";
            this.Size = new System.Drawing.Size(530, 361);
            ((System.ComponentModel.ISupportInitialize)(this.deviceObjectEventsDataGrid)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.actionListGroupBox.ResumeLayout(false);
            this.toolStripContainerMain.ContentPanel.ResumeLayout(false);
            this.toolStripContainerMain.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainerMain.TopToolStripPanel.PerformLayout();
            this.toolStripContainerMain.ResumeLayout(false);
            this.toolStripContainerMain.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView deviceObjectEventsDataGrid;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton addActionToolStripButton;
        private System.Windows.Forms.ToolStripButton removeActionToolStripButton;
        private System.Windows.Forms.ToolStripButton moveActionUpToolStripButton;
        private System.Windows.Forms.ToolStripButton moveActionDownToolStripButton;
        private System.Windows.Forms.GroupBox actionListGroupBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        public System.Windows.Forms.ToolStripContainer toolStripContainerMain;
        public System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.DataGridViewTextBoxColumn Event;
        private System.Windows.Forms.DataGridViewTextBoxColumn Action;
        private System.Windows.Forms.DataGridViewTextBoxColumn Description;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton loadActionsToolStripButton;
        private System.Windows.Forms.ToolStripButton saveActionsToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
    }
}
