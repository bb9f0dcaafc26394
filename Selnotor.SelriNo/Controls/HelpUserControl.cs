/*
 * Turns an HTML help document into plain text and shows it in a read-only, borderless rich text
 * box that fills a captioned group box; each SetDocument call replaces the whole text.
 */
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Selnotor.SelriNo.Controls
{
	/// <summary>
	/// Shows a help document. Mono's web browser renders nothing, so the document is shown as text:
	/// block ends become line breaks, the other tags are dropped.
	/// </summary>
	public class HelpUserControl : UserControl
	{
		private IContainer components;
		private GroupBox helpGroupBox;
		private RichTextBox helpRichTextBox;

		public HelpUserControl()
		{
			InitializeComponent();
		}

		public void SetDocument(string html)
		{
			// These elements are removed together with their contents first, because the tag
			// stripping below would otherwise keep their inner text.
			string text = Regex.Replace(html, @"<(head|title|style|script)[^>]*>.*?</\1>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			text = Regex.Replace(text, @"\s+", " ");
			text = Regex.Replace(text, @"<(br|/p|/h\d|/li|/div|/tr)[^>]*>", "\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"<li[^>]*>", "- ", RegexOptions.IgnoreCase);
			// Entities are decoded only after every tag is gone, so an encoded "&lt;" can never
			// form a tag; for example "<li>A&amp;B</li>" ends as "- A&B".
			text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", ""));
			helpRichTextBox.Text = Regex.Replace(text, @" *\n *", "\n").Trim();
		}

		private void InitializeComponent()
		{
			helpGroupBox = new System.Windows.Forms.GroupBox();
			helpRichTextBox = new System.Windows.Forms.RichTextBox();
			helpGroupBox.SuspendLayout();
			SuspendLayout();
			helpGroupBox.Controls.Add(helpRichTextBox);
			helpGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			helpGroupBox.Location = new System.Drawing.Point(0, 0);
			helpGroupBox.Name = "helpGroupBox";
			helpGroupBox.Size = new System.Drawing.Size(530, 200);
			helpGroupBox.TabIndex = 0;
			helpGroupBox.TabStop = false;
			helpGroupBox.Text = "Help";
			helpRichTextBox.BackColor = System.Drawing.SystemColors.Window;
			helpRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			helpRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			helpRichTextBox.Name = "helpRichTextBox";
			helpRichTextBox.ReadOnly = true;
			helpRichTextBox.TabIndex = 0;
			helpRichTextBox.Text = "";
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(helpGroupBox);
			base.Name = "HelpUserControl";
			base.Size = new System.Drawing.Size(530, 200);
			helpGroupBox.ResumeLayout(false);
			ResumeLayout(false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
