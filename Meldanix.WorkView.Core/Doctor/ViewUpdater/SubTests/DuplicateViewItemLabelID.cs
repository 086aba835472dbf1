/*
 * Repairs label spans in a view's designer markup whose data-viewitemid is missing from the view's
 * stored V2 view items, or repeats an ID already claimed by an earlier span. Run loads the view's
 * items once, walks every SPAN in document order, and queues a new label view item for each faulty
 * span in a list kept index-aligned with a list of those spans. In SaveChanges mode the queued
 * items are saved and each saved item's ID is written back onto its span. In any other mode only
 * warnings are logged and the result stays false.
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
  internal class DuplicateViewItemLabelID : IWorkViewDoctorSubTest
  {
    private IViewUpdaterDataAccess _viewUpdaterDataAccess;
    private HtmlDocument _htmlDocument;
    private ILegacyView _view;
    private string _dataSourceName;
    private readonly IHelperObjectFactory _helperObjectFactory;
    private readonly ICoreAbsStrings _strings;

    public DuplicateViewItemLabelID(
      IViewUpdaterDataAccess viewUpdaterDataAccess,
      HtmlDocument htmldocument,
      ILegacyView view,
      string dataSourceName,
      IHelperObjectFactory helperObjectFactory,
      ICoreAbsStrings strings)
    {
      _viewUpdaterDataAccess = viewUpdaterDataAccess;
      _htmlDocument = htmldocument;
      _view = view;
      _dataSourceName = dataSourceName;
      _helperObjectFactory = helperObjectFactory;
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
        // Records each view item ID the first time a span uses it; a later span whose ID is
        // already a key here is treated as a duplicate.
        Dictionary<long, IList<IViewItem>> viewItemCheck = new Dictionary<long, IList<IViewItem>>();
        bool itemUpdated = false;
        // viewItems and htmlNodes grow together, so index i in one matches index i in the other;
        // the write-back loop after the save depends on this.
        List<IV2ViewItemLabel> viewItems = new List<IV2ViewItemLabel>();
        List<HtmlNode> htmlNodes = new List<HtmlNode>();
        ICoreObjectList<IViewItem> viewItemsForView = _viewUpdaterDataAccess.GetV2ViewItemsForView(_dataSourceName, _view.ID);
        //find all the span elements in the document
        foreach (var span in _htmlDocument.DocumentNode.Descendants().Where(o => DesignerTags.Equals(o.Name, "SPAN")))
        {
          long idViewItem = 0;
          // Spans whose data-viewitemid is empty or not a whole number are skipped entirely,
          // neither checked nor renumbered.
          string spanViewItemID = span.GetAttributeValue("data-viewitemid", string.Empty);
          //if we have the id and the token is a number.
          if (StringUtils.IsNotNullOrEmpty(spanViewItemID) && long.TryParse(spanViewItemID, out idViewItem))
          {
            //how many view items have this id?
            IViewItem vi = viewItemsForView.FirstOrDefault(o => o.ID == idViewItem);
            // No stored item has this ID, e.g. a span carrying 987 when the view's items hold only
            // 12 and 40, so a brand-new label item is queued for the span.
            if (vi == null)
            {
              string spanId = span.GetAttributeValue("id", string.Empty);
              if (string.IsNullOrWhiteSpace(spanId))
              {
                // ItemName needs a value; the GUID goes only into the new item and is not written
                // back to the span's id attribute.
                spanId = Guid.NewGuid().ToString();
              }

              IV2ViewItemLabel newViewItemLabel = _helperObjectFactory.CreateV2ViewItemLabel(_dataSourceName, new rmviewitem(), new rmviewitemlabel());
              newViewItemLabel.DisplayName = span.InnerText;
              newViewItemLabel.Type = ItemType.Label;
              newViewItemLabel.ItemName = spanId;
              newViewItemLabel.ViewID = _view.ID;
              viewItems.Add(newViewItemLabel);
              htmlNodes.Add(span);

              itemLog.Children.Add(new WVResultsLogItem(_strings.GetString("STR_RC_WVD_LABEL_FOUND_INVALID_ID", span.InnerText), WVLogIconType.Warning));
            }
            else if (viewItemCheck.ContainsKey(idViewItem))
            {
              viewItemCheck[idViewItem].Add(vi);

              // The first span with this ID keeps it; this span gets a new label item that reuses
              // the existing item's ItemName but its own display text.
              IV2ViewItemLabel newViewItemLabel = _helperObjectFactory.CreateV2ViewItemLabel(_dataSourceName, new rmviewitem(), new rmviewitemlabel());
              newViewItemLabel.DisplayName = span.InnerText;
              newViewItemLabel.Type = ItemType.Label;
              newViewItemLabel.ItemName = vi.ItemName;
              newViewItemLabel.ViewID = _view.ID;
              viewItems.Add(newViewItemLabel);
              htmlNodes.Add(span);
              itemLog.Children.Add(new WVResultsLogItem(_strings.GetString("STR_RC_WVD_DUPLICATE_LABEL_ID_FOUND", span.InnerText), WVLogIconType.Warning));
            }
            else
            {
              // First span seen with a valid, known ID: it is remembered and left as it is.
              IList<IViewItem> vis = new List<IViewItem>();
              vis.Add(vi);
              viewItemCheck.Add(idViewItem, vis);
            }
          }
        }

        if (mode == WorkViewDoctorMode.SaveChanges && viewItems.Count > 0)
        {
          _viewUpdaterDataAccess.SaveViewItemList(_dataSourceName, viewItems);
          // vi.ID is read after SaveViewItemList, so the IDs written onto the spans are the ones
          // the save left on the queued items.
          for (int i = 0; i < viewItems.Count; i++)
          {
            HtmlNode span = htmlNodes[i];
            IViewItem vi = viewItems.ElementAt(i);
            span.SetAttributeValue("data-viewitemid", vi.ID.ToString());
            itemLog.Children.Add(new WVResultsLogItem(_strings.GetString("STR_RC_WVD_LABEL_ISSUED_NEW_ID", span.InnerText), WVLogIconType.Warning));
          }
          itemUpdated |= true;
        }

        return itemUpdated;
      });
    }
  }
}
