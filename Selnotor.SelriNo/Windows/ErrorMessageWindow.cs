/*
 * A resizable error dialog: anchoring makes the text box stretch with the window and keeps the
 * close button at the bottom right.
 */
using System;
using System.Windows.Forms;

namespace Selnotor.SelriNo.Windows
{
    /// <summary>
    /// Shows an error's message and stack trace; the caller fills ErrorMessageRichTextBox.
    /// </summary>
    public class ErrorMessageWindow : Form
    {
        private System.ComponentModel.IContainer components;

        public RichTextBox ErrorMessageRichTextBox;
        private Label label1;
        private Button closeButton;

        public ErrorMessageWindow()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The close button is both AcceptButton and CancelButton, so Enter or Escape triggers it,
        /// and its click handler closes the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.ErrorMessageRichTextBox = new System.Windows.Forms.RichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // ErrorMessageRichTextBox
            this.ErrorMessageRichTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ErrorMessageRichTextBox.Location = new System.Drawing.Point(12, 29);
            this.ErrorMessageRichTextBox.Name = "ErrorMessageRichTextBox";
            this.ErrorMessageRichTextBox.ReadOnly = true;
            this.ErrorMessageRichTextBox.Size = new System.Drawing.Size(460, 192);
            this.ErrorMessageRichTextBox.TabIndex = 1;
            this.ErrorMessageRichTextBox.Text = "";
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(200, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "An error occurred:";
            // closeButton
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.Location = new System.Drawing.Point(397, 227);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // ErrorMessageWindow
            this.AcceptButton = this.closeButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(484, 262);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ErrorMessageRichTextBox);
            this.Name = "ErrorMessageWindow";
            this.Text = "SelriNo Error";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
