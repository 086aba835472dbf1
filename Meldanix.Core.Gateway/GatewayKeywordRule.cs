/*
 * Routes a document to one gateway when it is of the mapped document type and carries a keyword
 * equal to the mapped value. ResolveTarget checks the type first. It then builds a keyword of the
 * mapped keyword type from the document type's definition and fills it with the mapped value.
 * Finally it compares that keyword against the document's own keywords of the same type. These
 * rules never report themselves as excluded.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core.Gateway
{
    public class GatewayKeywordRule : GatewayRule
    {
        public GatewayKeywordRule(GatewayKeywordMapping mapping)
        {
            this.Mapping = mapping;
        }

        private GatewayKeywordMapping Mapping { get; set; }

        public override IEnumerable<GatewayServer> ResolveTarget(Session session, Document doc)
        {
            if (DocumentTypeIsNotMapped(doc))
                return EmptyList();

            return GetMappedGateways(session, doc);
        }

        public override bool IsExcluded
        {
            get { return false; }
        }

        private bool DocumentTypeIsNotMapped(Document doc)
        {
            return !(doc.DocumentTypeID == Mapping.DocumentTypeId);
        }

        private IEnumerable<GatewayServer> GetMappedGateways(Session session, Document doc)
        {
            Keyword mappedKeyword = null;
            // The keyword is built and filled here, before anything is enumerated. The returned
            // sequence is lazy, so the document's keywords are read only when the caller
            // enumerates it.
            if (TryGetKeywordOfType(session, Mapping.KeywordTypeId, doc, out mappedKeyword))
            {
                InitializeWithMappedValue(mappedKeyword, Mapping.KeywordValue);
                return GatewaysThatMatchOnKeyword(session, mappedKeyword, doc);
            }
            return EmptyList();
        }

        private IEnumerable<GatewayServer> EmptyList()
        {
            return new List<GatewayServer>();
        }

        private IEnumerable<GatewayServer> GatewaysThatMatchOnKeyword(Session session, Keyword match, Document doc)
        {
            foreach (Keyword docKeyword in doc.GetKeywordsOfType(match.KeywordType))
            {
                // Each equal keyword yields the gateway again, so a document holding the value
                // twice returns the same gateway twice.
                if (docKeyword.Equals(match)) yield return GatewayServer.GetGateways(session.DataSourceName).Find(Mapping.GatewayId);
            }
        }

        private void InitializeWithMappedValue(Keyword keyword, string value)
        {
            keyword.SetNormalizedString(value);
        }

        /// <summary>
        /// Searches the document type's standalone keyword types first, then each keyword record
        /// type. When several record types hold the id, the keyword from the last one is kept.
        /// Returns false when neither holds the type, so the rule matches nothing.
        /// </summary>
        private bool TryGetKeywordOfType(Session session, long keywordTypeId, Document doc, out Keyword matchKeyword)
        {
            matchKeyword = null;
            KeywordType match = doc.DocumentType.KeywordTypes.Find(keywordTypeId);
            if (match != null)
            {
                matchKeyword = match.CreateKeyword(session);
            }
            else
            {
                foreach (var krType in doc.DocumentType.KeywordRecordTypes)
                {
                    match = krType.KeywordTypes.Find(keywordTypeId);
                    if (match != null)
                    {
                        matchKeyword = match.CreateKeyword(session);
                    }
                }
            }
            return matchKeyword != null;
        }
    }
}
