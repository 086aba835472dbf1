using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.WorkView;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// A filter's results for the JSON and Excel serializers: the filter and class it ran on, its
    /// display columns and one object model per row, and the page it holds.
    /// </summary>
    public class FilterModel : FilterModelBase {
        public long FilterID { get; set; }
        public string FilterName { get; set; }
        public long ClassID { get; set; }
        public string ClassName { get; set; }
        public string DisplayName { get; set; }
        public bool AllowCreate { get; set; }
        public bool IsExternal { get; set; }
        public bool IsAbstract { get; set; }
        public bool ExtendableOnCreate { get; set; }
        public FilterColumnModelList DisplayColumnModels { get; set; }
        public FilterObjectModelBase.FilterObjectModelBaseList ObjectModelList { get; set; }
        public SerializerType Type { get; set; }
        public long PageSize { get; set; }
        public int CurrentPage { get; set; }

        /// <summary>
        /// The results as a Unity script's client filter query result items read them: the class
        /// (ClassID, ClassName), the display columns (each its Alias and NamedDottedAddress) and one
        /// element a row holding its object ID as "_objectID" and each column value under the
        /// column's alias.
        /// </summary>
        public static Element CreateElement(FilterModel model) {
            var element = new Element("ClientFilterQueryResultItems");
            element["ClassID"] = model.ClassID;
            element["ClassName"] = model.ClassName;

            var aliases = new Dictionary<long, string>();
            var columns = new ElementList("DisplayColumns");
            foreach (FilterColumnModel column in model.DisplayColumnModels ?? new FilterColumnModelList()) {
                var columnElement = new Element("DisplayColumn");
                columnElement["Alias"] = column.Alias;
                columnElement["NamedDottedAddress"] = Convert.ToString(column.NamedDottedAddress);
                columns.Add(columnElement);
                aliases[column.FilterViewAttributeID] = column.Alias;
            }

            var rows = new ElementList("FilterResults");
            foreach (FilterObjectModelBase row in model.ObjectModelList ?? new FilterObjectModelBase.FilterObjectModelBaseList()) {
                var rowElement = new Element("FilterResult");
                rowElement["_objectID"] = row.ObjectID;
                foreach (Tuple<long, object> value in row.ColumnValue ?? new List<Tuple<long, object>>()) {
                    string alias;
                    if (aliases.TryGetValue(value.Item1, out alias)) {
                        rowElement[alias] = value.Item2;
                    }
                }
                rows.Add(rowElement);
            }

            element.Properties.Add("DisplayColumns", columns);
            element.Properties.Add("FilterResults", rows);
            return element;
        }
    }
}
