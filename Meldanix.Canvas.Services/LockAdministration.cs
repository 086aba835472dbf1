/*
 * Exposes lock administration and user administration as service methods on a canvas provider.
 * Each method reads its inputs from SoaRequest, calls the session's lock administrator or
 * administration service, and writes results into SoaResponse under the parameter names declared
 * in its attributes. Locked objects are turned into elements by lockSerializer, whose keys line up
 * with the columns built by SetupDisplayColumns and with the objectid and enumtype fields that
 * RemoveSelectedLocks reads back. The user methods share GetUserFromRequest to resolve the target
 * user from the userid parameter, and the group and security keyword editors read back the fields
 * their serializers emit. User, group and keyword changes run inside the session's
 * reauthentication override scope, and password failures become a localized ErrorMessage
 * parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using Meldanix.Common.Canvas;
using Meldanix.Core;
using Meldanix.Core.Locking;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Localization ;
using FenteLor;
using Meldanix.Types.Emit;
using Meldanix.Workflow;
using Meldanix.Workflow.Services;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.Core.AdministrationServices;
using Action = System.Action;
using Guard = Meldanix.Common.Guard;
using PasswordPolicy = Meldanix.Core.PasswordPolicy;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Registers the class with CanvasProvider under the Core\Administration path; its service
    /// methods are private, are not called from within the class itself, and each carries a
    /// ServiceMethod attribute naming it.
    /// </summary>
    [ServiceClass(typeof(CanvasProvider), "Core\\Administration")]
    public class LockAdministration : ServiceClassBase
    {
        /// <summary>
        /// Produces the objectname value for one lock row. A workflow lock is resolved to its work
        /// item's name by looking the item up with the lock's content type cast to WorkItemType,
        /// plus its item id and type id. When that lookup returns null, control falls through to
        /// the lock's own GetDetail. A failing workflow lookup yields an empty string instead of an
        /// exception, so it does not stop the rest of the list from serializing.
        /// </summary>
        private static string GetLockDetail(LockedObject e, Session state)
        {
            if (e.IsWorkflowLock)
            {
                try
                {
                    IWorkItemMetaService workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();
                    IWorkItem item = workItemMetaService.FindWorkItem(state, (WorkItemType)e.ContentType, e.ItemId, e.ItemTypeID, true);
                    if (item != null)
                    {
                        return item.Name;
                    }
                }
                catch (InsufficientRightsException)
                {
                    // Missing rights on the work item blank its name instead of failing the row,
                    // and nothing is logged in this case.
                    return string.Empty;
                }
                catch (Exception ex)
                {
                    // Unlike the rights case above, any other failure is written to the error
                    // viewer at Error level before the detail is blanked.
                    ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                    return string.Empty; // this isn't going to help us much
                }
            }

            // Reached for every non-workflow lock and for workflow locks whose work item was not
            // found.
            return e.GetDetail(state);
        }

        /// <summary>
        /// SOAP method GetLockedObjects
        /// <returns>true</returns>
        /// Populate the lock administration page with the objects that are locked)
        /// <param name="objects">
        /// object list of all the locked objects!
        /// </param>
        /// </summary>
        [ServiceMethod("GetLockedObjects")]
        [ServiceParameter("displaycolumns", true, ServiceParameterDirection.Outgoing)]
        [ServiceParameter("objects", true, ServiceParameterDirection.Outgoing)]
        private void GetLockedObjects()
        {
            // Sends the column layout first, then every lock from the session's lock
            // administrator. The locks are serialized with the session as state, so username,
            // objectname and objecttype can be resolved per row.
            SetupDisplayColumns();

            IEnumerable<LockedObject> objects = LockAdministratorFactory.Create(Session).GetAllLockedObjects();
            SoaResponse.AddParameter("objects", lockSerializer.CreateElementList(objects, Session));
        }

        /// <summary>
        ///  The SOAP method GetLockedObjectsForUser
        /// returns true
        /// Populates the lock administration page with the objects locked by current user
        /// <param name="userid">
        /// user id (optional, will use current if not provided)
        /// </param>
        /// <param name="objects">
        /// Element List of objects locked by this user
        /// </param>
        /// </summary>
        [ServiceMethod("GetLockedObjectsForUser")]
        [ServiceParameter("displaycolumns", true, ServiceParameterDirection.Outgoing)]
        [ServiceParameter("objects", true, ServiceParameterDirection.Outgoing)]
        private void GetLockedObjectsForUser()
        {
            SetupDisplayColumns();

            // Same output shape as GetLockedObjects, but the lock administrator is asked only for
            // the locks of the current session's user.
            IEnumerable<LockedObject> objects = LockAdministratorFactory.Create(Session).GetAllLockedObjectsForCurrentUser();
            SoaResponse.AddParameter("objects", lockSerializer.CreateElementList(objects, Session));
        }

        [ServiceMethod("GetAbandonedLocksforUser")]
        [ServiceParameter("displaycolumns", true, ServiceParameterDirection.Outgoing)]
        [ServiceParameter("objects", true, ServiceParameterDirection.Outgoing)]
        private void GetAbandonedLocksforUser()
        {
            // Returns abandoned locks through the same columns and serializer, so each row carries
            // the objectid and enumtype fields that RemoveSelectedLocks reads.
            SetupDisplayColumns();
            ILockAdministrator locelock = LockAdministratorFactory.Create(Session);
            SoaResponse.AddParameter("objects", lockSerializer.CreateElementList(locelock.GetAbandonedLocksForUser(), Session));
        }

        /// <summary>
        /// Builds the four columns shared by the three lock listing methods. Each column key
        /// matches a value emitted by lockSerializer (username, datelocked, objecttype,
        /// objectname), so renaming a key on one side breaks the match with the other.
        /// </summary>
        private void SetupDisplayColumns()
        {
            // Create the list model type we'll use to track some display column info, including display name and model property
            DisplayColumnList displayColList = new DisplayColumnList();
            DisplayColumn usernameDC = new DisplayColumn("username", Strings.GetString("STR_RC_USER"))
            {
                Size = DisplayColumn.SizeInfo.AutoSizedColumn()
            };
            ((ElementList) displayColList).Add(usernameDC);

            // Marked as date-time because lockSerializer stores datelocked as an epoch value
            // converted from CheckOutTime.
            DisplayColumn dateCheckedOutDC = new DisplayColumn("datelocked", Strings.GetString("STR_RC_DATELOCKED"))
            {
                Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
                IsDateTime = true
            };
            ((ElementList)displayColList).Add(dateCheckedOutDC);

            DisplayColumn lockTypeNameDC = new DisplayColumn("objecttype", Strings.GetString("STR_RC_TYPE"))
            {
                Size = DisplayColumn.SizeInfo.AutoSizedColumn()
            };
            ((ElementList)displayColList).Add(lockTypeNameDC);

            // The details column uses star sizing, while the user, date and type columns are
            // auto-sized.
            DisplayColumn locledDetailsDC = new DisplayColumn("objectname", Strings.GetString("STR_DETAILS"))
            {
                Size = DisplayColumn.SizeInfo.StarSizedColumn(0L)
            };
            ((ElementList)displayColList).Add(locledDetailsDC);

            // The finished list goes out under displaycolumns, the outgoing parameter declared on
            // each of the three lock listing methods.
            SoaResponse.AddParameter("displaycolumns", displayColList);
        }

        /// <summary>
        ///  SOAP method RemoveSelectedLocks
        ///  removes the selected lock(s) from the lock table
        /// </summary>
        [ServiceMethod("RemoveSelectedLocks")]
        [ServiceParameter("selection", true, ServiceParameterDirection.Incoming)]
        private void RemoveSelectedLocks()
        {
            // Expects selection to be an element list. If it is not, the as cast yields null and
            // the foreach below throws before any lock is removed.
            ElementList selection = SoaRequest.Parameters.AccessList("selection") as ElementList;

            // loop through each selected id to be deleted....
            ILockAdministrator locelock = LockAdministratorFactory.Create(Session);
            // Each element must carry enumtype and objectid as written by lockSerializer. Because
            // enumtype holds LockType.ToString(), Enum.Parse maps it back to the same value.
            // Parsing is case-sensitive and throws on an unknown name, which ends the loop with
            // the earlier locks in the selection already removed.
            foreach (Element el in selection)
            {
                object result = Enum.Parse(typeof(LockType), el["enumtype"] as string);
                locelock.RemoveSelectedLock(Convert.ToInt64(el["objectid"]), (LockType)result);
            }
        }

        #region User Management

        /// <summary>
        /// Serializes groups as name and id; the id is what ApplyUserGroups later reads back
        /// through GetGroupsFromElementList to resolve groups.
        /// </summary>
        [ServiceParameterSerializer("InitUserGroupAssignment", "unassignedGroups")]
        [ServiceParameterSerializer("InitUserGroupAssignment", "assignedGroups")]
        private static readonly ElementSerializer<UserGroup> userGroupSerializer =
            ElementSerializerFactory.BuildSerializer<UserGroup>()
            .AddValue("name", (ug) => ug.Name)
            .AddValue("id", (ug) => ug.ID)
            .CreateSerializer();

        /// <summary>
        /// Describes the keyword types available for security keywords. The id emitted here is the
        /// typeid that GetKeywordType looks up when keywords are applied.
        /// </summary>
        [ServiceParameterSerializer("GetSecurityKeywordsForUser", "keywordtypes")]
        private static readonly ElementSerializer<KeywordType> keywordTypeSerializer =
            ElementSerializerFactory.BuildSerializer<KeywordType>()
            .AddValue("name", (kt) => kt.Name)
            .AddValue("id", (kt) => kt.ID)
            .AddValue("mask", (kt) =>
                {
                    // Builds the mask value. Numeric20 types get twenty 9s and Numeric9 types get
                    // nine 9s. Every other type gets a run of '&' as long as its DataLength, e.g.
                    // DataLength 4 gives "&&&&" and DataLength 0 gives an empty string.
                    if (kt.DataType == KeywordDataType.Numeric20)
                    {
                        return "99999999999999999999";
                    }
                    else if (kt.DataType == KeywordDataType.Numeric9)
                    {
                        return "999999999";
                    }
                    else
                    {
                        int length = (int)kt.DataLength;
                        StringBuilder builder = new StringBuilder(length);
                        // Insert with a count repeats the given string, so the builder ends up
                        // holding exactly length copies of '&'.
                        builder.Insert(0, "&", length);
                        return builder.ToString();
                    }
                })
            .AddValue("isAlphanumeric", (kt) => kt.IsAlphanumericKind())
            .CreateSerializer();

        /// <summary>
        /// typeid, operator, isUsername and value are read back by CreateSecurityKeywords when
        /// keywords are applied, while typename and operatordisplay are only for display. operator
        /// is the enum's ToString, which GetOperator parses back. operatordisplay shows the equal
        /// text only when the flags are exactly Equal, and the not-equal text for any other value.
        /// </summary>
        [ServiceParameterSerializer("GetSecurityKeywordsForUser", "securitykeywords")]
        private static readonly ElementSerializer<SecurityKeyword> securityKeywordSerializer =
            ElementSerializerFactory.BuildSerializer<SecurityKeyword>()
            .AddValue("typename", (sk) => sk.KeywordTypeName)
            .AddValue("typeid", (sk) => sk.KeywordTypeID)
            .AddValue("operator", (kt) => kt.OperatorFlags.ToString())
            .AddValue("operatordisplay", (kt) => kt.OperatorFlags == SecurityKeywordOperator.Equal ? Strings.GetString("STR_RC_EQUAL") : Strings.GetString("STR_RC_NOTEQUAL"))
            .AddValue("value", (sk) => sk.Value)
            .AddValue("isUsername", (sk) => sk.IsUserName)
                .CreateSerializer();

        /// <summary>
        /// Flat user rows for GetUsers. isdisabledstring is the localized yes/no text used by the
        /// column from getUserDisplayColumns, while isdisabled keeps the raw boolean.
        /// </summary>
        [ServiceParameterSerializer("GetUsers", "users")]
        private static readonly ElementSerializer<User> userSerializer =
            ElementSerializerFactory.BuildSerializer<User>()
            .AddValue("userid", (user) => user.ID)
            .AddValue("username", user => user.Name)
            .AddValue("realname", user => user.RealName)
            .AddValue("email", user => user.EmailAddress)
            .AddProperty("LastLoginTime").RenameTo("lastlogon")
            .AddValue("isdisabledstring", user => user.IsDisabled ? Strings.GetString("STR_RC_YES") : Strings.GetString("STR_RC_NO"))
            .AddValue("isdisabled", user => user.IsDisabled) //For use in branching (element properties, dataview); 
            .CreateSerializer();

        /// <summary>
        /// Serializes UserInfo with capitalized keys; the Disabled value is taken from IsDeleted.
        /// </summary>
        [ServiceParameterSerializer("GetUsersInGroup", "users")]
        private static readonly ElementSerializer<UserInfo> useringroupSerializer =
            ElementSerializerFactory.BuildSerializer<UserInfo>()
            .AddValue("ID", (user) => user.ID)
            .AddValue("DisplayName", (user) => user.DisplayName)
            .AddValue("Name", user => user.Name)
            .AddValue("RealName", user => user.RealName)
            .AddValue("EmailAddress", user => user.EmailAddress)
            .AddValue("Disabled", user => user.IsDeleted)
            .CreateSerializer();

        /// <summary>
        /// Same fields as userSerializer, plus institution holding the user's InstitutionID.
        /// </summary>
        [ServiceParameterSerializer("GetUserICanAdmin", "users")]
        private static readonly ElementSerializer<User> userAdminSerializer =
            ElementSerializerFactory.BuildSerializer<User>()
            .AddValue("userid", (user) => user.ID)
            .AddValue("username", user => user.Name)
            .AddValue("realname", user => user.RealName)
            .AddValue("email", user => user.EmailAddress)
            .AddProperty("LastLoginTime").RenameTo("lastlogon")
            .AddValue("isdisabledstring", user => user.IsDisabled ? Strings.GetString("STR_RC_YES") : Strings.GetString("STR_RC_NO"))
            .AddValue("isdisabled", user => user.IsDisabled) //For use in branching (element properties, dataview); 
            .AddValue("institution", user => user.InstitutionID)
            .CreateSerializer();

        /// <summary>
        /// Emits institutionID and institutionName; GetViewableInstitutions builds its extra
        /// hand-made entry with these same two keys.
        /// </summary>
        [ServiceParameterSerializer("GetUserICanAdmin", "institutions")]
        private static readonly ElementSerializer<Institution> institutionSerializer =
            ElementSerializerFactory.BuildSerializer<Institution>()
            .AddValue("institutionID", (institution) => institution.ID)
            .AddValue("institutionName", (institution) => institution.Name)
            .CreateSerializer();

        /// <summary>
        /// Row shape for every lock listing. The lambdas that take state cast it to Session, so
        /// CreateElementList must be given the session as state, as the three listing methods do;
        /// any other state reaches them as null. datelocked is converted to epoch time, and
        /// enumtype carries the LockType name that RemoveSelectedLocks parses.
        /// </summary>
        [ServiceParameterSerializer("GetLockedObjects", "objects")]
        private static readonly ElementSerializer<LockedObject> lockSerializer =
            ElementSerializerFactory.BuildSerializer<LockedObject>()
            .AddValue("username", (e, state) => e.GetUserName(state as Session))
            .AddValue("userid", (e) => e.UserId)
            .AddValue("datelocked", (e) => BelviZaEmptyTime.ToEpochTime(e.CheckOutTime))
            .AddValue("objectname", (e, state) => GetLockDetail(e, state as Session))
            .AddValue("objecttype", (e, state) => e.GetLocalizedNameForLockType(state as Session))
            .AddValue("objectid", (e) => e.ItemId)
            .AddValue("objecttypeid", (e) => e.ItemTypeID)
            .AddValue("contenttype", (e) => e.ContentType)
            .AddValue("queueid", (e) => e.QueueID)
            .AddValue("revisionid", (e) => e.DocRevisionId)
            .AddValue("workstationid", (e) => e.WorkstationId)
            .AddValue("sessionid", (e) => e.SessionId)
            .AddValue("isdoccheckout", (e) => e.IsDocCheckout)
            .AddValue("producttype", (e) => e.ProductType)
            .AddValue("enumtype", (e) => e.Type.ToString())
            .AddValue("isworkflowlock", (e) => e.IsWorkflowLock)
            .CreateSerializer();

        /// <summary>
        /// SOAP method GetUsers
        /// <returns>true</returns>
        /// Populates the user management area of the user administration page
        /// with a list of users
        /// <param name="users">
        /// Element List of users
        /// </param>
        /// </summary>
        [ServiceMethod("GetUsers")]
        [ServiceParameter("users", true, ServiceParameterDirection.Outgoing)]
        [ServiceParameter("displaycolumns", true, ServiceParameterDirection.Outgoing)]
        private void GetUsers()
        {
            // Lists the users that User.GetUsers returns for the session, using the
            // non-institutional column set; this method makes no rights check of its own.
            UserList users = User.GetUsers(Session);
            SoaResponse.AddParameter("users", userSerializer.CreateElementList(users));
            SoaResponse.AddParameter("displaycolumns", getUserDisplayColumns());

        }


        /// <summary>
        /// SOAP method GetUserGroups
        /// <returns>true</returns>
        /// Populates the user administration area of the user administration page
        /// with a list of usergroups
        /// <param name="list">
        /// Element List of usergroups
        /// </param>
        /// </summary>
        [ServiceMethod("GetUserGroups")]
        [ServiceParameter("list", true, ServiceParameterDirection.Outgoing)]
        private void GetUserGroups()
        {
            var usergroups = UserGroup.GetUserGroups(Session);
            // Uses the generic element builder for UserGroup rather than userGroupSerializer, so
            // the element keys come from that builder's mapping.
            var list = ElementBuilderFactory.GetElementBuilder<UserGroup>().CreateElementList(usergroups);

            SoaResponse.AddParameter("list", list);
        }
        /// <summary>
        /// Returns a list of all users who belong to the requested usergroup
        /// </summary>
        [ServiceMethod("GetUsersInGroup")]
        [ServiceParameter("usergroupID", true, ServiceParameterDirection.Incoming)]
        [ServiceParameter("list", true, ServiceParameterDirection.Outgoing)]
        private void GetUsersInGroup()
        {
            // A missing usergroupID falls back to 0. The group is searched among the groups the
            // session can list, and a miss throws InvalidOperationException with the id in its
            // message.
            var usergrpId = GetRequestProperty("usergroupID", 0L);
            var usergroup = (UserGroup.GetUserGroups(Session)).Find(usergrpId);
            if (usergroup == null) throw new InvalidOperationException("Unable to find usergroup ID " + usergrpId + ". Verify that the usergroup exists or if the user has rights to administer it");
            var users = usergroup.GetUsersInfo(Session);

            // Rows are built one at a time into a list tagged User, each with the keys of
            // useringroupSerializer.
            ElementList usersInGroup = new ElementList("User");
            foreach (var user in users)
            {
                usersInGroup.Add(useringroupSerializer.CreateElement(user));
            }
            this.SoaResponse.AddParameter("list", usersInGroup);
        }

        /// <summary>
        /// SOAP method GetUsersICanAdmin
        /// <returns>true</returns>
        /// Gets a list of users this user can administrator for
        /// </summary>
        /// <param name="users">
        /// Element List of users that this user can administer
        /// </param>
        [ServiceMethod("GetUsersICanAdmin")]
        [ServiceParameter("isITIoem", true, ServiceParameterDirection.Incoming)]
        [ServiceParameter("users", true, ServiceParameterDirection.Outgoing)]
        [ServiceParameter("displaycolumns", true, ServiceParameterDirection.Outgoing)]
        [ServiceParameter("InstitutionLevel", true, ServiceParameterDirection.Outgoing)]
        [ServiceParameter("institutions", true, ServiceParameterDirection.Outgoing)]
        private void GetUsersICanAdmin()
        {
            // Any one of these four rights is enough to get the user list. Without any of them,
            // users stays an empty list, but InstitutionLevel, displaycolumns and institutions are
            // still sent.
            bool canAdminSystemAdmins = User.AccessPermissions(Session, ConfigurationRight.SA_ADMINISTRATE_SYSTEM);
            bool canAdminApplicationConfigAdmin = User.AccessPermissions(Session, ConfigurationRight.AC_ADMINISTRATE_APPLICATIONS);
            bool canAdminUserAdmins = User.AccessPermissions(Session, ConfigurationRight.UA_ADMINISTRATE_USERS);
            bool canAdminLockAdmins = User.AccessPermissions(Session, ConfigurationRight.LA_ADMINISTRATE_LOCKS);

            //Get Users
            ElementList users = new ElementList("users");
            if (canAdminSystemAdmins || canAdminApplicationConfigAdmin || canAdminUserAdmins || canAdminLockAdmins)
            {
                users = GetUsersThisSessionCanAdmin(Session);
            }

            SoaResponse.AddParameter("users", users);
            SoaResponse.AddParameter("InstitutionLevel", SystemInstitutionLevel(Session));

            //Get Institutions
            ElementList institutions = new ElementList("institutions");
            // Only institutional and institutional-authentication systems get the institution
            // column set and the institution list. On any other system, institutions goes out
            // empty and the plain user columns are used.
            if (IsSystemInstitutional(Session))
            {
                //If its a institutional system, load institutions.
                bool loginViaUserCodes = Convert.ToBoolean(SoaRequest["isITIoem"]);
                // isITIoem is read only on this branch. Convert.ToBoolean turns a null value into
                // false, which keeps the realname column.
                SoaResponse.AddParameter("displaycolumns", getInstitutionalDisplayColumns(loginViaUserCodes));
                institutions = GetViewableInstitutions(Session);
            }
            else
            {
                SoaResponse.AddParameter("displaycolumns", getUserDisplayColumns());
            }
            SoaResponse.AddParameter("institutions", institutions);
        }

        /// <summary>
        /// Column set for non-institutional systems and for GetUsers. The keys match those emitted
        /// by userSerializer, with isdisabledstring as the visible disabled column rather than the
        /// boolean isdisabled.
        /// </summary>
        private DisplayColumnList getUserDisplayColumns()
        {
            DisplayColumnList displaycolumns = new DisplayColumnList {
                new DisplayColumn("userid", Strings.GetString("STR_RC_ID")) {
                    IsLong = true
                },
                new DisplayColumn("username", Strings.GetString("STR_RC_NAME")) {
                    Size = DisplayColumn.SizeInfo.FixedColumnsWidth(150)
                },
                new DisplayColumn("realname", Strings.GetString("STR_RC_REALNAME")) {
                    Size = DisplayColumn.SizeInfo.FixedColumnsWidth(150)
                },
                new DisplayColumn("email", Strings.GetString("STR_RC_ADMIN_EMAIL")) {
                    Size = DisplayColumn.SizeInfo.FixedColumnsWidth(200)
                },
                new DisplayColumn("lastlogon", Strings.GetString("STR_RC_LASTLOGON")) {
                    IsDateTime = true,
                    Size = DisplayColumn.SizeInfo.FixedColumnsWidth(200)
                },
                new DisplayColumn("isdisabledstring", Strings.GetString("STR_RC_DISABLED")) {
                    Size = DisplayColumn.SizeInfo.FixedColumnsWidth(80)
                },
            };

            return displaycolumns;
        }

        /// <summary>
        /// Institutional variant of the user columns. It adds institutionstring, which
        /// GetUsersThisSessionCanAdmin fills from the user's institution name, and drops realname
        /// when loginViaUserCodes is true. The ID header here is a fixed literal instead of a
        /// localized string.
        /// </summary>
        private DisplayColumnList getInstitutionalDisplayColumns(bool loginViaUserCodes)
        {
            DisplayColumnList displaycolumns = new DisplayColumnList();
            displaycolumns.Add(
                new DisplayColumn("userid", "ID")
                {
                    IsLong = true
                });

            displaycolumns.Add(
                new DisplayColumn("username", Strings.GetString("STR_RC_NAME"))
                {
                    Size = DisplayColumn.SizeInfo.FixedColumnsWidth(150)
                });
            if (!loginViaUserCodes) // hide realname if usercode is enabled
            {
                displaycolumns.Add(
                    new DisplayColumn("realname", Strings.GetString("STR_RC_REALNAME"))
                    {
                        Size = DisplayColumn.SizeInfo.FixedColumnsWidth(150)
                    });
            }
            displaycolumns.Add(
                new DisplayColumn("email", Strings.GetString("STR_RC_ADMIN_EMAIL"))
                {
                    Size = DisplayColumn.SizeInfo.FixedColumnsWidth(200)
                });
            displaycolumns.Add(
                new DisplayColumn("lastlogon", Strings.GetString("STR_RC_LASTLOGON"))
                {
                    IsDateTime = true,
                    Size = DisplayColumn.SizeInfo.FixedColumnsWidth(200)
                });
            displaycolumns.Add(
                new DisplayColumn("institutionstring", Strings.GetString("STR_RC_INSTITUTION"))
                {
                    Size = DisplayColumn.SizeInfo.FixedColumnsWidth(200)
                });
            displaycolumns.Add(
                new DisplayColumn("isdisabledstring", Strings.GetString("STR_RC_DISABLED"))
                {
                    Size = DisplayColumn.SizeInfo.FixedColumnsWidth(80)
                });

            return displaycolumns;
        }

        /// <summary>
        /// Reads the level from the system properties of the session's data source on every call;
        /// nothing is cached between calls.
        /// </summary>
        private InstitutionLevel SystemInstitutionLevel(Session session)
        {
            SystemProperties properties = SystemProperties.GetSystemProperties(session.DataSourceName);
            return properties.InstitutionLevel;
        }

        private bool IsSystemInstitutional(Session session)
        {
            InstitutionLevel level = SystemProperties.GetSystemProperties(session.DataSourceName).InstitutionLevel;
            // True only for Institutional and InstitutionalAuthentication; any other level counts
            // as non-institutional.
            if (level.Equals(InstitutionLevel.Institutional) || level.Equals(InstitutionLevel.InstitutionalAuthentication))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the overall user element list of all the users this session is able to administer for.
        /// </summary>
        private ElementList GetUsersThisSessionCanAdmin(Session session)
        {
            var userElementList = new ElementList("UserList");
            Guard.VerifyArgumentNotNull(userElementList, "userElementList");

            // Get all the users in the system
            var usersUnderThisAdmin = User.GetUsers(session);
            Guard.VerifyArgumentNotNull(usersUnderThisAdmin, "usersUnderThisAdmin");

            // Maps every user that User.GetUsers returns for the session into a UserModel, whose
            // BackingElement becomes the row. The disabled text is localized per user in the same
            // way as in userSerializer.
            foreach (User user in usersUnderThisAdmin)
            {
                var userModel = new UserModel
                {
                    UserId = user.ID,
                    UserName = user.Name,
                    RealName = user.RealName,
                    Email = user.EmailAddress,
                    LastLogon = user.LastLoginTime,
                    CurrentInstitution = user.InstitutionID,
                    IsDisabled = user.IsDisabled,
                    IsDisabledString = user.IsDisabled ? Strings.GetString("STR_RC_YES") : Strings.GetString("STR_RC_NO"),
                    ChangePasswordAtLogin = user.ChangePasswordAtLogin
                };

                Institution inst = user.Institution;
                // InstitutionString stays unset for a user whose Institution is null.
                if (inst != null)
                {
                    userModel.InstitutionString = inst.Name;
                }

                userElementList.Add(userModel.BackingElement);
            }

            return userElementList;
        }

        private ElementList GetViewableInstitutions(Session session)
        {
            var institutionElementList = new ElementList("institutionElementList");
            Guard.VerifyArgumentNotNull(institutionElementList, "institutionElementList");

            // Loads every institution of the data source; the branch below decides how many of
            // them are sent.
            var institutionList = Institution.GetInstitutions(session.DataSourceName);
            Guard.VerifyArgumentNotNull(institutionList, "institutionList");

            // Institutional superusers and managers or administrators receive every institution.
            // Everyone else receives only the entry that Find returns for their own InstitutionID.
            if (session.User.Settings.InstitutionalSuperUser || session.User.IsManagerOrAdministrator)
            {
                institutionElementList = institutionSerializer.CreateElementList(institutionList);
                // Only at the Institutional level, not at InstitutionalAuthentication, an extra
                // entry with ID 99 is appended. Its name is the upper-cased localized institution
                // label followed by 99.
                if (SystemInstitutionLevel(session) == InstitutionLevel.Institutional)
                {
                    Element element = new Element("institutions");
                    element["institutionID"] = 99;
                    string nameNotAssigned = string.Format("{0} {1}", Strings.GetString("STR_RC_INSTITUTION").ToUpper(), 99);
                    element["institutionName"] = nameNotAssigned;
                    institutionElementList.Add(element);
                }
            }
            else
            {
                Institution thisInstitution = institutionList.Find(session.User.InstitutionID);
                institutionElementList.Add(institutionSerializer.CreateElement(thisInstitution));
            }
            return institutionElementList;
        }

        /// <summary>
        /// SOAP method UnlockAccount
        /// <returns>true</returns>
        /// Unlocks user account so this user can sign into the system
        /// </summary>
        [ServiceMethod("UnlockAccount")]
        [ServiceParameter("userid", true, ServiceParameterDirection.Incoming)]
        private void UnlockAccount()
        {
            // Resolves the target from userid and enables it through the administration service
            // inside the reauthentication override scope, which is disposed as soon as the call
            // returns.
            User user = GetUserFromRequest();
            using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
            {
                this.Session.GetAdministrationService().EnableUser(user);
            }
        }

        /// <summary>
        /// SOAP method LockAccount
        /// <returns>true</returns>
        /// Locks this user account so this user cannot sign into the system
        /// </summary>
        [ServiceMethod("LockAccount")]
        [ServiceParameter("userid", true, ServiceParameterDirection.Incoming)]
        private void LockAccount()
        {
            // Mirror of UnlockAccount: the same lookup and scope, but calling DisableUser.
            User user = GetUserFromRequest();
            using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
            {
                this.Session.GetAdministrationService().DisableUser(user);
            }
        }

        /// <summary>
        /// SOAP method DeleteUser
        /// <returns>true</returns>
        /// Deletes the user from the system.  This user will no longer be able to sign in, or see
        /// in the workqueues.
        /// </summary>
        [ServiceMethod("DeleteUser")]
        [ServiceParameter("userid", true, ServiceParameterDirection.Incoming)]
        private void DeleteUser()
        {
            // The same lookup and scope as LockAccount, calling DeleteUser instead.
            User user = GetUserFromRequest();
            using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
            {
                this.Session.GetAdministrationService().DeleteUser(user);
            }
        }

        /// <summary>
        /// SOAP method GetSecurityKeywordsForUser
        /// <returns>true</returns>
        /// Fetches a particular users security keywords
        /// </summary>
        [ServiceMethod("GetSecurityKeywordsForUser")]
        [ServiceParameter("userid", true, ServiceParameterDirection.Incoming)]
        [ServiceParameter("securitykeywords", true, ServiceParameterDirection.Outgoing)]
        [ServiceParameter("keywordtypes", true, ServiceParameterDirection.Outgoing)]
        private void GetSecurityKeywordsForUser()
        {
            User user = GetUserFromRequest();
            using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
            {
                // Only CanView security keywords are fetched; ApplySecurityKeywordsToUser writes
                // back with the same type, so both sides work on the same set.
                var keywords = this.Session.GetAdministrationService().GetSecurityKeywords(user, SecurityKeywordType.CanView);

                // The keywords are copied one by one into a SecurityKeywordList, the list type
                // handed to the serializer.
                var filteredKeywords = new SecurityKeywordList();
                foreach (var securityKeyword in keywords)
                {
                    filteredKeywords.Add(securityKeyword);
                }

                SoaResponse.AddParameter("securitykeywords", securityKeywordSerializer.CreateElementList(filteredKeywords));
                // keywordtypes lists every type the administration service reports as possible for
                // security keywords, whether or not the user already has a keyword of that type.
                SoaResponse.AddParameter("keywordtypes", keywordTypeSerializer.CreateElementList(this.Session.GetAdministrationService().PossibleSecurityKeywordTypes));
            }
        }

        /// <summary>
        /// SOAP method GetUserGroupsForUser
        /// <returns>true</returns>
        /// Gets the available list of usergroups and the current assigned usergroups for the provided user
        /// </summary>
        [ServiceMethod("InitUserGroupAssignment")]
        [ServiceParameter("userid", true, ServiceParameterDirection.Incoming)]
        [ServiceParameter("unassignedGroups", true, ServiceParameterDirection.Outgoing)]
        [ServiceParameter("assignedGroups", true, ServiceParameterDirection.Outgoing)]
        private void GetUserGroupsForUser()
        {
            var user = GetUserFromRequest();
            // unassignedGroups carries every group the session can list, including the ones the
            // user already belongs to.
            SoaResponse.AddParameter("unassignedGroups", userGroupSerializer.CreateElementList(UserGroup.GetUserGroups(this.Session)));

            var assignedGroups = user.GetUserGroups();
            var allGroups = UserGroup.GetUserGroups(this.Session);

            //Only check of the usergroup still exists and is not deleted
            var assignedConfirmed = assignedGroups.Intersect(allGroups);
            // Intersect matches through UserGroup's equality and also removes duplicates from the
            // assigned set.
            SoaResponse.AddParameter("assignedGroups", userGroupSerializer.CreateElementList(assignedConfirmed));
        }

        [ServiceMethod("GetEncryptionSetting")]
        [ServiceParameter("userid", true, ServiceParameterDirection.Incoming)]
        [ServiceParameter("EncryptionSetting", true, ServiceParameterDirection.Outgoing)]
        private void GetEncryptionSetting()
        {
            // Returns the target user's EncryptionAlgorithm value as is, with no rights check in
            // this method.
            User user = GetUserFromRequest();
            SoaResponse.AddParameter("EncryptionSetting", user.EncryptionAlgorithm);
        }

        /// <summary>
        /// SOAP method ApplyUserGroups
        /// <returns>true</returns>
        /// applies usergroup changes to the provided user
        /// </summary>
        [ServiceMethod("ApplyUserGroups")]
        [ServiceParameter("userid", true, ServiceParameterDirection.Incoming)]
        [ServiceParameter("assigned", true, ServiceParameterDirection.Incoming)]
        [ServiceParameter("removed", true, ServiceParameterDirection.Incoming)]
        private void ApplyUserGroups()
        {
            // assigned and removed are lists of elements carrying id, as userGroupSerializer emits
            // them. The ids are resolved against the session's group list, and additions are
            // applied before removals.
            var user = GetUserFromRequest();
            var assigned = GetRequestElementList("assigned");
            var removed = GetRequestElementList("removed");

            IAdministrationService adminService;
            using (this.Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
            {
                adminService = this.Session.GetAdministrationService();
            }
            UserGroupList usergroups = UserGroup.GetUserGroups(this.Session);
            adminService.AddToUserGroups(user, GetGroupsFromElementList(usergroups, assigned));
            adminService.RemoveFromUserGroups(user, GetGroupsFromElementList(usergroups, removed));
        }

        /// <summary>
        /// Yields lazily, so each id is looked up only while the administration service enumerates
        /// the sequence. An id with no matching group is skipped silently, and a missing id value
        /// converts to 0 through Convert.ToInt64.
        /// </summary>
        private IEnumerable<UserGroup> GetGroupsFromElementList(UserGroupList usergroups, ElementList list)
        {
            foreach (Element el in list)
            {
                var ug = usergroups.Find(Convert.ToInt64(el["id"]));
                if (ug != null)
                    yield return ug;
            }
        }

        private User GetUserFromRequest()
        {
            // A missing userid defaults to 0, which is passed to User.FromID unchanged.
            long userId = GetRequestProperty("userid", 0L);
            return User.FromID(Session.DataSourceName, userId);
        }

        /// <summary>
        /// SOAP method ApplySecurityKeywords
        /// <returns>true</returns>
        /// Applies any security keyword changes to the provided user
        /// </summary>
        [ServiceMethod("ApplySecurityKeywords")]
        [ServiceParameter("userid", true, ServiceParameterDirection.Incoming)]
        [ServiceParameter("securitykeywords", true, ServiceParameterDirection.Incoming)]
        private void ApplySecurityKeywords()
        {
            var user = GetUserFromRequest();
            // The as cast yields null when securitykeywords is not an element list;
            // CreateSecurityKeywords would then throw in its foreach.
            var securityKeywords = SoaRequest.Parameters.AccessList("securitykeywords") as ElementList;
            ApplySecurityKeywordsToUser(user, securityKeywords);
        }

        private void ApplySecurityKeywordsToUser(User user, ElementList securitykeywords)
        {
            IAdministrationService adminService;
            using (this.Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
            {
                adminService = this.Session.GetAdministrationService();
            }
            SecurityKeywordList newKeywords = CreateSecurityKeywords(user, securitykeywords);

            // When no keywords were built, the user's CanView keywords are removed through
            // DeleteSecurityKeywordsForUser instead of calling ApplySecurityKeywords with an empty
            // list.
            if (newKeywords.Count > 0)
                adminService.ApplySecurityKeywords(user, newKeywords);
            else
                adminService.DeleteSecurityKeywordsForUser(user, SecurityKeywordType.CanView);
        }

        /// <summary>
        /// Rebuilds the full CanView set from the submitted rows. A row flagged isUsername becomes
        /// a username keyword tied to the target user, and its value field is not read. Any other
        /// row becomes a regular keyword built from its value. The keyword type list is reloaded
        /// for each row through GetKeywordType.
        /// </summary>
        private SecurityKeywordList CreateSecurityKeywords(User user, ElementList securitykeywords)
        {
            var keys = new SecurityKeywordList();
            foreach (Element el in securitykeywords)
            {
                var keywordType = GetKeywordType(el);
                var keywordOperator = GetOperator(el);
                if (Convert.ToBoolean(el["isUsername"]))
                {
                    keys.Add(SecurityKeyword.CreateUsernameSecurityKeyword(Session, user, keywordType, SecurityKeywordType.CanView, keywordOperator));
                }
                else
                {
                    var kw = GetKeyword(Session, keywordType, el);
                    keys.Add(SecurityKeyword.CreateSecurityKeyword(Session, user, kw, SecurityKeywordType.CanView, keywordOperator));
                }
            }
            return keys;
        }

        private KeywordType GetKeywordType(Element securitykeyword)
        {
            // Looks up the type by the typeid sent back from securityKeywordSerializer, reloading
            // the data source's keyword types on each call.
            return (KeywordType.GetKeywordTypes(this.Session.DataSourceName)).Find(Convert.ToInt64(securitykeyword["typeid"]));
        }

        private SecurityKeywordOperator GetOperator(Element securitykeyword)
        {
            // Enum.Parse is case-sensitive, accepts comma-separated names for combined flags, and
            // throws on unknown text. A missing operator converts to an empty string and also
            // throws.
            return (SecurityKeywordOperator)Enum.Parse(typeof(SecurityKeywordOperator), Convert.ToString(securitykeyword["operator"]));
        }

        private Keyword GetKeyword(Session session, KeywordType keyType, Element securitykeyword)
        {
            var kw = KeywordType.CreateKeyword(session, keyType);
            kw.SetNormalizedString(Convert.ToString(securitykeyword["value"]));

            return kw;
        }

        /// <summary>
        /// SOAP method CreateUser
        /// <returns>true</returns>
        /// Create a new user and sets the disabled/enable property of that user.
        /// </summary>
        [ServiceMethod("CreateUser")]
        [ServiceParameter("name", true, ServiceParameterDirection.Incoming)]
        [ServiceParameter("realname", true, ServiceParameterDirection.Incoming)]
        [ServiceParameter("email", true, ServiceParameterDirection.Incoming)]
        [ServiceParameter("password", true, ServiceParameterDirection.Incoming)]
        [ServiceParameter("institutionID", false, ServiceParameterDirection.Incoming)]
        [ServiceParameter("isSuperUser", false, ServiceParameterDirection.Incoming)]
        [ServiceParameter("usercode", false, ServiceParameterDirection.Incoming)]

        [ServiceParameter("ErrorMessage", false, ServiceParameterDirection.Outgoing)]
        private void CreateUser()
        {
            try
            {
                // name and password are the only values the constructor takes. The remaining
                // properties default to empty strings, and the institution to 0, when their
                // parameters are absent.
                var newUserProperties = new NewUserPropertiesDefault(
                GetRequestProperty("name", string.Empty),
                GetRequestProperty("password", string.Empty));

                //Optional user properties
                newUserProperties.RealName = GetRequestProperty("realname", string.Empty);
                newUserProperties.EmailAddress = GetRequestProperty("email", string.Empty);
                newUserProperties.InstitutionID = GetRequestProperty("institutionID", 0L);

                //Optional login via usercode user property
                newUserProperties.UserCode = GetRequestProperty("usercode", string.Empty);

                // This instance is replaced by the user returned from CreateUser inside the scope.
                User newUser = new User(this.Session.DataSourceName);
                Dictionary<User.NamedLicense, Result> results;
                using (this.Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
                {
                    newUser = this.Session.GetAdministrationService().CreateUser(newUserProperties, out results);
                    // if we get to this point and the new user is null, then the creation failed and we need to let
                    // the user know what happened.
                    Guard.VerifyArgumentNotNull(newUser, "newUser");

                    // if we're trying to add the user as a superuser, verify that the current user is an actual
                    // superuser and update the user settings with the user's boolean
                    Dictionary<User.UserSetting, Toggle> settings = new Dictionary<User.UserSetting, Toggle>();
                    // The superuser flag is written only when the request asks for it, and it is
                    // turned On only if the session's own user is an institutional superuser. For
                    // example, isSuperUser true from a non-superuser session stores Off. When the
                    // request sends false, UpdateUser is not called at all.
                    bool IsSuperUser = Convert.ToBoolean(GetRequestProperty("isSuperUser", false));
                    if (IsSuperUser == true)
                    {
                        settings.Add(User.UserSetting.InstitutionalSuperUser, (Session.User.Settings.InstitutionalSuperUser & IsSuperUser) ? Toggle.On : Toggle.Off);
                        // The settings dictionary passed to UpdateUser holds only the
                        // InstitutionalSuperUser entry.
                        Session.GetAdministrationService().UpdateUser(newUser, settings);
                    }
                }
            }
            catch (PasswordPolicy.PolicyException ex)
            {
                // Policy failures are reported through ErrorMessage with the exception message
                // appended. The other catches map to fixed localized texts, and any exception type
                // not listed here propagates to the caller.
                SoaResponse.AddParameter("ErrorMessage", Strings.GetString("STR_RC_ERRORCHANGINGPASSWORD") + " - " + ex.Message);
            }
            catch (PasswordTooShortException)
            {
                SoaResponse.AddParameter("ErrorMessage", Strings.GetString("STR_RC_PASSWORDMINLENGTHREGUIREMENT"));
            }
            catch (PasswordTooLongException)
            {
                SoaResponse.AddParameter("ErrorMessage", Strings.GetString("STR_RC_PASSWORDEXCEEDSMAXLENGTH"));
            }
            catch (UserNameAlreadyExistsException)
            {
                SoaResponse.AddParameter("ErrorMessage", Strings.GetString("STR_RC_USEREXISTS"));
            }
            catch (UserNameTooLargeException)
            {
                // The localized template receives User.UsernameMaxLength as its only argument.
                SoaResponse.AddParameter("ErrorMessage", string.Format(Strings.GetString("STR_RC_ERRORUSERNAMETOOLONG"), User.UsernameMaxLength));
            }
        }

        /// <summary>
        /// SOAP method ResetPassword
        /// <returns>true</returns>
        /// Resets the password to the newly provided password
        /// </summary>
        [ServiceMethod("ResetPassword")]
        [ServiceParameter("userid", true, ServiceParameterDirection.Incoming)]
        [ServiceParameter("password", true, ServiceParameterDirection.Incoming)]
        [ServiceParameter("forceChangeOnLogin", false, ServiceParameterDirection.Incoming)] //parameter for forcing Change Password At Login, not required
        [ServiceParameter("ErrorMessage", false, ServiceParameterDirection.Outgoing)]
        private void ResetPassword()
        {
            // Any one of these three rights allows the reset; the lock administration right alone
            // does not. Without a right, the method returns without changing anything and without
            // setting ErrorMessage.
            bool isAdministrateSystemGranted = User.AccessPermissions(Session, ConfigurationRight.SA_ADMINISTRATE_SYSTEM);
            bool isAdministrateUsersGranted = User.AccessPermissions(Session, ConfigurationRight.UA_ADMINISTRATE_USERS);
            bool isAdministrateApplicationsGranted = User.AccessPermissions(Session, ConfigurationRight.AC_ADMINISTRATE_APPLICATIONS);

            if (isAdministrateSystemGranted || isAdministrateUsersGranted || isAdministrateApplicationsGranted)
            {
                var user = GetUserFromRequest();
                
                // The change-at-login flag is overwritten only when this check passes, so
                // otherwise the user keeps its current flag. The value is set on the user object
                // before the password change runs.
                if (SoaRequest.Parameters.Values.Contains("forceChangeOnLogin"))
                {
                    user.ChangePasswordAtLogin = GetRequestProperty("forceChangeOnLogin", false);
                }

                using (this.Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
                {
                    // Wrapped in PasswordPolicyHandler so that policy, length and lockout failures
                    // become an ErrorMessage instead of an exception.
                    PasswordPolicyHandler(() =>
                    {
                        var adminService = this.Session.GetAdministrationService();
                        // The branch is chosen by the runtime type name of the administration
                        // service, compared case-insensitively. Only that service receives the
                        // three-argument overload with null as its last argument.
                        if (string.Equals(adminService.GetType().Name, "ItiAdministrationService", StringComparison.OrdinalIgnoreCase))
                        {
                            // Required for ITI OEM's and EOM's to add a usercode. We pass NULL over because we do not support shared login with usercode. 
                            // If the OEM ever makes the re-login prompt work and passes success, then we will need to refactor this line to pass in a new password
                            adminService.ChangePassword(user, this.GetRequestProperty("password", string.Empty), null);
                        }
                        else
                        {
                            adminService.ChangePassword(user, this.GetRequestProperty("password", string.Empty));
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Shared failure mapping for password actions: runs the action and turns each listed
        /// exception into an ErrorMessage parameter. Unlike CreateUser's own catches, it also maps
        /// UserAccountLockedException. Other exception types propagate to the caller.
        /// </summary>
        private void PasswordPolicyHandler(Action passwordaction)
        {
            try
            {
                // The action runs synchronously inside the try, so its exceptions are caught here
                // and SoaResponse is updated before the calling service method returns.
                passwordaction();
            }
            catch (UserAccountLockedException ex)
            {
                SoaResponse.AddParameter("ErrorMessage", Strings.GetString("STR_RC_ERRORCHANGINGPASSWORD") + " - " + ex.Message);
            }
            catch (PasswordPolicy.PolicyException ex)
            {
                SoaResponse.AddParameter("ErrorMessage", Strings.GetString("STR_RC_ERRORCHANGINGPASSWORD") + " - " + ex.Message);
            }
            catch (PasswordTooShortException)
            {
                SoaResponse.AddParameter("ErrorMessage", Strings.GetString("STR_RC_PASSWORDMINLENGTHREGUIREMENT"));
            }
            catch (PasswordTooLongException)
            {
                SoaResponse.AddParameter("ErrorMessage", Strings.GetString("STR_RC_PASSWORDEXCEEDSMAXLENGTH"));
            }
            catch (UserNameAlreadyExistsException)
            {
                SoaResponse.AddParameter("ErrorMessage", Strings.GetString("STR_RC_USEREXISTS"));
            }
            catch (UserNameTooLargeException)
            {
                SoaResponse.AddParameter("ErrorMessage", string.Format(Strings.GetString("STR_RC_ERRORUSERNAMETOOLONG"), User.UsernameMaxLength));
            }
        }

        #endregion

    }
}
