/*
 * Reads event log rows for a WorkView object from the rmeventlog table and runs the child
 * components once per row, exposing each row as an "EventItem" with ID, date, type, transaction,
 * object, class, user and description. GetEventLogs builds a fresh DynamicQuery on each call: it
 * lets the extracted filter settings execute, then adds the table selection, an object ID
 * constraint and a fixed sort, and finally compiles and runs the query. The IFilterRuntime members
 * let settings add equality constraints and sorts to that query. Parentheses are refused with an
 * exception, and SetConnector does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Select = Meldanix.Data.DynamicQuery.Select;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class IterateEventLog : TemplateBlock, IFilterRuntime
    {
        /// <summary>
        /// Filter-setting child components, extracted on first use and executed on every call to
        /// GetEventLogs.
        /// </summary>
        protected TemplateBlockList _settings;
        /// <summary>
        /// Query being assembled for the current GetEventLogs call; AddConstraint and AddSort
        /// create one if none exists yet.
        /// </summary>
        private DynamicQuery _dynamicQuery;

        internal IterateEventLog(TemplateBlock parent, string macro, string blockParameters) :
            base(parent, MacroType.IterateEventLog, blockParameters)
        {
            _blockDetail = _blockDetail.Trim();

			// constrain to single legacy object
			this.ConstrainToParent = true;
			
			// Allow unlimited results
			MaxResults = -1;
        }

        #region Additional Properties
		
        public bool ForCountOnly { get; set; }

        /// <summary>
        /// Upper bound checked in Execute; -1, the constructor default, means no limit because of
        /// the unsigned comparison there.
        /// </summary>
        public Int64 MaxResults { get; set; }

        #endregion
		

        #region Execute and related methods
        protected internal override void Execute(object sourceObject)
        {
            IList<rmeventlog> list = this.GetEventLogs(sourceObject);
            foreach (ReportableItem eventItem in this.ToReportableItemList(list))
            {
                // Both sides are compared as unsigned, so a MaxResults of -1 becomes the largest
                // ulong and never stops the loop; with MaxResults 10 the loop breaks once the
                // iteration count exceeds 10.
                if ((ulong)_iterationCount > (ulong)MaxResults)
                {
                    break;
                }

                this.executeComponents(eventItem);
            }
        }

        protected internal IList<rmeventlog> GetEventLogs(object sourceObject)
        {
            // Setup filter settings
            if (this._settings == null)
            {
                this._settings = this.ExtractComponentsOfType(MacroType.FilterSettings);
                this.fixupSettingsForMeldanixData();
            }
            // A new query is created before the settings run, so constraints and sorts added
            // through AddConstraint or AddSort during that step go into this call's query rather
            // than an earlier one.
            this._dynamicQuery = new DynamicQuery();
            this._settings.Execute(sourceObject);

            DatabaseContext databaseContext = new DatabaseContext(Session.DataSourceName);
            if (this._dynamicQuery == null)
            {
                this._dynamicQuery = new DynamicQuery();
            }
            this._dynamicQuery.Add(Select.From<rmeventlog>().End);

            // Constrain to legacy object events
            if (sourceObject != null || this.ConstrainToParent == true)
            {
                // The constructor sets ConstrainToParent to true, so unless that is changed every
                // call constrains to the object, and a source that is not an IObject, including
                // null, throws.
                IObject obj = sourceObject as IObject;
                if (obj == null)
                {
                    throw new Exception("Object History is only accessible from and constrained to Workview objects sources at this time.");
                }
                Where whereObjID = Where.Column(rmeventlog.Columns.OBJECTID).Equals.Value.End;
                whereObjID.AddParameters(obj.ID);
                this._dynamicQuery.Add(whereObjID);
            }

            //Sort Results
            Order order = Order.AscendingBy.Column(rmeventlog.Columns.EVENTID).End;
            // Rows come ordered by event ID ascending, then by event date descending among equal
            // IDs.
            Order order2 = Order.DescendingBy.Column(rmeventlog.Columns.EVENTDATE).End;
            this._dynamicQuery.Add(order);
            this._dynamicQuery.Add(order2);
            IQuery query = this._dynamicQuery.Compile();
            // Each result row is mapped to an rmeventlog object and gathered into a list, so the
            // query has run fully before iteration starts.
            return databaseContext.Execute(query, Array.Empty<object>()).Select((AggregateDataObject x) => x.GetDataObject<rmeventlog>(null)).ToList<rmeventlog>();
        }

        private ReportableItemList ToReportableItemList(IList<rmeventlog> list)
        {
            ReportableItemList reportableItemList = new ReportableItemList("EventItems");
            foreach (rmeventlog rmEventHistory in list)
            {
                ReportableItem reportableItem = new ReportableItem("EventItem");
                reportableItem["ID"] = rmEventHistory.eventid;
                reportableItem["EventDate"] = rmEventHistory.eventdate;
                reportableItem["EventType"] = rmEventHistory.eventtype;
                reportableItem["TransactionID"] = rmEventHistory.transactionid;
                reportableItem["ObjectID"] = rmEventHistory.objectid;
                reportableItem["ClassID"] = rmEventHistory.classid;
                reportableItem["UserName"] = rmEventHistory.username;
                reportableItem["Description"] = rmEventHistory.eventdescription;
                reportableItemList.Add(reportableItem);
            }
            return reportableItemList;
        }

        #endregion

        #region IFilterRuntime Members

        /// <summary>
        /// Always builds an equality test on the rmeventlog column named by dataAddress, with value
        /// bound as a parameter, and joins it to the query with AND or OR according to connector.
        /// </summary>
        public void AddConstraint(string dataAddress, string value, string op = "=", wvConnector connector = wvConnector.AndConnector)
        {
            if (this._dynamicQuery == null)
            {
                this._dynamicQuery = new DynamicQuery();
            }
            TableDefinition tableDefinition = TableDefinitionManager.GetTableDefinition<rmeventlog>(false);
            Where where = Where.Column(DatabaseColumn.Create(dataAddress, tableDefinition)).Equals.Value.End;
            where.AddParameters(value);
            Connector connector2 = ((connector == wvConnector.AndConnector) ? Connector.And : Connector.Or);

            this._dynamicQuery.Add(where, connector2);
        }

        public void AddSort(string dataAddress, SortType sortOrder)
        {
            if (this._dynamicQuery == null)
            {
                this._dynamicQuery = new DynamicQuery();
            }
            TableDefinition tableDefinition = TableDefinitionManager.GetTableDefinition<rmeventlog>(false);

            // SortType.ASC gives an ascending order; every other value gives a descending one.
            Order order = ((sortOrder == SortType.ASC) ? Order.AscendingBy.Column(DatabaseColumn.Create(dataAddress, tableDefinition)).End : Order.DescendingBy.Column(DatabaseColumn.Create(dataAddress, tableDefinition)).End);

            this._dynamicQuery.Add(order);
        }

		public	Boolean? ConstrainToParent		{ get; set; }

        public long AddOpenParenthesis()
        {
            throw new Exception("Parenthesis are not support here at this time");
        }

        public long AddClosedParenthesis()
        {
            throw new Exception("Parenthesis are not support here at this time");
        }

        public void SetConnector(wvConnector connector)
        {
            return;
        }

        //Not currently used here
        public Boolean SuppressCaching
        {
            get;
            set;
        }

        //Fix dual dataaddress types of errors
        private void fixupSettingsForMeldanixData()
        {
            FilterSetting newWhereClause = null;
            foreach (FilterSetting setting in this._settings)
            {
                switch (this._settingName)
                {
                    case "where":
                    case "addconstraint":
                        newWhereClause = setting;
                        break;
                    case "and":
                        newWhereClause._connectorForNextHDWhereClause = wvConnector.AndConnector;
                        break;
                    case "or":
                        newWhereClause._connectorForNextHDWhereClause = wvConnector.OrConnector;
                        break;
                    default:
                        continue;
                }
            }
        }

        #endregion
    }
}
