using System;
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// A WorkView application as the web client lists it: the element the applications service
    /// writes for it (id, name, default filter and catalog, whether it has a calendar).
    /// </summary>
    public class ApplicationModel {
        public long ID { get; set; }
        public string Name { get; set; }
        public long DefaultFilterID { get; set; }
        public long DefaultCatalogID { get; set; }
        public bool HasCalendar { get; set; }

        /// <summary>The models of the list's elements, in order; a null list gives an empty one.</summary>
        public static List<ApplicationModel> CreateFromElementList(ElementList elementList) {
            var models = new List<ApplicationModel>();
            if (elementList == null) {
                return models;
            }
            foreach (Element element in elementList) {
                models.Add(new ApplicationModel {
                    ID = element.GetRequestProperty("id", 0L),
                    Name = element.GetRequestProperty("name", string.Empty),
                    DefaultFilterID = element.GetRequestProperty("defaultFilterID", 0L),
                    DefaultCatalogID = element.GetRequestProperty("defaultcatalogid", 0L),
                    HasCalendar = element.GetRequestProperty("hasCalendar", false),
                });
            }
            return models;
        }
    }
}
