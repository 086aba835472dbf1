/*
 * Collects query-result callbacks into a compact JSON document. Each display column is built as a
 * property bag and then flattened into a value list ordered by JsonQueryResultWriterColumnEnum.
 * Each result row becomes an element holding object IDs and a "d" array indexed by column
 * position. Paging details go in a separate info element. All display columns must be written
 * before the first row starts, because row arrays are sized by the column count at that moment.
 * WriteEndQueryResults then appends the "c", "r" and "o" members to the caller's StringBuilder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Html;
using Meldanix.Core;
using Meldanix.Core.Providers;
using Meldanix.Types;
using static Meldanix.Types.Factory;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.InterfaceServices.QueryResultWriters
{
    public class JsonQueryResultWriter2 : QueryResultWriter
    {
        #region WriterResult

        /// <summary>
        /// Holds the three parts of the output until WriteTo is called; nothing is written to a
        /// builder before then.
        /// </summary>
        private class WriterResult
        {
            /// <summary>
            /// One value list per display column, in the order the columns were written; a list's
            /// position here is also its index in every row array.
            /// </summary>
            private List<List<object>> _columns = new List<List<object>>();
            private ElementList _filterInfos = new ElementList("FilterInfo");
            private ElementList _filterResults = new ElementList("FilterResults");

            public ElementList FilterResults
            {
                get { return _filterResults; }
            }

            public List<List<object>> Columns
            {
                get { return _columns; }
            }

            public ElementList FilterInfos
            {
                get { return _filterInfos; }
            }

            public void WriteTo(StringBuilder sb)
            {
                AppendToStringBuilder(sb, "{");

                // The space after the bracket is written on purpose, so the removal below has a
                // character to strip even when there are no columns.
                AppendToStringBuilder(sb, "\"c\":[ ");
                foreach (List<object> column in Columns)
                {
                    AppendToStringBuilder(sb, JsonBuilder.FromObjectList(column));
                }

                // With no columns this strips the padding space. Otherwise it strips the last
                // character of the final column fragment, because no separators are added between
                // fragments here. Remove works on the same builder instance.
                sb = sb.Remove(sb.Length - 1, 1);
                AppendToStringBuilder(sb, "],");

                AppendToStringBuilder(sb, "\"r\":[ ");
                AppendToStringBuilder(sb, JsonBuilder.FromElementList(FilterResults));
                AppendToStringBuilder(sb, "], ");

                AppendToStringBuilder(sb, "\"o\":");
                AppendToStringBuilder(sb, JsonBuilder.FromElementList(FilterInfos));

                AppendToStringBuilder(sb, "}");
            }

            private void AppendToStringBuilder(StringBuilder sb, string strToAppend)
            {
                sb.Append(strToAppend);
            }
        }

        #endregion

        #region Private Variables

        private WriterResult _result;
        private StringBuilder _results;
        /// <summary>
        /// Values of the row being built, sized to the column count. It is null between
        /// WriteEndResultRow and the next WriteStartResultRow.
        /// </summary>
        private object[] _currentRowElement;
        private Element _currentRow;
        /// <summary>
        /// Filter columns used to decide each display column's edit flags. When none are passed it
        /// is an empty list, so lookups simply find no match.
        /// </summary>
        private ICoreObjectList<IViewItemFilterColumn> _editableColumns;
        /// <summary>
        /// Null until first read, then holds the data source's 64-bit setting for the rest of this
        /// writer's life.
        /// </summary>
        private bool? _is64bitDatabase;
        /// <summary>
        /// Set by WriteFilterClassInformation and stamped on each row as "_cId". It is separate
        /// from the base ClassID property, which this writer never sets.
        /// </summary>
        private long classId;

        #endregion

        #region Constructors

        public JsonQueryResultWriter2(Meldanix.Core.Session session, StringBuilder sb,
            ICoreObjectList<IViewItemFilterColumn> editableColList = null) : base(session)
        {
            // The caller's builder receives nothing until WriteEndQueryResults runs.
            _results = sb;
            _result = new WriterResult();
            if (editableColList != null)
                _editableColumns = editableColList;
            else
                _editableColumns = new CoreObjectList<IViewItemFilterColumn>();
        }

        #endregion

        #region Private Properties

        private bool Is64BitDatabase
        {
            get
            {
                // The system properties are looked up only on the first read.
                if (!_is64bitDatabase.HasValue)
                    _is64bitDatabase = SystemProperties.GetSystemProperties(Session.DataSourceName).Use64BitNumbers;
                return _is64bitDatabase.Value;
            }
        }

        private WriterResult Result
        {
            get { return _result; }
        }

        private object[] CurrentRowElement
        {
            get { return _currentRowElement; }
            set { _currentRowElement = value; }
        }

        private Element CurrentRow
        {
            get { return _currentRow; }
            set { _currentRow = value; }
        }

        #endregion

        #region Overridden Public Methods

        /// <summary>
        /// Works out every column property from the display column, its view attribute (which may
        /// be null), the matching editable filter column and the attribute's data set. It then
        /// appends the flattened list to Result.Columns. Later steps deliberately overwrite earlier
        /// ones, for example the lock and hypertext flags.
        /// </summary>
        public override void WriteDisplayColumn(IFilterDisplayColumn displayColumn)
        {
            Element column = new Element("Column");
            var viewAttribute = displayColumn.FilterViewAttribute.GetAttribute();

            column.SetProperty(JsonQueryResultWriterColumnEnum.ID.ToString(), displayColumn.ID.ToString());
            column.SetProperty(JsonQueryResultWriterColumnEnum.ViewAttributeID.ToString(),
                (viewAttribute != null ? viewAttribute.ID.ToString() : "-1"));
            column.SetProperty(JsonQueryResultWriterColumnEnum.DataAddress.ToString(),
                displayColumn.FilterViewAttribute.DataAddress.ToString());
            column.SetProperty(JsonQueryResultWriterColumnEnum.Heading.ToString(), displayColumn.Heading);
            // Hidden columns report width 0 and, below, sort 0 and sort direction 0.
            column.SetProperty(JsonQueryResultWriterColumnEnum.Width.ToString(),
                (displayColumn.Visible ? displayColumn.Width : 0));
            column.SetProperty(JsonQueryResultWriterColumnEnum.OverrideApplied.ToString(),
                displayColumn.OverrideApplied);
            column.SetProperty(JsonQueryResultWriterColumnEnum.Sort.ToString(),
                (displayColumn.Visible ? Math.Abs(displayColumn.Sort) : 0));
            // The sort value carries the direction in its sign. For a visible column, Sort -2
            // gives Sort 2 and SortDirection -1, while Sort 3 gives Sort 3 and SortDirection 1.
            column.SetProperty(
                JsonQueryResultWriterColumnEnum.SortDirection.ToString(),
                (displayColumn.Visible && displayColumn.Sort != 0
                    ? (displayColumn.Sort > 0 ? 1 : -1)
                    : 0));
            column.SetProperty(JsonQueryResultWriterColumnEnum.ColumnAlignment.ToString(),
                displayColumn.HorizontalAlignment.ToString());
            String fullName = String.Empty;
            // Dynamic attributes have no numeric address to translate, so their heading serves as
            // the full name.
            if (displayColumn.FilterViewAttribute.IsDynamicAttribute)
            {
                fullName = displayColumn.Heading;
            }
            else
            {
                fullName = WorkViewUtility.NumericDottedAddressToNamedDottedAddress(
                    ServiceProvider.GetRequiredService<IProviderAccess>(),
                    Session.DataSourceName, displayColumn.FilterViewAttribute.Class,
                    displayColumn.FilterViewAttribute.DataAddress);
            }

            column.SetProperty(JsonQueryResultWriterColumnEnum.FullName.ToString(), fullName);

            if (viewAttribute != null)
            {
                // A dot in the data address marks a child attribute, which is reported as
                // ChildAttr instead of the attribute's own type. For example, "12.7" gives
                // ChildAttr.
                column.SetProperty(JsonQueryResultWriterColumnEnum.AttributeType.ToString(),
                    (displayColumn.FilterViewAttribute.DataAddress.Contains(".")
                        ? (int)AttributeType.ChildAttr
                        : (int)viewAttribute.Type).ToString());
            }
            else
            {
                column.SetProperty(JsonQueryResultWriterColumnEnum.AttributeType.ToString(),
                    ((int)AttributeType.Unknown).ToString());
            }

            if (viewAttribute != null && displayColumn.FilterViewAttribute.DataAddress.Contains("."))
            {
                column.SetProperty(JsonQueryResultWriterColumnEnum.ColClassID.ToString(),
                    viewAttribute.ClassID.ToString());
                // The composite flag is "0" only when the class is found and has no composite key,
                // so a class that cannot be found is reported as composite ("1").
                IClass childClass = ServiceProvider.GetRequiredService<IClassProvider>()
                    .FromID(Session, viewAttribute.ClassID);
                column.SetProperty(JsonQueryResultWriterColumnEnum.IsColCompositeClass.ToString(),
                    ((childClass != null) && (!childClass.HasCompositeKey) ? "0" : "1"));
            }
            else
            {
                column.SetProperty(JsonQueryResultWriterColumnEnum.ColClassID.ToString(), "0");
                column.SetProperty(JsonQueryResultWriterColumnEnum.IsColCompositeClass.ToString(), "0");
            }

            column.SetProperty(JsonQueryResultWriterColumnEnum.ColName.ToString(),
                (viewAttribute != null ? viewAttribute.Name : displayColumn.Heading));
            column.SetProperty(JsonQueryResultWriterColumnEnum.IsHidden.ToString(),
                (displayColumn.Visible ? Convert.ToInt32(false) : Convert.ToInt32(true)));
            // Boolean attributes and columns without a view attribute get a MaxLength of "0"; all
            // others report DataLen.
            if (viewAttribute != null && viewAttribute.Type != AttributeType.Boolean)
            {
                column.SetProperty(JsonQueryResultWriterColumnEnum.MaxLength.ToString(), viewAttribute.DataLen);
            }
            else
            {
                column.SetProperty(JsonQueryResultWriterColumnEnum.MaxLength.ToString(), "0");
            }

            var mask = "";
            var placeHolder = "";
            int negativValue = 0;
            // Mask data is read only for a positive mask ID. Otherwise mask and placeholder stay
            // empty and the negative flag stays 0.
            if (viewAttribute != null && viewAttribute.AttributeMaskId > 0)
            {
                var attributeMask = ServiceProvider.GetRequiredService<IAttributeMaskProvider>()
                    .FromID(Session.DataSourceName,
                    viewAttribute.AttributeMaskId);
                mask = attributeMask.AttributeMaskPattern.ToString();
                placeHolder = attributeMask.AttributeMaskPlaceholder.ToString();
                // NegativeShavingMask is 1 exactly when the DisableTextMaskDisplayLeft flag is set
                // on the attribute.
                negativValue =
                    Convert.ToInt32(viewAttribute.MaskFlags.HasFlag(AttributeMaskFlags.DisableTextMaskDisplayLeft));
            }

            column.SetProperty(JsonQueryResultWriterColumnEnum.Mask.ToString(), mask);
            // The placeholder is padded to the mask length. A ten-character mask with placeholder
            // "_" gives "_" followed by nine spaces; a longer placeholder is left unchanged.
            column.SetProperty(JsonQueryResultWriterColumnEnum.MaskPlaceholder.ToString(),
                placeHolder.PadRight(mask.Length));
            column.SetProperty(JsonQueryResultWriterColumnEnum.NegativeShavingMask.ToString(), negativValue);

            // Editable columns are matched by data address, and only the first match is used
            // below.
            IEnumerable<IViewItemFilterColumn> col = _editableColumns.Where(X =>
                X.DataAddress == displayColumn.FilterViewAttribute.DataAddress);
            var isHyperText = false;
            var isMediaResource = false;
            if (EnumerableUtils.HasItems(col))
            {
                long filterID = col.First().FilterID;
                column.SetProperty(JsonQueryResultWriterColumnEnum.EditableColFilID.ToString(), filterID.ToString());
                // Dynamic attributes are always locked, as are child addresses when the matching
                // filter ID is 0. Otherwise the filter column's Locked flag decides.
                if (displayColumn.FilterViewAttribute.IsDynamicAttribute ||
                    (filterID == 0 && displayColumn.FilterViewAttribute.DataAddress.IndexOf('.') > -1))
                {
                    column.SetProperty(JsonQueryResultWriterColumnEnum.EditableColIsLocked.ToString(), 1);
                }
                else
                {
                    column.SetProperty(JsonQueryResultWriterColumnEnum.EditableColIsLocked.ToString(),
                        Convert.ToInt32(
                            FlagUtility.IsFlagSet<FilterColOption>(col.First().Flags, FilterColOption.Locked)));
                }

                column.SetProperty(JsonQueryResultWriterColumnEnum.EditableColIsHidden.ToString(),
                    Convert.ToInt32(
                        FlagUtility.IsFlagSet<FilterColOption>(col.First().Flags, FilterColOption.Hidden)));

                // A filter whose class extends an external class forces the column to read-only;
                // otherwise the ReadOnly flag decides.
                var filter = ServiceProvider.GetRequiredService<IFilterProvider>().FromID(Session.DataSourceName,
                filterID,
                false);
                String colIsReadOnlyField = JsonQueryResultWriterColumnEnum.ColIsReadOnly.ToString();
                if (filter != null && filter.Class.GetExternalClassThatThisExtends(Session.DataSourceName) != null)
                {
                    column.SetProperty(colIsReadOnlyField, 1);
                }
                else
                {
                    column.SetProperty(colIsReadOnlyField,
                        Convert.ToInt32(
                            FlagUtility.IsFlagSet<FilterColOption>(col.First().Flags,
                                FilterColOption.ReadOnly)));
                }

                // These flags only take effect if the data-set checks below keep them.
                isHyperText = FlagUtility.IsFlagSet<FilterColOption>(col.First().Flags,
                    FilterColOption.IsHypertext);
                isMediaResource =
                    FlagUtility.IsFlagSet<FilterColOption>(col.First().Flags, FilterColOption.IsMediaResource);
            }
            else
            {
                column.SetProperty(JsonQueryResultWriterColumnEnum.EditableColFilID.ToString(), "0");
                // Without an editable filter column, a column is locked when it has no view
                // attribute, is a stock attribute, is a cross-reference or aggregate item, or has
                // a child address.
                column.SetProperty(JsonQueryResultWriterColumnEnum.EditableColIsLocked.ToString(),
                    Convert.ToInt32(viewAttribute == null ||
                                    viewAttribute.IsStockAttribute ||
                                    displayColumn.AttributeType == AttributeType.CrossReference ||
                                    displayColumn.AttributeType == AttributeType.AggregateItem ||
                                    displayColumn.FilterViewAttribute.DataAddress.IndexOf('.') > -1));
                column.SetProperty(JsonQueryResultWriterColumnEnum.EditableColIsHidden.ToString(),
                    Convert.ToInt32(false));
            }

            //For Child Attributes
            if (displayColumn.FilterViewAttribute.DataAddress.Contains("."))
            {
                // Child attributes never keep hypertext or media flags. Their editable attribute
                // type carries the display column's type, which WriteResultValueCore uses in place
                // of ChildAttr.
                isHyperText = false;
                isMediaResource = false;
                column.SetProperty(JsonQueryResultWriterColumnEnum.EditableColAttribType.ToString(),
                    ((int)displayColumn.AttributeType).ToString());
            }
            else
            {
                column.SetProperty(JsonQueryResultWriterColumnEnum.EditableColAttribType.ToString(), '0');
            }

            // With no view attribute, the ID -1 is used for the data set lookup.
            IDataSet ds = ServiceProvider.GetRequiredService<IDataSetProvider>()
                .FromID(Session.DataSourceName, viewAttribute?.DataID ?? -1);
            if (ds != null)
            {
                column.SetProperty(JsonQueryResultWriterColumnEnum.DsParentID.ToString(),
                    Convert.ToString(ds.ParentID));
                column.SetProperty(JsonQueryResultWriterColumnEnum.DsID.ToString(), Convert.ToString(ds.ID));

                // Hypertext survives only on filter data sets. There the data set's filter ID
                // replaces EditableColFilID and the column is forced read-only; media flags are
                // kept as they are.
                if (ds.IsFilterDataSet)
                {
                    if (isHyperText)
                    {
                        column.SetProperty(JsonQueryResultWriterColumnEnum.EditableColFilID.ToString(),
                            ds.FilterID.ToString());
                        column.SetProperty(JsonQueryResultWriterColumnEnum.ColIsReadOnly.ToString(),
                            Convert.ToInt64(true));
                    }
                }
                else
                {
                    // A data set that is not a filter data set clears both hypertext and media
                    // flags.
                    isHyperText = false;
                    isMediaResource = false;
                }
            }
            else
            {
                // No data set also clears both flags, and both data set IDs are written as "0".
                isMediaResource = false;
                isHyperText = false;
                column.SetProperty(JsonQueryResultWriterColumnEnum.DsParentID.ToString(), "0");
                column.SetProperty(JsonQueryResultWriterColumnEnum.DsID.ToString(), "0");
            }

            column.SetProperty(JsonQueryResultWriterColumnEnum.IsHyperText.ToString(), Convert.ToInt32(isHyperText));
            column.SetProperty(JsonQueryResultWriterColumnEnum.IsMediaResource.ToString(),
                Convert.ToInt32(isMediaResource));

            // This overwrites the OverrideApplied value set earlier with a 0 or 1 integer.
            column.SetProperty(JsonQueryResultWriterColumnEnum.OverrideApplied.ToString(),
                Convert.ToInt32(displayColumn.OverrideApplied));

            // Aggregate targets are reported as transient too, since both kinds are recalculated.
            column.SetProperty(JsonQueryResultWriterColumnEnum.IsTransient.ToString(),
                (viewAttribute == null
                    ? 0
                    : Convert.ToInt32(viewAttribute.IsTransient || viewAttribute.IsAggregateTarget)));

            if (viewAttribute != null)
            {
                // This runs after every other lock decision, so transient and read-only
                // aggregate-target columns end up locked whatever the filter column says.
                if (viewAttribute.IsTransient || viewAttribute.IsReadOnlyAggregateTarget)
                    column.SetProperty(JsonQueryResultWriterColumnEnum.EditableColIsLocked.ToString(), 1);
            }

            if (viewAttribute != null)
            {
                if (viewAttribute.IsTransient || viewAttribute.IsAggregateTarget)
                {
                    // Lists the attributes whose changes recalculate this one, joined by commas,
                    // for example "4,9".
                    column.SetProperty(JsonQueryResultWriterColumnEnum.RecalculatesOnChange.ToString(),
                        string.Join(",", viewAttribute.AttributesCausingRecalculate));
                }

                if (viewAttribute.SpecifyFloatPrecision)
                {
                    // IsFloat is set only when precision is specified and DataLen lies within the
                    // allowed range; otherwise the property is left unset.
                    if (viewAttribute.DataLen >= viewAttribute.MinimumFloatPrecision &&
                        viewAttribute.DataLen <= viewAttribute.MaximumFloatPrecision)
                    {
                        column.SetProperty(JsonQueryResultWriterColumnEnum.IsFloat.ToString(),
                            Convert.ToInt32(true));
                    }
                }
            }

            // The list's position in Result.Columns becomes this column's index in every row array
            // written afterwards.
            List<object> columns = getListofColumns(column);
            Result.Columns.Add(columns);
        }

        /// <summary>
        /// Flattens the element into one value per enum member, in the order Enum.GetValues
        /// returns. The fixed positions 0, 5 and 16 read in WriteResultValueCore depend on this
        /// order.
        /// </summary>
        private List<object> getListofColumns(Element column)
        {
            var columns = new List<object>();
            foreach (var val in
                Enum.GetValues(typeof(JsonQueryResultWriterColumnEnum)).Cast<JsonQueryResultWriterColumnEnum>())
            {
                columns.Add(column.GetProperty(val.ToString()));
            }

            return columns;
        }

        public override void WriteStartDisplayColumns()
        {
        }

        public override void WriteEndDisplayColumns()
        {
        }

        public override void WriteEndResultRow()
        {
            // The row's values are stored under "d" in column order. The array is then released so
            // the next row starts fresh.
            CurrentRow.SetProperty("d", CurrentRowElement.ToList<object>());
            Result.FilterResults.Add(CurrentRow);
            CurrentRowElement = null;
        }

        /// <summary>
        /// Only the class ID is kept; the filter ID and class name are ignored.
        /// </summary>
        public override void WriteFilterClassInformation(long filterID, long classID, string className)
        {
            classId = classID;
        }

        public override void WriteFilterClassInformation(IFilter filter)
        {
        }

        /// <summary>
        /// IDs are written as strings, so a null object ID throws here.
        /// </summary>
        public override void WriteResultObjectID(object objectID)
        {
            CurrentRow.SetProperty("_oId", objectID.ToString());
        }

        public override void WriteResultCompositeKey(object compositeKey)
        {
            CurrentRow.SetProperty("_compositeKey", compositeKey.ToString());
        }

        public override void WriteResultDeleteObjectID(object objectID)
        {
            CurrentRow.SetProperty("_dId", objectID.ToString());
        }

        /// <summary>
        /// Both overloads go through the same method, so string and object values are converted the
        /// same way.
        /// </summary>
        public override void WriteResultValue(long columnID, object value)
        {
            WriteResultValueCore(columnID, value);
        }

        public override void WriteResultValue(long columnID, string value)
        {
            WriteResultValueCore(columnID, value);
        }

        /// <summary>
        /// Places one value in the current row. It finds the column whose first entry equals the
        /// column ID, then converts the value according to that column's attribute type.
        /// </summary>
        private void WriteResultValueCore(long columnID, object value)
        {
            AttributeType dataType = AttributeType.Unknown;
            TypesByFilterViewAttributeID.TryGetValue(columnID, out dataType);

            IEnumerable<List<object>> columnListFound =
                Result.Columns.Where(X => X[0].ToString().Equals(columnID.ToString()));
            // A column ID not written as a display column is silently dropped.
            if (columnListFound == null || !EnumerableUtils.HasItems(columnListFound))
            {
                return;
            }

            // Result.Columns and the row array share indexes, so this index addresses the row slot
            // directly.
            int index = Result.Columns.IndexOf(columnListFound.First());

            // Position 5 holds the column's attribute type. For ChildAttr columns, position 16
            // holds the child's real type, which decides the conversion.
            var colRecType = Convert.ToInt32(columnListFound.First()[5]);
            if (colRecType == (int)AttributeType.ChildAttr)
            {
                colRecType = Convert.ToInt32(columnListFound.First()[16]);
            }

            switch (colRecType)
            {
                case (int)AttributeType.Relation:
                case (int)AttributeType.AggregateClass:
                    // Relation and aggregate-class values become Int64, written as a string on
                    // 64-bit databases and as a number otherwise. For example, "42" becomes "42"
                    // or 42. Empty values become null, and non-numeric text makes Convert.ToInt64
                    // throw.
                    if (value.ToString().IsNotNullOrEmpty())
                    {
                        if (Is64BitDatabase)
                        {
                            CurrentRowElement[index] =
                                Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString();
                        }
                        else
                        {
                            CurrentRowElement[index] = Convert.ToInt64(value, CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        CurrentRowElement[index] = null;
                    }

                    break;

                case (int)AttributeType.Date:
                    if (value.ToString().IsNotNullOrEmpty())
                    {
                        // Both parsing and formatting use the current culture, so the output date
                        // format depends on the server thread's culture.
                        CurrentRowElement[index] = Convert.ToDateTime(value, CultureInfo.CurrentCulture).ToShortDateString();
                    }
                    else
                    {
                        CurrentRowElement[index] = null;
                    }

                    break;

                case (int)AttributeType.DateTime:
                    if (value.ToString().IsNotNullOrEmpty())
                    {
                        CurrentRowElement[index] = Convert.ToDateTime(value, CultureInfo.CurrentCulture).ToString();
                    }
                    else
                    {
                        CurrentRowElement[index] = null;
                    }

                    break;

                case (int)AttributeType.Boolean:
                    // Only the exact text "1" yields "1"; "true", "0" and empty all yield "0".
                    if (value.ToString().IsNotNullOrEmpty() && (value.ToString() == "1"))
                    {
                        CurrentRowElement[index] = Convert.ToString(1,
                            CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        CurrentRowElement[index] = Convert.ToString(0,
                            CultureInfo.InvariantCulture);
                    }

                    break;

                default:
                    // Every other type is stored as passed, with no conversion.
                    CurrentRowElement[index] = value;
                    break;
            }
        }

        public override void WriteStartQueryResults()
        {
        }

        public override void WriteStartResultRow()
        {
            // Every row is tagged with the class ID last received from
            // WriteFilterClassInformation, or 0 if none has arrived.
            CurrentRow = new Element("FilterResult");
            CurrentRow.SetProperty("_cId", classId.ToString());
            // The array is sized to the columns written so far, so columns added after this point
            // would index past its end.
            CurrentRowElement = new object[Result.Columns.Count];
        }

        public override void WriteFilterQueryInfo(long resultCount, long pageSize, long currrentPage,
            bool showingfulltextattributes)
        {
            Element filterInfo = new Element("FilterInfo");
            filterInfo.SetProperty("count", resultCount);
            filterInfo.SetProperty("pSize", pageSize);
            filterInfo.SetProperty("cPage", currrentPage);
            // ftextValues is the inverse of the argument: it is true when full-text attributes are
            // not being shown.
            filterInfo.SetProperty("ftextValues", !showingfulltextattributes);
            filterInfo.SetProperty("maxInt", int.MaxValue);
            filterInfo.SetProperty("minInt", int.MinValue);
            // Each call adds another info element, so calling it twice gives two entries under
            // "o".
            Result.FilterInfos.Add(filterInfo);
        }

        public override void WriteEndQueryResults()
        {
            // This appends to the caller's builder and does not reset state, so a second call
            // would append the whole document again.
            _result.WriteTo(_results);
        }

        #endregion
    }
}
