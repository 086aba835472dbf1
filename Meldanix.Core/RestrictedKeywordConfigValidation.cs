/*
 * Decides whether moving a document from one document type to another would leave restricted
 * keyword settings inconsistent for the session, returning true on the first conflict found. Two
 * overloads run the same checks, one on DocumentType objects loaded by ID and one on interface
 * types resolved through an IDocumentTypeModule. Keyword types on both document types must keep
 * the same read-only and hidden state, and a restricted target must not bring in a hidden or
 * read-only keyword type with a default value that the source lacks.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;

namespace Meldanix.Core
{
    public class RestrictedKeywordConfigValidation
    {
        public static bool InvalidConfigsAfterDocTypeChange(Session session, long sourceDocID, DocumentType targetType)
        {
            DocumentType sourceDoc = DocumentType.FromID(session.DataSourceName, sourceDocID);
            bool srcDocCanViewRestricted = session.PrivilegeProvider.CanAccessRestrictedKeywords(sourceDoc);
            bool targetDocCanViewRestricted = session.PrivilegeProvider.CanAccessRestrictedKeywords(targetType);

            // A conflict can only arise when the session lacks restricted keyword access on at
            // least one of the two types; with access on both, the method skips every check and
            // returns false.
            if (!(srcDocCanViewRestricted && targetDocCanViewRestricted))
            {
                foreach (KeywordType kwType in sourceDoc.KeywordTypes)
                {
                    if (targetType.KeywordTypes.Find(i => i.ID == kwType.ID) != null)
                    {
                        // Example: a keyword type present on both types that is read-only on the
                        // target but editable on the source for this session makes the method
                        // return true.
                        if (sourceDoc.IsKeywordTypeReadOnlyForSession(session, kwType) != targetType.IsKeywordTypeReadOnlyForSession(session, kwType) ||
                            sourceDoc.IsKeywordTypeHiddenForSession(session, kwType) != targetType.IsKeywordTypeHiddenForSession(session, kwType))
                        {
                            return true;
                        }
                    }
                }

                if (!targetDocCanViewRestricted)
                {
                    KeywordTypeList restrictedKeywordTypesInTarget = new KeywordTypeList();
                    restrictedKeywordTypesInTarget.AddRange(targetType.HiddenKeywordTypes);
                    restrictedKeywordTypesInTarget.AddRange(targetType.ReadOnlyKeywordTypes);
                    foreach (KeywordType kwType in restrictedKeywordTypesInTarget)
                    {
                        // Keyword types the source already has are passed over here; only ones new
                        // to the document count. A type listed as both hidden and read-only is
                        // tested twice, which repeats the same result.
                        if (!kwType.DefaultValue(session, targetType).IsNullOrEmpty() && sourceDoc.KeywordTypes.Find(i => i.ID == kwType.ID) == null)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        // This should remain synced with the above.
        public static bool InvalidConfigsAfterDocTypeChange(ISession session, IDocumentType targetType, long sourceTypeId, IDocumentTypeModule documentTypeModule)
        {

            IDocumentType sourceDoc = documentTypeModule.GetIDocumentType(sourceTypeId, true);
            bool srcDocCanViewRestricted = session.PrivilegeProvider.CanAccessRestrictedKeywords(sourceDoc);
            bool targetDocCanViewRestricted = session.PrivilegeProvider.CanAccessRestrictedKeywords(targetType);

            // Same sequence of checks as the DocumentType overload, using FirstOrDefault on the
            // interface keyword type collections in place of Find.
            if (!(srcDocCanViewRestricted && targetDocCanViewRestricted))
            {
                foreach (IKeywordType kwType in sourceDoc.KeywordTypes)
                {
                    if (targetType.KeywordTypes.FirstOrDefault(i => i.ID == kwType.ID) != null)
                    {
                        if (sourceDoc.IsKeywordTypeReadOnlyForSession(session, kwType) != targetType.IsKeywordTypeReadOnlyForSession(session, kwType) ||
                            sourceDoc.IsKeywordTypeHiddenForSession(session, kwType) != targetType.IsKeywordTypeHiddenForSession(session, kwType))
                        {
                            return true;
                        }
                    }
                }

                if (!targetDocCanViewRestricted)
                {
                    List<IKeywordType> restrictedKeywordTypesInTarget = new List<IKeywordType>();
                    restrictedKeywordTypesInTarget.AddRange(targetType.HiddenKeywordTypes);
                    restrictedKeywordTypesInTarget.AddRange(targetType.ReadOnlyKeywordTypes);
                    foreach (IKeywordType kwType in restrictedKeywordTypesInTarget)
                    {
                        if (!kwType.DefaultValue(session, targetType).IsNullOrEmpty() && sourceDoc.KeywordTypes.FirstOrDefault(i => i.ID == kwType.ID) == null)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
