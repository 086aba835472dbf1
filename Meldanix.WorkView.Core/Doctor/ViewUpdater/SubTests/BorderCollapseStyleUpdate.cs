/*
 * Finds every TABLE element that has a positive cellspacing or cellpadding attribute and gives it
 * an inline border-collapse style of separate. The shared HtmlDocument is edited in place whatever
 * the mode is. Only one warning is logged per run, however many tables change, and the result
 * tells whether any table was changed.
 */
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core.ExtensionMethods;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using HtmlAgilityPack;
using Meldanix.Common.Core.WorkView;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests
{
    internal class BorderCollapseStyleUpdate : IWorkViewDoctorSubTest
	{
		private HtmlDocument _htmlDocument;
		private readonly ICoreAbsStrings _strings;

		public BorderCollapseStyleUpdate(HtmlDocument htmldocument, ICoreAbsStrings strings)
        {
			_htmlDocument = htmldocument;
			_strings = strings;
        }

        public async Task<bool> Run(WVResultsLogItem logItem, WorkViewDoctorMode mode)
		{
			return await Task.Run(()	=>
			{
                bool wasUpdateNeeded = false;
                foreach (HtmlNode node in _htmlDocument.DocumentNode.Descendants().Where(o => DesignerTags.Equals(o.Name, "TABLE")))
                {
                    // HtmlAgilityPack returns the default 0 when the attribute is missing or not
                    // an integer, so such tables count as having no spacing.
                    int spacing = node.GetAttributeValue("cellspacing", 0);
                    int padding = node.GetAttributeValue("cellpadding", 0);

                    // For example, cellspacing="0" cellpadding="2" qualifies, while a table with
                    // both values at 0 is skipped.
                    if (spacing > 0 || padding > 0)
                    {
                        string currentBorder = node.GetStyleValue("border-collapse");
                        // The comparison ignores case, so a table whose style is already
                        // "Separate" is left untouched and not counted as a change.
                        if (currentBorder == null || !currentBorder.Equals("separate", System.StringComparison.OrdinalIgnoreCase))
                        {
                            node.SetStyleValue("border-collapse", "separate");
                            // The flag makes the warning appear once for the whole document, not
                            // once per table.
                            if (!wasUpdateNeeded)
                            {
                                logItem.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_VU_NZPADORSPACINTAB"), WVLogIconType.Warning));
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
