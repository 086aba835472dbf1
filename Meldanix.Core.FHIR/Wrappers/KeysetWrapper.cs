/*
 * Looks up keysets and queries keyset data in the data source named by the injected IDataSource,
 * through Keyset.GetKeysets(name).Find(...). Methods that take interface types need the concrete
 * Core classes (KeywordType, Keyset), because they read members only those classes expose, so each
 * one checks the type with Guard before its `as` cast. FindData turns the interface keywords into
 * a Core KeywordList and runs the query with a session taken from the session provider on each
 * call.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Keywords;
using Meldanix.Security;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using KeywordList = Meldanix.Common.Core.Keywords.KeywordList;

namespace Meldanix.Core.FHIR.Wrappers
{
    /// <summary>
    /// A wrapper class around the Keyset (found in Meldanix.Core.dll)
    /// The methods here are additionally wrapped in an interface
    /// </summary>
    internal sealed class KeysetWrapper : IKeysetWrapper
    {
        private readonly ICoreSessionProvider _coreSessionProvider;
        private readonly IDataSource _dataSource;

        public KeysetWrapper(ICoreSessionProvider coreSessionProvider, IDataSource dataSource)
        {
            Guard.VerifyArgumentNotNull(coreSessionProvider, nameof(coreSessionProvider));
            Guard.VerifyArgumentNotNull(dataSource, nameof(dataSource));

            _coreSessionProvider = coreSessionProvider;
            _dataSource = dataSource;
        }

        public IKeyset FindByKeywordType(IKeywordType keywordType)
        {
            Guard.VerifyArgumentNotNull(keywordType, nameof(keywordType));
            // The type check runs before the `as` cast below, so for a non-null argument the cast
            // cannot yield null when KeysetID is read.
            Guard.VerifyArgumentNotFalse(
                keywordType is KeywordType,
                nameof(keywordType),
                $"Parameter {nameof(keywordType)} must be of type {nameof(KeywordType)}");

            KeywordType kwType = keywordType as KeywordType;

            // The keyset is found through the keyword type's KeysetID, not its own ID;
            // AutofillKeywordService treats a null result as "no keyset for this type".
            return Keyset.GetKeysets(_dataSource.Name).Find(kwType.KeysetID);
        }

        public IKeyset FindByKeysetID(long KeysetID)
        {
            // The ID is passed through unchecked; callers such as AutofillKeywordService only call
            // this when the ID is greater than zero.
            return Keyset.GetKeysets(_dataSource.Name).Find(KeysetID);
        }

        public IKeywordType GetPrimaryKeywordType(IKeyset keyset)
        {
            Guard.VerifyArgumentNotNull(keyset, nameof(keyset));
            Guard.VerifyArgumentNotFalse(
                keyset is Keyset,
                nameof(keyset),
                $"Parameter {nameof(keyset)} must be of type {nameof(Keyset)}");

            var keysetTyped = keyset as Keyset;

            return keysetTyped.PrimaryKeywordType;
        }

        public IKeysetDataResults FindData(IKeyset keyset, IEnumerable<IKeyword> keywords)
        {
            Guard.VerifyArgumentNotNull(keyset, nameof(keyset));
            Guard.VerifyArgumentNotFalse(
                keyset is Keyset,
                nameof(keyset),
                $"Parameter {nameof(keyset)} must be of type {nameof(Keyset)}");
            Guard.VerifyArgumentNotNull(keywords, nameof(keywords));

            // An empty keyword sequence returns an empty result without getting a session or
            // querying the keyset.
            if (!keywords.HasItems())
            {
                return new KeysetDataResults();
            }

            var keysetTyped = keyset as Keyset;
            // Enumerable.Cast is lazy, so an element that is not a Core Keyword raises
            // InvalidCastException only when the sequence is enumerated.
            var keywordList = new KeywordList(System.Linq.Enumerable.Cast<Meldanix.Common.Core.Keywords.Keyword>(keywords));

            return keysetTyped.FindData(_coreSessionProvider.GetSession(), keywordList, false);
        }
    }
}
