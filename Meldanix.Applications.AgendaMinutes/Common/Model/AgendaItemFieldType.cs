using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaItemFieldType : AmModelBase {
        public override string TableName {
            get { return "amaitypextexttype"; }
        }
        public long FieldType { get; set; }
        public string Name { get; set; }
        /// <summary>Marks the item type's title field; kept in the element, so the mark travels
        /// with the field lists the entity hands out and gets back.</summary>
        public bool IsTitleField {
            get { return BackingElement.GetRequestProperty("IsTitleField", false); }
            set { BackingElement.SetProperty("IsTitleField", value); }
        }
    }
}
