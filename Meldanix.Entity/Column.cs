/*
 * Holds one display column of an entity query: its data address, heading, width, justification,
 * flags, display filter settings, result alias and static data type. It can be filled from a
 * stored query-column EntityItem, from an Element, from an EntityField or from a pipe-separated
 * resource line. It is written back out through ToElement and ToResource, and PersistAsNew inserts
 * the ToElement output as a new entityquerycolumn row. The resolved EntityField is cached in
 * Field, either given at construction or resolved on demand by GetField, and both DataType and the
 * DisplayItemFilterType fallback read from it.
 */
using System;
using System.Collections.Generic;
using Meldanix.Entity;
using Meldanix.Types;
using Meldanix.Entity.Common;

namespace Meldanix.Entity
{
    public class Column : ICloneable
    {
        #region Private Properties
        private long _filterViewAttributeID;
        private long _queryID;
        private long _sequenceID;
        private string _headingName = string.Empty;
        private string _dataAddress = string.Empty;
        private string _dataFormat = string.Empty;
        private long _displayFormat;
        private long _width;
        private long _flags;
        private string _resultAlias = "";
        private long _staticDataType;
        /// <summary>
        /// Set only by the EntityItem constructor; every other construction path leaves it null,
        /// and SourceItem exposes it unchanged.
        /// </summary>
        private EntityItem _sourceItem;
        /// <summary>
        /// Null means no filter type has been assigned, which lets the getter fall back to the
        /// field's type; any assignment, even Unknown, ends that fallback.
        /// </summary>
        private Meldanix.Common.Core.DisplayItemFilterType? _displayItemFilterType = null;
        private bool _displayItemFilterTypeDefinedHere = false;

        #endregion

        #region Construction
        public Column()
        {
        }

        /// <summary>
        /// Maps the et-prefixed values of a stored query-column item onto the properties. The
        /// filter type is assigned whether or not the item has it, so the Field fallback in the
        /// getter never applies to columns built this way.
        /// </summary>
        public Column(EntityItem queryCol)
        {
            _sourceItem = queryCol;
            DataAddress = queryCol.GetStringValue("etfieldaddress");
            HeadingName = queryCol.GetStringValue("etcolumnheader");
            ID = queryCol.GetLongValue("entityquerycolnum");
            QueryID = queryCol.GetLongValue("entityquerynum");
            SequenceID = queryCol.GetLongValue("seqnum");
            Justification = queryCol.GetLongValue("etjustification");
            DisplayItemFilterType = (Meldanix.Common.Core.DisplayItemFilterType)queryCol.GetLongValue("etdisplayfiltertype");
            // Records whether the item actually carried a filter type, because the line above
            // assigns one either way.
            _displayItemFilterTypeDefinedHere = queryCol.ContainsKey("etdisplayfiltertype");
            DisplayItemFilterIndex = queryCol.GetLongValue("etdisplayfilterindex");
            Flags = queryCol.GetLongValue("flags");  // missing field of query???
            ResultAlias = queryCol.GetStringValue("etresultcolumnalias");
            StaticDataType = (EntityFieldType)queryCol.GetLongValue("staticdatatype");
        }

        public Column(Element source)
        {
            ID = Convert.ToInt64(source["id"]);
            SequenceID = Convert.ToInt64(source["seqnum"]);
            Width = Convert.ToInt64(source["width"]);
            Flags = Convert.ToInt64(source["flags"]);
            QueryID = Convert.ToInt64(source["queryid"]);
            DisplayFormat = Convert.ToInt64(source["displayformat"]);
            DataAddress = source["dataaddress"].ToString();
            HeadingName = source["headingname"].ToString();
            Justification = Convert.ToInt64(source["justification"]);
            DisplayItemFilterType = (Meldanix.Common.Core.DisplayItemFilterType)Utility.GetNumericProperty(source, "etdisplayfiltertype");
            DisplayItemFilterIndex = Utility.GetNumericProperty(source, "etdisplayfilterindex");
            ResultAlias = Utility.GetStringProperty(source, "etresultcolumnalias");
            // Accepts null, a number or an enum name, e.g. "5" is cast to type 5 and a name goes
            // through Enum.TryParse; on a failed parse TryParse leaves the enum's zero value in
            // its out parameter.
            object val = source["staticdatatype"];
            if (val == null)
            {
                StaticDataType = EntityFieldType.Unknown;
            }
            else
            {
                string valAsString = val.ToString();
                long valAsLong = 0;
                if (long.TryParse(valAsString, out valAsLong))
                {
                    StaticDataType = (EntityFieldType)valAsLong;
                }
                else
                {
                    EntityFieldType valAsEnum = EntityFieldType.Unknown;
                    Enum.TryParse<EntityFieldType>(valAsString, out valAsEnum);
                    StaticDataType = valAsEnum;
                }
            }
        }

        /// <summary>
        /// Only Field is set; every other property keeps its default, so DisplayItemFilterType
        /// takes its value from the field.
        /// </summary>
        public Column(EntityField field)
        {
            Field = field;
        }
        #endregion

        #region Extension Properties
        internal bool IsFromExtension { get; set; }

        internal bool IsTransient { get; set; }

        internal EntityField Field { get; set; }

        /// <summary>
        /// Set by FromResource for addresses that hold a literal rather than a field path; the
        /// result writer then names such a column by position and skips data set resolution for it.
        /// </summary>
        internal bool isStatic { get; set; }

        /// <summary>
        /// Requires Field to be set, either by the EntityField constructor or by an earlier
        /// GetField call.
        /// </summary>
        public EntityFieldType DataType
        {
            get { return Field.DataType; }
        }

        public EntityFieldType StaticDataType
        {
            get { return (EntityFieldType)_staticDataType; }

            set { _staticDataType = (int)value; }
        }
        #endregion

        #region Public Properies
        /// <summary>
        /// ID is backed by _filterViewAttributeID, and PersistAsNew overwrites it with the key of
        /// the inserted row.
        /// </summary>
        public long ID
        {
            get { return _filterViewAttributeID; }
            set { _filterViewAttributeID = value; }
        }

        public long QueryID
        {
            get { return _queryID; }
            set { _queryID = value; }
        }

        public long SequenceID
        {
            get { return _sequenceID; }
            set { _sequenceID = value; }
        }

        public string HeadingName
        {
            // Falls back to DataAddress when no heading is stored. ToElement and ToResource read
            // this getter, so they write the address as the heading in that case.
            get
            {
                if (_headingName != null && _headingName.Length != 0)
                {
                    return _headingName;
                }
                else
                {
                    return DataAddress;
                }
            }
            set
            {
                _headingName = value;
            }
        }

        public string ResultAlias
        {
            get { return _resultAlias; }
            set { _resultAlias = value; }
        }

        public long DisplayFormat
        {
            get { return _displayFormat; }
            set { _displayFormat = value; }
        }

        public long Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public string DataAddress
        {
            get { return _dataAddress; }
            set { _dataAddress = value; }
        }

        public long Flags
        {
            get { return _flags; }
            set { _flags = value; }
        }

        public long Justification
        {
            get;
            set;
        }

        public Meldanix.Common.Core.DisplayItemFilterType DisplayItemFilterType
        {
            get
            {
                // Copies the field's filter type into the backing value the first time it is read,
                // but only when nothing was assigned and the field's type is not Unknown; e.g. a
                // column built from an EntityField with a known type returns and caches that type,
                // while a column with no Field returns Unknown and caches nothing.
                if (!_displayItemFilterType.HasValue && Field != null && Field.DisplayItemFilterType != Meldanix.Common.Core.DisplayItemFilterType.Unknown)
                {
                    _displayItemFilterType = Field.DisplayItemFilterType;
                }
                return (_displayItemFilterType == null || !_displayItemFilterType.HasValue) ? Meldanix.Common.Core.DisplayItemFilterType.Unknown : _displayItemFilterType.Value;
            }
            set
            {
                _displayItemFilterType = value;
            }
        }

        public long DisplayItemFilterIndex
        {
            get;
            set;
        }

        internal EntityItem SourceItem
        {
            get
            {
                return _sourceItem;
            }
        }
        #endregion

        #region Public Methods

        object ICloneable.Clone()
        {
            return Clone();
        }

        public Column Clone()
        {
            // not a deep copy we start throwing some of these around and would have to fix up all
            // the refrences to the original but this one if needed just as a single ordinary column
            // as apposed to for rendering several copies thereof

            return (Column)this.MemberwiseClone();
        }

        /// <summary>
        /// Resolves against the primary entity type of the query.
        /// </summary>
        public EntityField GetField(TypeRepository tr, QueryDefinition qd)
        {
            return GetField(tr, qd.GetPrimaryEntityType(tr));
        }

        /// <summary>
        /// Resolves the final field of DataAddress from the given type once and caches it in Field.
        /// Later calls return the cached field whatever type is passed, and a column built from an
        /// EntityField never resolves at all.
        /// </summary>
        public EntityField GetField(TypeRepository tr, EntityType type)
        {
            if (Field == null)
            {
                FieldAddress FldAddr = new FieldAddress(type, DataAddress);
                Field = FldAddr.ResolveFinalField(tr);
            }
            return Field;

        }

        /// <summary>
        /// Writes each value under the plain key that the Element constructor reads and mirrors it
        /// under the et-prefixed names of the stored query-column item, so QueryID, DataAddress,
        /// HeadingName, Justification and Width each appear twice.
        /// </summary>
        public Element ToElement()
        {
            return new Element("Column")
            {
                ["seqnum"] = SequenceID,
                ["id"] = ID,
                ["headingname"] = HeadingName,
                ["dataaddress"] = DataAddress,
                ["width"] = Width,
                ["displayformat"] = DisplayFormat,
                ["flags"] = Flags,
                ["queryid"] = QueryID,
                ["justification"] = Justification,
                ["entityquerynum"] = QueryID,
                ["etfieldaddress"] = DataAddress,
                ["etcolumnheader"] = HeadingName,
                ["etjustification"] = Justification,
                ["etwidth"] = Width,
                ["etdisplayfiltertype"] = (long)DisplayItemFilterType,
                ["etdisplayfilterindex"] = DisplayItemFilterIndex,
                ["etresultcolumnalias"] = ResultAlias,
                ["staticdatatype"] = StaticDataType
            };
        }

        public string ToResource()
        {
            // Emits one CRLF-terminated line of pipe-separated fields whose positions from
            // DataAddress onward match the indexes that FromResource reads; HeadingName passes
            // through ResourceEntry.EscapeResourceData.
            return string.Format("+0|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}\r\n",
                ID,
                DataAddress,
                ResourceEntry.EscapeResourceData(HeadingName),
                Justification,
                Flags,
                (long)DisplayItemFilterType,
                DisplayItemFilterIndex,
                Width,
                ResultAlias,
                (long)StaticDataType);
        }

        /// <summary>
        /// Fields 0 to 4 are read as required and fields 5 to 9 as optional with 0 or empty
        /// defaults, so a line that carries only the first five fields still loads.
        /// </summary>
        public static Column FromResource(TypeRepository tr, string resource)
        {
            Column result = new Column();
            ResourceEntry entry = new ResourceEntry(resource);
            result.ID = entry.GetLongAt(0);
            result.DataAddress = entry.GetStringAt(1);
            result.HeadingName = entry.GetStringAt(2);
            // An empty heading is replaced with the address, so the stored heading is never empty
            // after loading.
            if (result.HeadingName.Length == 0)
            {
                result.HeadingName = result.DataAddress;
            }
            result.Justification = entry.GetLongAt(3);
            result.Flags = entry.GetLongAt(4);
            result.DisplayItemFilterType = (Meldanix.Common.Core.DisplayItemFilterType)entry.GetOptionalLong(5, 0);
            result.DisplayItemFilterIndex = entry.GetOptionalLong(6, 0);
            result.Width = entry.GetOptionalLong(7, 0);
            result.ResultAlias = entry.GetOptionalString(8, "");
            result.StaticDataType = (EntityFieldType)entry.GetOptionalLong(9, 0);
            // Marks literal columns as static: an empty address, the text null in any case, a
            // leading single quote or a leading digit; e.g. 'Open' and 42 are static while Status
            // is treated as a field path. The empty check comes first, so the character tests
            // never index an empty string.
            if (result.DataAddress.Length == 0 || result.DataAddress.ToLower() == "null")
            {
                result.isStatic = true;
            }
            else if (result.DataAddress[0] == '\'')
            {
                result.isStatic = true;
            }
            else if (Char.IsDigit(result.DataAddress[0]))
            {
                result.isStatic = true;
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Zeroes ID before ToElement so that the new item carries no existing key, then stores the
        /// key returned by Insert; the entityquerycolumn type comes from the repository for the
        /// named data source.
        /// </summary>
        internal void PersistAsNew(string dataSourceName)
        {
            EntityDataAccess ada = new EntityDataAccess(dataSourceName);
            EntityType columnType = TypeRepository.GetRepository(dataSourceName).GetType("entityquerycolumn");
            ID = 0;
            Element element = this.ToElement();
            EntityItem item = columnType.CreateItem(element);
            ID = ada.Insert(item);
        }
    }

    public class ColumnList : List<Column>
    {
        #region Construction
        public ColumnList()
        {
        }
        #endregion

    }
}
