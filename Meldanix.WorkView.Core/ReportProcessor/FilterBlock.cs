/*
 * Iterates WorkView view-data rows returned by a filter query. InitializeIteration extracts the
 * settings blocks once and hands them, with the block detail, to executeFilter, which builds
 * _filterQuery. During that call the settings use the IFilterRuntime methods to add constraints,
 * sorts, parentheses and connectors. GetNextObject then returns rows until the results yield null.
 */
namespace Meldanix.WorkView.Core.ReportProcessor {
	using System;

	/// <summary>Runtime implementation for filter query template blocks.</summary>
	class FilterBlock : IterativeTemplateBlock, IFilterRuntime {
		protected TemplateBlockList _settings;
		protected IFilterQuery _filterQuery;
		protected object _sourceObject;
		private IQueryResults _queryResults;

		private long _openParenthesisCount = 0;

		internal FilterBlock(TemplateBlock parent, string filterSpec)
			: base(parent, MacroType.Filter, filterSpec) {
			this.MaintainsDataCount = true;
			this.MaxResults = -1;
		}

		//these handle the before execution of the filter
        #region Setting Methods
		public bool? ConstrainToParent { get; set; }

		public System.Boolean ForCountOnly { get; set; }

		public long MaxResults { get; set; }

		public void AddConstraint(string dataAddress, string value, string op = "=", wvConnector connector = default(wvConnector)) {
          // Here the connector goes into the constraint properties. The value text is resolved
          // against _sourceObject, the original source, which may still be view data.
          IFilterQueryConstraintProps  filterSettingToAdd =  new Meldanix.WorkView.Core.FilterQuery.FilterQueryConstraintProps(
                    dataAddress, Meldanix.Common.Core.WorkView.WorkViewUtilities.StringOperatorToWvOperator(op),
                    this.ResolveMetadataValue(this._sourceObject, value, true, false).ToString(), connector, default(wvGrouping));     
            IFilterConstraint constraint = this._filterQuery.AddConstraint(filterSettingToAdd);
			// Pending opening parentheses attach to this constraint and reset, and
			// AddClosedParenthesis and SetConnector then act on this constraint.
			constraint.LeftParenCount = this._openParenthesisCount;
			this._openParenthesisCount = 0;
			this.previousConstraint = constraint;
		}


        public void AddSort(string dataAddress, SortType sortOrder) {
			this._filterQuery.AddSort(dataAddress, sortOrder);
		}

		public bool SuppressCaching { get; set; }

		private IFilterConstraint previousConstraint { get; set; }

		public long AddOpenParenthesis() {
			return ++this._openParenthesisCount;
		}

		public long AddClosedParenthesis() {
			return ++previousConstraint.RightParenCount;
		}

		public void SetConnector(wvConnector connector) {
			this.previousConstraint.ConnectorFlags = connector;
		}
		#endregion
		protected override bool InitializeIteration(object sourceObject) {
			// The original source, possibly view data, is kept for resolving constraint values,
			// while the filter is given the underlying object.
			_sourceObject = sourceObject;
			if (sourceObject is IViewData) {
				sourceObject = (sourceObject as IViewData).GetObject();
			}
			//inherited templateblocks replace DataObjectHelper.ScriptConstraints except for the base query conditions settings
			//which are parsed out here in the execute
			//before executing the search validate the filter settings
			if (_settings == null) {
				_settings = this.ExtractComponentsOfType(MacroType.FilterSettings);
			}
			// Cleared before each run so that a query from an earlier iteration is not passed back
			// into executeFilter.
			_filterQuery = null;
			_queryResults = executeFilter(this._blockDetail, sourceObject as IObject, ref _filterQuery, this._settings, this.ConstrainToParent);
			return true;
		}

		protected override object GetNextObject() {
			return _queryResults.GetNextViewData();
		}

		protected override bool ShutdownIteration() {
			return true;
		}
	}
}
