using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Providers.Data;
using Meldanix.ReportingDashboards.Shared.Services.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;

namespace Meldanix.ReportingDashboards.Shared.Core.Data
{
    /// <summary>
    /// Concrete implementation of the IRDColumnCollection interface.
    /// </summary>
    public sealed class RDColumnCollection : IRDColumnCollection
    {
        private IRDColumn[] _columns;
        private Dictionary<string, Tuple<IRDColumn, int>> _columnsByName;
        private HashSet<string> _displayNames;
        private PropertyDescriptorCollection _pdc;
        private ICoreAbsStrings _coreAbsStrings;
        private IRDColumnService _rdColumnProvider;

        /// <summary>
        /// Required to enable XML and BinarySerialization
        /// </summary>
        [Obsolete("This constructor is reserved for framework seriliazation")]
        public RDColumnCollection()
        {
            
        }

        /// <summary>
        /// Main constructor for RDColumnCollection.
        /// </summary>
        /// <param name="columns">The columns that this collection will contain</param>
        /// <param name="coreAbsStrings">The string service</param>
        /// <param name="rdColumnService">The column service</param>
        public RDColumnCollection(IEnumerable<IRDColumn> columns, ICoreAbsStrings coreAbsStrings, IRDColumnService rdColumnService)
        {
            // Null columns are rejected before the services so the parameter name reported is
            // columns.
            if (columns == null)
            {
                throw new ArgumentNullException(nameof(columns));
            }
            Guard.VerifyArgumentNotNull(coreAbsStrings, nameof(coreAbsStrings));
            Guard.VerifyArgumentNotNull(rdColumnService, nameof(rdColumnService));

            _coreAbsStrings = coreAbsStrings;
            _rdColumnProvider = rdColumnService;

            // The columns are copied once, so later changes to the source sequence do not reach
            // this collection.
            _columns = columns.ToArray();

            _columnsByName = new Dictionary<string, Tuple<IRDColumn, int>>();
            _displayNames = new HashSet<string>();

            // Names and display names must both be unique; the first duplicate throws and the
            // collection is not built.
            for (int i = 0; i < _columns.Length; ++i)
            {
                IRDColumn col = _columns[i];
                //Check for duplicated column names.
                if (_columnsByName.ContainsKey(col.Name))
                {
                    throw new ArgumentException(_coreAbsStrings.GetString("STR_RS_DUPLICATE_COLUMN_NAME", col.Name));
                }

                //Check for duplicated display names
                if (_displayNames.Contains(col.DisplayName))
                {
                    throw new ArgumentException(_coreAbsStrings.GetString("STR_RS_DUPLICATE_COLUMN_DISPLAY_NAME", col.DisplayName));
                }

                // The position is stored with the column so IndexOf needs no search.
                _columnsByName.Add(col.Name, Tuple.Create(col, i));
                _displayNames.Add(col.DisplayName);
            }
        }


        /// <summary>
        /// The number of columns in the collection
        /// </summary>
        public int Count
        {
            get { return _columns.Length; }
        }

        /// <summary>
        /// Is this collection of columns read only.  Should always be True for RDColumns.
        /// </summary>
        /// <remarks>
        /// To support downstream code mixing wide and narrow tables this must be considered to ensure the widened
        /// columns are not deemed as table members that should null fallback to default values.  By default a new
        /// ColumBound widget will only support and display columns that were declared on construction.
        /// </remarks>
        public bool IsReadOnly
        {
            // Always true; every mutating member throws InvalidOperationException.
            get { return true; }
        }

        /// <summary>
        /// Retrieves an IRDColumn by offset.  Read Only.
        /// </summary>
        /// <param name="index">The offset for the desired IRDColumn.</param>
        /// <returns>The IRDColumn object at the specified offset.</returns>
        public IRDColumn this[int index]
        {
            get
            {
                return _columns[index];
            }
            set
            {
                throw new InvalidOperationException("Collection is read only!");
            }
        }

        /// <summary>
        /// Retrieves an IRDColumn by column name.  Read Only.
        /// </summary>
        /// <param name="columnName">The name of the column to retrieve.</param>
        /// <returns>The IRDColumn object associated with the provided name, null if it can not be found</returns>
        public IRDColumn this[string columnName]
        {
            get
            {
                Tuple<IRDColumn, int> colAndIndex;

                // A missing name leaves the tuple null, so the indexer returns null rather than
                // throwing; a null name throws ArgumentNullException.
                _columnsByName.TryGetValue(columnName, out colAndIndex);

                return colAndIndex?.Item1;
            }
            set
            {
                throw new InvalidOperationException("Collection is read only!");
            }
        }

        /// <summary>
        /// Writes the object's datra to the provided XmlWriter.  Used during serialization.
        /// </summary>
        /// <param name="writer">The XmlWriter to be used to describe RDColumnCollection in XML</param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("columnCollection");

            foreach (var column in this)
            {
                // The as cast yields null for columns not of type RDColumn, and the next lines
                // then throw NullReferenceException.
                var rdColumn = column as RDColumn;

                writer.WriteStartElement("column");
                writer.WriteAttributeString("name", rdColumn.Name);
                // Type code and option are written as integers, which the reader parses back with
                // Enum.Parse.
                writer.WriteAttributeString("reportTypeCode", System.Convert.ToString((int)rdColumn.ReportDataTypeCode));
                writer.WriteAttributeString("serializationOpt", System.Convert.ToString((int)rdColumn.ColumnSerialization));
                // displayName is left out when it equals the name, and the reader then falls back
                // to the name.
                if (rdColumn.DisplayName != rdColumn.Name)
                    writer.WriteAttributeString("displayName", rdColumn.DisplayName);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Used for diagnostics.  Not for user consumption.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return _columns.ToString();
        }

        /// <summary>
        /// Search for an IRDColumn by column name. Read Only.
        /// </summary>
        /// <param name="columnName">The column name to retrieve.</param>
        /// <returns>The IRDColumn object associated with the column name, or null if the table doesn't contain that object.</returns>
        public IRDColumn Find(string columnName)
        {
            Tuple<IRDColumn, int> colAndIndex;

            // A null name throws ArgumentNullException from the dictionary.
            _columnsByName.TryGetValue(columnName, out colAndIndex);

            return colAndIndex?.Item1;
        }

        /// <summary>
        /// Search for an IRDColumn by column name. Read Only.
        /// </summary>
        /// <param name="item">The IRDColumn to retrieve.</param>
        /// <returns>The offset within the collection of the desired column, -1 if it can not be found</returns>
        public int IndexOf(IRDColumn item)
        {
            if (item == null)
            {
                return -1;
            }

            Tuple<IRDColumn, int> colAndIndex;
            _columnsByName.TryGetValue(item.Name, out colAndIndex);

            // The name must match and the column must be equal by display name and type, so a
            // same-named but different column gives -1.
            if (colAndIndex == null || !colAndIndex.Item1.Equals(item))
            {
                return -1;
            }

            return colAndIndex.Item2;
        }

        /// <summary>
        /// Is the provided name in this collection.
        /// </summary>
        /// <param name="columnName">The column name to retrieve.</param>
        /// <returns>If true, the column name belongs to this collection</returns>
        public bool Contains(string columnName)
        {
            return _columnsByName.ContainsKey(columnName);
        }

        /// <summary>
        /// Is the provided IRDColumn in this collection.
        /// </summary>
        /// <param name="item">The IRDColumn to retrieve.</param>
        /// <returns>If true, the IRDColumn belongs to this collection</returns>
        public bool Contains(IRDColumn item)
        {
            if (item == null)
            {
                return false;
            }

            var col = Find(item.Name);
            // Membership needs both the name and equality, as in IndexOf.
            return (col != null) && col.Equals(item);
        }

        /// <summary>
        /// Copies the IRDColumns in this collection into an array of IRDColumn, starting at the provided offset.
        /// </summary>
        /// <param name="array">The array to copy IRDColumns into.</param>
        /// <param name="arrayIndex">The offset to begin copy at.</param>
        public void CopyTo(IRDColumn[] array, int arrayIndex)
        {
            // No bounds check is made; too short an array throws IndexOutOfRangeException partway
            // through the copy.
            foreach (var col in this)
            {
                array[arrayIndex++] = col;
            }
        }

        /// <summary>
        /// Adds the provided IRDColumn at the specified offset.  Not supported.  This collection is read only.
        /// </summary>
        /// <param name="index">The position to insert at.</param>
        /// <param name="item">The IRDColumn to insert.</param>
        public void Insert(int index, IRDColumn item)
        {
            throw new InvalidOperationException("Collection is read only!");
        }

        /// <summary>
        /// Add the provided IRDColumn.  Not supported.  This collection is read only.
        /// </summary>
        /// <param name="item">The IRDColumn to add.</param>
        public void Add(IRDColumn item)
        {
            throw new InvalidOperationException("Collection is read only!");
        }

        /// <summary>
        /// Clears all IRDColumns from the list.  Not supported.  This collection is read only.
        /// </summary>
        public void Clear()
        {
            throw new InvalidOperationException("Collection is read only!");
        }

        /// <summary>
        /// Removes the IRDColumn at the specified offset.  Not supported.  This collection is read only.
        /// </summary>
        /// <param name="index">The offset in the collection to remove.</param>
        public void RemoveAt(int index)
        {
            throw new InvalidOperationException("Collection is read only!");
        }

        /// <summary>
        /// Removes the specified IRDColumn (if it exists).  Not supported.  This collection is read only.
        /// </summary>
        /// <param name="item">The IRDColumn to remove.</param>
        /// <returns>Always throws an exception, no return</returns>
        public bool Remove(IRDColumn item)
        {
            throw new InvalidOperationException("Collection is read only!");
        }

        /// <summary>
        /// This is useful for seeing the output columns in a property grid or using the TypeDescriptor as if they where othe wise declared properties.
        /// Unfortunately to to IRDColumnDataRow (based upon RDDataRow) delivering the values we can not set these values.
        /// NOTE1: This only works for directly given to the TypeDescriptor ex: pill.GetProperties().UseDisplayNameForPropertyDescriptors()
        /// NOTE2: ReadOnly is required to make sure this collection has no effect on the next extension of the IRDColumnDataRow
        /// </summary>
        /// <param name="lst">A IRDColumnCollection of type RDColumnCollection</param>
        public static void UseDisplayNameForPropertyDescriptors(IRDColumnCollection lst)
        {
            RDColumnCollection rdlst = lst as RDColumnCollection;

            if (rdlst == null)
            {
                return;
            }

            // Cast throws InvalidCastException if any column is not an RDColumn.
            rdlst._pdc = new PropertyDescriptorCollection((from col in lst.Cast<RDColumn>()
                                                           select col.CloneWithOnlyDisplayName()).ToArray());
        }

        /// <summary>
        /// Should be the default usage.  This makes it so this RDColumnCollection column names become the properties used description this column collection.
        /// These are only consumed by TypeDescriptor and PropertyGrids.
        /// </summary>
        /// <param name="lst">A IRDColumnCollection of type RDColumnCollection</param>
        public static void UseNameForPropertyDescriptors(IRDColumnCollection lst)
        {
            RDColumnCollection rdlst = lst as RDColumnCollection;

            if (rdlst == null)
            {
                return;
            }

            // The columns themselves are used, so properties keep their column names.
            rdlst._pdc = new PropertyDescriptorCollection(lst.Cast<RDColumn>().ToArray());
        }

        /// <summary>
        /// When used with TypeDescriptor this method creates properties dependent on the underlying object IWidgetComponent.MergeableProperties.
        /// </summary>
        /// <returns></returns>
        public PropertyDescriptorCollection GetPropertyDescriptors()
        {
            // Built on first use with display names, unless one of the static methods already set
            // it.
            if (_pdc == null)
            {
                UseDisplayNameForPropertyDescriptors(this);
            }
            return _pdc;
        }

        /// <summary>
        /// IEnumerable override for enumerating collection
        /// </summary>
        /// <returns>Enumeration of RDColumnCollection IEnumerable</returns>
        public IEnumerator<IRDColumn> GetEnumerator()
        {
            // The array cast gives an enumerator over the columns in constructor order.
            return ((IEnumerable<IRDColumn>)_columns).GetEnumerator();
        }

        /// <summary>
        /// IEnumerable override for enumerating collection
        /// </summary>
        /// <returns>Enumeration of RDColumnCollection IEnumerable</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
