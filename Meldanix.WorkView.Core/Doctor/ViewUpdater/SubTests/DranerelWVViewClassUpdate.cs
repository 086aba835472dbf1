using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using HtmlAgilityPack;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests
{
  /// <summary>
  /// Renames the class wv_view to dranerel_wv_view on the first designer View div only. The markup
  /// is edited in either mode.
  /// </summary>
  internal class DranerelWVViewClassUpdate : IWorkViewDoctorSubTest
  {
    private HtmlDocument _htmlDocument;
    private readonly ICoreAbsStrings _strings;

    public DranerelWVViewClassUpdate(HtmlDocument htmldocument, ICoreAbsStrings strings)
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
        // Make sure we found a view
        HtmlNode viewNode = _htmlDocument.DocumentNode.Descendants().Where(o => DesignerTags.Equals(o.Name, "DIV")
        && DesignerTags.Equals(o.GetAttributeValue("hy_designer", string.Empty), "View")).FirstOrDefault();

        if (viewNode != null)
        {
          string viewClass = viewNode.GetAttributeValue("class", string.Empty);

          // The first test stops a second run from producing dranerel_dranerel_wv_view. The result
          // is true only when a rename happened.
          if (!StringUtils.Contains(viewClass, "dranerel_wv_view", System.StringComparison.OrdinalIgnoreCase)
          && StringUtils.Contains(viewClass, "wv_view", System.StringComparison.OrdinalIgnoreCase))
          {
            // Every case-insensitive occurrence is replaced, including inside longer class names
            // that contain wv_view.
            viewClass = System.Text.RegularExpressions.Regex.Replace(viewClass, "wv_view", "dranerel_wv_view", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            viewNode.SetAttributeValue("class", viewClass);
            logItem.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_VU_CONVERTVIEWCLASS"), WVLogIconType.Warning));
            return true;
          }
        }
        return false;
      });
    }
  }
}
