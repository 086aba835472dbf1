/*
 * Model of an amsectiontext row; the text is read from and written to the backing element's
 * sectiontext column.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class SectionText : AmModelBase {
        public override string TableName {
            get { return "amsectiontext"; }
        }
        /// <summary>
        /// These three are auto-properties kept on the object itself, not in the backing element as
        /// Value is.
        /// </summary>
        public long AgendaSectionId { get; set; }

        public string Description { get; set; }
        public long TextTypeId { get; set; }
        /// <summary>The section field's text (the row's sectiontext column).</summary>
        public string Value {
            get { return BackingElement.GetRequestProperty("sectiontext", string.Empty); }
            set { BackingElement.SetProperty("sectiontext", value); }
        }
    }
}
