using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using HtmlAgilityPack;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests
{
  /// <summary>
  /// Renames wv_label to dranerel_wv_label on every span. The matching is case-sensitive, unlike the
  /// view-class rename.
  /// </summary>
  internal class LabelClassUpdate : IWorkViewDoctorSubTest
  {
    private HtmlDocument _htmlDocument;
    private readonly ICoreAbsStrings _strings;

    public LabelClassUpdate(HtmlDocument htmldocument, ICoreAbsStrings strings)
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

        foreach (var span in _htmlDocument.DocumentNode.Descendants().Where(o => DesignerTags.Equals(o.Name, "SPAN")))
        {
          string spanClass = span.GetAttributeValue("class", string.Empty);

          // Skipping spans that already have the new class keeps repeated runs from nesting the
          // prefix.
          if (!spanClass.Contains("dranerel_wv_label") && spanClass.Contains("wv_label"))
          {
            // The warning is logged once per document, however many spans change.
            if (!itemUpdated)
            {
              logItem.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_VU_CONVERTLABELCLASS"), WVLogIconType.Warning));
              itemUpdated = true;
            }

            span.SetAttributeValue("class", spanClass.Replace("wv_label", "dranerel_wv_label"));
          }
        }

        return itemUpdated;
      });
    }
  }
}
