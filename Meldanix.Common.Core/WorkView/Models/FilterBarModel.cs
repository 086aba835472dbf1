using System;
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// A filter bar of a WorkView application as the filter bar service writes it: id, title and
    /// sequence number.
    /// </summary>
    public class FilterBarModel {
        public long ID { get; set; }
        public string Title { get; set; }
        public long SequenceID { get; set; }

        /// <summary>The models of the list's elements, in order; a null list gives an empty one.</summary>
        public static List<FilterBarModel> CreateFromElementList(ElementList elementList) {
            var models = new List<FilterBarModel>();
            if (elementList == null) {
                return models;
            }
            foreach (Element element in elementList) {
                models.Add(new FilterBarModel {
                    ID = element.GetRequestProperty("id", 0L),
                    Title = element.GetRequestProperty("title", string.Empty),
                    SequenceID = element.GetRequestProperty("seqno", 0L),
                });
            }
            return models;
        }
    }
}
