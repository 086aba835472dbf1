/*
 * Data access for the view updater doctor work covers several kinds of data. It reads legacy V2
 * screens, views, view items, styles and client scripts, and V3 screen and view components. It
 * also reads export translations, resource links, attributes and filters. Views and view item
 * labels are saved back.
 */
using System.Collections.Generic;

using FenteLor;
using Meldanix.WorkView.Core.Facades;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater;

/// <summary>
/// Every member takes the data source name first except ResetValues, and inherited
/// IResourceDataAccess members come with it.
/// </summary>
internal interface IViewUpdaterDataAccess : IResourceDataAccess
{
    IEnumerable<exporttranslate> GetExportTranslateItemsForViewItems(string dataSourceName, long viewid);

    ICoreObjectList<ILegacyScreen> GetV2ScreensLegacyQuery(string dataSourceName);
    IList<ILegacyScreen> GetV2Screens(string dataSourceName);
    IEnumerable<ILegacyView> GetV2Views(string dataSourceName);

    IReadOnlyList<IV3Component> GetV3Screens(string dataSourceName);
    IReadOnlyList<IV3Component> GetV3Views(string dataSourceName);

    IEnumerable<IScreen> GetActiveScreens(string dataSourceName);

    void SaveView(string dataSourceName, ILegacyView view);

    ICoreObjectList<IClientScript> GetV2ClientScriptsForScreen(string dataSourceName, long screenId);
    ICoreObjectList<IClientScript> GetV2ClientScriptsForView(string dataSourceName, long viewId);

    ICoreObjectList<IViewItem> GetV2ViewItemsForView(string dataSourceName, long viewId);
    void SaveViewItemList(string dataSourceName, IEnumerable<IV2ViewItemLabel> labels);

    ICoreObjectList<IV2Style> GetV2StylesForView(string dataSourceName, long viewId);

    ICoreObjectList<IV2Style> GetStylesForViewItem(string dataSourceName, long viewItemId);

    /// <summary>
    /// Resource links are selected by a parent id paired with that parent's ObjectType.
    /// </summary>
    List<rmresourcexresource> GetResourceXResources(string dataSourceName, long parentId, ObjectType parentType);

    IAttribute GetAttribute(string dataSourceName, long attrId);
    IFilter GetFilter(string dataSourceName, long filterId);

    void ResetValues();
}
