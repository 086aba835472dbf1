/*
 * Maps numeric composition error codes to DocumentCompositionErrorType; only 1 and 2 have their
 * own values, and every other code, such as 0 or 3, becomes Other.
 */
namespace Meldanix.Unity.DocumentComposition
{
    static class Utility
    {
        internal static DocumentCompositionErrorType ConvertToDocumentCompositionErrorType(long errorCode)
        {
            switch (errorCode)
            {
                case 1:
                    return DocumentCompositionErrorType.MultipleParentDocumentsForRevisionFound;
                case 2:
                    return DocumentCompositionErrorType.UnableToCreateRevision;
            }
            return DocumentCompositionErrorType.Other;
        }
    }
}
