using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class SupportingDocumentType : AmModelBase {
        public override string TableName {
            get { return "amsupportdoctype"; }
        }

        protected override string IdColumn {
            get { return "amsuppdoctypenum"; }
        }

        public int DocumentId { get; set; }
        public object StyleSheet { get; set; }
        public object DocumentType { get; set; }
        public string Name { get; set; }
        public bool IsValidForDocumentCreation(out string arg1) { throw new NotImplementedException(); }
    }
}
