/*
 * Declares what a WorkView class exposes beyond IClassProperties and lookup by id and by name: its
 * related lists (attributes, applications, forms, folders, triggers, notifications, scripts), its
 * place among other classes through BaseClass, RootClassID, ComponentClasses, SiblingClasses and
 * IsExtendedBy, and queries that take an ISession for rights, creation, transform and upload
 * choices. Most collections come back as ICoreObjectList; FullTextAttributesMap is a dictionary
 * keyed by long, and the user-defined-filter attribute lists are IList. Implementations supply
 * every behavior.
 */
using FenteLor;
using Meldanix.WorkView.Solutions;
using System.Collections.Generic;

namespace Meldanix.WorkView
{
  /// <summary>
  /// Class contract that extends IClassProperties with relationships, extensions and per-session
  /// rights.
  /// </summary>
  public interface IClass : IClassProperties, ICoreObjectIndexedById, ICoreObjectIndexedByName
  {
    /// <summary>
    /// A data source name as a string; GetExternalClassThatThisExtends and
    /// GetExternalExtensionLinkAttribute each take a data source name of the same string form.
    /// </summary>
    string DataSourceName { get; }

    ICoreObjectList<IClassTrigger> Aggregates { get; }

    ICoreObjectList<IApplication> Applications { get; }

    ICoreObjectList<IAttribute> Attributes { get; }

    IClass BaseClass { get; }

    ICoreObjectList<IClassSecurityAttribute> ClassSecurityAttributes { get; }

    ICoreObjectList<IClass> ComponentClasses { get; }

    ICoreObjectList<IAttribute> CompositeKeyComponents { get; }

    string DisplayNameLocalized { get; }

    long EventScriptID { get; }

    ICoreObjectList<IDocFolder> Folders { get; }

    ICoreObjectList<IDocTypeAssociation> Forms { get; }

    ICoreObjectList<IFullTextAttribute> FullTextAttributes { get; }

    /// <summary>
    /// Keys are longs; GetFullTextAttributes takes a long catalogID and returns the same list type
    /// as the values held here.
    /// </summary>
    IDictionary<long, ICoreObjectList<IFullTextAttribute>> FullTextAttributesMap { get; }

    bool HasCalculatedAttributes { get; }

    bool HasCompositeKey { get; }

    bool IsExtended { get; }

    ICoreObjectList<IClass> IsExtendedBy { get; }

    bool IsFullTextIndexed { get; }

    bool IsUniqueIndexed { get; }

    string NormalizedODBCPassword { get; }

    ICoreObjectList<ISystemNotification> Notifications { get; }

    string ObjectNamePatternLocalized { get; }

    long RootClassID { get; }

    ICoreObjectList<IClass> SiblingClasses { get; }

    IAttribute UniqueIndexAttribute { get; }

    ICoreObjectList<IUnityScript> UnityScripts { get; }

    ICoreObjectList<IClassTrigger> ValidationAggregates { get; }

    rmclass DataObject { get; }

    bool CanExtend(long classId);

    bool CheckForRelationship(IClass relatedClass);

    /// <summary>
    /// Takes only a session, unlike CreateDefaultAttributeValues, which also accepts pending values
    /// and a base-class switch.
    /// </summary>
    IAttributeValueList CreateAttributeValueList(
      ISession session);

    /// <summary>
    /// By default, base class attributes are left alone and no pending values are passed.
    /// </summary>
    IAttributeValueList CreateDefaultAttributeValues(
      ISession session,
      IAttributeValueList pendingAttributeValues = null,
      bool leaveBaseClassAttributesAlone = true);

    /// <summary>
    /// Takes the same session and parent object as GetCreationOptions but returns a string rather
    /// than a list of classes.
    /// </summary>
    string CreationOptions(ISession session, IObject parentObject);

    long GetAssociatedClassId(long baseClassId);

    ICoreObjectList<IDocTypeAssociation> GetAssociations(
      AssociationType associationType);

    /// <summary>
    /// Parameterless overload beside GetAttributes(bool); which setting of that flag it matches is
    /// left to the implementation.
    /// </summary>
    ICoreObjectList<IAttribute> GetAttributes();

    /// <summary>
    /// The flag chooses whether attributes of the classes this class extends are included.
    /// </summary>
    ICoreObjectList<IAttribute> GetAttributes(
      bool includeClassAttributesThisClassExtends);

    IList<IAttribute> GetAttributesForUserDefinedFilter(ISession session);

    /// <summary>
    /// Adds includeStockAttributes to the overload above; both overloads return an IList rather
    /// than an ICoreObjectList.
    /// </summary>
    IList<IAttribute> GetAttributesForUserDefinedFilter(
      ISession session,
      bool includeStockAttributes);

    bool GetCanUserAllowUpdateForExternalClass(ISession session);

    bool GetCanUserDirectCreate(ISession session);

    IResource GetCARSResource();

    IDocTypeAssociation GetContactDocTypeAssociation();

    ICoreObjectList<IClass> GetCreationOptions(
      ISession session,
      IObject parentObject);

    ICoreObjectList<IClass> GetDependentClasses(bool parentMustExist);

    ICoreObjectList<IClass> GetEligibleOpenAsClasses(ISession session);

    IDocTypeAssociation GetEmailDocTypeAssociation();

    /// <summary>
    /// The two overloads select extension classes either by a ClassFlags value or by a session;
    /// they share the name but not the input.
    /// </summary>
    ICoreObjectList<IClass> GetExtensionClasses(ClassFlags classFlags);

    ICoreObjectList<IClass> GetExtensionClasses(ISession session);

    IClass GetExternalClassThatThisExtends(string dataSourceName);

    IAttribute GetExternalExtensionLinkAttribute(string dataSourceName);

    ICoreObjectList<IFilter> GetFilters(ISession session);

    bool IsAnyFlagSet(ClassFlags flag);

    ICoreObjectList<IDocTypeAssociation> GetForms(ISession session);

    ICoreObjectList<IFullTextAttribute> GetFullTextAttributes(long catalogID);

    /// <summary>
    /// The second overload adds fromAppCloning; both return an AccessRight for the given session.
    /// </summary>
    AccessRight GetRights(ISession session);

    AccessRight GetRights(ISession session, bool fromAppCloning);

    ICoreObjectList<IClass> GetTransformClasses(TransformTypes transformTypes);

    ICoreObjectList<IClass> GetTransformOptions(ISession session, IObject wvObject);

    ICoreObjectList<IClassDocType> GetUploadDocumentTypesForUser(ISession session);

    /// <summary>
    /// Takes the ids of the modified attributes, so only those changes are sent for full text;
    /// without them the whole object is queued.
    /// </summary>
    bool QueueObjectForFullText(
      ISession session,
      long objectID,
      IList<long> modifiedAttributeIDs = null);

    /// <summary>
    /// Takes the same session and object as GetTransformOptions but returns a string rather than a
    /// list of classes.
    /// </summary>
    string TransformOptions(ISession session, IObject wvObject);
  }
}
