/*
 * Wraps one persisted rmconstraint row as a filter constraint and exposes its raw numeric columns
 * as WorkView enums and as their Meldanix.Data equivalents. Related objects are resolved lazily
 * through providers obtained from the injected IDataObjectHelper. Its attribute comes from the
 * numeric tail of DataAddress, and its readable address comes from the owning constraint set's
 * class. Both results are cached on the instance after the first non-null or non-empty result.
 */
using System;
using Meldanix.Common;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Core.Extensions;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    internal class Constraint: BasicDataObjectContainer<rmconstraint>, IConstraint, Meldanix.ICoreObjectIndexedById, ITruthTableConstraint
    {
        public string DataSourceName { get; private set; }

        [DatabaseColumn("rmconstraintid")]
        public Int64 ID
        {
            get
            {
                return this.DataObject.rmconstraintid;
            }
        }

        public Int64 ConstraintSetID
        {
            get
            {
                return this.DataObject.constraintsetid;                
            }
        }

        public Int64 SequenceID
        {
            get
            {
                return this.DataObject.sequenceid;
            }
        }

        /// <summary>
        /// Direct cast of the stored integer; a column value with no matching enum member still
        /// produces a wvOperator, just an unnamed one.
        /// </summary>
        public wvOperator Operator
        {
            get
            {
                return (wvOperator) DataObject.rmoperator;
            }
        }

        public Meldanix.Data.Operator MeldanixDataOperator
        {
            get
            {
                return Operator.ToMeldanixDataOperator();
            }
        }

        public String AttributeValue
        {
            get
            {
                return DataObject.attributevalue;
            }
        }
        
        public String DataAddress
        {
            get
            {
                return DataObject.dataaddress;
            }
        }
        
        public wvConnector ConnectorFlags
        {
            get
            {
                return (wvConnector) DataObject.connectorflags;
            }
        }

        public Meldanix.Data.Connector MeldanixDataConnector
        {
            get
            {
                return ConnectorFlags.ToMeldanixDataConnector();
            }
        }
        
        /// <summary>
        /// Setting the flags also sets the paren counts: BeginGrouping gives one left paren,
        /// EndGrouping one right, and InnerGrouping both. Counts are only ever raised to 1 here and
        /// are never cleared, and any other flag value leaves them unchanged.
        /// </summary>
        public wvGrouping GroupingFlags
        {
            get
            {
                return (wvGrouping) DataObject.groupingflags;
            }

            set
            {
                wvGrouping groupingFlags = value;
                // The raw column is stored as a long, mirroring the cast used by the getter.
                DataObject.groupingflags = Convert.ToInt64(value);
                switch (groupingFlags)
                {
                    case wvGrouping.BeginGrouping:
                        LeftParenCount = 1;
                        break;
                    case wvGrouping.EndGrouping:
                        RightParenCount = 1;
                        break;
                    case wvGrouping.InnerGrouping:
                        LeftParenCount = 1;
                        RightParenCount = 1;
                        break;
                }
            }
        }

        public long LeftParenCount {get;set;}

        public long RightParenCount{get;set;}

        IAttribute _attribute = null;
        /// <summary>
        /// Resolves the attribute at the end of DataAddress. For "12.34.56" the last dot is found
        /// and 56 is looked up; for "56" the whole string is converted. Only a non-null result is
        /// cached, so a failed lookup is retried on each access.
        /// </summary>
        public IAttribute LastAttribute
        {
            get
            {
                if (_attribute == null)
                {
                    Int64 attrID = 0;

                    int lastIndex = DataAddress.LastIndexOf('.');
                    // A dot at index 0 does not count as a separator, so an address like ".56"
                    // falls to the else branch and the whole string is passed to Convert.ToInt64.
                    if (lastIndex > 0)
                    {
                        attrID = Convert.ToInt64(DataAddress.Substring(lastIndex + 1));
                    }
                    else
                    {
                        attrID = Convert.ToInt64(DataAddress);
                    }

                    _attribute = AttributeProvider.FromID(DataSourceName, attrID);
                }
                return _attribute;
            }
        }

        public Boolean DataSetAvailable
        {
            get
            {
                return DataSetId != 0;
            }
        }

        /// <summary>
        /// Zero stands in for "no attribute found", which is what DataSetAvailable tests for.
        /// </summary>
        public Int64 DataSetId
        {
            get
            {
                IAttribute attr = LastAttribute;
                if (attr != null)
                {
                    return attr.DataID;
                }
                else
                {
                    return 0;
                }
            }
        }

        public Constraint(string dataSourceName, rmconstraint dataObject,IDataObjectHelper dataObjectHelper)
            : base(dataObject)
        {
            // Both arguments are checked before any field is set; the providers used by later
            // lookups all come from dataObjectHelper.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
            DataSourceName = dataSourceName;
            _dataObjectHelper = dataObjectHelper;
        }

        private IProviderAccess ProviderAccess
        {
            get
            {
                return _dataObjectHelper.ProviderAccess;
            }
        }

        private Meldanix.WorkView.Providers.IAttributeProvider AttributeProvider
        {
            get
            {
                return ProviderAccess.AttributeProvider;
            }
        }

        private Meldanix.WorkView.Providers.IConstraintSetProvider ConstraintSetProvider
        {
            get
            {
                return ProviderAccess.ConstraintSetProvider;
            }
        }

        private Meldanix.WorkView.Providers.IDottedAddressProvider DottedAddressProvider
        {
            get
            {
                return ProviderAccess.DottedAddressProvider;
            }
        }

        /// <summary>
        /// Builds the named form of DataAddress through the dotted-address provider, using the
        /// class of the owning constraint set. The lookup uses session.DataSourceName rather than
        /// this instance's DataSourceName. The first non-empty result is cached and returned for
        /// every later session.
        /// </summary>
        public string GetNamedDataAddress(Meldanix.ISession session)
        {
            if (String.IsNullOrEmpty(_namedDottedAddress))
            {
                IClass classObj = null;

                IConstraintSet constraintSet = ConstraintSetProvider.FromID(session.DataSourceName, this.ConstraintSetID);
                if (constraintSet != null)
                {
                    // If the constraint set is not found, classObj stays null and is still passed
                    // to CreateDottedAddress.
                    classObj = constraintSet.Class;
                }
                IDottedAddress dottedAddress = DottedAddressProvider.CreateDottedAddress(session, classObj, DataAddress);
                _namedDottedAddress = dottedAddress.NamedDottedAddress;

            }

            return _namedDottedAddress;

        }

        private string _namedDottedAddress;

        private readonly IDataObjectHelper _dataObjectHelper;
    }
}
