/*
 * Declares the per-object WorkView operations. Every method except SaveAttributeValues identifies
 * its target by an object identifier followed by a class identifier, both long. Because both are
 * long, swapping them still compiles. Where a third long is present, it names a document, an
 * action or a target class.
 */
namespace Meldanix.Unity.WorkView.Services
{
    internal interface IObjectServiceAccess
    {
        void ActivateObject(long objectID, long classID);

        void AttachDocument(long objectID, long classID, long documentID);

        Meldanix.Unity.WorkView.Object CopyObject(long objectID, long classID);

        void DeleteObject(long objectID, long classID);

        void DetachDocument(long objectID, long classID, long documentID);

        void ExecuteAction(long objectID, long classID, long actionID);

        Meldanix.Unity.WorkView.DependentObjectList GetDependentObjects(
             long objectID,
             long classID);

        Meldanix.Unity.DocumentList GetDocuments(long objectID, long classID);

        Meldanix.Unity.WorkView.ObjectHistoryItemList GetHistory(long objectID, long classID);

        Meldanix.Unity.WorkView.Object GetRelatedObject(long objectID, long classID, string relatedDottedAddress);

        /// <summary>
        /// Takes the object itself rather than its identifiers. It also takes one list of changed
        /// values and one list of attributes to clear, and returns an attribute value list.
        /// </summary>
        Meldanix.Unity.WorkView.AttributeValueList SaveAttributeValues(
            Meldanix.Unity.WorkView.Object wvObject,
            Meldanix.Unity.WorkView.AttributeValueModifier modifier,
            Meldanix.Unity.WorkView.AttributeValueList modifiedValues,
            Meldanix.Unity.WorkView.AttributeList clearedValues);

        void TransformObject(long objectID, long classID, long transformClassID);
    }
}
