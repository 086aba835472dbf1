/*
 * Finds TABLE and TD elements whose inline border-width value, or failing that the border
 * shorthand, begins with the character '0', and clears those style values. The shared HtmlDocument
 * is edited in place whatever the mode is. The first change adds one warning to the log, and the
 * result tells whether any element was changed.
 */
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core.ExtensionMethods;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using HtmlAgilityPack;
using Meldanix.Common.Core.WorkView;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests
{
	internal class BorderWidthZeroUpdate : IWorkViewDoctorSubTest
	{
		private HtmlDocument _htmlDocument;
		private readonly ICoreAbsStrings _strings;

		public BorderWidthZeroUpdate(HtmlDocument htmldocument, ICoreAbsStrings strings)
		{
			_htmlDocument = htmldocument;
			_strings = strings;
		}

		public async Task<bool> Run(WVResultsLogItem viewLog, WorkViewDoctorMode mode)
		{
			return await Task.Run(()	=>
			{
                bool wasUpdateNeeded = false;
                foreach (HtmlNode node in _htmlDocument.DocumentNode.Descendants().Where(o => DesignerTags.Equals(o.Name, "TABLE") || DesignerTags.Equals(o.Name, "TD")))
                {
                    string borderWidthStyle = node.GetStyleValue("border-width");
                    // Only the first character is tested. So "0", "0px" and "0 none" match, while
                    // "1px solid" or an empty value does not.
                    if (borderWidthStyle != null && borderWidthStyle.Length > 0 && borderWidthStyle[0] == '0')
                    {
                        // Width, color and style are cleared together, so no stray border color or
                        // style is left on the element without its width.
                        node.SetStyleValue("border-width", string.Empty);
                        node.SetStyleValue("border-color", string.Empty);
                        node.SetStyleValue("border-style", string.Empty);
                        if (!wasUpdateNeeded)
                        {
                            viewLog.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_VU_TABELEM_NZBORDWID"), WVLogIconType.Warning));
                            wasUpdateNeeded = true;
                        }
                    }
                    else
                    {
                        string borderStyle = node.GetStyleValue("border");

                        if (borderStyle != null && borderStyle.Length > 0 && borderStyle[0] == '0')
                        {
                            node.SetStyleValue("border", string.Empty);
                            // Shares the flag with the branch above, so both kinds of change
                            // together still produce a single warning.
                            if (!wasUpdateNeeded)
                            {
                                viewLog.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_VU_TABELEM_NZBORDWID"), WVLogIconType.Warning));
                                wasUpdateNeeded = true;
                            }
                        }
                    }
                }
                return wasUpdateNeeded;
            });
		}
	}
}
