/*
 * Turns query callbacks into one JSON grid description that is written to the caller's
 * StringBuilder. The base writer calls these methods in order: WriteDisplayColumn once per column,
 * WriteFilterClassInformation to set ClassID, then for each row WriteStartResultRow, the value and
 * id writes, and WriteEndResultRow. Columns, schema fields, edit settings and rows collect in a
 * private WriterResult, and the row in progress lives in CurrentRowElement. Nothing reaches the
 * output until WriteEndQueryResults. At that point WriteTo adds the hidden id columns, converts
 * every row value to its column's data type, and appends the full JSON.
 */
using Meldanix.Common.Core.Html;
using Meldanix.Core;
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Types;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;

namespace Meldanix.WorkView.InterfaceServices.QueryResultWriters
{
    public class JsonQueryResultWriter : QueryResultWriter
    {
        /// <summary>
        /// Collects the parts of the grid JSON. WriteTo adds three hidden columns and fields to
        /// Columns and Fields each time it runs, so calling it a second time would write them
        /// twice.
        /// </summary>
        private class WriterResult
        {
            private ElementList _columns = new ElementList("Columns");
            private ElementList _schema = new ElementList("Schema");
            private ElementList _results = new ElementList("Results");
            private ElementList _fields = new ElementList("Fields");
            private ElementList _editColumnSettings = new ElementList("EditColumnSettings");
            private StringBuilder _rowTemplate = new StringBuilder();

            public ElementList Columns { get { return _columns; } }
            public ElementList Schema { get { return _schema; } }
            public ElementList Results { get { return _results; } }
            public ElementList Fields { get { return _fields; } }
            public ElementList EditColumnSettings { get { return _editColumnSettings; } }
            public StringBuilder RowTemplate { get { return _rowTemplate; } }

            /// <summary>
            /// Produces
            /// {"d":{"columns":[...],"schema":{"fields":[...],"searchField":"d"},"results":[...],"editColumnSettings":[...]}}.
            /// The hidden id columns are appended after the display columns, so they come last in
            /// both the columns and fields arrays.
            /// </summary>
            public void WriteTo(StringBuilder sb)
            {
                AppendToStringBuilder(sb, "{\"d\":{");

                // Add special columns 
                Element columnDeleteID = new Element("Column");
                // Zero width and hidden keep the id columns out of view. Their "number" dataType
                // also makes UpdateResults turn each row's _deleteID, _classID and _objectID into
                // doubles.
                columnDeleteID.SetPropertyDirect("headerText", "");
                columnDeleteID.SetPropertyDirect("key", "_deleteID");
                columnDeleteID.SetPropertyDirect("dataType", "number");
                columnDeleteID.SetPropertyDirect("format", "");
                columnDeleteID.SetPropertyDirect("width", "0");
                columnDeleteID.SetPropertyDirect("hidden", true);
                Columns.AddFast(columnDeleteID);

                Element columnClassID = new Element("Column");
                columnClassID.SetPropertyDirect("headerText", "");
                columnClassID.SetPropertyDirect("key", "_classID");
                columnClassID.SetPropertyDirect("dataType", "number");
                columnClassID.SetPropertyDirect("format", "");
                columnClassID.SetPropertyDirect("width", "0");
                columnClassID.SetPropertyDirect("hidden", true);
                Columns.AddFast(columnClassID);

                Element columnObjectID = new Element("Column");
                columnObjectID.SetPropertyDirect("headerText", "");
                columnObjectID.SetPropertyDirect("key", "_objectID");
                columnObjectID.SetPropertyDirect("dataType", "number");
                columnObjectID.SetPropertyDirect("format", "");
                columnObjectID.SetPropertyDirect("width", "0");
                columnObjectID.SetPropertyDirect("hidden", true);
                Columns.AddFast(columnObjectID);

                // Write columns element

                AppendToStringBuilder(sb, "\"columns\":[");
                // The square brackets around each list are written here, and the list's own JSON
                // goes between them.
                AppendToStringBuilder(sb, JsonBuilder.FromElementList(Columns));
                AppendToStringBuilder(sb, "],");

                // Headers the header element
                Element headerDeleteID = new Element("Field");
                // Each field name must equal the key of the matching column so the schema and the
                // columns describe the same row properties.
                headerDeleteID.SetPropertyDirect("name", "_deleteID");
                headerDeleteID.SetPropertyDirect("type", "number");
                Fields.AddFast(headerDeleteID);

                Element headerClassID = new Element("Field");
                headerClassID.SetPropertyDirect("name", "_classID");
                headerClassID.SetPropertyDirect("type", "number");
                Fields.AddFast(headerClassID);

                Element headerObjectID = new Element("Field");
                headerObjectID.SetPropertyDirect("name", "_objectID");
                headerObjectID.SetPropertyDirect("type", "number");
                Fields.AddFast(headerObjectID);

                // Write data types element

                AppendToStringBuilder(sb, "\"schema\":{\"fields\":[");
                AppendToStringBuilder(sb, JsonBuilder.FromElementList(Fields));
                AppendToStringBuilder(sb, "],");
                // The closing brace after searchField ends the "schema" object that was opened
                // before the fields array.
                AppendToStringBuilder(sb, "\"searchField\":\"d\"},");

                // Update results with correct data types

                UpdateResults();

                // Write results element

                AppendToStringBuilder(sb, "\"results\":[");
                AppendToStringBuilder(sb, JsonBuilder.FromElementList(Results));
                AppendToStringBuilder(sb, "],");

                // Write edit column settings

                AppendToStringBuilder(sb, "\"editColumnSettings\":[");
                AppendToStringBuilder(sb, JsonBuilder.FromElementList(EditColumnSettings));
                AppendToStringBuilder(sb, "]");

                // End main element

                AppendToStringBuilder(sb, "}");
                AppendToStringBuilder(sb, "}");
            }

            private void AppendToStringBuilder(StringBuilder sb, string strToAppend)
            {
                sb.Append(strToAppend);
            }

            /// <summary>
            /// Each row property named by a column key is rewritten by that column's dataType.
            /// Under a culture using "," as the decimal separator, "3,5" becomes "3.5" and is
            /// stored as the double 3.5, and an empty number becomes null. A date is parsed with
            /// Convert.ToDateTime under the current culture. A bool is false for empty or "0" and
            /// true for anything else, so both "1" and "no" give true. Columns typed "string", and
            /// row properties with no column such as _compositeKey, stay as strings.
            /// </summary>
            private void UpdateResults()
            {
                foreach (Element column in Columns)
                {
                    string key = column["key"].ToString();
                    foreach (Element row in Results)
                    {
                        string value = row[key].ToString();
                        switch (column["dataType"].ToString())
                        {
                            case "number":
                                if (value.IsNotNullOrEmpty())
                                {
                                    // The separator is swapped only when the current culture's
                                    // separator differs from the invariant "." and actually
                                    // appears in the value. After that the invariant parse below
                                    // reads it correctly.
                                    if((value.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) == true) && 
                                        (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator != CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator))
                                    {
                                        value = value.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
                                    }
                                    row[key] = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    row[key] = null;
                                }
                                break;
                            case "date":
                                if (value.IsNotNullOrEmpty())
                                {
                                    row[key] = Convert.ToDateTime(value);
                                }
                                else
                                {
                                    row[key] = null;
                                }
                                break;
                            case "bool":
                                if (value.IsNullOrEmpty() || value == "0")
                                {
                                    value = "false";
                                }
                                else
                                {
                                    value = "true";
                                }
                                row[key] = Convert.ToBoolean(value);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds every column and row until WriteEndQueryResults serializes it into _results, which
        /// is the caller's builder.
        /// </summary>
        private WriterResult _result;
        private StringBuilder _results;
        /// <summary>
        /// This is the row between WriteStartResultRow and WriteEndResultRow. The per-row write
        /// methods need it to be non-null.
        /// </summary>
        private Element _currentRowElement;
        /// <summary>
        /// Left null until first read, so the system properties lookup happens at most once for
        /// each writer.
        /// </summary>
        private bool? _is64bitDatabase;

        public JsonQueryResultWriter(Meldanix.Core.Session session, StringBuilder sb) : base(session)
        {
            _results = sb;
            _result = new WriterResult();
            WriteFilterFeatures();
        }

        /// <summary>
        /// Decides whether Long and Medium columns are sent as strings or as numbers.
        /// </summary>
        private bool Is64BitDatabase
        {
            get
            {
                if (!_is64bitDatabase.HasValue)
                {
                    _is64bitDatabase = SystemProperties.GetSystemProperties(Session.DataSourceName).Use64BitNumbers;
                }

                return _is64bitDatabase.Value;
            }
        }

        private WriterResult Result
        {
            get
            {
                return _result;
            }
        }

        private Element CurrentRowElement
        {
            get
            {
                return _currentRowElement;
            }
            set
            {
                _currentRowElement = value;
            }
        }

        /// <summary>
        /// Builds three parallel elements for each display column: a grid column, a schema field
        /// and an edit setting. All three are keyed by displayColumn.ID, and that same key is what
        /// WriteResultValueCore uses for the row property, so column and cell values match up.
        /// </summary>
        public override void WriteDisplayColumn(IFilterDisplayColumn displayColumn)
        {
            Element tElement = new Element("Column");
            Element tEditor = new Element("editColumnSettings");
            Element tField = new Element("Field");
            var tAttribute = displayColumn.FilterViewAttribute.GetAttribute();

            tElement.SetProperty("key", displayColumn.ID.ToString());
            tElement.SetProperty("dataAddress", displayColumn.FilterViewAttribute.GetAttribute().ID.ToString());
            // A dot in the data address marks an attribute reached through another class. Such a
            // column reports Link as its type and the attribute's ClassID as relatedClassID; any
            // other column reports its own type and 0.
            tElement.SetProperty("attrType", displayColumn.FilterViewAttribute.DataAddress.Contains('.') ? AttributeType.Link : tAttribute.Type);
            tElement.SetProperty("relatedClassID", (displayColumn.FilterViewAttribute.DataAddress.Contains('.') ? tAttribute.ClassID : 0).ToString());
            tElement.SetProperty("attributeName", tAttribute.Name);

            long relatedID = 0;

            // relatedFilterID is the FilterID of the first filter column whose DataAddress matches
            // this column exactly, or 0 when none matches.
            var filterColumns = Common.Core.ServiceProvider.GetRequiredService<IV2ViewItemFilterColumnProvider>().GetFilterColumns(Session.DataSourceName);
            foreach (IV2ViewItemFilterColumn filterColumn in filterColumns)
            {
                if (filterColumn.DataAddress == displayColumn.FilterViewAttribute.DataAddress)
                {
                    relatedID = filterColumn.FilterID;
                    break;
                }
            }
            tElement.SetProperty("relatedFilterID", relatedID.ToString());

            tField.SetProperty("name", displayColumn.ID.ToString());

            tEditor.SetProperty("columnKey", displayColumn.ID.ToString());
            tElement.SetProperty("headerText", displayColumn.Heading);
            // Stock attributes are always read-only. Other attributes are read-only only when the
            // column is an Image column.
            tEditor.SetProperty("readOnly", !tAttribute.IsStockAttribute ? displayColumn.AttributeType == AttributeType.Image : true);
            tEditor.SetProperty("required", false);

            /* Stuff to to with the column and editor */
            string dataType = string.Empty;
            string dataElementType = string.Empty;
            string dataEditor = string.Empty;
            string dateEditorFormat = string.Empty;
            // The dataType chosen here controls how UpdateResults converts the cells, while format
            // and editor only go out to the client. On a 64-bit database, Long and Medium stay
            // strings, so large ids are not changed into doubles, which cannot hold every 64-bit
            // integer exactly. Boolean sets only dataType and leaves format and editor empty.
            switch (displayColumn.AttributeType)
            {
                case AttributeType.Long:
                case AttributeType.Medium:
                    if (Is64BitDatabase)
                    {
                        dataType = "string";
                        dataEditor = "text";
                    }
                    else
                    {
                        dataType = "number";
                        dataElementType = "int";
                        dataEditor = "numeric";
                    }
                    break;
                case AttributeType.Currency:
                    dataType = "number";
                    dataElementType = "currency";
                    dataEditor = "currency";
                    break;
                case AttributeType.Float:
                    dataType = "number";
                    dataElementType = "double";
                    dataEditor = "numeric";
                    break;
                case AttributeType.Date:
                    dataType = "date";
                    dataElementType = "date";
                    dataEditor = "datepicker";
                    dateEditorFormat = "date";
                    break;
                case AttributeType.DateTime:
                    dataType = "date";
                    dataElementType = "dateTime";
                    dataEditor = "datepicker";
                    dateEditorFormat = "dateTime";
                    break;
                case AttributeType.Boolean:
                    dataType = "bool";
                    break;
                case AttributeType.FullText:
                case AttributeType.Multi:
                    dataType = "string";
                    dataEditor = "text";
                    dataElementType = "<textarea/>";
                    break;
                case AttributeType.Link:
                case AttributeType.Image:
                    dataType = "number";
                    dataEditor = "numeric";
                    break;
                case AttributeType.Decimal:
                    dataType = "number";
                    dataElementType = "decimal";
                    dataEditor = "numeric";
                    break;
                default:
                    dataType = "string";
                    dataEditor = "text";
                    break;
            }

            /* Stuff to do with the Editor only */
            Element tJsonEditor = new Element("editorOptions");

            IAttribute taw = Common.Core.ServiceProvider.GetRequiredService<IAttributeProvider>().FromID(Session.DataSourceName, tAttribute.ID);
            // Only the first matching branch applies. A dotted address gets a dropdown before the
            // data set check runs. An attribute with a data set gets its values as dropdown list
            // items and forces the editor to "text". This replaces the editor chosen by the
            // switch, while dataType stays as it was.
            if (taw == null)
            {
                tJsonEditor.SetProperty("button", "");
                tJsonEditor.SetProperty("listItems", "");
            }
            else if (displayColumn.FilterViewAttribute.DataAddress.Contains("."))
            {
                tJsonEditor.SetProperty("button", "dropdown");
            }
            else if (taw != null && taw.DataID > 0)
            {
                IDataSetProvider tDLProvider = Common.Core.ServiceProvider.GetRequiredService<IDataSetProvider>();
                ICoreObjectList<IDataSetValue> tValueList = tDLProvider.FromID(Session.DataSourceName, taw.DataID).GetDataSetValues();
                List<string> tValues = new List<string>();

                foreach (IDataSetValue tValue in tValueList)
                {
                    tValues.Add(tValue.DataValue);
                }

                dataEditor = "text";
                tJsonEditor.SetProperty("button", "dropdown");
                tJsonEditor.SetProperty("listItems", tValues);
                tJsonEditor.SetProperty("type", "text");
            }
            else if (taw.Type == AttributeType.Date || taw.Type == AttributeType.DateTime)
            {
                tJsonEditor.SetProperty("dateDisplayFormat", dateEditorFormat);
            }
            else if (taw.Type == AttributeType.Multi)
            {
                tJsonEditor.SetProperty("button", "dropdown");
                tJsonEditor.SetProperty("listItems", "");
                tJsonEditor.SetProperty("type", "text");
            }
            else
            {
                tJsonEditor.SetProperty("button", "");
                tJsonEditor.SetProperty("listItems", "");
            }

            tElement.SetProperty("dataType", dataType);
            tField.SetProperty("type", dataType);
            tElement.SetProperty("format", dataElementType);
            tEditor.SetProperty("editorType", dataEditor);
            // maxLength is sent only for a positive DataLen. A length of zero or less leaves the
            // editor without a limit.
            if (tAttribute.DataLen > 0)
            {
                tJsonEditor.SetProperty("maxLength", tAttribute.DataLen);
            }

            /* Stuff to do with the column only */
            if (!displayColumn.Visible)
            {
                ((System.Collections.IDictionary)tElement.Properties)["headerText"] = string.Empty;
            }

            // A visible column with Width 120 gives "120px", and a hidden column gives "0px".
            tElement.SetProperty("width", string.Format("{0}px", displayColumn.Visible ? displayColumn.Width : 0));

            /* Finalize */
            tEditor.SetProperty("editorOptions", tJsonEditor);
            Result.Columns.Add(tElement);
            Result.Fields.Add(tField);
            Result.EditColumnSettings.Add(tEditor);
        }

        public override void WriteStartDisplayColumns()
        {
            // no-op
        }

        public override void WriteEndDisplayColumns()
        {
            // no-op;
        }

        /// <summary>
        /// The finished row is moved into Results and the slot is cleared. Without a
        /// WriteStartResultRow beforehand, a null row would be added.
        /// </summary>
        public override void WriteEndResultRow()
        {
            Result.Results.Add(CurrentRowElement);
            CurrentRowElement = null;
        }

        /// <summary>
        /// Only the overload that takes ids is supported; this one always throws.
        /// </summary>
        public override void WriteFilterClassInformation(IFilter filter)
        {
            throw new NotSupportedException();
        }

        public override void WriteFilterClassInformation(long filterID, long classID, string className)
        {
            // Make sure filter exists 
            IFilter filter = Common.Core.ServiceProvider.GetRequiredService<IFilterProvider>().FromID(Session, filterID, false);
            // WriteStartResultRow stamps ClassID into each row's _classID. This call therefore has
            // to come before the rows, or the rows carry whatever ClassID held earlier.
            ClassID = classID;
        }

        public override void WriteResultObjectID(object objectID)
        {
            // This needs a row in progress. Calling ToString on a null objectID throws.
            _currentRowElement.SetProperty("_objectID", objectID.ToString());
        }

        public override void WriteResultCompositeKey(object compositeKey)
        {
            // No column is keyed "_compositeKey", so UpdateResults never converts it and it stays
            // a string.
            _currentRowElement.SetProperty("_compositeKey", compositeKey.ToString());
        }

        public override void WriteResultDeleteObjectID(object objectID)
        {
            _currentRowElement.SetProperty("_deleteID", objectID.ToString());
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
        /// The cell is stored under columnID.ToString(), the same key WriteDisplayColumn gave the
        /// column. The value is HTML-encoded first, so "a&lt;b" is stored as "a&amp;lt;b" before
        /// any type conversion.
        /// </summary>
        private void WriteResultValueCore(long columnID, object value)
        {
            AttributeType colType = AttributeType.Text;

            TypesByFilterViewAttributeID.TryGetValue(columnID, out colType);

            CurrentRowElement.SetProperty(columnID.ToString(), HttpUtility.HtmlEncode(value));
        }

        public override void WriteStartQueryResults()
        {
            // no-op
        }

        public override void WriteStartResultRow()
        {
            // Each new row starts with the current ClassID. The values and ids written afterwards
            // are added to this element.
            CurrentRowElement = new Element("FilterResult");
            CurrentRowElement.SetProperty("_classID", ClassID.ToString());
        }

        public override void WriteFilterQueryInfo(long resultCount, long pageSize, long currrentPage, bool showingfulltextattributes)
        {
            // no-op
        }

        public override void WriteEndQueryResults()
        {
            // This is the only place that writes to the caller's builder. The whole JSON document
            // is appended in one pass here.
            _result.WriteTo(_results);
        }

        /// <summary>
        /// For an abstract class, returns true if any of its extension classes is in an interface
        /// group, and false if none is or there are none. For any other class, the answer comes
        /// from GetCanUserDirectCreate for the session.
        /// </summary>
        private bool ShouldUserBeAllowedToCreateObjectsOfClass(IClass cls)
        {
            if (cls.IsAbstract)
            {
                foreach (IClass extCls in cls.GetExtensionClasses(Session))
                {
                    if (extCls.IsAnyFlagSet(ClassFlags.MemberOfInterfaceGroup))
                    {
                        return true;
                    }
                }

                return false;
            }
            else
            {
                return cls.GetCanUserDirectCreate(Session);
            }
        }

        private void WriteFilterFeatures()
        {
        }
    }
}
