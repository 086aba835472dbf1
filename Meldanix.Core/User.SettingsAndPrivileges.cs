using System;
using System.Collections.Generic;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Oem;
using FenteLor;
using Meldanix.Core.Data;
using Meldanix.Foldering;

namespace Meldanix.Core
{
	/// <summary>
	/// Represents a User that can log into OnBase.
	/// </summary>
    public partial class User : CoreDataObjectContainerDataSourceBased<useraccount>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed, IEquatable<User>, IUserDataObject, Meldanix.ICoreObject
	{
		#region User Settings

		public partial class UserSettings
		{
            internal class FlagEntry
            {
                internal int column;
                internal long flagValue;

                internal FlagEntry(int col, long flagVal)
                {
                    column = col;
                    flagValue = flagVal;
                }
            }

            public enum UserSignatures : long
            {
                SignatureNamedUser = 0x00000002,
                PROFILELICENSED = 3,
            }

            public enum SignerType : long
            {
                NormalUser = 0x00000000,
                ProcessBased = 0x00000001,
                Named = 2,
            }

			/// <summary>
            /// Initializes UserSettings
			/// </summary>
            public UserSettings(User user)
			{

				SystemProperties systemSettings = SystemProperties.GetSystemProperties(user.DataSourceName);
				// ServiceAccount is set first because the institution and user group administrator
				// rules below depend on it.
				if (UserSettings.IsSet(user.dataObject, User.UserSetting.ServiceAccount))
				{
					ServiceAccount = true;
				}

				InstitutionLevel instLvl = systemSettings.InstitutionLevel;
				// Under SuperOnly, institution 99, managers or administrators, and service
				// accounts are super users, and the license flag is ignored. Under
				// SuperAndSpecific the license flag is what counts. Any other level never grants
				// it.
				if (instLvl == InstitutionLevel.SuperOnly)
				{
					if (user.InstitutionID == 99 || user.IsManagerOrAdministrator || ServiceAccount)
					{
						InstitutionalSuperUser = true;
					}
				}
				else if (instLvl == InstitutionLevel.SuperAndSpecific)
				{
					if (UserSettings.IsSet(user.dataObject, User.UserSetting.InstitutionalSuperUser)  // This is their license flag setting to see if they're authorized.
						|| user.IsManagerOrAdministrator
						|| ServiceAccount)
					{
						InstitutionalSuperUser = true;
					}
				}


				if (UserSettings.IsSet(user.dataObject, User.UserSetting.WorkflowWorkViewUserEx))
				{
					WorkflowWorkViewUser = true;
				}
				// This is the effective administrator right, which also covers managers and
				// service accounts; ExplicitUserGroupAdministrator below reflects only the flag
				// itself.
				if (UserSettings.IsSet(user.dataObject, User.UserSetting.UserGroupAdministrator) || user.IsManagerOrAdministrator || ServiceAccount)
				{
					UsergroupAdministrator = true;
				}
				if (UserSettings.IsSet(user.dataObject, User.UserSetting.UserGroupAdministrator))
				{
					ExplicitUserGroupAdministrator = true;
				}
				if(UserSettings.IsSet(user.dataObject, User.UserSetting.DisableChangePassword))
				{
					DisableChangePassword = true;
				}
				UseRealName = systemSettings.UseRealName;
				if(UserSettings.IsSet(user.dataObject, User.UserSetting.DeletedUser))
				{
					DeletedUser = true;
				}
				_user = user;
			}

            /// <summary>
            /// Workflow Work View User
            /// </summary>
			public bool WorkflowWorkViewUser
			{
                get;
                private set;
			}

            /// <summary>
            /// User group administrator
            /// </summary>
			public bool UsergroupAdministrator
			{
                get;
                private set;
            }

            /// <summary>
            /// Needed for not letting someone be both an institutionelevel ug admin and an instiuiton one on a user to user group condition
            /// </summary>
            public bool ExplicitUserGroupAdministrator
			{
                get;
                private set;
            }

            public bool InstitutionalSuperUser
			{
                get;
                private set;
            }

            public bool DisableChangePassword
            {
                get;
                private set;
            }

            public bool UseRealName
            {
                get;
                private set;
            }

            /// <summary>
            /// Service Account
            /// </summary>
            public bool ServiceAccount
            {
                get;
                private set;
			}

            /// <summary>
            /// True if the user is considered deleted, false otherwise.
            /// </summary>
            public bool DeletedUser
            {
                get;
                private set;
            }

            static private Dictionary<UserSetting, FlagEntry> UserSettingsToFlagEntry { get; set; }

            //Devnote: Used only for unit testing, do not use in other applications.
            //Note: Exposed as internal to increase testability of the library. This is NOT intended for usage by clients.
            internal static Dictionary<UserSetting, FlagEntry> GetUserSettingsFlagEntry()
            {
                return UserSettingsToFlagEntry;
            }

            // A list of the flags is shown next to the flagValue
            // flagValue => FlagName
            static private void initializeLicenseFlagsDictionary()
            {
                // Every UserSetting passed to SetFlag or IsSet must have an entry here, or those
                // methods throw KeyNotFoundException. The column picks licenseflag (1) or
                // licenseflag2 (2).
                UserSettingsToFlagEntry = new Dictionary<UserSetting, FlagEntry>();

                UserSettingsToFlagEntry.Add(UserSetting.DeletedUser,                    new FlagEntry(1, 0x0000000000000002));// 2
                UserSettingsToFlagEntry.Add(UserSetting.DisableChangePassword,          new FlagEntry(1, 0x0000000000004000));// 16384
                UserSettingsToFlagEntry.Add(UserSetting.EulaViewed,                     new FlagEntry(1, 0x0000000000001000));// 4096
                UserSettingsToFlagEntry.Add(UserSetting.InstitutionalSuperUser,         new FlagEntry(1, 0x0000000000000100));// 256
                UserSettingsToFlagEntry.Add(UserSetting.ServiceAccount,                 new FlagEntry(1, 0x0000000000010000));// 65536
                UserSettingsToFlagEntry.Add(UserSetting.UserGroupAdministrator,         new FlagEntry(1, 0x0000000000000200));// 512
                UserSettingsToFlagEntry.Add(UserSetting.WorkflowWorkViewUserEx,         new FlagEntry(1, 0x0000000000080000));// 524288
            }

            static public void SetFlag(User user, UserSetting userSettingsOption, bool set)
            {
                FlagEntry entry;
                
                if (!UserSettingsToFlagEntry.TryGetValue(userSettingsOption, out entry))
                {
                    throw new KeyNotFoundException(string.Format("No UserSettings '{0}' value found.", userSettingsOption));
                }

                // Any column other than 1 or 2 is rejected, so entries must use only those values.
                switch (entry.column)
                {
                    case 1:
                        user.dataObject.licenseflag = FlagUtility.SetFlag(user.dataObject.licenseflag, entry.flagValue, set);
                        break;

                    case 2:
                        user.dataObject.licenseflag2 = FlagUtility.SetFlag(user.dataObject.licenseflag2, entry.flagValue, set);
                        break;

                    default:
                        throw new InvalidOperationException();
                }
            }


            /// <summary>
            /// Checks whether the passed LicenseFlags are set on the given User
            /// </summary>
            /// <param name="user"> The user of interest. </param>
			/// <param name="userSettingsOption"> The UserSetting flag to check. </param>
			/// <returns>True if the passed option is set. False otherwise. </returns>
			static public bool IsSet(useraccount user, UserSetting userSettingsOption)
			{
                FlagEntry entry;
                if (!UserSettingsToFlagEntry.TryGetValue(userSettingsOption, out entry))
                {
                    throw new KeyNotFoundException(string.Format("No LicenseFlags '{0}' value found.", userSettingsOption));
                }

                bool result = false;

                switch (entry.column)
                {
                    case 1:
                        result = FlagUtility.IsFlagSet(user.licenseflag, entry.flagValue);
                        break;

                    case 2:
                        result = FlagUtility.IsFlagSet(user.licenseflag2, entry.flagValue);
                        break;

                    default:
                        throw new InvalidOperationException();
                    }

				return result;
			}
		}

		#endregion

        #region OEM Properties

        public class OemProperties
        {
            private useraccount _dataObject;

            internal OemProperties(FenteLor.useraccount ua)
            {
                _dataObject = ua;
            }

            public string HashedPassword
            {
                get
                {
                    return _dataObject.encryptedpassword;
                }
                set
                {
                    _dataObject.encryptedpassword = value;
                }
            }

            [Obsolete("The LongPassword property should not be used anymore!", true)]
            public string LongPassword
            {
                get
                {
                    return _dataObject.longpassword;
                }
                set
                {
                    _dataObject.longpassword = value;
                }
            }

            public string LongUserCode
            {
                get
                {
                    return _dataObject.longusercode;
                }
                set
                {
                    _dataObject.longusercode = value;
                }
            }

            public string UserCode
            {
                get
                {
                    return _dataObject.usercode;
                }
                set
                {
                    _dataObject.usercode = value;
                }
            }

            [Obsolete("The Password property should not be used anymore!", true)]
            public string Password
            {
                get
                {
                    return _dataObject.userpassword;
                }
                set
                {
                    _dataObject.userpassword = value;
                }
            }
        }
        #endregion

        #region Client rights
        internal struct ClientRightsEntry
        {
            internal int column;
            internal long value;

            internal ClientRightsEntry(int col, long val)
            {
                column = col;
                value = val;
            }
        }
        #endregion

        #region Configuration rights
        internal struct ConfigurationRightsEntry
        {
            internal int column;
            internal long value;

            internal ConfigurationRightsEntry(int col, long val)
            {
                column = col;
                value = val;
            }
        }
        #endregion

        #region DocumentGroupType Privileges

        private static class DocumentGroupTypePrivileges
        {
            internal static DocumentTypeGroupList LoadAndGetUserDocumentTypeGroups(Session session, DocumentTypeGroupList dsDTGList)
            {
				DocumentTypeGroupList dtgList = new DocumentTypeGroupList();
				DocumentTypeDataAccess dtDA = new DocumentTypeDataAccess(session.DataSourceName);
				// Get data relating this user to the document type groups
				IEnumerable<AggregateDataObject> aggDos = dtDA.GetDocumentTypeGroupAccessForUser(session.User.ID);
				List<long> userDocTypeGroupNumList = new List<long>();

                foreach (AggregateDataObject aggrDO in aggDos)
                {
                    userDocTypeGroupNumList.Add(Convert.ToInt64(aggrDO.GetDataObject<useritemtypegrp>().itemtypegroupnum));
                }
				// Check past assocations 
				foreach (DocumentTypeGroup dtype in dsDTGList)
				{
					OemUser.AccessMode accessMode = OemUser.AccessMode.DeferAccess;
					if (session.User.OemUser != null)
					{
						accessMode = session.User.OemUser.AllowAccess(dtype);
					}

					// Service accounts always allow access.
					if (session.User.IsServiceAccount)
					{
						accessMode = OemUser.AccessMode.AllowAccessAndGrantPrivileges;
					}

					// Deny skips the group. DeferAccess keeps it only if the user is linked to it.
					// Both Allow modes always keep it.
					if (accessMode == OemUser.AccessMode.Deny)
					{ continue; }
					else if (accessMode == OemUser.AccessMode.DeferAccess)
					{
                        if (userDocTypeGroupNumList.Contains(dtype.ID))
						{                         				
							dtgList.Add(dtype);
						}
					}
					else if ((accessMode == OemUser.AccessMode.AllowAccessAndDeferPrivileges)
						|| (accessMode == OemUser.AccessMode.AllowAccessAndGrantPrivileges)) 
					{
						dtgList.Add(dtype);
					}					
				}

				dtgList.SortByNameLocalized();
				// The returned list is read-only, so callers cannot add groups to it.
				dtgList.MakeReadOnly();
				return dtgList;
            } // LoadAndGetUserDocumentTypeGroups()
        } // class DocumentGroupTypePrivileges

		#endregion DocumentGroupType Privileges

        #region DocumentType Privileges

        private static class DocumentTypePrivileges
        {
            // flags is a bitmask composed of the values from Meldanix.DocumentPrivilege
            internal static bool AccessPermissionsWithOverrides(Session session, ClientPrivilege privFlags)
            {
                Guard.VerifyArgumentNotNull(session, "session");

				// Client-level permission wins first. Only after it fails are overrides checked,
				// and then a matching bit on any one document type is enough.
				if (session != null && User.AccessPermissions(session, privFlags))
					return true;

				DocumentPrivilege docPriv;
				bool hasCorrespondingDocType = privFlags.TryToDocumentPrivilege(out docPriv);
				// When there is no matching document privilege, docPriv keeps its default value,
				// and the loop below only runs if hasCorrespondingDocType is true.
				long docPrivBits = Convert.ToInt64(docPriv);

                // Check for override using both the Client and DocType privs first
                if (isSessionActivelyOverridingPrivilege(session, docPriv, privFlags))
                    return true;

                if (hasCorrespondingDocType)
				{
					User.initializeDocumentFolderTypes(session);
					
					foreach (KeyValuePair<long, long> dtPrivPairs in session.User.documentTypePrivileges._docTypePrivs)
					{
						// Any document type carrying the bit is enough here; conflict flags are
						// not consulted.
						if ((dtPrivPairs.Value & docPrivBits) > 0)
							return true;
					}
                
				}

                // Group privs do not include a DT component, and are only stored as AccessPermissions
                // so no need to check those.
                return false;
            } // AccessPermissionsWithOverrides(session, flags)

            private static bool isSessionActivelyOverridingPrivilege(Session session,
                                                                       DocumentPrivilege docPriv,
                                                                       ClientPrivilege clientPriv)
            {
                if (session != null)
                {
                    if (session.Security.IsClientPrivilegeOverridden(clientPriv) ||
                        session.Security.IsDocumentTypePrivilegeOverridden(docPriv))
                            return true;
                }
                return false;
            }

			internal static bool GetDocumentTypePrivileges(Session session, DocumentPrivilege privType, long docTypeID)
			{
				return GetDocumentTypePrivileges(session, privType, docTypeID, false);
			}

			internal static bool GetDocumentTypePrivileges(Session session, DocumentPrivilege privType, long docTypeID, bool ignoreOverrides)
			{
				bool hasPriv = false;

				ClientPrivilege clientPriv = privType.ToClientPrivilege();
			
				// Check for privilege override using both the Client and DocType privs first
				if (!ignoreOverrides && isSessionActivelyOverridingPrivilege(session, privType, clientPriv))
					return true;

				User.initializeDocumentFolderTypes(session);
				long privs = 0;

				// check that specified DT is present in the DictionaryList
				if (session.User.documentTypePrivileges._docTypePrivs.TryGetValue(docTypeID, out privs))
				{
					bool conflictPrivs;
					// check for conflicting privs across groups for user
					if (session.User.documentTypePrivileges._docTypeConflictPrivs.TryGetValue(docTypeID, out conflictPrivs) && conflictPrivs)
					{
						hasPriv = false;
					}
					else if (privType == DocumentPrivilege.EffectiveDeletePages)
					{
						hasPriv = getDocDeletePageAccess(session, docTypeID);
					}
					else if (privs != 0)
					{
						// check whether the privilege flag is set for the DT
						if (FlagUtility.IsFlagSet(privs, privType))
						{
							hasPriv = true;
						}
					} // else group lookup indicating all document types
					else
					{
						// User could have access to all document types across all user groups
						hasPriv = User.accessPermissions(session, clientPriv, ignoreOverrides);
					}
				}

				return hasPriv;
			}

			private static bool getDocDeletePageAccess(Session session, long docTypeID)
			{
				// Both lookups also honour session overrides, so an overridden DeletePages
				// privilege counts here too.
				bool modifyPages = GetDocumentTypePrivileges(session, DocumentPrivilege.ModifyPages, docTypeID);
				bool deletePages = GetDocumentTypePrivileges(session, DocumentPrivilege.DeletePages, docTypeID);
				// A missing setting means ModifyPages is not required. When the setting is present
				// it must parse as a whole number, and any non-zero value turns the requirement
				// on.
				string systemSetting = SystemSettings.GetSystemSettings(session.DataSourceName)[SystemSetting.RequireModifyPagePrivilege];
				bool requireModifyPage = false;
				if (systemSetting != null)
				{
					requireModifyPage = Convert.ToBoolean(Convert.ToInt64(systemSetting));
				}

				// Delete needs DeletePages. When the system setting is on, it also needs
				// ModifyPages; ModifyPages alone never grants delete.
				if (deletePages)
				{
					if (!requireModifyPage)
					{
						return true;
					}

					if (modifyPages)
					{
						return true;
					}
				}

				return false;
			}

			internal static DocumentTypeList LoadAndGetUserDocumentTypes(Session session, DocumentTypeList allDocumentTypes)
			{
				DocumentTypeList dtList = new DocumentTypeList();
				SystemProperties systemPros = SystemProperties.GetSystemProperties(session.DataSourceName);
				bool restrictiveDocTypeOverrides = false;
				restrictiveDocTypeOverrides = systemPros.RestrictiveDocTypeOverrides;
				DocumentTypeDataAccess dtDA = new DocumentTypeDataAccess(session.DataSourceName);
				// Get data relating this user to the document type group
				IEnumerable<AggregateDataObject> aggDos = dtDA.GetDocumentTypeAccessForUser(session.User.ID);

				// Local object accepts the external Dictionaries
				Dictionary<long,long> docTypePrivs = session.User.documentTypePrivileges._docTypePrivs;
				Dictionary<long, bool> docTypeConflictPrivs = session.User.documentTypePrivileges._docTypeConflictPrivs;

				// add privileges for 0 (Default Document Type)
				long defaultDocTypeId = DocumentType.GetSystemDocumentType(session.DataSourceName, SystemDocumentTypes.Default).ID;
				docTypePrivs[defaultDocTypeId] = 0;
				docTypeConflictPrivs[defaultDocTypeId] = false;

				foreach (AggregateDataObject aggrDO in aggDos)
				{
					long itemTypeNum = aggrDO.GetDataObject<usergroupconfig>().itemtypenum;
					long privVal = aggrDO.GetDataObject<usergroupconfig>().flags;
					long prentry = 0;
					// The first group row for a type is stored as given and starts out with no
					// conflict; the default document type is seeded with no conflict above.
					if (!docTypePrivs.TryGetValue(itemTypeNum, out prentry))
					{
						docTypePrivs.Add(itemTypeNum, privVal);
                        docTypeConflictPrivs[itemTypeNum] = false;
					}
					else
					{
						if (!restrictiveDocTypeOverrides)
						{
							// merge privileges across groups
							docTypePrivs[itemTypeNum] = prentry | privVal;
						}
						else // restrictiveDocTypeOverrides
                        {
                            // check if conflicing privs have been identified during loop; only block null (no privs) and complete privs (grant access to all dt)
                            if (!docTypeConflictPrivs[itemTypeNum] && privVal != 0)
                            {
                                //At least one current entry says no privs, then all privs are lost
                                if (prentry == 0)
                                {
                                    docTypePrivs[itemTypeNum] = privVal;
                                }
                                else // conflict found
                                {
                                    //got the common privileges in the 2 unique groups
                                    //36 and 25 are: 100100 and 011001(1 and 33), with common privileges only in second element.
                                    //so 36 and ~25  = 36 and 6 = 100100 and 000110 AS 4 (view privilege i.e. 000100)
                                    prentry = prentry & privVal;
                                    docTypePrivs[itemTypeNum] = prentry;

                                    // A conflict blocks the type entirely in
                                    // GetDocumentTypePrivileges, even though an entry for it still
                                    // exists in the dictionary.
                                    if (prentry == 0)
                                        // if no common privs between groups, mark a conflict flag 
                                        docTypeConflictPrivs[itemTypeNum] = true; 
                                }
                            } // end Conflict
                        }
					}

				}

				foreach (DocumentType docType in allDocumentTypes)
				{
					// Document types that are not in use are never listed, whatever their
					// privileges.
					if (docType.InUse)
					{
						long docTypeId = docType.ID;

						OemUser.AccessMode accessMode			= OemUser.AccessMode.DeferAccess;
						if (session.User._oemUser != null)
						{
							accessMode									= session.User._oemUser.AllowAccess(docType);
						}

                        // If the user is a service account, they are given super admin access.
                        if (session.User.IsServiceAccount)
                        {
                            accessMode                      = OemUser.AccessMode.AllowAccessAndGrantPrivileges;
                        }

                        if(accessMode == OemUser.AccessMode.Deny)
							{ continue; }
						else if(accessMode == OemUser.AccessMode.DeferAccess)
							{
								long privs = 0;
								if (docTypePrivs.TryGetValue(docTypeId, out privs))
								{
									//User is in the doctype and the doctype is accessible
									dtList.Add(docType);
								}
							}
						else if(accessMode == OemUser.AccessMode.AllowAccessAndGrantPrivileges)
							{
								// Full access is written both to the document type object and to
								// the user's dictionary, so later privilege checks agree.
								docType.SetDocumentTypePermissions(session, Convert.ToInt64(DocumentPrivilege.AllFlags));
								docTypePrivs[docTypeId] = Convert.ToInt64(DocumentPrivilege.AllFlags);
								dtList.Add(docType);
							}
						else if(accessMode == OemUser.AccessMode.AllowAccessAndDeferPrivileges)
							{
								long privs = 0;
								// AllowAccessAndDeferPrivileges adds a zero entry only when none
								// exists. Zero means "use client-level privileges" and never
								// overwrites bits that came from groups.
								if(!docTypePrivs.TryGetValue(docTypeId, out privs))
								{
									docTypePrivs[docTypeId] = 0;
								}
								dtList.Add(docType);
							}

                    }
				}
				dtList.SortByNameLocalized();
				return dtList;
			}

            /// <summary>
            /// Information about document type privileges for a user.
            /// </summary>
            internal class UserDocumentTypePrivileges
            {
                // Dictionary of document type privileges.
                // May be multiple document types assigned to the same privilege.
                internal Dictionary<long, long> _docTypePrivs = new Dictionary<long, long>();

                internal Dictionary<long, bool> _docTypeConflictPrivs = new Dictionary<long, bool>();
            } // UserDocumentTypePrivileges
        } // class DocumentTypePrivileges

        #endregion DocumentType Privileges

        #region Folder Privileges

        private static class FolderPrivileges
        {
            // this AccessPermissions is the wrapper with overrides included
            internal static bool AccessPermissionsWithOverrides(Session session, ClientPrivilege privFlags)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                
                if (session != null && User.AccessPermissions(session, privFlags))
                    return true;

                FolderPrivilege folderPriv;
                bool hasCorrespondingFolderType = privFlags.TryToFolderPrivilege(out folderPriv);
                long folderPrivBits = Convert.ToInt64(folderPriv);

                // Also check for override using both the Client and FolderType privs first
                if (isSessionActivelyOverridingPrivilege(session, folderPriv, privFlags))
                    return true;

                if (hasCorrespondingFolderType)
                {
                    User.initializeDocumentFolderTypes(session);
                    // Any folder type carrying the bit satisfies the request; conflict flags are
                    // not consulted here.
                    foreach (KeyValuePair<long, long> ftPrivPairs in session.User.folderPrivileges._folderTypePrivs)
                    {
                        if ((ftPrivPairs.Value & folderPrivBits) > 0)
                            return true;
                    }

                }

                return false;
            } // AccessPermissionsWithOverrides(session, flags)

            private static bool isSessionActivelyOverridingPrivilege(Session session,
                                                                       FolderPrivilege folderPriv,
                                                                       ClientPrivilege clientPriv)
            {
                if (session != null)
                {
                    if (session.Security.IsClientPrivilegeOverridden(clientPriv) ||
                        session.Security.IsFolderTypePrivilegeOverridden(folderPriv))
                        return true;
                }
                return false;
            }

            internal static bool GetFolderTypePrivileges(Session session, FolderPrivilege privType, long folderTypeId)
            {
                bool hasPriv = false;

                ClientPrivilege clientPriv = privType.ToClientPrivilege();
                if (isSessionActivelyOverridingPrivilege(session, privType, clientPriv))
                    return true;

                User.initializeDocumentFolderTypes(session);
                long privs = 0;

                // check that specified DT is present in the DictionaryList
                if (session.User.folderPrivileges._folderTypePrivs.TryGetValue(folderTypeId, out privs))
                {
                    bool conflictPrivs;
                    // check for conflicting privs across groups for user
                    if (session.User.folderPrivileges._folderTypeConflictPrivs.TryGetValue(folderTypeId, out conflictPrivs) && conflictPrivs == true)
                    {
                        hasPriv = false;
                    }
                    else if (privs != 0)
                    {
                        // check whether the privilege flag is set for the folerType
                        if (FlagUtility.IsFlagSet(privs, privType))
                        {
                            hasPriv = true;
                        }
                    } // else group lookup indicating all folder types
                    else
                    {
                        // User could have access to all folder types across all user groups
                        hasPriv = User.AccessPermissions(session, clientPriv);
                    }

                }

                return hasPriv;
            }

            internal static FolderTypeList LoadAndGetUserFolderTypes(Session session, FolderTypeList allFolderTypes)
            {
                SystemProperties systemPros                 = SystemProperties.GetSystemProperties(session.DataSourceName);
                bool restrictiveFolderTypeOverrides     = systemPros.RestrictiveFolderTypeOverrides;
                UserDataAccess uda = new UserDataAccess(session.DataSourceName);
                // The direct user list only decides visibility under DeferAccess; privilege bits
                // come only from the user group rows.
                FolderTypeList userFolderList               = uda.GetUserFolderTypes(session.User.ID); // simple lookup for folder types specified by the User

                // Get additional privs assigned via UserGroups in the administrative UI
                IEnumerable<AggregateDataObject> userUgFolderAggrDos        = uda.GetUsergFolderTypes(session.User.ID); // considered multiple privs (usergfoldertype & inhert usergfoldertype) for a user

                // Use local objects to populate the contents (length object - is faster)
                Dictionary<long, long> folderTypePrivspr    = session.User.folderPrivileges._folderTypePrivs;
                Dictionary<long, bool> folderTypeConflictPrivspr    = session.User.folderPrivileges._folderTypeConflictPrivs;

                foreach (AggregateDataObject aggrDO in userUgFolderAggrDos)
                {
                    usergfoldertype ugFolderDO = aggrDO.GetDataObject<usergfoldertype>();
                    long ugFolderTypeNum = ugFolderDO.foldertypenum;

                    // using this information, build List for getting privileges that are in connection with the specified user
                    if (!folderTypePrivspr.ContainsKey(ugFolderTypeNum))
                    {
                        folderTypePrivspr.Add(ugFolderDO.foldertypenum, Convert.ToInt64(ugFolderDO.privoverrides));
                        // without conflict privs, it's available as the "superset"
                        folderTypeConflictPrivspr.Add(ugFolderDO.foldertypenum, false);
                    }
                    else
                    {
                        if (!restrictiveFolderTypeOverrides)
                        {
                            // merge privileges across groups
                            folderTypePrivspr[ugFolderTypeNum] |= Convert.ToInt64(ugFolderDO.privoverrides);
                        }
                        else // restrictiveDocTypeOverrides
                        {
                            // check if conflicing privs have been identified during loop; only block null (no privs) and complete privs (grant access to all dt)
                            if (!folderTypeConflictPrivspr[ugFolderTypeNum] && ugFolderDO.privoverrides != 0)
                            {
                                //At least one current entry says no privs, then all privs are lost
                                if (folderTypePrivspr[ugFolderTypeNum] == 0)
                                {
                                    folderTypePrivspr[ugFolderTypeNum] = Convert.ToInt64(ugFolderDO.privoverrides);
                                }
                                else // conflict found
                                {
                                    //got the common privileges in the 2 unique groups
                                    //36 and 25 are: 100100 and 011001(1 and 33), with common privileges only in second element.
                                    //so 36 and ~25  = 36 and 6 = 100100 and 000110 AS 4 (view privilege i.e. 000100)
                                    folderTypePrivspr[ugFolderTypeNum] &= Convert.ToInt64(ugFolderDO.privoverrides);

                                    // With no common bits the folder type is flagged as
                                    // conflicting, and GetFolderTypePrivileges then denies every
                                    // privilege for it.
                                    if (folderTypePrivspr[ugFolderTypeNum] == 0)
                                        // if no common privs between groups, mark a conflict flag 
                                        folderTypeConflictPrivspr[ugFolderTypeNum] = true;
                                }
                            } // end Conflict
                        }
                    }
                } // for


                // Merge/apply OEM longs with any existing privileges.
                Dictionary<long, FolderType> specifiedFolderType = new Dictionary<long, FolderType>();
                foreach (FolderType fType in userFolderList)
                {
                    // This throws if the same folder type appears twice in the user's list.
                    specifiedFolderType.Add(fType.ID, fType);
                }

                // Everything that the user listing has would be the same as FolderTypeList
                FolderTypeList folderList = new FolderTypeList();

                foreach (FolderType folderType in allFolderTypes)
                {
                    OemUser.AccessMode accessMode = OemUser.AccessMode.DeferAccess;
                    
                    if (session.User.OemUser != null)
                    {
                        accessMode = session.User.OemUser.AllowAccess(folderType);
                    }

                    // If the user is a service account, they are given super admin access.
                    if (session.User.IsServiceAccount)
                    {
                        accessMode = OemUser.AccessMode.AllowAccessAndGrantPrivileges;
                    }

                    if (accessMode == OemUser.AccessMode.Deny)
                    { continue; }
                    else if (accessMode == OemUser.AccessMode.DeferAccess)
                        {
                        if (specifiedFolderType.ContainsKey(folderType.ID))
                            {                         
                                folderList.Add(folderType);
                            }
                        }
                    else if (accessMode == OemUser.AccessMode.AllowAccessAndGrantPrivileges)
                        {
                            folderList.Add(folderType);
                            // The folder type gets the DocumentPrivilege.AllFlags value as its
                            // privilege bits.
                            folderTypePrivspr[folderType.ID] = Convert.ToInt64(DocumentPrivilege.AllFlags);
                        }
                    else if (accessMode == OemUser.AccessMode.AllowAccessAndDeferPrivileges)
                        {
                    long privs = 0;
                    if (!folderTypePrivspr.TryGetValue(folderType.ID, out privs))
                            {
                                folderTypePrivspr[folderType.ID] = 0;
                            }
                            folderList.Add(folderType);
                        }
                }
                folderList.SortByNameLocalized();
                return folderList;
            }

            /// <summary>
            /// Information about folder type privileges for a user.
            /// </summary>
            internal class UserFolderPrivileges
            {
                // Dictionary of folderType folder privileges.
                // May be multiple folderTypes assigned to the same privilege.
                // between groups at conflict, no privileges granted
                internal Dictionary<long, long> _folderTypePrivs = new Dictionary<long, long>();

                internal Dictionary<long, bool> _folderTypeConflictPrivs = new Dictionary<long, bool>();

            } // UserFolderPrivileges
        } // class FolderPrivileges

        #endregion Folder Privileges

        #region Document Note Privileges

        private static class NotePrivileges
        {

            internal static NoteTypePrivilege GetNoteTypePrivileges(Session session, NoteType noteType)
            {
                // Note privileges are loaded once per user on first use, and later calls reuse the
                // cached dictionary.
                if (!session.User.notePrivileges._privsLoaded)
                {
                    LoadAndGetUserNoteTypes(session, NoteType.GetNoteTypes(session.DataSourceName));
                    session.User.notePrivileges._privsLoaded = true;
                }

                NoteTypePrivilege privs;
                if (session.User.notePrivileges._noteTypePrivs.TryGetValue(noteType.ID, out privs))
                {
                    return privs;
                }

                // A note type with no entry has no privileges, though a session override can still
                // grant one in GetNoteTypePrivilege.
                return 0;
            }

            internal static bool GetNoteTypePrivilege(Session session, NoteType noteType, NoteTypePrivilege priv)
            {
                if (FlagUtility.IsFlagSet(GetNoteTypePrivileges(session, noteType), priv))
                {
                    return true;
                }

                if (session != null && session.Security.IsNoteTypePrivilegeOverridden(priv))
                {
                    return true;
                }
                return false;
            }

            internal static NoteTypeList LoadAndGetUserNoteTypes(Session session, NoteTypeList globalNoteTypes)
            {
                //Note that this is not storing any "merged" NoteTypePrivileges for a NoteType inside of the mergeDict.

                // Only used for checking if it contains stuff.
                HashSet<long> mergeDict = new HashSet<long>();
                Dictionary<long, NoteTypePrivilege> notePrivileges = session.User.notePrivileges._noteTypePrivs;

                UserDataAccess uda = new UserDataAccess(session.User.DataSourceName);
                IEnumerable<AggregateDataObject> userNoteTypes = uda.GetUserNoteTypes(session.User.ID);

                NoteTypeList userNoteTypeList = new NoteTypeList();

                foreach (AggregateDataObject aggrDO in userNoteTypes)
                {
                    usergnotetype note = aggrDO.GetDataObject<usergnotetype>();

                    NoteType noteType = globalNoteTypes.Find(note.notetypenum);
                    if(noteType != null)
                    {
                        NoteTypePrivilege ignoreThis;
                        if (!notePrivileges.TryGetValue(note.notetypenum, out ignoreThis))
                        {
                            notePrivileges.Add(note.notetypenum, (NoteTypePrivilege)note.notetypeprivs);
                        }
                        else
                        {
                            // Note privileges from several groups are always unioned; there is no
                            // restrictive mode for note types.
                            notePrivileges[note.notetypenum] = ignoreThis | (NoteTypePrivilege)note.notetypeprivs;
                        }
                        // Specified here for verification later
                        mergeDict.Add(noteType.ID);
                    }

                }

                foreach (NoteType noteType in globalNoteTypes)
                {
                    OemUser.AccessMode accessMode   = OemUser.AccessMode.DeferAccess;
                    if (session.User.OemUser != null)
                    {
                        accessMode                      = session.User.OemUser.AllowAccess(noteType);
                    }

                    // If the user is a service account, they are given super admin access.
                    if (session.User.IsServiceAccount)
                    {
                        accessMode = OemUser.AccessMode.AllowAccessAndGrantPrivileges;
                    }

                    if (accessMode == OemUser.AccessMode.Deny)
                    { continue; }
                    else if(accessMode == OemUser.AccessMode.DeferAccess)
                    {
                        if (mergeDict.Contains(noteType.ID))
                        {
                            userNoteTypeList.Add(noteType);
                        }
                    }
                    else if (accessMode == OemUser.AccessMode.AllowAccessAndGrantPrivileges)
                    {
                        userNoteTypeList.Add(noteType);
                        // Full access replaces any privileges that were merged from groups.
                        notePrivileges[noteType.ID] = NoteTypePrivilege.All;
                    }
                    else if (accessMode == OemUser.AccessMode.AllowAccessAndDeferPrivileges)
                    {
                        NoteTypePrivilege foundNoteTypePrivs = 0;
                        if(!notePrivileges.TryGetValue(noteType.ID, out foundNoteTypePrivs))
                        {
                            // A zero entry is added only when none exists, so bits that came from
                            // groups are kept.
                            notePrivileges[noteType.ID] = 0;
                        }
                        userNoteTypeList.Add(noteType);
                    }
                }

                userNoteTypeList.SortByNameLocalized();
                return userNoteTypeList;
            }

            /// <summary>
            /// Information about note privileges for a user.
            /// </summary>
            internal class UserNotePrivileges
            {
                // Dictionary of note privileges.
                // May be multiple note types assigned to the same privilege.
                internal Dictionary<long, NoteTypePrivilege> _noteTypePrivs = new Dictionary<long, NoteTypePrivilege>();
                internal bool _privsLoaded = false;
            }
        }

        #endregion Note Privileges

        #region Document Folder Note Privileges

        private static partial class FolderNoteTypePrivileges
        {
            /// <summary>
            /// Gets the noteTypePrivileges for a given noteType. Returns null if none exist.
            /// </summary>
            internal static FolderNoteTypePrivilege? GetFolderNoteTypePrivileges(Session session, FolderNoteType noteType)
            {
                // Loaded lazily once per user, in the same way as document note privileges.
                if (!session.User.folderNoteTypePrivileges._privsLoaded)
                {
                    LoadAndGetUserFolderNoteTypes(session, FolderNoteType.GetFolderNoteTypes(session.DataSourceName));
                    session.User.folderNoteTypePrivileges._privsLoaded = true;
                }

                Meldanix.Foldering.FolderNoteTypePrivilege privs;
                if (session.User.folderNoteTypePrivileges._folderNoteTypePrivs.TryGetValue(noteType.ID, out privs))
                {
                    return privs;
                }

                // Null means the user has no entry for this note type, which is different from an
                // entry whose value is zero.
                return null;
            }

            internal static bool GetFolderNoteTypePrivilege(Session session, FolderNoteType noteType, 
                                                            FolderNoteTypePrivilege priv)
            {
                FolderNoteTypePrivilege? usergNoteTypePrivs = GetFolderNoteTypePrivileges(session, noteType);
                if (usergNoteTypePrivs != null &&
                    FlagUtility.IsFlagSet(usergNoteTypePrivs.Value, priv))
                {
                    return true;
                }

                if (session != null && session.Security.IsFolderNoteTypePrivilegeOverridden(priv))
                {
                    return true;
                }
                return false;
            }

        } // class FolderNoteTypePrivileges

        #endregion Document Folder Note Privileges

        /// <summary>
        /// The security keyword flag that marks a user name keyword: the same bit as
        /// SecurityKeywordAdvanced.UserName.
        /// </summary>
        public enum KeyWordFlags1 : long
        {
            LONGNAME = SecurityKeywordAdvanced.UserName,
        }

    }// class User

} // namespace Meldanix.Core
