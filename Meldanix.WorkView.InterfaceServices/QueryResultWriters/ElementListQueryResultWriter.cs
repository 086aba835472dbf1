/*
 * Builds an in-memory element tree for a filter query result by filling a result element the
 * caller supplies, which is later serialized to JSON. The base writer's callbacks drive it.
 * WriteStartDisplayColumns creates the DisplayColumns list, and each WriteDisplayColumn appends a
 * column description and records that column's attribute type. WriteFilterClassInformation adds a
 * Filter element and stores the class ID. Each row is opened by WriteStartResultRow, filled by the
 * object ID, key and value writers, and appended to FilterResults by WriteEndResultRow. Column
 * names and row value keys share the form "_" plus column ID, which is how a cell is matched to
 * its column.
 */
using Meldanix.Core;
using Meldanix.WorkView.Providers;
using System;
using Element = Meldanix.Types.Element;
using ElementList = Meldanix.Types.ElementList;

namespace Meldanix.WorkView.InterfaceServices.QueryResultWriters
{
    /// <summary>
    /// A Query Result Writer that produces Element Lists to be serialized to JSON in a Web service.
    /// </summary>
    public class ElementListQueryResultWriter : QueryResultWriter
    {
        #region Fields

        /// <summary>
        /// The row under construction is non-null only between WriteStartResultRow and
        /// WriteEndResultRow, so the per-row writers must be called inside that window.
        /// </summary>
        protected Element _currentRowElement = null;
        protected Element _resultElement = null;
        /// <summary>
        /// Set by WriteStartDisplayColumns to the result's DisplayColumns list, or to null if that
        /// property holds something other than an ElementList.
        /// </summary>
        protected ElementList _displayColumnElement = null;
        #endregion //Fields

        #region Constructor

        /// <summary>
        /// The result element is not created here; the writer adds DisplayColumns, FilterResults
        /// and Filter properties to the instance the caller passes in.
        /// </summary>
        public ElementListQueryResultWriter(Session session, Element resultElement)
            : base(session)
        {
            _resultElement = resultElement;
        }

        #endregion //Constructor

        #region Properties

        /// <summary>
        /// Current row element being constructed to be returned by filter results.
        /// </summary>
        protected Element CurrentRowElement
        {
            get { return _currentRowElement; }
            set { _currentRowElement = value; }
        }

        protected Element ResultElement
        {
            get { return _resultElement; }
        }

        #endregion //Properties

        #region QueryResultWriter Implementation

        /// <summary>
        /// Needs WriteStartDisplayColumns to have run first, because the new column is appended to
        /// the DisplayColumns list that it creates. The column's attribute type is also recorded
        /// under the column ID so WriteResultValueCore can find it for each cell.
        /// </summary>
        public override void WriteDisplayColumn(Meldanix.WorkView.IFilterDisplayColumn displayColumn)
        {
            // Build element for this display column
            Element displayColElem = new Element("DisplayColumn");
            // A column with ID 42 is named "_42", the same key WriteResultValueCore uses for that
            // column's cell in every row.
            displayColElem.SetPropertyDirect("name", "_" + displayColumn.ID.ToString());
            displayColElem.SetPropertyDirect("label", displayColumn.Heading);
            // Zero or negative widths fall back to 100, so a width of 250 stays 250 and a width of
            // 0 becomes 100.
            displayColElem.SetPropertyDirect("width", displayColumn.Width > 0 ? displayColumn.Width : 100);
            var attType = displayColumn.AttributeType;
            displayColElem.SetPropertyDirect("isdate", (attType == AttributeType.Date));
            displayColElem.SetPropertyDirect("isdatetime", (attType == AttributeType.DateTime));
            displayColElem.SetPropertyDirect("textwrap", (attType == AttributeType.FreeformText));
            // The alignment is stored as its numeric enum value.
            displayColElem.SetPropertyDirect("halign", (long)displayColumn.HorizontalAlignment);
            displayColElem.SetPropertyDirect("FilterViewAttributeID", displayColumn.FilterViewAttribute.ID);
            displayColElem.SetPropertyDirect("Sort", displayColumn.Sort);
            displayColElem.SetPropertyDirect("Group", displayColumn.Group);
            displayColElem.SetPropertyDirect("Visible", displayColumn.Visible);
            ((ElementList)ResultElement["DisplayColumns"]).AddFast(displayColElem);

            // Assign to type dictionary (for exporters)
            TypesByFilterViewAttributeID.Add(displayColumn.ID, attType);
        }

        public override void WriteEndDisplayColumns()
        {
            // Nothing to do here.
        }

        public override void WriteEndQueryResults()
        {
        }

        /// <summary>
        /// Appends the finished row to FilterResults and then clears it, so any row writer called
        /// before the next WriteStartResultRow would dereference null.
        /// </summary>
        public override void WriteEndResultRow()
        {
            ((ElementList)_resultElement["FilterResults"]).AddFast(_currentRowElement);
            _currentRowElement = null;
        }

        public override void WriteFilterQueryInfo(long resultCount, long pageSize, long currrentPage, bool showingfulltextattributes)
        {
            // Nothing to do here
        }

        /// <summary>
        /// Only the ID-based overload is supported; calling this one always throws.
        /// </summary>
        public override void WriteFilterClassInformation(IFilter filter)
        {
            throw new NotSupportedException();
        }
        public override void WriteFilterClassInformation(long filterID, long classID, string className)
        {

            Element filterDetailsElem = new Element("Filter");
            filterDetailsElem.SetPropertyDirect("FilterID", filterID);
            filterDetailsElem.SetPropertyDirect("ClassID", classID);
            // The class is looked up through the registered IClassProvider for this session to get
            // its extendable-on-create flag and its localized display name.
            var classProperties = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IClassProvider>().FromID(Session, classID);
            filterDetailsElem.SetPropertyDirect("ExtendableOnCreate", classProperties.IsExtendableOnCreate);
            filterDetailsElem.SetPropertyDirect("ClassName", classProperties.DisplayNameLocalized);

            ResultElement.SetPropertyDirect("Filter", filterDetailsElem);
            // Stored so that WriteStartResultRow can stamp each row with it, so this call has to
            // come before the rows are written.
            ClassID = classID;
        }

        public override void WriteResultObjectID(object objectID)
        {
            _currentRowElement.SetPropertyDirect("_objectID", objectID);
        }

        public override void WriteResultCompositeKey(object compositeKey)
        {
            // The composite key is stored as its string form, while object IDs and delete IDs are
            // stored as given.
            _currentRowElement.SetPropertyDirect("_compositeKey", compositeKey.ToString());
        }

        public override void WriteResultDeleteObjectID(object objectID)
        {
            _currentRowElement.SetPropertyDirect("_deleteID", objectID);
        }

        public override void WriteResultValue(long columnID, object value)
        {
            WriteResultValueCore(columnID, value);
        }

        public override void WriteResultValue(long columnID, string value)
        {
            WriteResultValueCore(columnID, value);
        }
        
        /// <summary>
        /// Date and DateTime cells are converted with Convert.ToDateTime and then passed to
        /// DateTimeToEpoch. Null, DBNull and values whose string form is empty are kept unchanged,
        /// and cells of every other type are stored as given.
        /// </summary>
        private void WriteResultValueCore(long columnID, object value)
        {
            AttributeType attType = AttributeType.FormattedText; // Yes, defauling to FormattedText is the correct behavior here if the type is unknown. It's the lowest common denominator, and gets us what we need 95% of the time.
            TypesByFilterViewAttributeID.TryGetValue(columnID, out attType);
            if (attType == AttributeType.Date || attType == AttributeType.DateTime)
            {
                if (value != null && value != System.DBNull.Value && value.ToString().Length > 0)
                {
                    value = Meldanix.Public.Utility.DateTimeToEpoch((DateTime)Convert.ToDateTime(value));
                }
            }

            _currentRowElement["_" + columnID.ToString()] = value;
        }

        public override void WriteStartDisplayColumns()
        {
            // Created only when absent, so a result element that already carries DisplayColumns
            // keeps its existing entries and new columns are appended after them.
            if (!ResultElement.ContainsProperty("DisplayColumns"))
            {
                ResultElement.SetPropertyDirect("DisplayColumns", new ElementList("DisplayColumns"));
            }

            this._displayColumnElement = ResultElement["DisplayColumns"] as ElementList;
        }

        public override void WriteStartQueryResults()
        {
            if (!_resultElement.ContainsProperty(""))
            {
                _resultElement.SetPropertyDirect("FilterResults", new ElementList("FilterResults"));
            }
        }

        public override void WriteStartResultRow()
        {
            // Each row starts with the class ID stored by WriteFilterClassInformation.
            _currentRowElement = new Element("FilterResult");
            _currentRowElement.SetPropertyDirect("_classID", this.ClassID);
        }

        #endregion //QueryResultWriter Implementation
    }
}
