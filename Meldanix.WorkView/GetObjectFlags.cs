namespace Meldanix.WorkView
{
  /// <summary>
  /// Not marked Flags, though the members are distinct powers of two and may still be combined with
  /// a cast.
  /// </summary>
  public enum GetObjectFlags : long
  {
    None = 0,
    Simple_DoNotUse = 1,
    Object = 2,
    ObjectAndInstance = 4,
    Full = 8,
    SuppressAutoExtend = 16, // 0x00000010
    ForceBaseObjectIfExtended = 32, // 0x00000020

    // Names the callers use; no caller or data shows their numbers, so they take unused ones.
    Attributes = 0x40,
    AttributesOnly = 0x80,
    BaseObject = 0x100,
    ChangeHistory = 0x200,
    CreateTransientObject = 0x400,
    Current = 0x800,
    Default = None,
    LockNone = None, // reads the object without taking a lock
    DefaultContext = 0x2000,
    DisablePersistence = 0x4000,
    DoNotCheckSecurity = 0x8000,
    DoNotGetObjectInstance = 0x10000,
    DoNotTransformParent = 0x20000,
    DuringImport = 0x40000,
    FORCE_MAIN_DBTABLE = 0x80000,
    FillMinimalCache = 0x100000,
    FullObjectForTextSearch = 0x200000,
    FullObjectReferenceColumns = 0x400000,
    FullyPopulateAttributes = 0x800000,
    GetAll = 0x1000000,
    GetData = 0x2000000,
    GetFullTextInfo = 0x4000000,
    GetGeographyInfo = 0x8000000,
    GetMinimal = 0x10000000,
    GetObjectDetailsOnly = 0x20000000,
    GetOptional = 0x40000000,
    GetOriginalValues = 0x80000000,
    GetRights = 0x100000000,
    IgnoreSecurity = 0x200000000,
    IgnoreViewCheckForFilterPath = 0x400000000,
    IncludeAttributes = 0x800000000,
    IncludeInactive = 0x1000000000,
    IncludeListValue = 0x2000000000,
    LoadObject = 0x4000000000,
    LockObject = 0x8000000000,
    NoCaching = 0x10000000000,
    NoCreate = 0x20000000000,
    NoSecurity = 0x40000000000,
    NoViewData = 0x80000000000,
    ObjectOnly = 0x100000000000,
    PopulateCache = 0x200000000000,
    RMObjectOnly = 0x400000000000,
    ReadOnly = 0x800000000000,
    Refresh = 0x1000000000000,
    RefreshAttributes = 0x2000000000000,
    ReturnExistingObjectOnly = 0x4000000000000,
    RightSelect = 0x8000000000000,
    SkipDataSecurity = 0x10000000000000,
    Unknown = 0x20000000000000,
    Unpublished = 0x40000000000000,
    WithFlags = 0x80000000000000,
    WithPrimaryUniqueIdentifiersOnly = 0x100000000000000,
    gofReadOnly = 0x200000000000000,
    // The Canvas open-object tile reads the object with its column values; no caller or data
    // shows its number, so it takes an unused one.
    Column = 0x400000000000000,
    // The web services publishing's (061) name for the same flag.
    Columns = Column,

    // Names the callers use; no caller or data shows their numbers, so they take unused ones.
    Complete = 0x1000,
    DoNotPreserveContext = 0x800000000000000,
    IncludeReadOnlyAttributes = 0x1000000000000000,
    NotLocked = 0x2000000000000000,
    ObjTypeFile = 0x4000000000000000,
    // Document composition's object context reads the object with all its attributes; no bit is
    // left unused, so it names the flag that fully populates them.
    GetAllAttributes = FullyPopulateAttributes,
    // The configuration repository's WorkView server methods (017): an object read afresh, and one
    // read only to be looked at, not to have its data updated.
    Reload = Refresh,
    NoUpdateObjectData = ReadOnly,
  }
}
