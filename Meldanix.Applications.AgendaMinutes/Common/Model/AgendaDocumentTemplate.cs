/*
 * Models a document generation template of amdocgentemplate; its generation type is a raw number
 * kept in the element's docgentype column.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaDocumentTemplate : AmModelBase {
        public override string TableName {
            get { return "amdocgentemplate"; }
        }

        /// <summary>The template's generation type (amdocgentemplate.docgentype).</summary>
        public long DocGenType {
            get { return BackingElement.GetRequestProperty("docgentype", 0L); }
            set { BackingElement.SetProperty("docgentype", value); }
        }
    }
}
