using System;
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// An item of a filter bar as the filter bar service writes it: the item, its filter and the
    /// filter's class, its name and sequence number, and the filter's count (-1 when not counted).
    /// </summary>
    public class FilterBarItemModel {
        public long ID { get; set; }
        public long FilterID { get; set; }
        public string Name { get; set; }
        public long SequenceID { get; set; }
        public long ClassID { get; set; }
        public long Count { get; set; }

        /// <summary>The models of the list's elements, in order; a null list gives an empty one.</summary>
        public static List<FilterBarItemModel> CreateFromElementList(ElementList elementList) {
            var models = new List<FilterBarItemModel>();
            if (elementList == null) {
                return models;
            }
            foreach (Element element in elementList) {
                models.Add(new FilterBarItemModel {
                    ID = element.GetRequestProperty("id", 0L),
                    FilterID = element.GetRequestProperty("filterid", 0L),
                    Name = element.GetRequestProperty("name", string.Empty),
                    SequenceID = element.GetRequestProperty("seqno", 0L),
                    ClassID = element.GetRequestProperty("classid", 0L),
                    Count = element.GetRequestProperty("count", -1L),
                });
            }
            return models;
        }
    }
}
