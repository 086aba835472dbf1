using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaDocumentTemplate : AmModelBase {
        public override string TableName {
            get { return "amdocgentemplate"; }
        }

    }
}
