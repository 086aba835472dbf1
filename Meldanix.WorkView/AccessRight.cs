using System;

namespace Meldanix.WorkView
{
    /// <summary>
    /// The rights a user holds on a WorkView class or object. The stored bits follow the
    /// security attribute rights (Meldanix.Common.WorkView.AccessRight): view 1, create 2,
    /// modify 4, delete 8, view history 16, exclude 1024. Several names stand for one right,
    /// as the callers name them.
    /// </summary>
    [Flags]
    public enum AccessRight : long
    {
        None = 0,
        NoRights = None,
        NotAssigned = None,

        Read = 0x1,
        View = Read,
        CanView = Read,

        Create = 0x2,
        AddObjects = Create,
        CanCreate = Create,

        Write = 0x4,
        Edit = Write,
        Modify = Write,
        Update = Write,
        UpdateObject = Write,
        CanModify = Write,

        Delete = 0x8,
        CanDelete = Delete,

        History = 0x10,
        CanViewHistory = History,
        // The canvas WorkView services' names for viewing an object's history.
        ViewHistory = History,
        ReadHistory = History,

        Control = 0x20,

        ObjectEdit = 0x40,

        TokenAccess = 0x80,

        Exclude = 0x400,
        ExcludeSecurityAttribute = Exclude,

        All = Read | Create | Write | Delete | History | Control | ObjectEdit,
        AllRights = All,
        // As the sibling AccessRight of 155 defines it.
        CanDoAnything = CanView | CanCreate | CanModify | CanDelete | CanViewHistory,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AR_Update = 0x100,
        Archive = 0x200,
    }
}
