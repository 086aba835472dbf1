/*
 * Read-only settings of a WorkView class: names, caching, encryption, extension, event script,
 * revisions and change tracking. It also holds the connection details of external classes, which
 * may be ODBC, linked server, LOB or WCF ones. GetDataObjectCopy returns the class's data as an
 * rmclass.
 */
using FenteLor;

namespace Meldanix.WorkView
{
  public interface IClassProperties : ICoreObjectIndexedById, ICoreObjectIndexedByName
  {
    bool AllowInMemoryFiltering { get; }

    bool AllowUpdateForExternalClass { get; }

    long CacheDuration { get; }

    long CacheODBC { get; }

    /// <summary>
    /// ClassType and Flags both use the ClassFlags type.
    /// </summary>
    ClassFlags ClassType { get; }

    long DefaultAttributeKeyTypeMap { get; }

    string Description { get; }

    ClassDirectCreationType DirectCreationType { get; }

    string DisplayName { get; }

    long DynamicObjectNames { get; }

    /// <summary>
    /// A raw long here, while IAttribute.EncryptionType is the AttributeDataEncryptionType enum.
    /// </summary>
    long EncryptionType { get; }

    bool EventScriptExists { get; }

    long EventScriptID { get; }

    long ExtendsClassID { get; }

    bool ExternalClassIsUnicode { get; }

    long ExternalExtensionClassID { get; }

    string ExtTableName { get; }

    ClassFlags Flags { get; }

    string GlobalID { get; }

    bool HasNonMatchingAttrAndClassAttrIds { get; }

    string InitializationVector { get; }

    bool IsAbstract { get; }

    bool IsAssociation { get; }

    bool IsExtendableOnCreate { get; }

    bool IsExternal { get; }

    bool IsLinkedExternal { get; }

    bool IsLOBExternal { get; }

    bool IsODBCExternal { get; }

    bool IsWCFExternal { get; }

    long Itemtypenum { get; }

    string LinkedServerDBName { get; }

    string LinkedServerName { get; }

    string ObjNamePattern { get; }

    string ODBCPassword { get; }

    string ODBCSourceName { get; }

    string ODBCUserName { get; }

    long StoreRevisions { get; }

    bool SupportsInstitutions { get; }

    long TrackChanges { get; }

    long TrackMemoChanges { get; }

    rmclass GetDataObjectCopy();
  }
}
