using System;
using Meldanix.Types;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// An application's calendar view as the web client shows it: its ID, name and default period
    /// (ICalendarView's properties, under their own names).
    /// </summary>
    public class CalendarModel {
        public long ID { get; set; }
        public string Name { get; set; }
        public long DefaultPeriod { get; set; }

        /// <summary>Reads the model from its element; a missing element gives an empty model.</summary>
        public static CalendarModel CreateFromElement(Element element) {
            var model = new CalendarModel();
            if (element != null) {
                model.ID = element.GetRequestProperty(nameof(ID), 0L);
                model.Name = element.GetRequestProperty(nameof(Name), string.Empty);
                model.DefaultPeriod = element.GetRequestProperty(nameof(DefaultPeriod), 0L);
            }
            return model;
        }

        public string ToJSON() {
            var js = new System.Web.Script.Serialization.JavaScriptSerializer();
            js.MaxJsonLength = int.MaxValue;
            return js.Serialize(this);
        }
    }
}
