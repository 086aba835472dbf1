/*
 * Carries one document composition request as settable properties: the document, object, template,
 * document type and life cycle IDs, the XML input and template info, flags for interactive use,
 * form fields, preview and keyword inheritance, the result bytes, and the user prompts, keyword
 * records and property bag settings.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.DocumentComposition {
    public class DocumentRequestInfo {
        public long DocID { get; set; }
        public long ObjectID { get; set; }
        public string Xml { get; set; }
        public TemplateInfo TemplateInfo { get; set; }
        public long TemplateID { get; set; }
        public Guid ID { get; set; }
        public bool Interactive { get; set; }
        public bool ContainsFormFields { get; set; }
        public Guid ArchivalCacheID { get; set; }
        public long DocTypeID { get; set; }
        public byte[] DocumentResults { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null, so prompts can be added straight away.
        /// </summary>
        public List<UserPrompt> UserPrompts { get; set; } = new List<UserPrompt>();
        public bool ForbidPreview { get; set; }
        public bool InheritKeywords { get; set; }
        /// <summary>
        /// Starts as an empty list, like UserPrompts, so keyword records can be added without a
        /// null check.
        /// </summary>
        public List<Meldanix.Common.Core.Keywords.KeywordRecordInfo> KeywordRecords { get; set; } = new List<Meldanix.Common.Core.Keywords.KeywordRecordInfo>();
        public Meldanix.Workflow.PropertyBagType PropertyBagType { get; set; }
        public string AccessToken { get; set; }
        public string ScopedPropertyBag { get; set; }
        public long LifeCycleID { get; set; }
    }
}
