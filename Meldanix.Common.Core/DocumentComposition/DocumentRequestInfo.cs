using System;

namespace Meldanix.Common.Core.DocumentComposition {
    public class DocumentRequestInfo {
        public int DocID { get; set; }
        public int ObjectID { get; set; }
        public string Xml { get; set; }
        public TemplateInfo TemplateInfo { get; set; }
        public long TemplateID { get; set; }
        public Guid ID { get; set; }
        public bool Interactive { get; set; }
        public bool ContainsFormFields { get; set; }
        public long ArchivalCacheID { get; set; }
        public int DocTypeID { get; set; }
        public object DocumentResults { get; set; }
        public object UserPrompts { get; set; }
        public object ForbidPreview { get; set; }
        public bool InheritKeywords { get; set; }
        public object KeywordRecords { get; set; }
        public object PropertyBagType { get; set; }
        public object AccessToken { get; set; }
        public object ScopedPropertyBag { get; set; }
        public long LifeCycleID { get; set; }
    }
}
