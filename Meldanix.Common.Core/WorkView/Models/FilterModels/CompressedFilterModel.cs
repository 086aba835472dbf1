using System;
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Common.Core.WorkView.Models.FilterModels {
    /// <summary>
    /// A filter's results in the compressed form the WorkView filter services send (as the "FilterResults" element).
    /// </summary>
    public class CompressedFilterModel : FilterModel {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>Reads one of the values the model was built from, by name.</summary>
        public bool TryGetValue(string arg1, out object arg2) { return _values.TryGetValue(arg1, out arg2); }
        public object flags { get; set; }

        /// <summary>The name of the object the results are related to (a sub filter's object).</summary>
        public string ObjectName { get; set; }

        /// <summary>Whether the query that gave the results held full-text constraints.</summary>
        public bool ContainsFullTextConstraints { get; set; }

        /// <summary>
        /// The results element (see FilterModel.CreateElement) with the total count, the related
        /// object's name and whether full-text constraints were applied.
        /// </summary>
        public static Element CreateElement(CompressedFilterModel model) {
            Element element = FilterModel.CreateElement(model);
            element["Count"] = model.Count;
            element["ObjectName"] = model.ObjectName;
            element["ContainsFullTextConstraints"] = model.ContainsFullTextConstraints;
            return element;
        }

        /// <summary>
        /// Builds the model from the filter results element the server returns: every property of the
        /// element is kept by name, Count is the element's total "Count" or else the number of result rows
        /// (the "FilterResults" list, when the element holds one) and flags is the element's "flags" value.
        /// A null element gives an empty model.
        /// </summary>
        public static CompressedFilterModel CreateFromElement(Element element) {
            var model = new CompressedFilterModel();
            if (element == null) {
                return model;
            }
            foreach (string name in element.Properties.Keys) {
                model._values[name] = element[name];
            }
            var rows = element.GetRequestProperty("FilterResults", (ElementList)null);
            model.Count = element.GetRequestProperty("Count", rows != null ? rows.Count : 0L);
            object flags;
            model.TryGetValue("flags", out flags);
            model.flags = flags;
            return model;
        }
    }
}
