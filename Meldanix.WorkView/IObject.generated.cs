/*
 * Contract for one stored object over rmobject: identity, class and base classes, audit fields,
 * status, and several attribute value lists, some settable and some read-only, plus related
 * documents, folders, forms and history. Its methods check security, look up values by attribute,
 * ID or dotted address, attach and detach documents, transform the object to another class, save
 * change history and run notifications. It carries an ISession and a GetObjectFlags mode.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView
{
    public interface IObject : IDataAddressable, IDataObjectContainer<FenteLor.rmobject>, ICoreObjectIndexedById
    {
        ObjectStatus ActiveStatus { get; set; }
        IAttributeValueList AttributeValues { get; }
        IClass BaseClass { get; }
        ICoreObjectList<IClass> BaseClasses { get; }
        IClass Class { get; }
        long ClassID { get; set; }
        string CreatedBy { get; set; }
        string CreatedByRealName { get; }
        System.DateTime CreatedDate { get; set; }
        ICoreObjectList<IObjectDocument> Documents { get; }
        ICoreObjectList<IEventLog> EventLogEntries { get; }
        ICoreObjectList<IDocFolder> Folders { get; }
        ICoreObjectList<IDocTypeAssociation> Forms { get; }
        ICoreObjectList<IObjectHistory> History { get; }
        long ID { get; set; }
        IObjectInstance InstanceData { get; }
        long Institution { get; set; }
        bool IsNewObject { get; set; }
        string Name { get; set; }
        IAttributeValueList NewAttributeValues { get; set; }
        IAttributeValueList OldAttributeValues { get; set; }
        bool OriginatesFromWorkflow { get; set; }
        long ParentObjectID { get; set; }
        IAttributeValueList PreviousAttributeValues { get; }
        string RevisionBy { get; set; }
        string RevisionByRealName { get; }
        System.DateTime RevisionDate { get; set; }
        long StatusID { get; set; }
        long WriteStatus { get; set; }
        ICoreObjectList<IObjectHistory> RecentChanges { get; }

        IAttribute AddressToLocalAttribute(string numericDottedAddress);
        void AssociateObjects(long associationClassId, long associatedObjectId, string sourceAddress, string linkedAddress);
        /// <summary>
        /// bypassSecurity defaults to false; the long overload returns a string instead of nothing.
        /// </summary>
        void AttachDocument(Meldanix.IDocument document, bool bypassSecurity = false);
        string AttachDocument(long documentId);
        bool CheckSecurity(AccessRight operation);
        /// <summary>
        /// The one-argument form has no throw flag, so callers who want an exception on missing
        /// rights must use this overload with throwExceptionWithInvalidRights set.
        /// </summary>
        bool CheckSecurity(AccessRight operation, bool throwExceptionWithInvalidRights);
        bool ClassAllowsUserTo(AccessRight rights);
        string DependentObjectInfo();
        bool DetachDocument(IObjectDocument document);
        /// <summary>
        /// Six overloads resolve a value by IAttribute, IDottedAddress, long ID or dotted string;
        /// the ID and string forms each have a second form with a bool for transient values.
        /// </summary>
        IAttributeValue GetAttributeValue(IAttribute attribute);
        IAttributeValue GetAttributeValue(IDottedAddress dottedAddress);
        IAttributeValue GetAttributeValue(long attributeID);
        IAttributeValue GetAttributeValue(long attributeID, bool resolvingTransientValues);
        IAttributeValue GetAttributeValue(string dottedAddress);
        IAttributeValue GetAttributeValue(string dottedAddress, bool resolvingTransients);
        string GetAttributeValueBy(long attributeId, bool withMask = false);
        string GetAttributeValueBy(string dottedAddress, bool withMask = false);
        List<SimpleObject> GetDependentObjects();
        ICoreObjectList<IDocTypeAssociation> GetForms();
        IObjectHistory GetHistoryItem(long transactionId, long attributeId);
        string GetPreviousAttributeValueBy(string dottedAddress, bool withMask = false);
        void SaveChangeHistory();
        /// <summary>
        /// By default the transform initializes with default values and does not suppress scripts;
        /// pass the flags to change either.
        /// </summary>
        void TransformObject(long classId, bool initializeWithDefaultValues = true, bool suppressScripts = false);

        ISession Session { get; }
        IAttributeValueList WorkflowSystemEventOnBeforeSaveAttributeValues { get; set; }
        IAttributeValue GetAttributeValueCore(string dottedAddress, IAttributeValueList attributes = null, bool resolvingTransientValues = false);
        IObject GetRelatedObject(string dottedAddress);
        /// <summary>
        /// A call with just a string binds to the one-parameter overload, because C# prefers a
        /// candidate that needs no default argument filled in; forServices is reached only by
        /// passing it.
        /// </summary>
        IObject GetRelatedObject(string dottedAddress, bool forServices = false);
        void ExecuteNotifications(EventLogType actionType);
        GetObjectFlags GetMode { get; set; }
    }
}
