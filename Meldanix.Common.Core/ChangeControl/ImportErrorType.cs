/*
 * Kinds of item problems an import reports; an item event without a message constant shows this
 * kind, translated.
 */
namespace Meldanix.Common.Core.ChangeControl {
    public enum ImportErrorType {
        MissingLinkedParent = 0,
        MissingLinkedDocMapKeyword = 1,
        ReferenceUnknown = 2,
        ParentFailedToDecision = 3,
        LifecycleRemovedDocType = 4,
        NameRestrictionBroken = 5,
    }
}
