using System;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// Represents a map between a keyword type and a template placeholder field.
    /// </summary>
    public class ColumnMapping : IComparable
    {
        /// <summary>
        /// The wrapped row is shared with the caller, so setters write straight into it.
        /// </summary>
        internal readonly dccolumnmapping _dccolumnmapping;

        #region Constructors
        /// <summary>
        /// Instantiates a new ColumnMapping
        /// </summary>
        public ColumnMapping() : this(new dccolumnmapping())
        { }

        /// <summary>
        /// Instantiates a new ColumnMapping
        /// </summary>
        /// <param name="dccolumnmapping">Reference to the underlying database table</param>
        public ColumnMapping(dccolumnmapping dccolumnmapping)
        {
            _dccolumnmapping = dccolumnmapping;
        }
        #endregion

        /// <summary>
        /// Gets or sets the Placeholder ID.
        /// </summary>
        /// <value>The Placeholder ID.</value>
        public long PlaceholderID
        {
            get
            {
                return _dccolumnmapping.dctemplatefldnum;
            }
            set
            {
                _dccolumnmapping.dctemplatefldnum = value;
            }
        }

        /// <summary>
        /// Gets or sets the Column Name.
        /// </summary>
        /// <value>The Column Name.</value>
        public string ColumnName
        {
            get
            {
                return _dccolumnmapping.columnname;
            }
            set
            {
                _dccolumnmapping.columnname = value;
            }
        }

        /// <summary>
        /// Gets or sets the KeytypeNum.
        /// </summary>
        /// <value>The KeytypeNum.</value>
        public long KeytypeNum
        {
            get
            {
                return _dccolumnmapping.keytypenum;
            }
            set
            {
                _dccolumnmapping.keytypenum = value;
            }
        }

        /// <summary>
        /// Gets or sets the SequenceNum.
        /// </summary>
        /// <value>The SequenceNum.</value>
        public long SequenceNum
        {
            get
            {
                return _dccolumnmapping.sequencenum;
            }
            set
            {
                _dccolumnmapping.sequencenum = value;
            }
        }

        /// <summary>
        /// Compares the column name of this column mapping to another ColumnMapping.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>Result of String.CompareTo().</returns>
        public int CompareTo(object obj)
        {
            // Only a ColumnMapping can be compared. Null or any other type throws
            // ArgumentException instead of sorting first.
            ColumnMapping pMap = obj as ColumnMapping;
            if (null == pMap)
                throw new ArgumentException("Object must be a columnmapping object");

            // This is a culture-sensitive, case-sensitive ordering on ColumnName alone. A null
            // ColumnName on this instance throws NullReferenceException.
            return ColumnName.CompareTo(pMap.ColumnName);
        }
        /// <summary>
        /// Equality depends only on ColumnName, so two mappings with different keytype or sequence
        /// numbers but the same name are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // null or a different type is never equal
            if (null == obj || obj.GetType() != GetType())
            { return false; }

            // same types use the compare to method
            return CompareTo(obj) == 0;
        }
        public override int GetHashCode()
        {
            // This matches Equals by hashing only ColumnName. A null ColumnName throws here.
            return ColumnName.GetHashCode();
        }
        /// <summary>
        /// Makes a new column mapping out of an element.
        /// </summary>
        /// <param name="mappingElement">The element containing the column mapping info.</param>
        /// <returns>The new column mapping.</returns>
        public static ColumnMapping FromElement(Element mappingElement)
        {
            ColumnMapping columnMapping = new ColumnMapping();
            // PlaceholderID is not read from the element, so it keeps its default value.
            columnMapping.ColumnName = System.Convert.ToString(mappingElement["columnName"]);
            columnMapping.KeytypeNum = System.Convert.ToInt64(mappingElement["keytypeNum"]);
            // This reads the key sequenceNum, while ToElement writes SequenceNum. The round trip
            // only works if the element lookup ignores case.
            columnMapping.SequenceNum = System.Convert.ToInt64(mappingElement["sequenceNum"]);

            return columnMapping;
        }
        /// <summary>
        /// Gets an element representing this column mapping.
        /// </summary>
        /// <returns>The element.</returns>
        public Element ToElement()
        {
            Element ret = new Element ("ColumnMapping");

            // The name is already passed to the constructor, so this line sets the same value
            // again.
            ret.Name = "ColumnMapping";
            ret["columnName"] = ColumnName;
            ret["keytypeNum"] = KeytypeNum;
            ret["SequenceNum"] = SequenceNum;

            return ret;
        }
    }
    /// <summary>
    /// Represents a list of ColumnMapping.
    /// </summary>
    public class ColumnMappingList : System.Collections.Generic.List<ColumnMapping>
    {
        /// <summary>
        /// Gets an element containing all the columns in this list.
        /// </summary>
        /// <returns>The element containing all the columns.</returns>
        public ElementList ToElementList()
        {
            // CollectionType is set to the same text as the list name. Both are written so the two
            // stay matched.
            ElementList ret = new ElementList("ColumnMappingList");

            ret.CollectionType = "ColumnMappingList";
            foreach( ColumnMapping columnMapping in this )
                ret.Add(columnMapping.ToElement());

            return ret;
        }
        /// <summary>
        /// Instantiates a new ColumnMappingList
        /// </summary>
        public ColumnMappingList()
        {
        }

        /// <summary>
        /// Instantiates a new ColumnMappingList
        /// </summary>
        /// <param name="columnMappings">ColumnMapping list from which this list is built.</param>
        public ColumnMappingList(System.Collections.Generic.List<ColumnMapping> columnMappings)
            : base(columnMappings)
        {
        }

        /// <summary>
        /// Makes a column mapping list from a list of elements.
        /// </summary>
        /// <param name="columnMappings">The list of elements representing the column mappings.</param>
        /// <returns>The new column mapping list.</returns>
        public static ColumnMappingList FromElementList(ElementList columnMappings)
        {
            // The result has one mapping per element, in the same order. An empty element list
            // gives an empty list.
            ColumnMappingList list = new ColumnMappingList();
            foreach (Element element in columnMappings)
                list.Add(ColumnMapping.FromElement(element));

            return list;
        }

        /// <summary>
        /// Finds all the column mappings that satisfies the given conditions.
        /// </summary>
        /// <param name="match">A delegate that represents that conditions to search for.</param>
        /// <returns>A column mapping list containing all column mappings that satisfy the given conditions.</returns>
        public new ColumnMappingList FindAll(Predicate<ColumnMapping> match)
        {
            // This hides List.FindAll so callers get a ColumnMappingList back. A call made through
            // a List<ColumnMapping> reference still uses the base method and gets a plain List.
            ColumnMappingList list = new ColumnMappingList();

            list.AddRange(base.FindAll(match));

            return list;
        }
    }
}
