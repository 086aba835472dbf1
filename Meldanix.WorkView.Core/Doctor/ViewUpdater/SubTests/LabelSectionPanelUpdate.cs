/*
 * Strips inline height and width from every DIV whose hy_designer attribute is
 * LabeledSection_Panel, editing the markup in every mode because mode is never read. One warning
 * is logged for the whole document, at the first panel that had either style, and the result is
 * true when at least one panel did.
 */
using Meldanix.Common.Core.ExtensionMethods;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using HtmlAgilityPack;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests
{
  internal class LabelSectionPanelUpdate : IWorkViewDoctorSubTest
  {
    private HtmlDocument _htmlDocument;
    private readonly ICoreAbsStrings _strings;

    public LabelSectionPanelUpdate(HtmlDocument htmldocument, ICoreAbsStrings strings)
    {
      _htmlDocument = htmldocument;
      _strings = strings;
    }

    /// <summary>
    /// Runs the sub-test.  Returns true to indicate the mode 'write-back' has updated the object.
    /// </summary>
    /// <param name="logItem"></param>
    /// <param name="mode"></param>
    /// <returns></returns>
    public async Task<bool> Run(WVResultsLogItem logItem, WorkViewDoctorMode mode)
    {
      return await Task.Run(() =>
      {
        bool itemUpdated = false;

        foreach (var node in _htmlDocument.DocumentNode.Descendants().Where(o => DesignerTags.Equals(o.Name, "DIV")))
        {
          if(DesignerTags.Equals(node.GetAttributeValue("hy_designer", string.Empty), "LabeledSection_Panel"))
          {
            string height = node.GetStyleValue("height");
            string width = node.GetStyleValue("width");

            // Tracks this panel alone, so a panel with only a width, e.g. width:200px, still
            // counts and can trigger the single log entry.
            bool nodeItemUpdated = false;
            if (!string.IsNullOrEmpty(height))
            {
              nodeItemUpdated = true;
              //Remove the styles that define the height.
              node.SetStyleValue("height", string.Empty);
            }
            if (!string.IsNullOrEmpty(width))
            {
              nodeItemUpdated = true;
              //Remove the styles that define the width.
              node.SetStyleValue("width", string.Empty);
            }
            // itemUpdated doubles as the flag that the warning has already been written, so later
            // panels still have their styles removed but add no further log entries.
            if (nodeItemUpdated && !itemUpdated)
            {
              logItem.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_VU_100WH_LABEL_SEC"), WVLogIconType.Warning));
              itemUpdated = true;
            }
          }
        }

        return itemUpdated;
      });
    }
  }
}
