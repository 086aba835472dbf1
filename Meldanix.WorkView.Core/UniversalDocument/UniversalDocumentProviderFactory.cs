/*
 * Maps a DocumentSourceType to what serves it: a document source, a query, or a dictionary of open
 * strings keyed by source. The constructor rejects null for all five dependencies and keeps them,
 * so each PerceptiveDocumentProvider it builds shares them. CreateDocumentQuery builds the
 * provider first and then passes it, with a per-session diagnostics helper, into a
 * PerceptiveDocumentQuery.
 */
using Meldanix.Common;
using Meldanix.Providers;
using Meldanix.WorkView.Core.UniversalDocument.PerceptiveContent;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.UniversalDocument;
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.UniversalDocument
{
    public class UniversalDocumentProviderFactory : IUniversalDocumentProviderFactory
    {
        ILegacyWorkView _legacyWorkView = null;
        Meldanix.Providers.IDocumentTypeProvider _documentTypeProvider = null;
        IKeywordTypeProvider _keywordTypeProvider = null;
        Meldanix.Providers.IDocumentProvider _documentProvider = null;
        IProviderAccess _providerAccess = null;

        public UniversalDocumentProviderFactory(ILegacyWorkView legacyWorkView, Meldanix.Providers.IDocumentTypeProvider documentTypeProvider, IKeywordTypeProvider keywordTypeProvider, Meldanix.Providers.IDocumentProvider documentProvider, IProviderAccess providerAccess)
        {
            Guard.VerifyArgumentNotNull(legacyWorkView);
            Guard.VerifyArgumentNotNull(documentTypeProvider);
            Guard.VerifyArgumentNotNull(providerAccess);
            Guard.VerifyArgumentNotNull(keywordTypeProvider);
            Guard.VerifyArgumentNotNull(documentProvider);

            _legacyWorkView = legacyWorkView;
            _documentTypeProvider = documentTypeProvider;
            _providerAccess = providerAccess;
            _keywordTypeProvider = keywordTypeProvider;
            _documentProvider = documentProvider;
        }

        /// <summary>
        /// Perceptive is the only case. Any other value throws when throwOnNotFound is true and
        /// returns null when it is false. Every call builds a new provider, and none is cached.
        /// </summary>
        public IDocumentSource GetDocumentProvider(DocumentSourceType source, bool throwOnNotFound = true)
        {
            switch (source)
            {
                case DocumentSourceType.Perceptive:
                    return new PerceptiveDocumentProvider(_legacyWorkView, _documentTypeProvider, _keywordTypeProvider, _documentProvider, _providerAccess);
            }
            if (throwOnNotFound)
                throw new Exception("Document source not implemented: " + source.ToString());
            else
            return null;
        }

        public Dictionary<DocumentSourceType, string> GetUniversalDocumentAccessDictionary(Meldanix.ISession session)
        {
            var ret = new Dictionary<DocumentSourceType, string>();

            // Passing false lets sources that have no case come back as null and be skipped. For
            // example, an enum holding Perceptive and one other value yields a single entry, keyed
            // Perceptive.
            foreach(DocumentSourceType value in Enum.GetValues(typeof(DocumentSourceType)))
            {
                IDocumentSource srcp = GetDocumentProvider(value, false);

                if (srcp != null)
                    ret.Add(value, srcp.GetDocumentOpenString(session, true));
            }

            return ret;
        }


        public IUniversalDocumentQuery CreateDocumentQuery(Meldanix.ISession session, DocumentSourceType source)
        {
            switch (source)
            {
                case DocumentSourceType.Perceptive:
                    // GetDocumentProvider runs in throwing mode here. The logging helper is
                    // fetched for this session with the UniversalDocument logging type.
                    return new PerceptiveDocumentQuery(session, GetDocumentProvider(source), _providerAccess, _documentTypeProvider, _legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.UniversalDocument));
            }

            // Reached for any source without a case, so a new source needs a case both here and in
            // GetDocumentProvider.
            throw new Exception("Document source not implemented: " + source.ToString());
        }
    }
}
