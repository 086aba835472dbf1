/*
 * Converts a user's per-column filter overrides between element lists and model objects. Both
 * directions use the model's own property names (via nameof) as element keys, so a list written by
 * CreateElementList reads back through CreateFromElementList. A property missing from an element
 * defaults to 0, or to false for Visible. Flags travel as a 64-bit number and are cast back to the
 * enum on reading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;
using Meldanix.WorkView;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// Model form of a user's override of one filter column (IFilterUserOverride.ToModel).
    /// </summary>
    public class FilterUserOverrideModel : IFilterUserOverrideModel {
        public long ColumnWidth { get; set; }
        public long FilterViewAttributeID { get; set; }
        /// <summary>
        /// Written to elements as a number and rebuilt by casting the stored long.
        /// </summary>
        public Meldanix.WorkView.FilterViewAttributeFlags Flags { get; set; }
        public long GroupNum { get; set; }
        public long SequenceNum { get; set; }
        public long SortNum { get; set; }
        public bool Visible { get; set; }

        /// <summary>
        /// Each item is written under this name, and the list under the name with "List" appended,
        /// giving "FilterUserOverrideList".
        /// </summary>
        private const string ElementName = "FilterUserOverride";

        /// <summary>The models of the list's elements, in order; a null list gives an empty one.</summary>
        public static ICoreObjectList<IFilterUserOverrideModel> CreateFromElementList(ElementList elementList) {
            // A null list returns this empty collection rather than null, so callers can enumerate
            // the result without checking.
            var models = new CoreObjectList<IFilterUserOverrideModel>();
            if (elementList == null) {
                return models;
            }
            foreach (Element element in elementList) {
                // Each element becomes one model, in list order.
                models.Add(new FilterUserOverrideModel {
                    ColumnWidth = element.GetRequestProperty(nameof(ColumnWidth), 0L),
                    FilterViewAttributeID = element.GetRequestProperty(nameof(FilterViewAttributeID), 0L),
                    Flags = (Meldanix.WorkView.FilterViewAttributeFlags)element.GetRequestProperty(nameof(Flags), 0L),
                    GroupNum = element.GetRequestProperty(nameof(GroupNum), 0L),
                    SequenceNum = element.GetRequestProperty(nameof(SequenceNum), 0L),
                    SortNum = element.GetRequestProperty(nameof(SortNum), 0L),
                    Visible = element.GetRequestProperty(nameof(Visible), false),
                });
            }
            return models;
        }

        /// <summary>One element a model, holding its properties (the flags as a number).</summary>
        public static ElementList CreateElementList(IEnumerable<FilterUserOverrideModel> models) {
            var elementList = new ElementList(ElementName + "List");
            // A null sequence still yields an empty list element rather than throwing.
            foreach (FilterUserOverrideModel model in models ?? Enumerable.Empty<FilterUserOverrideModel>()) {
                var element = new Element(ElementName);
                element[nameof(ColumnWidth)] = model.ColumnWidth;
                element[nameof(FilterViewAttributeID)] = model.FilterViewAttributeID;
                // Convert.ToInt64 stores the enum's numeric value, the form that
                // CreateFromElementList casts back from.
                element[nameof(Flags)] = Convert.ToInt64(model.Flags);
                element[nameof(GroupNum)] = model.GroupNum;
                element[nameof(SequenceNum)] = model.SequenceNum;
                element[nameof(SortNum)] = model.SortNum;
                element[nameof(Visible)] = model.Visible;
                elementList.Add(element);
            }
            return elementList;
        }
    }
}
