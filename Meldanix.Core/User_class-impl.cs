/*
 * Lets a session's user see folder note types, keysets and print formats, and records the rights
 * the user holds on them. Each loader reads the user's own rows through a data access object,
 * checks them against a global list passed in, applies the OEM user's access mode and a service
 * account override, and returns the visible items sorted by localized name. The folder note type
 * and keyset loaders also merge privilege values into dictionaries kept on session.User, so they
 * change shared user state. The collaboration and dashboard checks compute their answer once and
 * cache it on session.User until it is reloaded. The enums define the bit layouts of the user's
 * privilege columns, client preference words, date defaults and license flag columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Core.Collaboration;
using Meldanix.Core.Collaboration.Data;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Foldering;
using Meldanix.Oem;
using FenteLor;

namespace Meldanix.Core
{

    /// <summary>
    /// class that represents an OnBase user.
    /// </summary>
    public partial class User : CoreDataObjectContainerDataSourceBased<useraccount>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed, IEquatable<User>, Meldanix.Common.Core.Data.IUserDataObject, Meldanix.Common.Core.Data.ICoreDataObject, ILockable, Meldanix.IUser, Meldanix.ICoreObject
    {
        #region Privileges

        private static partial class FolderNoteTypePrivileges
        {
            /// <summary>
            /// Per-user store reached through session.User.folderNoteTypePrivileges, so privileges
            /// loaded for one session's user stay on that User object.
            /// </summary>
            internal class UserFolderNoteTypePrivileges
            {
                internal bool _privsLoaded = false;
                /// <summary>
                /// Keyed by folder note type ID; each value is the OR of every privilege the user's
                /// rows give for that type, or a value set by the OEM access mode.
                /// </summary>
                internal Dictionary<long, FolderNoteTypePrivilege> _folderNoteTypePrivs = new Dictionary<long, FolderNoteTypePrivilege>();
            }

            /// <summary>
            /// Runs in two passes. The first merges the user's rows into the privilege dictionary
            /// and notes which global types they name. The second walks the global list and applies
            /// the access mode to choose what the user sees. session.User must be set, because both
            /// passes read it.
            /// </summary>
            internal static FolderNoteTypeList LoadAndGetUserFolderNoteTypes(Session session, FolderNoteTypeList globalFolderNoteTypes)
            {
                // IDs of global types that have at least one row for this user; the second pass
                // uses it only for the DeferAccess case.
                HashSet<long> l_folderNoteTypeXUser = new HashSet<long>();
                // This is the dictionary on the user, not a copy made here, so every change below
                // lasts after return. It is not cleared first, so rows from this call are merged
                // into whatever an earlier load left.
                Dictionary<long, FolderNoteTypePrivilege> l_dic = session.User.folderNoteTypePrivileges._folderNoteTypePrivs;
                UserDataAccess l_dataAccess = new UserDataAccess(session.User.DataSourceName);
                // The same type ID can come back in more than one row; the merge below folds those
                // rows together instead of failing on a duplicate key.
                FolderNoteTypeXUserList l_folderNoteTypesXUser = l_dataAccess.GetUserFolderNoteTypes(session.User.ID);
                FolderNoteTypeList l_userFolderNoteTypes = new FolderNoteTypeList();
                foreach (FolderNoteTypeXUser l_folderNoteTypeXUser_lcl in l_folderNoteTypesXUser)
                {
                    // Find is called on an ID from the user's rows; rows naming a type that is not
                    // in the global list are skipped.
                    FolderNoteType l_globalFolder = globalFolderNoteTypes.Find(l_folderNoteTypeXUser_lcl.FolderNoteTypeID);
                    if (l_globalFolder == null)
                        continue;
                    FolderNoteTypePrivilege l_folderNoteTypePrivs;
                    // The first row for a type adds its privileges and later rows OR into them.
                    // For example, rows giving 0x1 and then 0x4 for the same type leave 0x5.
                    if (l_dic.TryGetValue(l_globalFolder.ID, out l_folderNoteTypePrivs) == false)
                    {
                        l_dic.Add(l_globalFolder.ID, l_folderNoteTypeXUser_lcl.FolderNoteTypePrivilege);
                    }
                    else
                    {
                        l_dic[l_globalFolder.ID] = l_folderNoteTypePrivs | l_folderNoteTypeXUser_lcl.FolderNoteTypePrivilege;
                    }
                    // The global type's ID is recorded, so the second pass can test membership
                    // against the global list's own IDs.
                    l_folderNoteTypeXUser.Add(l_globalFolder.ID);
                }

                // The second pass decides visibility per global type; the order of the result
                // comes from the sort at the end, not from this loop.
                foreach (FolderNoteType l_folderNoteType in globalFolderNoteTypes)
                {
                    // DeferAccess is the default when there is no OEM user, so only the user's own
                    // rows decide access.
                    OemUser.AccessMode l_curOemMode = Meldanix.Oem.OemUser.AccessMode.DeferAccess;

                    if (session.User.OemUser != null)
                        l_curOemMode = session.User.OemUser.AllowAccess(l_folderNoteType);
                    // This check runs after the OEM one, so a service account gets full access and
                    // privileges even when the OEM user answered DenyAccess.
                    if (session.User.IsServiceAccount == true)
                        l_curOemMode = Meldanix.Oem.OemUser.AccessMode.AllowAccessAndGrantPrivileges;

                    // A denied type is left out of the result even when the user has rows for it;
                    // the privileges merged for it in the first pass stay in the dictionary.
                    if (l_curOemMode != Meldanix.Oem.OemUser.AccessMode.DenyAccess)
                    {
                        if (l_curOemMode == Meldanix.Oem.OemUser.AccessMode.DeferAccess)
                        {
                            // Under DeferAccess a type is visible only when the user has a row for
                            // it.
                            if (l_folderNoteTypeXUser.Contains(l_folderNoteType.ID))
                                l_userFolderNoteTypes.Add(l_folderNoteType);
                        }
                        else if (l_curOemMode == Meldanix.Oem.OemUser.AccessMode.AllowAccessAndGrantPrivileges)
                        {
                            // Under AllowAccessAndGrantPrivileges the type is visible with or
                            // without rows, and the merged privileges are replaced rather than
                            // ORed.
                            l_userFolderNoteTypes.Add(l_folderNoteType);
                            l_dic[l_folderNoteType.ID] = FolderNoteTypePrivilege.AllPrivileges; // read, write and delete
                        }
                        else if (l_curOemMode == Meldanix.Oem.OemUser.AccessMode.AllowAccessAndDeferPrivileges)
                        {
                            // Under AllowAccessAndDeferPrivileges the type is visible and any
                            // privileges merged from rows are kept. A type with no rows gets a 0
                            // entry, so a later lookup finds it but with no privileges.
                            FolderNoteTypePrivilege l_folderNoteTypePrivs = 0;
                            if (l_dic.TryGetValue(l_folderNoteType.ID, out l_folderNoteTypePrivs) == false)
                                l_dic[l_folderNoteType.ID] = 0;
                            l_userFolderNoteTypes.Add(l_folderNoteType);
                        }
                    }
                }
                // Sorted only after both passes, so callers see localized name order whatever
                // order the rows and global list came in.
                l_userFolderNoteTypes.SortByNameLocalized();

                return l_userFolderNoteTypes;
            }
        }

        /// <summary>
        /// Same two-pass scheme as the folder note types, applied to keysets, with rights kept as
        /// KeysetFlags.
        /// </summary>
        static class KeysetPrivileges
        {
            internal class UserKeysetPrivileges
            {
                /// <summary>
                /// Keyed by the rows' keysettablenum; each value is the OR of the flags columns of
                /// all of the user's rows for that keyset.
                /// </summary>
                internal Dictionary<long, Keyset.KeysetFlags> _keysetPrivs = new Dictionary<long, Keyset.KeysetFlags>();
            }

            /// <summary>
            /// session.User must be set. Its keyset dictionary is updated in place and not cleared
            /// first, and the returned list holds only the keysets the access rules let through.
            /// </summary>
            internal static KeysetList LoadAndGetUserKeysets(Session session, KeysetList globalKeysets)
            {
                Dictionary<long, Keyset.KeysetFlags> l_dic = session.User.keysetPrivileges._keysetPrivs;
                HashSet<long> l_usergroupkeysets = new HashSet<long>();
                UserDataAccess l_dataAccess = new UserDataAccess(session.User.DataSourceName);
                // Each aggregate row carries a usergroupkeyset object, which is read out below.
                IEnumerable<AggregateDataObject> l_keysetsXUsergroups = l_dataAccess.GetUserKeysets(session.User.ID);
                KeysetList l_userKeysets = new KeysetList();
                foreach(var l_keysetXUsergroup_lcl in l_keysetsXUsergroups)
                {
                    usergroupkeyset l_ugKeyset = (usergroupkeyset)l_keysetXUsergroup_lcl.GetDataObject<usergroupkeyset>();
                    // A row whose keyset is not in the global list is skipped entirely and gets no
                    // dictionary entry.
                    Keyset l_globalKeyset = globalKeysets.Find(l_ugKeyset.keysettablenum);
                    if (l_globalKeyset is not null)
                    {
                        Keyset.KeysetFlags l_keysetFlags;
                        // The flags column is widened to long for the OR and cast back. For
                        // example, stored flags 0x2 and a row with flags 0x8 leave 0xA.
                        if (l_dic.TryGetValue(l_ugKeyset.keysettablenum, out l_keysetFlags) == false)
                            l_dic.Add(l_ugKeyset.keysettablenum, (Keyset.KeysetFlags)l_ugKeyset.flags);
                        else
                            l_dic[l_ugKeyset.keysettablenum] = (Keyset.KeysetFlags)((long)l_keysetFlags | l_ugKeyset.flags);
                        // Membership is recorded by the global keyset's ID, which is what the
                        // second pass compares against.
                        l_usergroupkeysets.Add(l_globalKeyset.ID);
                    }
                }

                foreach (Keyset l_keyset in globalKeysets)
                {
                    OemUser.AccessMode l_curOemMode = Meldanix.Oem.OemUser.AccessMode.DeferAccess;

                    if (session.User.OemUser != null)
                        l_curOemMode = session.User.OemUser.AllowAccess(l_keyset);
                    // As with note types, a service account overrides any OEM answer, including
                    // DenyAccess.
                    if (session.User.IsServiceAccount == true)
                        l_curOemMode = Meldanix.Oem.OemUser.AccessMode.AllowAccessAndGrantPrivileges;

                    // Visibility follows the note type rules: DenyAccess hides the keyset, and
                    // DeferAccess needs a row. Unlike note types, both allow modes only add the
                    // keyset and leave the flags dictionary as the rows set it.
                    if (l_curOemMode != Meldanix.Oem.OemUser.AccessMode.DenyAccess) 
                    { 
                        if (l_curOemMode == Meldanix.Oem.OemUser.AccessMode.DeferAccess)
                        {
                            if (l_usergroupkeysets.Contains(l_keyset.ID))
                                l_userKeysets.Add(l_keyset);
                        }
                        else if (l_curOemMode == Meldanix.Oem.OemUser.AccessMode.AllowAccessAndGrantPrivileges)
                        {
                            l_userKeysets.Add(l_keyset);
                        }
                        else if (l_curOemMode == Meldanix.Oem.OemUser.AccessMode.AllowAccessAndDeferPrivileges)
                        { 
                            l_userKeysets.Add(l_keyset);
                        }
                    }
                }
                // The list is sorted by localized name before it is returned.
                l_userKeysets.SortByNameLocalized();

                return l_userKeysets;
            }
        }

        static class PrintFormatPrivileges
        {
            /// <summary>
            /// Same access-mode scheme for print formats, but only membership matters: no privilege
            /// values are kept, and the list is made read-only before return.
            /// </summary>
            internal static PrintFormatList LoadAndGetUserPrintFormats(Session session, PrintFormatList globalPrintFormats)
            {
                HashSet<long> l_printformatXUserIds = new HashSet<long>();
                // The data access object comes from the registered print format service, created
                // for the user's data source.
                Core.Data.IPrintFormatDataAccess dataAccess = Core.Data.PrintFormatDataAccessRegistry.Instance.GetService().Create(session.User.DataSourceName);
                IEnumerable<AggregateDataObject> l_printFormatAccessAggregate = dataAccess.GetPrintFormatAccessForUser(session.User.ID);
                foreach (var l_printFormatXUserAggregate_lcl in l_printFormatAccessAggregate)
                {
                    usergrxprtformat l_printFormatXUser = l_printFormatXUserAggregate_lcl.GetDataObject<usergrxprtformat>();
                    // Only printformatnum is used from each row; repeated IDs fold into one entry
                    // in the set.
                    l_printformatXUserIds.Add(l_printFormatXUser.printformatnum);
                }

                PrintFormatList l_userPrintFormats = new PrintFormatList();
                foreach (PrintFormat l_globalPrintFormat in globalPrintFormats)
                {
                    OemUser.AccessMode l_curOemMode = Meldanix.Oem.OemUser.AccessMode.DeferAccess;

                    if (session.User.OemUser != null)
                        l_curOemMode = session.User.OemUser.AllowAccess(l_globalPrintFormat);
                    // A service account sees every print format, whatever the OEM user answered.
                    if (session.User.IsServiceAccount == true)
                        l_curOemMode = Meldanix.Oem.OemUser.AccessMode.AllowAccessAndGrantPrivileges;

                    if (l_curOemMode != Meldanix.Oem.OemUser.AccessMode.DenyAccess)
                    {
                        // DeferAccess needs a row for the user; both allow modes add the format
                        // without one.
                        if (l_curOemMode == Meldanix.Oem.OemUser.AccessMode.DeferAccess)
                        {
                            if (l_printformatXUserIds.Contains(l_globalPrintFormat.ID))
                                l_userPrintFormats.Add(l_globalPrintFormat);
                        }
                        else if (l_curOemMode == Meldanix.Oem.OemUser.AccessMode.AllowAccessAndGrantPrivileges)
                        {
                            l_userPrintFormats.Add(l_globalPrintFormat);
                        }
                        else if (l_curOemMode == Meldanix.Oem.OemUser.AccessMode.AllowAccessAndDeferPrivileges)
                        {
                            l_userPrintFormats.Add(l_globalPrintFormat);
                        }
                    }
                }
                l_userPrintFormats.SortByNameLocalized();
                // MakeReadOnly comes after the sort, so the sort can still reorder the list;
                // callers get a list they cannot change.
                l_userPrintFormats.MakeReadOnly();

                return l_userPrintFormats;
            }
        }

        static class CollaborationPrivileges
        {
            internal class UserCollaborationPrivileges
            {
                /// <summary>
                /// Null means not yet computed; true or false is the cached answer for this user.
                /// </summary>
                internal bool? _addDocumentToWorkspace = default;
            }

            /// <summary>
            /// Computes the answer once per User object and returns the cached value on every later
            /// call, with no further license or workspace queries.
            /// </summary>
            internal static bool CanAddDocumentToWorkspace(Session session)
            {
                if (session.User.collaborationPrivileges._addDocumentToWorkspace == null)
                {
                    // Setting false before the checks means a user without the license, or with no
                    // matching workspace, ends up with false cached.
                    session.User.collaborationPrivileges._addDocumentToWorkspace = false;
                    // The license is checked first, so the collaboration module is only created
                    // for users who hold it.
                    if (Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible(session, ServerProductCode.Collaboration))
                    {
                        long l_id = session.User.ID;

                        // The module is created from assembly and type name strings; if the object
                        // made is not a Collaboration.Module, this cast throws
                        // InvalidCastException.
                        Collaboration.Module module = (Collaboration.Module)session.CreateServicesModule("Meldanix.Core", "Meldanix.Core.Collaboration.Module");
                        Collaboration.WorkspaceList lWorkspaces = module.GetWorkspaces();
                        foreach (Collaboration.Workspace w in lWorkspaces)
                        {
                            // Looks up this user's membership in the workspace and gets null when
                            // the user is not a collaborator there.
                            Collaboration.Data.WorkspaceUser user = w.Users.Find(w.ID, l_id);
                            // Despite its name, this only compares the workspace owner's ID with
                            // the user's ID; no role is checked.
                            bool IsOwnerWithEditorRole = (w.OwnerUserID == l_id);
                            bool IsUserSetAsCollaboratorWithCorrectRole = (user != null && user.HasAddDocumentRights);

                            // The first workspace that qualifies caches true and stops the loop,
                            // so any remaining workspaces are not examined.
                            if (IsOwnerWithEditorRole || IsUserSetAsCollaboratorWithCorrectRole)
                            {
                                session.User.collaborationPrivileges._addDocumentToWorkspace = true;
                                break;
                            }
                        }
                    }
                }
                // Not null here, because a null value was replaced with false above before any
                // other path could return.
                return session.User.collaborationPrivileges._addDocumentToWorkspace.Value;
            }
        }

        static class DashboardPermissions
        {
            internal class UserDashboardPermissions
            {
                /// <summary>
                /// Raw 64-bit permission value, read as ProductPrivilegeFlags when tested.
                /// </summary>
                internal long _dashboardPermissionsValue = default(long);
                /// <summary>
                /// Tells GetUserDashboardPermission whether the value above has been loaded yet.
                /// </summary>
                internal bool _privsLoaded = false;
            }

            /// <summary>
            /// Loads the permissions on the first call for this user. Later calls test the cached
            /// value until LoadAndGetDashboardPermissions runs again.
            /// </summary>
            internal static bool GetUserDashboardPermission(Session session, ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags priv)
            {
                if (session.User.userDashboardPermissions._privsLoaded == false)
                    LoadAndGetDashboardPermissions(session);

                // The cached long is cast to ProductPrivilegeFlags and tested against the
                // requested flag by FlagUtility.IsFlagSet.
                return Meldanix.Common.FlagUtility.IsFlagSet((ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags)session.User.userDashboardPermissions._dashboardPermissionsValue, priv);
            }

            /// <summary>
            /// Reads the permissions every time it is called and overwrites the cache, so it can
            /// also be used to refresh stale values.
            /// </summary>
            internal static ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags LoadAndGetDashboardPermissions(Session session)
            {
                UserDataAccess l_dataAccess = new UserDataAccess(session.User.DataSourceName);
                session.User.userDashboardPermissions._dashboardPermissionsValue = GetDashboardPermissions(l_dataAccess, session.User.ID);
                // The loaded flag is set only after the value is stored, so
                // GetUserDashboardPermission never tests a value that has not been read.
                session.User.userDashboardPermissions._privsLoaded = true;
                return (ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags)session.User.userDashboardPermissions._dashboardPermissionsValue;
            }
        }

        #endregion

        #region Enums

        /// <summary>
        /// Bit flags that can be combined; for example, CheckinLogin with SyncLogout gives 0x90.
        /// Bits below 0x10 have no name here.
        /// </summary>
        [Flags()]
        public enum CheckinPreferences : long
        {
            CheckinLogin = 0x10,
            CheckinLogout = 0x20,
            SyncLogin = 0x40,
            SyncLogout = 0x80,
            ArchiveLogin = 0x100,
            ArchiveLogout = 0x200
        }
        [Flags()]
        internal enum DateMasks : long
        {
            /// <summary>
            /// Options equals Single ORed with Range (0xFF with 0xFF00).
            /// </summary>
            Single = 0xFF,            // masks off all bits except those of a single date ability
            Range = 0xFF00,            // masks off all bits except those associated with the ranges
            Options = 0xFFFF,            // masks off all bits except those used to determine whether to allow doc or folder options
            Value = 0xFFF00000,            // masks off all bits except those used to determine the default search value
            /// <summary>
            /// DayOfWeek lies inside Value: 0xF00000 ANDed with 0xFFF00000 is still 0xF00000.
            /// </summary>
            DayOfWeek = 0xF00000 // masks off all bits except those used to determine the day of the week
        }
        /// <summary>
        /// Each value packs a word selector in its top nibble (0x1 to 0x4, matching ClientMasks)
        /// and a flag in the lower 28 bits. ChangePasswordAtLogin, 0x30000001, is bit 0x1 of word
        /// 3.
        /// </summary>
        public enum ClientPreferences : long
        {
            StatusLine = 0x10000001,
            MainToolBar = 0x10000002,
            DocumentBar = 0x10000004,
            DisableListBitmaps = 0x10000008,
            AutoSaveRotation = 0x10000040,
            MailDisplay = 0x10010000,
            MailIcon = 0x10020000,
            TrashDisplay = 0x10040000,
            TrashIcon = 0x10080000,
            PrintDisplay = 0x10100000,
            PrintIcon = 0x10200000,
            QueryListDisplay = 0x10400000,
            QueryListIcon = 0x10800000,
            /// <summary>
            /// 0x11000000 is word 1 with flag 0x01000000, not a second selector.
            /// </summary>
            SaveOnExit = 0x11000000,
            RetrieveDisplay = 0x12000000,
            RetrieveIcon = 0x14000000,
            OpenFileCabinet = 0x18000000,
            /// <summary>
            /// ORing values from different words mixes their selectors: 0x10000001 with 0x20000001
            /// gives 0x30000001, which is ChangePasswordAtLogin. Values from different words must
            /// not be combined.
            /// </summary>
            ShowThumbNails = 0x20000001,
            ThumbsOrientation = 0x20000002,
            GreenBar = 0x20000004,
            OverlayDisplay = 0x20000008,
            OverlayPrint = 0x20000010,
            PrintLocal = 0x20000020,
            SearchLocal = 0x20000040,
            OcrLocal = 0x20000080,
            PrintType = 0x20000100,
            ClipAddEOL = 0x20000200,
            ClipSpaceToTab = 0x20000400,
            AskDoYouWantToExit = 0x20000800,
            HideNotes = 0x20001000,
            KeywordSelect = 0x20002000,
            Operators = 0x20004000,
            DisableVerticalScroll = 0x20008000,
            CfgBypass = 0x20010000,
            HidePageBreaks = 0x20020000,
            FullTextViewAlternate = 0x20040000,
            MailNotify = 0x20080000,
            ClipPreserveFormFeed = 0x20100000,
            UseSameWindow = 0x20200000,
            TerminalVerifyExit = 0x20400000,
            TextSearchToolBox = 0x20800000,
            OpenFileCabinetIcon = 0x21000000,
            WFCombinedInbox = 0x22000000,
            ChangePasswordAtLogin = 0x30000001,
            DisableAutoRefresh = 0x30000008,
            WFConfigAdmin = 0x30000400,
            InvertByDefault = 0x40000008
        }
        /// <summary>
        /// These are whole nibble values, not separate bits: ClientMask3 (0x30000000) equals
        /// ClientMask1 ORed with ClientMask2, so a test like x &amp; ClientMask1 is also nonzero
        /// for word 3.
        /// </summary>
        internal enum ClientMasks : long
        {
            ClientMask1 = 0x10000000,
            ClientMask2 = 0x20000000,
            ClientMask3 = 0x30000000,
            ClientMask4 = 0x40000000
        }
        /// <summary>
        /// The word selectors of ClientMasks, in the order removeMaskFromUserPref clears them.
        /// </summary>
        internal enum UserPrefMask : long
        {
            /// <summary>
            /// Each member equals the ClientMasks selector in the same position, so it can be
            /// compared with a preference value's top nibble.
            /// </summary>
            DisableDrivenDisplay = (long)ClientMasks.ClientMask1,
            HideTabsDrivenDisplay = (long)ClientMasks.ClientMask2,
            MinimizeToolBarDrivenDisplay = (long)ClientMasks.ClientMask3,
            UserPrefDrivenDisplay = (long)ClientMasks.ClientMask4
        }
        /// <summary>
        /// Flags of the third preference word (userpref3), without its word selector.
        /// </summary>
        internal enum UserPrefFlag : long
        {
            /// <summary>
            /// Removing the selector leaves the bare flag: 0x30000001 with 0x30000000 cleared is
            /// 0x1.
            /// </summary>
            ResetPasswordOnFirstLogin = (long)ClientPreferences.ChangePasswordAtLogin & ~(long)ClientMasks.ClientMask3,
            /// <summary>
            /// In the same way, 0x30000008 with 0x30000000 cleared is 0x8.
            /// </summary>
            IsAutoRefreshDisabled = (long)ClientPreferences.DisableAutoRefresh & ~(long)ClientMasks.ClientMask3
        }
        /// <summary>
        /// Column order of the minimal useraccount row that Load reads when its Tag is true.
        /// </summary>
        internal enum UserField
        {
            /// <summary>
            /// Zero-based column indexes, so ID is the first column read.
            /// </summary>
            ID = 0,
            Name = 1,
            IsDisabled = 2,
            InstitutionID = 3,
            RealName = 4,
            LicenseFlag = 5
        }
        /// <summary>
        /// Privilege bits of one rights column. The enum has no Flags attribute, and the lowest
        /// named bit is 0x4.
        /// </summary>
        public enum Column0 : long
        {
            CreateDocument = 0x4,
            CreateFolder = 0x8,
            Import = 0x10,
            ReindexDocument = 0x20,
            CreateListReport = 0x40,
            RevisionControl = 0x100,
            ViewDocument = 0x200,
            ViewFolder = 0x400,
            CreateDeleteRevisions = 0x800, // not used by product, make it sure it does not conflict with anything
            ModifyKeywords = 0x1000,
            ViewKeywords = 0x2000,
            CreateVersions = 0x4000,
            ViewVersions = 0x8000,
            DeleteDocument = 0x10000,
            DeleteFolder = 0x20000,
            AccessRestrictedKeywords = 0x40000,
            CreateReference = 0x80000,
            WordDocumentComposition = 0x100000,
            ImageDocumentComposition = 0x200000,
            DocumentCompositionAdministration = 0x400000,
            ModifyDocument = 0x800000,
            ModifyFolderKeywords = 0x1000000,
            SaveRotation = 0x2000000,
            DocumentHistory = 0x4000000,
            LongRunningQuery = 0x8000000,
            CustomerInformation = 0x10000000,
            AdminCustomerInformation = 0x20000000,
            AdminDocumentCheckout = 0x40000000,
            /// <summary>
            /// 1073741825 is 0x40000001: the AdminDocumentCheckout bit plus bit 0x1, which no other
            /// Column0 member uses.
            /// </summary>
            SUPERUSER = 1073741825,
        }
        public enum Column1 : long
        {
            /// <summary>
            /// Bit values start at 0x4 here as in Column0, so bits 0x1 and 0x2 have no name.
            /// </summary>
            RetrieveDocument = 0x4,
            AddItemsToFolder = 0x8,
            RemoveItemsFromFolder = 0x10,
            PrintDocument = 0x20,
            MailDocument = 0x40,
            WorkstationOptions = 0x80,
            StatementGeneration = 0x100,
            PlatterManagement = 0x200,
            Workflow = 0x400,
            TerminalEmulation = 0x800,
            CreateStaple = 0x1000,
            CreateNote = 0x2000,
            ViewStaple = 0x4000,
            ViewNote = 0x8000,
            DeleteStaple = 0x10000,
            DeleteNote = 0x20000,
            FullTextSearch = 0x40000,
            RetrieveArchivedDocuments = 0x80000,
            MailInternalDocument = 0x100000,
            DocumentRetensionExclusion = 0x200000,
            RemoveDocumentRetentionExclustion = 0x400000,
            DisableMarkupToolbar = 0x800000,
            WorkflowRestricted = 0x1000000,
            WorkView = 0x2000000,
            ThumbNailViewer = 0x4000000,
            Foldering = 0x10000000,
            /// <summary>
            /// -0x80000000L is bit 31 sign-extended to 64 bits, so as a long it has every bit from
            /// 31 to 63 set, not only bit 31.
            /// </summary>
            ExternalTextSearch = -0x80000000L
        }
        public enum Column2 : long
        {
            DocumentInformation = 0x4,
            REPORTGROUPS = 0x8,
            UserProfiles = 0x10,
            DocumentPassword = 0x20,
            CopyToClipboard = 0x40,
            KeywordSets = 0x80,
            Envelopes = 0x100,
            PurgeScannedBatches = 0x200,
            PurgeCommittedBatches = 0x400,
            CommitScannedBatches = 0x800,
            ChangeBatchScanQueue = 0x1000,
            EnvelopeSharing = 0x2000,
            ReleaseOfInformation = 0x4000,
            ReleaseOfInformationAdmin = 0x8000,
            AddModifySpicerHotspots = 0x10000,
            RenameScanBatches = 0x20000,
            FolderHistory = 0x80000,
            FolderInformation = 0x400000,
            AdvancedDocumentSplitter = 0x800000,
            FolderMove = 0x1000000,
            FolderContentsKeywords = 0x2000000,
            FolderCopy = 0x4000000,
            ReleaseOfInformationCancel = 0x8000000,
            StatusViewUserManagement = 0x10000000,
            DSClientAdministrator = 0x20000000,
            RMAdminSecurity = 0x40000000
        }
        public enum Column3 : long
        {
            Client = 0x4,
            Configuration = 0x8,
            Scanning = 0x10,
            IndexScannedDocuments = 0x20,
            /// <summary>
            /// 0x30 is Scanning (0x10) ORed with IndexScannedDocuments (0x20), so a mask test
            /// against it is true only when both bits are set.
            /// </summary>
            ARCHSCANEXEC = 0x30,
            CDPublishing = 0x40,
            Export = 0x100,
            Parser = 0x200,
            ExceptionReporting = 0x400,
            MFCom = 0x800,
            DocumentImportProcessor = 0x1000,
            CheckImaging = 0x2000,
            FullText = 0x4000,
            HtmlForms = 0x8000,
            AdminScheduler = 0x10000,
            AdminDocumentMaintainence = 0x20000,
            AdminFolderMaintainence = 0x40000,
            AdminCOLD = 0x80000,
            AdminDIP = 0x100000,
            AdminCheck = 0x200000,
            DatabaseManagement = 0x400000,
            UserManagement = 0x800000,
            AdminTransactionLog = 0x1000000,
            FindByHandle = 0x2000000,
            AdminArchiveQueue = 0x4000000,
            AdminImport = 0x8000000,
            AdminWorkflow = 0x10000000,
            RunScripts = 0x20000000,
            AdminKeywordUpdate = 0x40000000
        }
        public enum Column4 : long
        {
            /// <summary>
            /// The lowest named bit in this column is 0x8, not 0x4.
            /// </summary>
            PlaceHold = 0x8,
            RemoveHold = 0x10,
            RimAdmin = 0x20,
            PostEvent = 0x40,
            RMHistory = 0x100,
            UnityAdmin = 0x400,
            UnityDeveloper = 0x800,
            WebClient = 0x80000,
            WorkviewConfig = 0x400000,
            OrgChart = 0x4000000,
            DocRetentionAdmin = 0x20000000
        }
        public enum Column5 : long
        {
            ReportCaptureAdmin = 0x4,
            DirectoryImportProcessor = 0x8,
            MobileClientExecute = 0x10,
            IndexScannedDocumentsRestricted = 0x100,
            IndexScannedDocumentsSplitBatches = 0x200,
            DocSeparate = 0x400,
            DocumentPackets = 0x1000,
            ViewFolderKeywords = 0x4000,
            AdHocCavionNotify = 0x8000,
            TPSAuthor = 0x10000,
            TPSExecute = 0x20000,
            ClientSchedulerLogging = 0x40000,
            UnityScheduler = 0x80000,
            UnitySchedulerTaskManagement = 0x100000,
            UnitySchedulerLogView = 0x200000,
            UnitySchedulerServiceDetails = 0x400000,
            PlanReview = 0x800000,
            UnitySchedulerLogPurge = 0x1000000,
            DocFolderPurgeAdmin = 0x4000000,
            TestSystemCreation = 0x8000000,
            ChangeTracking = 0x10000000,
            EnvironmentValueMgmt = 0x20000000
        }
        public enum Column6 : long
        {
            AddRemoveOnNonOpenFolder = 0x4,
            AccessEncryptedKeywords = 0x8,
            SignaturePadAdministration = 0x10,
            RMDeleteOpenFolders = 0x20,
            APIAdministration = 0x40,
            Med2WebPhysicialPortal = 0x80,
            ReleaseOfInformationAudit = 0x200,
            FieldApplications = 0x400,
            Folios = 0x800,
            BPMNAdmin = 0x4000,
            DocumentTrackingAdmin = 0x10000,
            DeleteDocumentUncommitted = 0x20000,
            RMApproveFinalDisposition = 0x40000,
            ViewUnmasked = 0x80000,
            WebServerAdministration = 0x400000,
            TestSurveyAdmin = 0x800000,
            ApplicationServer = 0x1000000,
            GIAdmin = 0x2000000,
            AutomatedIndexing = 0x4000000,
            CreateHyperlink = 0x8000000,
            HostedSigConfig = 0x10000000,
            HostedSig = 0x20000000,
            FullPageOCR = 0x40000000
        }
        public enum Column7 : long
        {
            ACOcrPointAndClick = 0x4,
            ACAIQuickTemplates = 0x8,
            ACICAPAssistedIndexing = 0x10,
            DailyTaskAutomation = 0x20,
            PersonalPageConfig = 0x40,
            PersonalPageTemplates = 0x80,
            HostedSigViewOnly = 0x100,
            DeclareCertifiedRecord = 0x200,
            UniversalScopeCaptureClient = 0x400,
            DocDeleteRendition = 0x800,
            OnDemandDiagnostics = 0x1000,
            UserDefinedCustomQueries = 0x2000,
            CaseViewer = 0x4000,
            GlobalScanFormatManagement = 0x8000,
            GenerateCSVFiles = 0x10000,
            DocumentRetentionInformation = 0x20000,
            SignWithSignaturePad = 0x40000,
            MediaStreaming = 0x80000
        }
        /// <summary>
        /// None is 0 for a user with no configuration rights; every other member is a single
        /// distinct bit.
        /// </summary>
        public enum ConfigRights0 : long
        {
            None = 0,
            Diskgroup = 0x1,
            Keyword = 0x2,
            Document = 0x4,
            Scanning = 0x8,
            CustomQuery = 0x10,
            Printing = 0x20,
            ExceptionReports = 0x40,
            Output = 0x80,
            Terminal = 0x100,
            System = 0x200,
            UserGroup = 0x400,
            Workflow = 0x800,
            Process = 0x1000,
            UserAccountAdmin = 0x2000,
            UserPasswordAdmin = 0x4000,
            ConfigRightsSecurity = 0x8000,
            PhysicalRecords = 0x10000,
            DocumentKnowledgeTransfer = 0x20000,
            RecordsInformationMgmt = 0x40000,
            MedicalRecords = 0x80000,
            UserUpdateAdmin = 0x200000,
            Med2Web = 0x400000,
            WorkflowAssignedLifeCycles = 0x800000,
            FieldApplications = 0x1000000,
            Folios = 0x2000000,
            ReportServices = 0x8000000,
            ECommerce = 0x20000000,
            PatientPortal = 0x40000000,
            /// <summary>
            /// Like Column1.ExternalTextSearch, this is bit 31 sign-extended, so it has bits 31 to
            /// 63 set as a long.
            /// </summary>
            UnityForms = -0x80000000L
        }

        /// <summary>
        /// A second word of configuration rights; its bits are separate from ConfigRights0 even
        /// where the values match.
        /// </summary>
        public enum ConfigRights1 : long
        {
            FullTextSearch = 0x1,
            F3 = 0x200,
            CryptoKeyCustodian = 0x400,
            CryptoKeyOperator = 0x800,
            AppBuilder = 0x1000
        }
        /// <summary>
        /// Plain status codes, not flags. No member is 0, so default(DefStatus) has no name.
        /// </summary>
        public enum DefStatus : long
        {
            pending = 1,
            completed = 2,
            verified = 3,
            marked_for_closure = 4,
            rejected = 5,
            intermediatepending = 6
        }
        /// <summary>
        /// Values 1 to 7 are single-day choices that fit in DateMasks.Single (0xFF); 0x100 to 0x800
        /// are range choices that fit in DateMasks.Range (0xFF00).
        /// </summary>
        public enum DefaultDate : long
        {
            None = 0,
            LastWeekday = 1,
            Yesterday = 2,
            LastBusinessDay = 3,
            Today = 4,
            FirstOfMonth = 5,
            LastOfMonth = 6,
            SpecificDay = 7,
            LastMonth = 0x100,
            CurrentMonth = 0x200,
            CurrentWeek = 0x300,
            MonthToDate = 0x400,
            YearToDate = 0x500,
            LastNDays = 0x600,
            LastNWeeks = 0x700,
            LastNMonths = 0x800,
            /// <summary>
            /// 2049 to 2052 are 0x801 to 0x804, so they have bits in both the Single and the Range
            /// byte. For example, 0x801 masked with Single reads as 1 and masked with Range reads
            /// as 0x800.
            /// </summary>
            FirstOfCurrentMonth = 2049,
            LastBusinessDayWithSaturday = 2050,
            LastOfYesterdayMonth = 2051,
            YesterdayStamp = 2052,
        }

        public enum NamedLicense : long
        {
            /// <summary>
            /// Consecutive ordinals 0 to 28, not bit masks, unlike the license bits in
            /// UserSettingsFlags1.
            /// </summary>
            NamedUserEx = 0,
            NamedVerityFullTextUserEx = 1,
            NamedMicrosoftFullTextUserEx = 2,
            NamedWorkflowUserEx = 3,
            NamedWorkViewUserEx = 4,
            NamedWebScanningUserEx = 5,
            NamedCADViewOnlyUserEx = 6,
            NamedCADViewMarkupUserEx = 7,
            NamedWorkflowWorkViewUserEx = 8,
            NamedFieldReportingUserEx = 9,
            NamedAdHocSharepointUser = 10,
            NamedAutonomyFullTextUserEx = 11,
            EngineeringViewerNamedClientLicense = 12,
            NamedElectronicPlanReviewUserEx = 13,
            NamedCaseManagerUserEx = 14,
            NamedProductionDocumentImagingTwainUserEx = 15,
            NamedDesktopDocumentImagingUnlimitedUserEx = 16,
            NamedOnBaseInsuranceFieldAdjusterApplicationUserEx = 17,
            NamedMobileAccessUserEx = 18,
            NamedMobileBriefcaseUserEx = 19,
            NamedEssentialUserEx = 20,
            NamedStandardUserEx = 21,
            NamedPremierUserEx = 22,
            NamedOccasionalEssentialUserEx = 23,
            NamedOccasionalStandardUserEx = 24,
            NamedOccasionalPremierUserEx = 25,
            NamedEssentialIntegrationOnlyUserEx = 26,
            NamedStandardIntegrationOnlyUserEx = 27,
            NamedPremierIntegrationOnlyUserEx = 28,
            // The Unity administration service's names for the client, workflow and WorkView licenses.
            Named_Client = NamedUserEx,
            /// <summary>
            /// These aliases share the values 0, 3 and 4, so parsing either name gives the same
            /// value, and ToString on such a value may return either name.
            /// </summary>
            Named_Workflow_User = NamedWorkflowUserEx,
            Named_WorkView_User = NamedWorkViewUserEx
        }
        [Flags()]
        public enum PasswordOptions : long
        {
            None = 0,
            Alphanumeric = 0x1,
            Max2Repeat = 0x2,
            NoUserName = 0x4,
            ExpiresFirstUse = 0x8,
            PreventReuse = 0x10,
            RemoveAuthGroups = 0x20,
            ADManagedManually = 0x40
        }
        /// <summary>
        /// A three-way result, not flags. HasRights is 0, so default(RightsForGroup) means the
        /// group has rights.
        /// </summary>
        internal enum RightsForGroup : long
        {
            HasRights = 0,
            DoesNotHaveRights = 1,
            DoesNotHaveRightsForSpecifiedGroup = 2
        }
        [Flags()]
        public enum UserAccountFlags : long
        {
            None = 0,
            AccountExpires = 0X1
        }
        /// <summary>
        /// Ordinal identifiers passed to User.UserSettings.IsSet, as UserList.ActiveUsers does, not
        /// bit values. DELETED (8) is a separate member from DeletedUser (0).
        /// </summary>
        public enum UserSetting : long
        {
            DeletedUser = 0,
            InstitutionalSuperUser = 1,
            UserGroupAdministrator = 2,
            EulaViewed = 3,
            DisableChangePassword = 4,
            ServiceAccount = 5,
            WorkflowWorkViewUserEx = 6,
            AllowLicenseToExpire = 7,
            DELETED = 8,
            PasswordExpires = 9,
            SYS = 10,
            Unknown = 11,
            UserMustChangePassword = 12,
            WorkView = 13,
        }
        [Flags()]
        [Description("dranerel.useraccount.licenseflag")]
        public enum UserSettingsFlags1 : long
        {
            /// <summary>
            /// Obsolete members keep their bits reserved; code that uses them still compiles but
            /// gets a compiler warning.
            /// </summary>
            [Obsolete()]
            deprecated_NamedUserEx = 0x1,
            DeletedUser = 0x2,
            [Obsolete()]
            deprecated_NamedVerityFullTextUserEx = 0x10,
            [Obsolete()]
            deprecated_NamedMicrosoftFullTextUserEx = 0x20,
            [Obsolete()]
            deprecated_NamedWorkflowUserEx = 0x40,
            [Obsolete()]
            deprecated_NamedWorkViewUserEx = 0x80,
            InstitutionalSuperUser = 0x100,
            UserGroupAdministrator = 0x200,
            EulaViewed = 0x1000,
            [Obsolete()]
            deprecated_NamedWebScanningUserEx = 0x2000,
            DisableChangePassword = 0x4000,
            [Obsolete()]
            deprecated_NamedSignatureUserEx = 0x8000,
            ServiceAccount = 0x10000,
            [Obsolete()]
            deprecated_NamedCADViewOnlyUserEx = 0x20000,
            [Obsolete()]
            deprecated_NamedCADViewMarkupUserEx = 0x40000,
            WorkflowWorkViewUserEx = 0x80000,
            [Obsolete()]
            deprecated_NamedWorkflowWorkViewUserEx = 0x100000,
            [Obsolete()]
            deprecated_NamedFieldReportingUserEx = 0x200000,
            [Obsolete()]
            deprecated_NamedAdHocSharepointUser = 0x400000,
            [Obsolete()]
            deprecated_NamedAutonomyFullTextUserEx = 0x800000,
            [Obsolete()]
            deprecated_EngineeringViewerNamedClientLicense = 0x1000000,
            [Obsolete()]
            deprecated_NamedElectronicPlanReviewUserEx = 0x2000000,
            [Obsolete()]
            deprecated_NamedCaseManagerUserEx = 0x4000000,
            [Obsolete()]
            deprecated_NamedProductionDocumentImagingTwainUserEx = 0x8000000,
            [Obsolete()]
            deprecated_NamedDesktopDocumentImagingUnlimitedUserEx = 0x10000000,
            [Obsolete()]
            deprecated_NamedOnBaseInsuranceFieldAdjusterApplicationUserEx = 0x20000000,
            [Obsolete()]
            deprecated_NamedMobileAccessUserEx = 0x40000000,
            /// <summary>
            /// The current members use bits the obsolete ones do not: 0x4, 0x8, 0x400 and 0x800,
            /// then bits 31 to 46.
            /// </summary>
            Deactivated = 4,
            NamedAdHocSharepointUser = 8,
            NamedAutonomyFullText = 1024,
            NamedCadViewerMarkupUserEx = 2048,
            /// <summary>
            /// 2147483648 is 0x80000000, bit 31 alone. It is positive as a long, unlike the
            /// sign-extended -0x80000000L used in Column1 and ConfigRights0.
            /// </summary>
            NamedCadViewerOnlyUserEx = 2147483648,
            NamedCaseManagerUser = 4294967296,
            NamedDesktopDocumentImagingUser = 8589934592,
            NamedElectronicPlanReviewUser = 17179869184,
            NamedEngineeringViewer = 34359738368,
            NamedFieldReportingUser = 68719476736,
            NamedMicrosoftFullText = 137438953472,
            NamedMobileAccessUser = 274877906944,
            NamedOnBaseInsuranceFieldAdjusterApplicationUser = 549755813888,
            NamedProductDocumentImagingTwain = 1099511627776,
            NamedUser = 2199023255552,
            NamedVerityFullText = 4398046511104,
            NamedWebScanningUser = 8796093022208,
            NamedWorkView = 17592186044416,
            NamedWorkflowUser = 35184372088832,
            /// <summary>
            /// 70368744177664 is 2 to the power 46, the highest bit used in this column.
            /// </summary>
            NamedWorkflowWorkViewUser = 70368744177664,
        }
        [Flags()]
        [Description("dranerel.useraccount.licenseflag2")]
        public enum UserSettingsFlags2 : long
        {
            [Obsolete()]
            deprecated_MobileBriefcaseUser = 1,
            NamedMobileBriefcaseUserEx = 2,
        }

        #endregion
    }
}
