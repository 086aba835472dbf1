/*
 * An integration with its form templates, flags, id, name and token, and whether any of its
 * templates were deleted; ufintegrationnum and ufintegrationname are held untyped.
 */
using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class IntegrationData {
        /// <summary>
        /// Starts null until set, unlike the list properties of ImportedInstanceMetadata.
        /// </summary>
        public System.Collections.Generic.List<IntegrationTemplateData> IntegratedTemplateLineItems { get; set; }
        public bool ContainsDeletedTemplates { get; set; }
        public object ufintegrationnum { get; set; }
        public object ufintegrationname { get; set; }
        public long Flags { get; set; }
        public long ID { get; set; }
        public string Name { get; set; }
        public string Token { get; set; }
    }
}
