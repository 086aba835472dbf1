using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class DocumentTypeModel {
        public long DocumentTypeGroupId { get; set; }
        public long DocumentTypeId { get; set; }
        public string DocumentTypeName { get; set; }
        public long DocumentTypeNum { get; set; }
        public long FileTypeId { get; set; }
        public object RespectCustomFileTypes { get; set; }
        public object WhiteListFileTypeIds { get; set; }
    }
}
