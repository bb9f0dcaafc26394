/*
 * A Windows Forms window that shows log output in one rich text box, where OutputText, called from
 * any thread, appends formatted lines on the UI thread.
 */
namespace Selnotor.Log.Windows {
    using System.Windows.Forms;

    public class LoggingConsole: Form {

        private System.ComponentModel.IContainer components;
        private RichTextBox outputRichTextBox;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            outputRichTextBox = new RichTextBox();
            SuspendLayout();
            outputRichTextBox.Location = new System.Drawing.Point(12, 12);
            outputRichTextBox.Name = "outputRichTextBox";
            outputRichTextBox.Size = new System.Drawing.Size(502, 331);
            outputRichTextBox.TabIndex = 0;
            outputRichTextBox.Text = "";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(526, 355);
            this.Controls.Add(outputRichTextBox);
            this.Name = "LoggingConsole";
            this.Text = "Output";
            this.ResumeLayout(false);
        }

        public LoggingConsole() {
            InitializeComponent();
        }

        public void OutputText(string format, params object[] args) {
            if (this.InvokeRequired) {
                OutputTextHandler d = new OutputTextHandler(this.OutputText);
                // Invoke blocks until the UI thread reruns OutputText; args goes in as one array
                // element, so the params array arrives unchanged.
                this.Invoke(d, new object[] { format, args });
                return;
            }
            // Each call adds one newline-terminated line.
            outputRichTextBox.Text += string.Format(format, args) + "\n";
        }
    }
}
