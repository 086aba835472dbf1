/*
 * Replaces percentage heights stored for a legacy view's canvas items with fixed pixel heights
 * chosen by item type. Item names are first gathered from named Workview elements in the held HTML
 * document whose parent is not the designer's view element. The stored styles of view items with
 * those names are then read through the view updater data access. The first percentage height
 * found logs one warning, and in check mode ends the run at once with true. In save mode each
 * affected item's height style is rewritten and saved through the metadata list data access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using HtmlAgilityPack;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Solutions;
using Meldanix.WorkView.Data;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.ExtensionMethods;
using FenteLor;
using Meldanix.WorkView.Enumerations;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests
{
    internal class PercentageHeightUpdate : IWorkViewDoctorSubTest
    {
        private IViewUpdaterDataAccess _viewUpdaterDataAccess;
        private HtmlDocument _htmlDocument;
        private ILegacyView _view;
        private readonly string _dataSourceName;
        private readonly IMetadataListDataAccess _metadataListDataAccess;
        private readonly ICoreAbsStrings _strings;

        public PercentageHeightUpdate(string dataSourceName, IViewUpdaterDataAccess viewUpdaterDataAccess, HtmlDocument htmldocument,
            ILegacyView view, IMetadataListDataAccess metadataListDataAccess, ICoreAbsStrings strings)
        {
            _viewUpdaterDataAccess = viewUpdaterDataAccess;
            _htmlDocument = htmldocument;
            _view = view;
            _dataSourceName = dataSourceName;
            _metadataListDataAccess = metadataListDataAccess;
            _strings = strings;
        }

        /// <summary>
        /// This iteration of viewer updates percentage based height to absolute values
        /// </summary>
        /// <returns>HadPercertageHeights</returns>
        public async Task<bool> Run(WVResultsLogItem viewLog, WorkViewDoctorMode mode)
        {
            return await Task.Run(() =>
                    {
                        var hadPercertageHeights = false;
                        var viewItemNamesOnCanvas = new List<String>();
                        // Workview elements whose direct parent is the View div are skipped as
                        // navigation area; only the direct parent is checked.
                        foreach (var navOrWorkView in _htmlDocument.DocumentNode.Descendants().Where(o => DesignerTags.Equals(o.Name, "Workview")))
                        {
                            if (!(DesignerTags.Equals(navOrWorkView.ParentNode.GetAttributeValue("hy_designer", string.Empty), "View")))//if it is not in navigation area
                            {
                                //need to account for comments which do not have a name attr
                                var nameInHTML = navOrWorkView.GetAttributeValue("name", string.Empty);

                                if (StringUtils.IsNotNullOrEmpty(nameInHTML))
                                {
                                    viewItemNamesOnCanvas.Add(nameInHTML);
                                }
                            }
                        }
                        // With no named canvas items, no styles are read and the result is false.
                        if (viewItemNamesOnCanvas.Any())
                        {
                            foreach (var viewItem in _view.ViewItems)
                            {
                                // Items are matched by exact name through List.Contains.
                                if (viewItemNamesOnCanvas.Contains(viewItem.ItemName))
                                {
                                    foreach (var styleItem in _viewUpdaterDataAccess.GetStylesForViewItem(_dataSourceName, viewItem.ID))
                                    {
                                        // A height counts as a percentage when its value's text
                                        // contains a percent sign, as in "50%"; other style names
                                        // and pixel heights are left alone.
                                        if (String.Equals(styleItem.Name, "height", StringComparison.OrdinalIgnoreCase) &&
                                                StringUtils.Contains(styleItem.Value.ToString(), "%", StringComparison.OrdinalIgnoreCase))
                                        {//for items on canvas with height stored in % 
                                            // The warning is added only once per run. In CheckOnly
                                            // the first hit returns at once, so check runs change
                                            // nothing and read no further styles.
                                            if (!hadPercertageHeights)
                                            {
                                                viewLog.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_VU_REMPERBASEDHNONTOP"), WVLogIconType.Warning));
                                                hadPercertageHeights = true;
                                                if (mode == WorkViewDoctorMode.CheckOnly)
                                                {
                                                    return hadPercertageHeights;
                                                }
                                            }
                                            // Long text, encrypted long text and text attributes
                                            // get 75px, hotlist entries 34px and all others 22px.
                                            // The attribute type is read fresh by attribute ID,
                                            // while the hotlist flag comes from the view item's
                                            // own attribute.
                                            if (viewItem.Type == ItemType.Attribute)
                                            {
                                                var attributeInRM = _viewUpdaterDataAccess.GetAttribute(_dataSourceName, viewItem.Attribute.AttributeID);
                                                if (attributeInRM.Type == AttributeType.LongAlphaNumeric || attributeInRM.Type == AttributeType.LongTextWithEncryption ||
                                                    attributeInRM.Type == AttributeType.Text)
                                                {
                                                    styleItem.Value = "75px";//bc as it spans 3 lines by default
                                                }
                                                else if (viewItem.Attribute.GetFlag(AttributeOption.HotlistEntry))
                                                {
                                                    styleItem.Value = "34px";
                                                }
                                                else
                                                {
                                                    styleItem.Value = "22px";
                                                }
                                            }
                                            else if (viewItem.Type == ItemType.Report)
                                            {
                                                styleItem.Value = "250px";//bc as it spans 10 lines by default
                                            }
                                            else if (viewItem.Type == ItemType.UserControl)
                                            {
                                                styleItem.Value = "250px";//bc as it spans 10 lines by default
                                            }
                                            else if (viewItem.Type == ItemType.Document)
                                            {
                                                // Image documents get 250px; other documents get
                                                // 34px when their label shows and 22px when it is
                                                // hidden.
                                                if (viewItem.Document.ViewType == DocumentViewType.Image)
                                                {
                                                    styleItem.Value = "250px";//bc as it spans 10 lines by default
                                                }
                                                else if (viewItem.Document.IsShowLabel)//if it show label
                                                {
                                                    styleItem.Value = "34px";//bc as it spans 2 lines by default
                                                }
                                                else//label is hidden
                                                {
                                                    styleItem.Value = "22px";
                                                }
                                            }
                                            else if (viewItem.Type == ItemType.Hyperlink)
                                            {
                                                styleItem.Value = "22px";// default height  bc as it spans 1 line by default
                                            }
                                            // The save runs for every matched style, including
                                            // item types with no case above, which are written
                                            // back with their percentage value unchanged.
                                            _metadataListDataAccess.Update(_dataSourceName, styleItem.GetDataObjectCopy());
                                            // Stops after the first percentage height style of
                                            // this item, so further height entries for the same
                                            // item are not touched.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        return hadPercertageHeights;
                    });
        }
    }
}
