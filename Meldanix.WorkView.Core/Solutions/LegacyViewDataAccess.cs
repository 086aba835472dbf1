/*
 * Loads the screens and views whose EDITORVERSION equals 2 from a data source, in a fixed order,
 * and turns each row into a legacy object through the helper object factory. Both methods follow
 * the same path: they build a static query, hand it to the metadata list reader, and map the
 * single table object in each aggregate row with a factory call that also receives the data source
 * name.
 */
using Meldanix.Common;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Core.Data;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;
using ICoreObjectList_ILegacyScreen = Meldanix.ICoreObjectList<Meldanix.WorkView.Solutions.ILegacyScreen>;
using ICoreObjectList_ILegacyView = Meldanix.ICoreObjectList<Meldanix.WorkView.ILegacyView>;
using rmscreen = FenteLor.rmscreen;
using rmview = FenteLor.rmview;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Solutions;

internal class LegacyViewDataAccess : DataAccessBase, ILegacyViewDataAccess
{
    private readonly IMetadataListDataAccess _metadataListDataAccess;
    private readonly IHelperObjectFactory _helperObjectFactory;

    public LegacyViewDataAccess(
        IMetadataListDataAccess metadataListDataAccess,
        IHelperObjectFactory helperObjectFactory)
    {
        // Both dependencies are required because every query result is mapped through the factory.
        Guard.VerifyArgumentNotNull(metadataListDataAccess, nameof(metadataListDataAccess));
        Guard.VerifyArgumentNotNull(helperObjectFactory, nameof(helperObjectFactory));

        _metadataListDataAccess = metadataListDataAccess;
        _helperObjectFactory = helperObjectFactory;
    } //end constructor


    public ICoreObjectList_ILegacyScreen GetLegacyScreens(string dataSourceName)
    {
        // Ordering by SCREENID returns screens in ascending ID order.
        var query = Select.From<rmscreen>()
            .Where.Column(rmscreen.Columns.EDITORVERSION).Equals.ConstantValue(2L)
            .OrderAscendingBy.Column(rmscreen.Columns.SCREENID)
            .EndQuery;

        return _metadataListDataAccess.GetDataObjects(
            dataSourceName,
            query, aggObj => _helperObjectFactory.CreateLegacyScreen(dataSourceName, aggObj.GetDataObject<rmscreen>()));
    } //end GetLegacyScreens


    public ICoreObjectList_ILegacyView GetLegacyViews(string dataSourceName)
    {
        // Sorting by SCREENID and then SEQUENCEID groups views by their owning screen and keeps
        // each screen's views in sequence order.
        var query = Select.From<rmview>()
            .Where.Column(rmview.Columns.EDITORVERSION).Equals.ConstantValue(2L)
            .OrderAscendingBy.Column(rmview.Columns.SCREENID)
            .OrderAscendingBy.Column(rmview.Columns.SEQUENCEID)
            .EndQuery;

        return _metadataListDataAccess.GetDataObjects(
            dataSourceName,
            query, aggObj => _helperObjectFactory.CreateLegacyView(dataSourceName, aggObj.GetDataObject<rmview>()));
    } //end GetLegacyViews
} //end class LegacyViewDataAccess
