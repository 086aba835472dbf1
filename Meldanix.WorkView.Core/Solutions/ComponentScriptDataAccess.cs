/*
 * Looks up component script records for a data source in three ways: by owning component, by
 * primary component among components with a given status, and by component type. Each method
 * builds a query with the fluent Select builder that leaves one `.Value` placeholder. It then
 * passes the query to the metadata list data access, along with the argument that fills that
 * placeholder and a mapper that wraps each returned aggregate as a ComponentScript tied to the
 * same data source name.
 */
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Core.Data;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Data.Solutions;
using Meldanix.WorkView.Solutions;
using Meldanix.Common;

namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// This is an internal DataAccess layer that can use other data access layers
    /// </summary>
    internal class ComponentScriptDataAccess : DataAccessBase, IComponentScriptDataAccess
    {
        /// <summary>
        /// Both dependencies are checked before being stored, so a missing one fails at
        /// construction rather than on the first query.
        /// </summary>
        public ComponentScriptDataAccess(IMetadataListDataAccess metadataListDataAccess, IDataObjectHelper dataObjectHelper)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(metadataListDataAccess, nameof(metadataListDataAccess));
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));

            _metadataListDataAccess = metadataListDataAccess;
            _dataObjectHelper = dataObjectHelper;
        }

        /// <summary>
        /// Takes the rmcomponentscript part of the aggregate row and wraps it, carrying the data
        /// source name along with it.
        /// </summary>
        private IComponentScript CreateComponentScript(string dataSourceName, AggregateDataObject aggObj)
        {
            return new ComponentScript(dataSourceName, aggObj.GetDataObject<FenteLor.rmcomponentscript>());
        }

        /// <summary>
        /// Gets the component scripts by component ID.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="componentId">The component id.</param>
        /// <returns></returns>
        public ICoreObjectList<IComponentScript> GetComponentScriptsByComponentID(string dataSourceName, long componentId)
        {
            // Single-table query; the trailing Value placeholder is bound to componentId by the
            // call below.
            IQuery componentScriptQuery = Select
                 .From<rmcomponentscript>()
                    .Where.Column(rmcomponentscript.Columns.RMCOMPONENTID).Equals.Value
                    .EndQuery;

            return this._metadataListDataAccess.GetDataObjects<IComponentScript>(dataSourceName, componentScriptQuery, (AggregateDataObject aggObj) => 
            {
                return CreateComponentScript(dataSourceName, aggObj);              
            }, componentId);
        }

        /// <summary>
        /// Gets the component scripts by primary component ID.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="primaryComponentId">The primary component id.</param>
        /// <returns></returns>
        public ICoreObjectList<IComponentScript> GetComponentScriptsByPrimaryComponentID(string dataSourceName, long primaryComponentId)
        {
            // The join brings in each script's component so the filter can test its status against
            // ActiveComponentStatus and its PRIMARYCOMPONENTID against the bound value; both
            // conditions sit on the joined table, so scripts with no matching component row have
            // nulls there and fail the filter.
            IQuery componentScriptQuery = Select
                 .From<rmcomponentscript>().LeftOuterJoin<rmcomponent>().On
                    .Column(rmcomponentscript.Columns.RMCOMPONENTID).Equals.Column(rmcomponent.Columns.RMCOMPONENTID)
                .Where
                    .Column(rmcomponent.Columns.ACTIVESTATUS).Equals.ConstantValue(ActiveComponentStatus)
                    .And.Column(rmcomponent.Columns.PRIMARYCOMPONENTID).Equals.Value
                    .EndQuery;

            return this._metadataListDataAccess.GetDataObjects<IComponentScript>(dataSourceName, componentScriptQuery, (AggregateDataObject aggObj) =>
            {
                return CreateComponentScript(dataSourceName, aggObj);
            }, primaryComponentId);
        }

        public ICoreObjectList<IComponentScript> GetComponentScriptsForComponentType(string dataSourceName, ComponentType componentType)
        {
            // Same join as the primary-component lookup, but filtered only on the component's type
            // and with no status condition.
            IQuery componentScriptQuery = Select
                 .From<rmcomponentscript>().LeftOuterJoin<rmcomponent>().On
                    .Column(rmcomponentscript.Columns.RMCOMPONENTID).Equals.Column(rmcomponent.Columns.RMCOMPONENTID)
                .Where
                    .Column(rmcomponent.Columns.RMCOMPONENTTYPE).Equals.Value
                    .EndQuery;


            // The ComponentType enum value itself is passed as the argument for the
            // RMCOMPONENTTYPE placeholder.
            return this._metadataListDataAccess.GetDataObjects<IComponentScript>(dataSourceName, componentScriptQuery, (AggregateDataObject aggObj) =>
            {
                return CreateComponentScript(dataSourceName, aggObj);
            }, componentType);
        }

        #region Fields

        /// <summary>
        /// Written into the primary-component query as a constant rather than bound as a parameter.
        /// </summary>
        private const long ActiveComponentStatus = 5L;

        private readonly IMetadataListDataAccess _metadataListDataAccess;
        private readonly IDataObjectHelper _dataObjectHelper;
        #endregion
    }
}
