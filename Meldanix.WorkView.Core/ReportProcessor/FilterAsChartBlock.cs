/*
 * Runs a WorkView filter as a summary query and turns the grouped results into a chart. Execute
 * first runs the child components, then passes the settings blocks, GroupByField and DataSource to
 * executeFilterForSummary, which fills _filterQuery. While that query is built, the IFilterRuntime
 * methods let settings add constraints, sorts and parentheses. The results are loaded into an
 * aggregate data set keyed by one or two group fields, and the chart is drawn from it.
 */
namespace Meldanix.WorkView.Core.ReportProcessor {
    using System;
    using System.Configuration;
    /// <summary>Runtime implementation for filter summary template blocks.</summary>
    class FilterAsChartBlock : ChartBlock, IFilterRuntime {
        protected TemplateBlockList _settings;
        private object _sourceObject;
        private IFilterQuery _filterQuery;
        private long _openParenthesisCount = 0;


        internal FilterAsChartBlock(TemplateBlock parent, string blockParameters)
            : base(parent, blockParameters, MacroType.FilterAsChart) {
            // "#_count" makes each data point a row count rather than a field value.
            this.DataSource = "#_count";
        }

        public string DataSource { get; internal set; }

        //these handle the before execution of the filter
        #region Setting Methods
        public bool? ConstrainToParent { get; set; }

        public System.Boolean ForCountOnly { get; set; }

        public long MaxResults { get; set; }

        private IFilterConstraint previousConstraint { get; set; }

        /// <summary>
        /// Sets the connector on the last added constraint, so a constraint must have been added
        /// first.
        /// </summary>
        public void SetConnector(wvConnector connector) {
            this.previousConstraint.ConnectorFlags = connector;
        }

        public void AddConstraint(string dataAddress, string value, string op = "=", wvConnector connector = default(wvConnector)) {
            IFilterQueryConstraintProps IFilterQueryConstraintProps = new Meldanix.WorkView.Core.FilterQuery.FilterQueryConstraintProps(
                    dataAddress, Meldanix.Common.Core.WorkView.WorkViewUtilities.StringOperatorToWvOperator(op),
                    this.ResolveMetadataValue(this._sourceObject, value, true, false).ToString());
            IFilterConstraint constraint = this._filterQuery.AddConstraint(IFilterQueryConstraintProps);
            // Opening parentheses requested since the last constraint are attached to this one,
            // then the pending count resets; e.g. two AddOpenParenthesis calls followed by a
            // constraint give LeftParenCount 2.
            constraint.LeftParenCount = this._openParenthesisCount;
            this._openParenthesisCount = 0;
            this.previousConstraint = constraint;
        }


        public void AddSort(string dataAddress, SortType sortOrder) {
            this._filterQuery.AddSort(dataAddress, sortOrder);
        }

        public bool SuppressCaching { get; set; }

        public long AddOpenParenthesis() {
            return ++this._openParenthesisCount;
        }

        /// <summary>
        /// Closing parentheses go onto the last added constraint rather than waiting for the next
        /// one.
        /// </summary>
        public long AddClosedParenthesis() {
            return ++this.previousConstraint.RightParenCount;
        }
        #endregion

        protected internal override void Execute(object sourceObject) {
            // Stored so that constraint values added by the settings resolve against the original
            // source, before view data is unwrapped below.
            this._sourceObject = sourceObject;
            //inherited templateblocks replace DataObjectHelper.ScriptConstraints except for the base query conditions settings
            //which are parset out here in the execute
            //before executing the search validate the filter settings
            if (_settings == null) {
                _settings = this.ExtractComponentsOfType(MacroType.FilterSettings);
            }

            this.executeComponents(sourceObject);
            string filterBlockDetail = this._blockDetail.Substring(0);

            // View data is unwrapped to its object; only an object or no object is supported, and
            // anything else throws.
            if (sourceObject is IViewData) {
                sourceObject = (sourceObject as IViewData).GetObject();
            }

            if (sourceObject is Meldanix.WorkView.Core.Object || sourceObject == null) {
                var queryResults = executeFilterForSummary(
                    filterBlockDetail as string,
                    sourceObject as IObject,
                    this._settings,
                    this.GroupByField,
                    this.DataSource,
                    ref _filterQuery);
                // Which createDataSetFromFilterData overload runs depends on the type of
                // queryResults.
                this.createDataSetFromFilterData(queryResults);
            } else
                throw new NotImplementedException("FilterAsChart object source has not been implemented: " + sourceObject.GetType().Name);
            this.createChartFromDataSet(sourceObject);
        }

        private void createDataSetFromFilterData(ReportableItemList queryResults) {
            // One group field gives a simple map keyed by that field. Two or more, e.g.
            // "Status,Owner", give a stacked map keyed by the first and second fields, and any
            // further fields are unused. A missing field becomes an empty key.
            string[] dataKeys = this.GroupByField.Split(',');
            if (dataKeys.Length == 1) {
                //sum the aggregate of the first one over all objects
                this.DataSet = new AggregateNameValueMap();
            } else {
                this.DataSet = new AggregateStackedNameValueMap();
            }

            foreach (ReportableItem entity in queryResults) {
                string key = entity.ContainsProperty(dataKeys[0]) ? entity[dataKeys[0]].ToString() : "";
                string val = (dataKeys.Length > 1 && entity.ContainsProperty(dataKeys[1])) ? entity[dataKeys[1]].ToString() : "";
                // With "#_count" the row's "_count" property is the data point; otherwise the
                // property named by DataSource is converted to decimal.
                decimal dataPoint = (DataSource[0] == '#' && DataSource == "#_count") ? Convert.ToDecimal(entity["_count"]) : Convert.ToDecimal(entity[DataSource]);
                if (dataKeys.Length == 1) {
                    // simple dataset
                    this.DataSet.AddDataPointToDataSet(key, dataPoint);
                } else {
                    // stacked dataset
                    (this.DataSet as AggregateStackedNameValueMap).AddDataPointToDataSet(key, val, dataPoint);
                }
            }
        }

        private void createDataSetFromFilterData(QueryResults queryResults) {
            string[] dataKeys = this.GroupByField.Split(',');
            if (dataKeys.Length == 1) {
                //sum the aggregate of the first one over all objects
                this.DataSet = new AggregateNameValueMap();
            } else {
                this.DataSet = new AggregateStackedNameValueMap();
            }

            IViewData viewData;
            while ((viewData = queryResults.GetNextViewData()) != null) {
                string key = "";
                string val = "";
                object fldValue = null;
                if (dataKeys.Length == 1) {
                    if ( !viewData.TryGetFieldValueBy(GroupByField, out fldValue) ) fldValue = "";
                    key = fldValue.ToString();
                } else {
                    if (!viewData.TryGetFieldValueBy(dataKeys[0], out fldValue)) fldValue = "";
                    key = fldValue.ToString();
                    if (!viewData.TryGetFieldValueBy(dataKeys[1], out fldValue)) fldValue = "";
                    val = fldValue.ToString();
                }

                decimal dataPoint = 0.0m;
                // Here each row counts as 1 in count mode. Otherwise the view-data field is
                // parsed, falling back to the object's attribute, and text that does not parse
                // gives 0.
                if (DataSource[0] == '#' && DataSource == "#_count") {
                    dataPoint = 1.0m;
                } else {
                    object IViewDataVal = null;
                    if (viewData.TryGetFieldValueBy(DataSource, out IViewDataVal)) {
                        decimal.TryParse(IViewDataVal.ToString(), out dataPoint);
                    } else {
                        String valString = viewData.GetObject().GetAttributeValueBy(DataSource, false);
                        if (!StringUtils.IsNullOrEmpty(valString)) {
                            decimal.TryParse(valString, out dataPoint);
                        }
                    }
                }
                if (dataKeys.Length == 1) {
                    // simple dataset
                    this.DataSet.AddDataPointToDataSet(key, dataPoint);
                } else {
                    // stacked dataset
                    (this.DataSet as AggregateStackedNameValueMap).AddDataPointToDataSet(key, val, dataPoint);
                }
            }
        }
    }
}
