/*
 * Models one condition in a filter's constraint list. FilterConstraintProperties holds the columns
 * stored on the constraint row: filter, sequence, data address, value, connector, grouping and
 * operator. FilterConstraint adds in-memory state that the row does not store, namely parenthesis
 * counts, scope, and user-entry and resolution markers. It also resolves the attribute named by
 * the last segment of the data address, and a named form of that address, through the providers,
 * caching each result in a field. The GroupingFlags override keeps the parenthesis counts in step
 * with the grouping flags on construction and on each set.
 */
using Meldanix.Common;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Core.Extensions;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{	
	internal class FilterConstraint : FilterConstraintProperties, IFilterConstraint, ITruthTableConstraint, IDataObjectContainer<rmfilterconstraint>, IDataAddress, ISequencable
	{
		private long _leftParenCount;
		private long _rightParenCount;
		private ConstraintScope _constraintScope;
		private IAttribute _attribute;
		private readonly IProviderAccess _providerAccess;
		private readonly IDataObjectHelper _dataObjectHelper;
		private readonly string _dataSourceName;
        private bool _isFilterDataSetSearchConstraint;
        private string _namedDottedAddress;
		
		internal FilterConstraint(string dataSourceName, rmfilterconstraint dataObject, IDataObjectHelper dataObjectHelper) : base (dataObject)
		{
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(dataObjectHelper?.ProviderAccess, "ProviderAccess");

            // Reassigning the loaded value runs the GroupingFlags setter, which sets
            // LeftParenCount, RightParenCount or both to 1 when the row's grouping flags mark
            // parentheses.
            GroupingFlags = this.GroupingFlags;
			this._dataObjectHelper = dataObjectHelper;
			this._providerAccess = dataObjectHelper.ProviderAccess;
			this._dataSourceName = dataSourceName;
            this.IsResolved = false;
        }

		internal FilterConstraint(string dataSourceName, IDataObjectHelper dataObjectHelper) : this(dataSourceName, new rmfilterconstraint(), dataObjectHelper) {}

		public string DataSourceName { get { return _dataSourceName; } }

		private IAttributeProvider AttributeProvider { get { return _providerAccess.AttributeProvider; } }

		private IFilterProvider FilterProvider { get { return _providerAccess.FilterProvider; } }

		public long Sequence { get { return SequenceID; } }
		
		public Meldanix.Data.Operator MeldanixDataOperator
		{
			get
			{
				return this.Operator.ToMeldanixDataOperator();
			}
		}

		public Meldanix.Data.Connector MeldanixDataConnector
		{
			get
			{
				return ConnectorFlags.ToMeldanixDataConnector();
			}
		}
		
		[DatabaseColumn(rmfilterconstraintColumn.groupingflags)]
		public override wvGrouping GroupingFlags
		{
			get
			{
				return (wvGrouping)(int)DataObject.groupingflags;
			}

			set
			{
				wvGrouping newGroupingFlags = value;
				DataObject.groupingflags = (long)(Convert.ToDecimal(value));

				// Counts are only raised to 1 here and never cleared. Setting wvGroupingJustAParen
				// sets both to 1, and any other non-paren flag leaves the current counts as they
				// are.
				if (newGroupingFlags == wvGrouping.wvGroupingLeftParens || newGroupingFlags == wvGrouping.wvGroupingJustAParen)
				{
					LeftParenCount = 1;
				}

				if (newGroupingFlags == wvGrouping.wvGroupingRightParens || newGroupingFlags == wvGrouping.wvGroupingJustAParen)
				{
					RightParenCount = 1;
				}
			}
		}

		public long LeftParenCount
		{

			get
			{
				return _leftParenCount;
			}

			set
			{
				_leftParenCount = value;
			}
		}

		public long RightParenCount
		{

			get
			{
				return _rightParenCount;
			}

			set
			{
				_rightParenCount = value;
			}
		}

		public ConstraintScope ConstraintScope
		{
			get
			{
				return _constraintScope;
			}

			set
			{
				_constraintScope = value;
			}			
		}

		/// <summary>
		/// Looks up the owning filter by FilterID on each read and returns its user number, or 0
		/// when no filter is found.
		/// </summary>
		public long UserNum
		{
			get
			{
				var filter = _providerAccess.FilterProvider.FromID(DataSourceName, FilterID, false);
				if(filter != null)
				{
					return filter.UserNum;
				}
				return 0;
			}			
		}

        public Boolean IsUserEntryConstraint { get; set; }

        public bool IsFilterDataSetSearchConstraint
        {
            get
            {
                return _isFilterDataSetSearchConstraint;
            }
            set
            {
                _isFilterDataSetSearchConstraint = value;
            }
        }

		public IAttribute LastAttribute
		{
			get
			{
				// The attribute is resolved once and cached; a null lookup result is not cached,
				// so the lookup repeats on later reads. For DataAddress "12.345" the text after
				// the last dot gives 345, which is above 100, so it is searched in the data
				// source's attributes. "57" has no dot, so the whole string is parsed and found
				// among the stock attributes. A non-numeric segment makes Convert.ToInt64 throw
				// FormatException.
				if(_attribute == null) {
					long attributeNum = 0;
					int index = this.DataAddress.LastIndexOf('.');
					if(index > 0)
						attributeNum = Convert.ToInt64(this.DataAddress.Substring(index + 1));
					else
						attributeNum = Convert.ToInt64(this.DataAddress);

					//100 and below is a stock attribute
					if(attributeNum > 100)
						_attribute = AttributeProvider.GetAttributes(_dataSourceName).Find(attributeNum);
					else
						_attribute = AttributeProvider.GetStockAttributes().Find(attributeNum);
				}
				return _attribute;
			}
		}

		public bool DataSetAvailable
		{
			get
			{
				if (this.DataSetId != 0)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Gives the DataID of the resolved last attribute, or 0 when that attribute can't be
		/// found; DataSetAvailable is true exactly when this is non-zero.
		/// </summary>
		public long DataSetId
		{
			get
			{
				var attribute = this.LastAttribute;

				if (attribute != null)
					return attribute.DataID;
				return 0;
			}
		}

        public Boolean IsResolved { get; set; }

		/// <summary>
		/// When the grouping is already left or just-a-paren, one more left parenthesis is counted.
		/// Otherwise the grouping becomes wvGroupingLeftParens and the setter sets the count to 1.
		/// Starting from no grouping, two calls give LeftParens with LeftParenCount 2.
		/// </summary>
		public void AddLeftParenthesis()
		{
			if (this.GroupingFlags == wvGrouping.wvGroupingLeftParens || this.GroupingFlags == wvGrouping.wvGroupingJustAParen)
				this.LeftParenCount++;
			else
				this.GroupingFlags = wvGrouping.wvGroupingLeftParens;
		}

		/// <summary>
		/// Mirror of AddLeftParenthesis for right parentheses and RightParenCount.
		/// </summary>
		public void AddRightParenthesis()
		{
			if (this.GroupingFlags == wvGrouping.wvGroupingRightParens || this.GroupingFlags == wvGrouping.wvGroupingJustAParen)
				this.RightParenCount++;
			else
				this.GroupingFlags = wvGrouping.wvGroupingRightParens;
		}

		/// <summary>
		/// This will copy all top level properties, but will not copy any lists
		/// </summary>
		/// <returns></returns>
		public IFilterConstraint Copy()
		{
			// The new constraint's constructor already derives paren counts from the copied
			// grouping flags, and the assignments below then overwrite them with this instance's
			// counts. The cached attribute and named address are not carried over and are resolved
			// again on demand.
			var newConstraint = new FilterConstraint(DataSourceName, GetDataObjectCopy(), _dataObjectHelper);

			newConstraint.ConstraintScope = this.ConstraintScope;
            newConstraint.LeftParenCount = this.LeftParenCount;
            newConstraint.RightParenCount = this.RightParenCount;
            newConstraint.IsUserEntryConstraint = this.IsUserEntryConstraint;
            newConstraint.IsFilterDataSetSearchConstraint = this.IsFilterDataSetSearchConstraint;
            newConstraint.IsResolved = this.IsResolved;

            return newConstraint;
        }

        public string GetNamedDataAddress(ISession session)
        {
            // Computed once per instance and reused afterwards, even when a later call passes a
            // different session. When the filter can't be found by FilterID, a null class is
            // passed to DottedAddress.
            if (String.IsNullOrEmpty(_namedDottedAddress))
            {
                IClass filterClass = null;
                var filter = FilterProvider.FromID(session.DataSourceName, FilterID, false);
                if (filter != null) {

                    filterClass = filter.Class;
                }
				var dottedAddress = new DottedAddress(session, filterClass, DataAddress, _providerAccess);
                _namedDottedAddress = dottedAddress.NamedDottedAddress;
            }
            return _namedDottedAddress;
        }
	}
	
	/// <summary>
	/// Plain accessors over the stored constraint row: each property reads or writes its column
	/// directly. Enum values are stored as long columns and cast back through int when read.
	/// </summary>
	public class FilterConstraintProperties : BasicDataObjectContainer<rmfilterconstraint>, IFilterConstraintProperties, ITruthTableConstraint, ICoreObjectIndexedById, ISequencable
	{
		public FilterConstraintProperties() : this(new rmfilterconstraint())
		{
		}

		public FilterConstraintProperties(rmfilterconstraint dataObject) : base(dataObject)
		{
		}

		[DatabaseColumn(rmfilterconstraintColumn.filterconstraintid)]
		public long ID
		{

			get
			{
				return DataObject.filterconstraintid;
			}

			set
			{
				DataObject.filterconstraintid = value;
			}
		}
        
		[DatabaseColumn(rmfilterconstraintColumn.filterid)]
		public long FilterID
		{

			get
			{
				return DataObject.filterid;
			}

			set
			{
				DataObject.filterid = value;
			}
		}

        [DatabaseColumn(rmfilterconstraintColumn.sequenceid)]
        public long SequenceID
        {

            get
            {
                return DataObject.sequenceid;
            }

            set
            {
                DataObject.sequenceid = value;
            }
        }

        public  long Sequence { get { return SequenceID; } }
		
        [DatabaseColumn(rmfilterconstraintColumn.attributevalue)]
		public virtual string AttributeValue
		{
			get
			{
				return DataObject.attributevalue;
			}

			set
			{
				DataObject.attributevalue = value;
			}
		}

		[DatabaseColumn(rmfilterconstraintColumn.dataaddress)]
		public string DataAddress
		{
			get
			{
				return DataObject.dataaddress;
			}

			set
			{
				DataObject.dataaddress = value;
			}
		}

		[DatabaseColumn(rmfilterconstraintColumn.connectorflags)]
		public wvConnector ConnectorFlags
		{
			get
			{
				return (wvConnector) (int)DataObject.connectorflags;
			}

			set
			{
				DataObject.connectorflags = Convert.ToInt64(value);
			}
		}

		[DatabaseColumn(rmfilterconstraintColumn.groupingflags)]
		public virtual wvGrouping GroupingFlags
		{
			get
			{
				return (wvGrouping)(int)DataObject.groupingflags;
			}

			set
			{
				DataObject.groupingflags = (long)(Convert.ToDecimal(value));
			}
		}
		
		[DatabaseColumn(rmfilterconstraintColumn.rmoperator)]
		public wvOperator Operator
		{
			get
			{
				return (wvOperator) (int)DataObject.rmoperator;
			}

			set
			{
				DataObject.rmoperator = Convert.ToInt64(value);
			}
		}
		}
}
