/*
 * Gives label spans that lack a data-viewitemid a stored label view item. Run walks every SPAN in
 * document order; the first span without the attribute logs one warning and, in CheckOnly mode,
 * ends the walk with true. Otherwise each such span gets a new label item whose display name is
 * the span's text and whose item name is its id, queued in a list kept index-aligned with the
 * spans. In SaveChanges mode the list is saved and each item's ID is written onto its span.
 */
using Meldanix.Common;
using Meldanix.Common.Core.WorkView;
using FenteLor;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Services;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests
{
  internal class LabelTranslationUpdate : IWorkViewDoctorSubTest
  {
    private IViewUpdaterDataAccess _viewUpdaterDataAccess;
    private HtmlDocument _htmlDocument;
    private ILegacyView _view;
    private string _dataSourceName;
    private readonly ICoreAbsStrings _strings;
    private readonly IHelperObjectFactory _helperObjectFactory;

    public LabelTranslationUpdate(
      IViewUpdaterDataAccess viewUpdaterDataAccess,
      HtmlDocument htmldocument,
      ILegacyView view,
      string dataSourceName,
      ICoreAbsStrings strings,
      IHelperObjectFactory helperObjectFactory)
    {
      _viewUpdaterDataAccess = viewUpdaterDataAccess;
      _htmlDocument = htmldocument;
      _view = view;
      _dataSourceName = dataSourceName;
      _strings = strings;
      _helperObjectFactory = helperObjectFactory;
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
        List<IV2ViewItemLabel> viewItems = new List<IV2ViewItemLabel>();
        List<HtmlNode> htmlNodes = new List<HtmlNode>();
        //find all the span elements in the document
        foreach (var span in _htmlDocument.DocumentNode.Descendants().Where(o => DesignerTags.Equals(o.Name, "SPAN")))
        {
          // A span with no id falls back to a new GUID as item name; the GUID is not set on the
          // span itself.
          string spanId = span.GetAttributeValue("id", string.Empty);
          if (string.IsNullOrWhiteSpace(spanId))
          {
            spanId = Guid.NewGuid().ToString();
          }

          // Any non-empty data-viewitemid, even one that is not a number, counts as present, so
          // such spans are skipped here.
          if (StringUtils.IsNullOrEmpty(span.GetAttributeValue("data-viewitemid", string.Empty)))
          {
            if (!itemUpdated)
            {
              itemLog.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_VU_PROCLABELSONT"), WVLogIconType.Warning));

              itemUpdated = true;
              // CheckOnly needs only to know that some span lacks an ID, so the rest of the
              // document is not scanned.
              if (mode == WorkViewDoctorMode.CheckOnly)
                return itemUpdated;
            }

            IV2ViewItemLabel labelViewItem = _helperObjectFactory.CreateV2ViewItemLabel(_dataSourceName, new rmviewitem(), new rmviewitemlabel());
            labelViewItem.DisplayName = span.InnerText;
            labelViewItem.Type = ItemType.Label;
            labelViewItem.ItemName = spanId;
            labelViewItem.ViewID = _view.ID;
            viewItems.Add(labelViewItem);
            htmlNodes.Add(span);
          }
        }

        if (mode == WorkViewDoctorMode.SaveChanges && viewItems.Count > 0)
        {
          _viewUpdaterDataAccess.SaveViewItemList(_dataSourceName, viewItems);
          for (int i = 0; i < viewItems.Count; i++)
          {
            HtmlNode span = htmlNodes[i];
            IViewItem vi = viewItems.ElementAt(i);
            // vi.ID is read after SaveViewItemList; htmlNodes[i] is the span that produced
            // viewItems[i], so each ID lands on its own span.
            span.SetAttributeValue("data-viewitemid", vi.ID.ToString());
          }
          itemUpdated |= true;
        }

        return itemUpdated;
      });
    }
  }
}
