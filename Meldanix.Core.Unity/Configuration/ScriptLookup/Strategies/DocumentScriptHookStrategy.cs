/*
 * Turns the document type keys that a script hook is attached to into DocumentTypeElement
 * locations, taking the keys from the inherited GetLocationKeys. A key of -1 stands for all
 * document types and gets a localized label instead of a database lookup.
 */
using System;
using System.Collections.Generic;
using Meldanix.Localization;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class DocumentScriptHookStrategy : ScriptHookLookupStrategy
    {
        private const long ALL_DOC_TYPES = -1;

        public DocumentScriptHookStrategy(Session session) : base(session)
        {}
        
        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptID)
        {
            IEnumerable<long> locationKeys = GetLocationKeys(scriptID);
            foreach (long docTypeID in locationKeys)
            {
                yield return getScriptLocation(docTypeID);
            }
        }

        private ScriptLocation getScriptLocation(long docTypeID)
        {
            if (docTypeID == ALL_DOC_TYPES)
            {
                return new ScriptLocation(LocationType.DocumentTypeElement, -1, Strings.GetString("STR_RC_ALL"));
            }

            DocumentType docType = DocumentType.FromID(Session.DataSourceName, docTypeID);
            // An unknown ID throws instead of being skipped, which ends the enumeration; locations
            // already yielded stay with the caller.
            if (docType == null)
            {
                throw new InvalidOperationException(string.Format("Could not find a Document Type with ID {0}.", docTypeID));
            }
            
            return new ScriptLocation(LocationType.DocumentTypeElement, docType.ID, docType.NameLocalized);
        }
    }
}
