/*
 * Loads help sections from the help file, wraps each section's HTML in a shared template, and
 * shows a chosen section in the help control. Initialize must run before SetHelpContext, which
 * reads the static control and dictionary it sets. Both methods log errors instead of throwing.
 */
using System;
using Selnotor.SelriNo.Controls;
using Selnotor.Log;

using System.Collections.Generic;
using System.IO;
using System.Text;


namespace Selnotor.SelriNo.Utils.Help
{
	public class HelpContext
	{
		static HelpUserControl _userControl;
		static Dictionary<HelpSectionUri, HelpSection> _dictionary;

		public static void
			Initialize(HelpUserControl userControl)
		{
			try
			{
				_userControl = userControl;

				_dictionary = HelpSerializer.DeSerialize(SpecialFiles.HelpFileName);

				string html = File.ReadAllText(SpecialFiles.HtmlTemplate, Encoding.UTF8);

				// Each section's HTML replaces the "${SECTION}" placeholder in the template, so
				// later lookups get complete pages.
				foreach (KeyValuePair<HelpSectionUri, HelpSection> section in _dictionary)
					section.Value.HelpHtml = html.Replace("${SECTION}", section.Value.HelpHtml);

				Logger.Log("Successfully initialized help subsystem");
			}
			catch (Exception exc) {
				Logger.Log(exc.Message);
			}
		}

		public static void
			SetHelpContext(HelpSectionUri help)
		{
			try {
				Logger.Log("Changing help to section {0}", help);

				// An unknown section, or a call before Initialize, throws here and is only logged.
				_userControl.SetDocument(_dictionary[help].HelpHtml);
			}
			catch (Exception exc)
			{
				Logger.Log("ERROR: {0}, stack trace: {1}",exc.Message,exc.StackTrace);
			}
		}


	}
}
