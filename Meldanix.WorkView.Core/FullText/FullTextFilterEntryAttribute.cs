using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Meldanix.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.FilterQuery;

namespace Meldanix.WorkView.Core.FullText
{

    internal class FullTextFilterEntryAttribute : FilterEntryAttribute
    {
        // Fake attribute for FTS constraints to allow client to set
        public static readonly string DataAddress = ((long)FakeAttribute.Types.FullTextEntryAttribute).ToString();

        private IAttribute _fakeAttribute;
        private ICoreAbsStrings _coreAbsStrings = null;

        /// <summary>
        /// Builds an Equal, optional entry that allows no duplicates, has no drop-down and sits at
        /// sequence 0. PromptString and the fake attribute's display name come from the same
        /// localized string key.
        /// </summary>
        public FullTextFilterEntryAttribute(IDataObjectHelper dataObjectHelper, ICoreAbsStrings coreAbsStrings, string datasourceName, long filterId)
            : base(datasourceName, dataObjectHelper)
        {
            FilterID = filterId;
            Operator = wvOperator.Equal;
            Required = false;
            AllowDuplicates = false;
            DropDownType = ConstraintDropDownType.None;
            // The static field's enum value is -1, so the address is "-1". "base." is needed
            // because that static DataAddress hides the inherited property inside this class.
            base.DataAddress = FullTextFilterEntryAttribute.DataAddress;
            SequenceID = 0;
            _coreAbsStrings = coreAbsStrings;
            PromptString = _coreAbsStrings.GetString("STR_RC_TEXTSEARCH");
        }

        /// <summary>
        /// Creates the fake attribute on first access and returns the same instance afterwards. It
        /// has ID -1, Char type, a fixed Name and the localized display name.
        /// </summary>
        public override IAttribute LastAttribute
        {
            get
            {
                if (_fakeAttribute == null)
                {
                    var attrib = new FakeAttribute();
                    attrib.ID = -1;
                    attrib.Type = AttributeType.Char;
                    attrib.Name = "Text Search";
                    attrib.DisplayName = _coreAbsStrings.GetString("STR_RC_TEXTSEARCH");
                    attrib.DataSourceName = DataSourceName;

                    _fakeAttribute = attrib;
                }
                return _fakeAttribute;
            }
        }
    }

    /// <summary>
    /// An IAttribute with no attribute row behind it: identity, type and names can be set, most
    /// flags are false or zero, and the relation members return null or false.
    /// </summary>
    public class FakeAttribute : IAttribute, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        public enum Types
        {
            /// <summary>
            /// This single value supplies the data address used by FullTextFilterEntryAttribute.
            /// </summary>
            FullTextEntryAttribute = -1
        }

        #region IAttribute Members

        public string DataSourceName { get; set; }

        /// <summary>
        /// Throws on read, as do ColumnName, FromObjectTable, TableName and DataObject, so any code
        /// path that needs a database location fails at once for this attribute.
        /// </summary>
        public string Alias
        {
            get { throw new InvalidOperationException("The 'FakeAttribute' can not be used with queries."); }
        }

        public long ClassID { get; set; }

        public string ColumnName
        {
            get { throw new InvalidOperationException("The 'FakeAttribute' is not associated with database column."); }
        }

        public long DataLen { get; set; }

        public long DataID
        {
            get { return 0; }
        }

        public Meldanix.Data.DataType DBType
        {
            get { return Meldanix.Data.DataType.String; }
        }

        public string DefaultValue { get; set; }

        public string DisplayName { get; set; }

        public bool FromObjectTable
        {
            get { throw new InvalidOperationException("The 'FakeAttribute' does not exist as part of a database table."); }
        }

        public long ID { get; set; }

        /// <summary>
        /// The setter throws. The explicit IAttribute.IndexType below behaves the same way for
        /// callers that use the interface.
        /// </summary>
        public long IndexType
        {
            get { return 0; }
            set { throw new InvalidOperationException("IndexType may not be set on a FakeAttribute"); }
        }

        public bool IsStockAttribute
        {
            get { return false; }
        }
        public bool IsTransient
        {
            get { return false; }
        }

        public bool IsSystemRequired
        {
            get { return false; }
        }

        public bool IsAggregateTarget
        {
            get { return false; }
        }

        public bool IsReadOnlyAggregateTarget
        {
            get { return false; }
        }

        /// <summary>
        /// A new empty array is returned on every read.
        /// </summary>
        public long[] AttributesCausingRecalculate
        {
            get
            {
                return new List<long>().ToArray();
            }
        }

        public bool IsPersisted
        {
            get { return true; }
        }

        public bool IsLongCharAttribute
        {
            get { return false; }
        }

        public bool IsLongTextAttribute
        {
            get { return false; }
        }

        public bool SpecifyFloatPrecision
        {
            get { return false; }
        }

        public long MaximumFloatPrecision
        {
            get { return 0; }
        }

        public long MinimumFloatPrecision
        {
            get { return 0; }
        }

        public long AttributeMaskId { get; set; }

        public AttributeMaskFlags MaskFlags { get; set; }

        public AttributeFlags Flags
        {
            get { return AttributeFlags.None; }
        }

        public string Name { get; set; }

        public long RelatedClassID { get; set; }

        public string TableName
        {
            get { throw new InvalidOperationException("The 'FakeAttribute' does not exist as part of a database table"); }
        }

        public long TrackChanges
        {
            get { return 0; }
        }

        public AttributeType Type { get; set; }

        /// <summary>
        /// Returns Name, not DisplayName, so the attribute built in LastAttribute gives its fixed
        /// Name here.
        /// </summary>
        public string DisplayNameLocalized
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// Returns null, so callers must not expect an owning class.
        /// </summary>
        public IClass Class
        {
            get { return null; }
        }

        public string ExtColumnName
        {
            get { return string.Empty; }
        }

        public IClass RelatedClass
        {
            get { return null; }
        }

        public bool IsCalculation
        {
            get { return false; }
        }

        public string SourceSpecification
        {
            get { return string.Empty; }
        }

        public TransientType TransientType
        {
            get { return TransientType.None; }
        }

        public Internal.ITransientInfo TransientInfo { get; set; }

        public long ParentMustExist
        {
            get { return 0; }
        }

        public bool IsEncrypted
        {
            get { return false; }
        }

        public string InitializationVector
        {
            get { return string.Empty; }
        }

        public AttributeDataEncryptionType EncryptionType
        {
            get { return AttributeDataEncryptionType.None; }
        }

        public bool IsRelatedToClass(long classID)
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Explicit implementation reached through an IAttribute reference; reading gives 0 and
        /// setting throws.
        /// </summary>
        long IAttribute.IndexType
        {
            get { return 0; }
            set { throw new InvalidOperationException("IndexType may not be set on a FakeAttribute"); }
        }

        /// <summary>
        /// Always throws NotImplementedException, since no schema object stands behind it.
        /// </summary>
        public FenteLor.rmattribute DataObject
        {
            get { throw new NotImplementedException("FakeAttribute is not backed by a database object"); }
        }
    }
}
