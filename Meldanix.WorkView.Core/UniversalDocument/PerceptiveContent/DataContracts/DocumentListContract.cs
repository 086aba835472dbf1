using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Core.UniversalDocument.PerceptiveContent.DataContracts
{
    [DataContract()]
    public class Document
    {
        [DataMember()]
        public string id { get; set; }

        [DataMember()]
        public string name { get; set; }

        [DataMember()]
        public DocumentKeys keys { get; set; }

        [DataMember()]
        public string notes { get; set; }

        /// <summary>
        /// These accessors throw if keys was not present in the deserialized data.
        /// </summary>
        public string Field1 { get { return keys.field1; }}
        public string Field2 { get { return keys.field2; } }
        public string Field3 { get { return keys.field3; } }
        public string Field4 { get { return keys.field4; } }
        public string Field5 { get { return keys.field5; } }

        /// <summary>
        /// This property has no DataMember attribute, so it is not filled by data-contract
        /// deserialization.
        /// </summary>
        public List<Property> properties { get; set; }
    }

    [DataContract()]
    public class DocumentList
    {
        [DataMember()]
        public List<Document> containedDocuments { get; set; }

        /// <summary>
        /// Alias for the containedDocuments member.
        /// </summary>
        public List<Document> Documents { get { return containedDocuments; } }
    }

    [DataContract()]
    public class DocumentInfo
    {
        [DataMember()]
        public Document info { get; set; }

        [DataMember()]
        public List<Property> properties { get; set; }

        public Document Document { get { return info; } }

        public List<Property> Properties { get { return properties; } }
    }

    [DataContract()]
    public class DocumentKeys
    {
        [DataMember()]
        public string drawer { get; set; }

        [DataMember()]
        public string field1 { get; set; }

        [DataMember()]
        public string field2 { get; set; }

        [DataMember()]
        public string field3 { get; set; }

        [DataMember()]
        public string field4 { get; set; }

        [DataMember()]
        public string field5 { get; set; }

        [DataMember()]
        public string documentType { get; set; }
    }

    [DataContract()]
    public class DocumentQueryResults
    {
        private Dictionary<string, ResultColumn> _mapColumnIDToResultColumn;

        /// <summary>
        /// Returns true if the query found more results beyond what is returned in this object
        /// </summary>
        [DataMember()]
        public bool hasMore { get; set; }

        /// <summary>
        /// A list of column information describing the columns included in the query.
        /// </summary>
        [DataMember()]
        public List<ResultColumn> resultColumns { get; set; }

        [DataMember()]
        public List<ResultRow> resultRows { get; set; }

        /// <summary>
        /// Populates object deserialized by DataContractJsonDeserializer with calculated values based upon the deserialized values.
        /// Currently does not retyping or null checking.
        /// </summary>
        public void Normalize()
        {
            _mapColumnIDToResultColumn = new Dictionary<string, ResultColumn>();
            foreach (var c in resultColumns)
            {
                // Column "8" is always visible, and it holds the row Id.
                c.IsVisible = (c.id == "8" || c.displayType == @"VISIBLE");
                c.SortAscending = (c.sortDirection == @"ASCENDING");
                c.DataType = textDataTypeToEnum(c.dataType);
                _mapColumnIDToResultColumn.Add(c.id, c);
            }
            foreach (ResultRow r in resultRows)
            {
                foreach (var f in r.fields)
                {
                    // A field whose columnId has no matching column throws KeyNotFoundException.
                    f.Column = _mapColumnIDToResultColumn[f.columnId];
                    switch (f.columnId)
                    {
                        // Fixed column ids fill the row properties: 8 holds the Id, 58 the Name
                        // and 14 the creation date.
                        case @"8":
                            {
                                r.Id = f.value;
                                break;
                            }
                        case @"58":
                            {
                                r.Name = f.value;
                                break;
                            }
                        case @"14":
                            {
                                // The value is read as a tick count, not as a date string.
                                r.CreatedDate = new DateTime(Convert.ToInt64(f.value));
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Every data type currently maps to 0.
        /// </summary>
        private long textDataTypeToEnum(string source)
        {
            return 0;
        }

        public List<object> ToObjectDocumentList()
        {
            return null;
        }
    }

    [DataContract()]
    public class ResultRow
    {
        [DataMember()]
        public List<ResultColumn> resultColumns { get; set; }

        [DataMember()]
        public List<Field> fields { get; set; }

        public string Id { get; internal set; }

        public string Name { get; internal set; }

        public DateTime CreatedDate { get; internal set; }

        /// <summary>
        /// Returns a value from the fields in a record based on the column that it came from.
        /// </summary>
        /// <param name="columnID">The id of the column that the desired value should be obtained from</param>
        /// <returns>The value of a field in this record - returns null if the desired field was not found in this record.</returns>
        public object GetValueByColumnID(string columnID)
        {
            foreach (var f in fields)
            {
                if (f.columnId == columnID)
                {
                    return f.value;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a value from the fields in a record based on the column that it came from.
        /// </summary>
        /// <param name="columnName">The name of the column that the desired value should be obtained from</param>
        /// <returns>The value of a field in this record - returns null if the desired field was not found in this record.</returns>
        public object GetValueByColumnName(string columnName)
        {
            foreach (var f in fields)
            {
                // This relies on Normalize having set Column, and throws otherwise.
                if (string.Equals(f.Column.name, columnName,StringComparison.InvariantCultureIgnoreCase))
                {
                    return f.value;
                }
            }
            return null;
        }

    }

    [DataContract()]
    public class Field
    {
        [DataMember()]
        public string columnId { get; set; }

        [DataMember()]
        public string value { get; set; }

        /// <summary>
        /// This value is not serialized or deserialized directly. Creation is deferred to the Normalize() method.
        /// The value is a reference to the ResultColumn object that this field value came from.
        /// </summary>
        public ResultColumn Column { get; internal set; }
    }

    [DataContract()]
    public class ResultColumn
    {
        [DataMember()]
        public string id { get; set; }

        [DataMember()]
        public string displayType { get; set; }

        [DataMember()]
        public string dataType { get; set; }

        [DataMember()]
        public string name { get; set; }

        [DataMember()]
        public long sortOrder { get; set; }

        [DataMember()]
        public string sortDirection { get; set; }

        [DataMember()]
        public long groupOrder { get; set; }

        [DataMember()]
        public long width { get; set; }

        public bool IsVisible { get; internal set; }

        public bool SortAscending { get; internal set; }

        public long DataType { get; internal set; }

    }

    [DataContract()]
    public class Drawer
    {
        [DataMember()]
        public string id { get; set; }

        [DataMember()]
        public string name { get; set; }

        [DataMember()]
        public string description { get; set; }

        [DataMember()]
        public bool canSearchContent { get; set; }

        [DataMember()]
        public bool canCreateContent { get; set; }

        [DataMember()]
        public bool canCreateContentShortcut { get; set; }

        [DataMember()]
        public bool canMoveContent { get; set; }
    }

    [DataContract()]
    public class DrawerList
    {
        [DataMember()]
        public List<Drawer> drawers { get; set; }
    }

    [DataContract()]
    public class Property
    {
        [DataMember()]
        public string id { get; set; }

        [DataMember()]
        public string name { get; set; }

        [DataMember()]
        public string elementId { get; set; }

        [DataMember()]
        public string type { get; set; }

        [DataMember()]
        public string value { get; set; }

        [DataMember()]
        public object childProperties { get; set; }
    }

    [DataContract()]
    public class View
    {
        [DataMember()]
        public string id { get; set; }

        [DataMember()]
        public string name { get; set; }

        [DataMember()]
        public string description { get; set; }

        [DataMember()]
        public string category { get; set; }

        [DataMember()]
        public string classifier { get; set; }

        [DataMember()]
        public bool hasFilters { get; set; }
    }

    [DataContract()]
    public class ViewList
    {
        [DataMember()]
        public List<View> views { get; set; }
    }
}
