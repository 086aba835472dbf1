using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using HtmlAgilityPack;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests
{
  /// <summary>
  /// Moves the id and class attributes from a LabeledSection parent down to its child span when the
  /// span lacks them.
  /// </summary>
  internal class LabelStructureUpdate : IWorkViewDoctorSubTest
  {
    private HtmlDocument _htmlDocument;
    private readonly ICoreAbsStrings _strings;

    public LabelStructureUpdate(HtmlDocument htmldocument, ICoreAbsStrings strings)
    {
      _htmlDocument = htmldocument;
      _strings = strings;
    }

    /// <summary>
    /// Runs the sub-test.  Returns true to indicate the mode 'write-back' has updated the object.
    /// </summary>
    /// <param name="itemLog"></param>
    /// <param name="mode"></param>
    /// <returns></returns>
    public async Task<bool> Run(WVResultsLogItem itemLog, WorkViewDoctorMode mode)
    {
      return await Task.Run(() =>
      {
        bool itemUpdated = false;

        //find all the span elements in the document
        foreach (var span in _htmlDocument.DocumentNode.Descendants().Where(x => DesignerTags.Equals(x.Name, "SPAN")))
        {
          HtmlNode parent = span.ParentNode;
          //sections always get added...the parent panel would be removed when the label has no content.  just in case the
          //parent does get deleted, we'll reassign the IDs or the class.
          bool isLabeledSection = parent.GetAttributeValue("hy_designer", string.Empty) == "LabeledSection";

          if (StringUtils.IsNullOrEmpty(span.GetAttributeValue("id", string.Empty)))
          {
            if (isLabeledSection)
            {
              //the structure of the template has changed from container > panel > span.  we need to handle that
              //resetting everything below..
              HtmlAttribute id = parent.Attributes["id"];
              if (id != null)
              {
                string idValue = id.Value;
                // The attribute is removed from the parent before the span gets it, so the id is
                // never on two elements at once.
                parent.Attributes.Remove(id);
                span.SetAttributeValue("id", idValue);
                itemUpdated = true;
                itemLog.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_VU_LABEL_NO_ID_LABELEDSECTION"), WVLogIconType.Warning));
              }
            }
          }

          if (StringUtils.IsNullOrEmpty(span.GetAttributeValue("class", string.Empty)))
          {
            if (isLabeledSection)
            {
              //the structure of the template has changed from container > panel > span.  we need to handle that
              //resetting everything below
              HtmlAttribute classAttr = parent.Attributes["class"];
              if (classAttr != null)
              {
                //make sure the value is we expect.  don't want to accidentally take something over.
                if (classAttr.Value == "dranerel_wv_label" || classAttr.Value == "wv_label")
                {
                  string existingClass = classAttr.Value;
                  parent.Attributes.Remove(classAttr);
                  span.SetAttributeValue("class", existingClass);
                  itemUpdated = true;
                  itemLog.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_VU_LABEL_NO_CLASS_LABELEDSECTION"), WVLogIconType.Warning));
                }
              }
            }
          }
        }

        return itemUpdated;
      });
    }
  }
}
