/*
 * Builds serializer options for workflow serialization from a property dictionary and five include
 * flags, wrapped for callers.
 */
using System.Collections.Generic;
using Meldanix.Integrations.Server;

namespace Meldanix.ContentComposer.Core.Providers {
    public class CoreAbsSerializerOptionsProvider: ICoreAbsSerializerOptionsProvider{
        public ICoreAbsSerializerOptions Create(IDictionary<string, object> workflowProperties, bool includeCurrentDocumentDocPopURL,
            bool includeCurrentDocumentBytes, bool includeRelatedDocuments, bool includeRelatedDocumentDocPopURL,
            bool includeRelatedDocumentBytes) {

            // Arguments map one to one onto SerializerOptions properties in order, though two
            // names differ: includeCurrentDocumentDocPopURL sets IncludeCurrentDocumentDocPop and
            // includeRelatedDocuments sets IncludeRelatedDocument.
            return new Meldanix.ContentComposer.Core.Wrappers.CoreAbsSerializerOptions(
                new SerializerOptions {
                    WorkflowProperties = workflowProperties,
                    IncludeCurrentDocumentDocPop = includeCurrentDocumentDocPopURL,
                    IncludeCurrentDocumentBytes = includeCurrentDocumentBytes,
                    IncludeRelatedDocument = includeRelatedDocuments,
                    IncludeRelatedDocumentDocPopURL = includeRelatedDocumentDocPopURL,
                    IncludeRelatedDocumentBytes = includeRelatedDocumentBytes
                }
            );
        }
    }
}
