/*
 * Makes each class's default task-tab screens carry the same per-user-group access rights as the
 * class. Screens are mapped to classes from active V3 screen components first and then from V2
 * screen rows. Class rights and screen rights are then each grouped by object key and user group
 * number. For every screen, each user group holding rights on the class is compared with its
 * rights on the screen. A differing entry is replaced and a missing one created in SaveChanges
 * mode, while in other modes both are only logged. User groups with screen rights but no class
 * rights are left as they are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix;
using Meldanix.Common.Core.WorkView;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;
using Meldanix.WorkView.Core.Doctor.DataObjectUpdater;

namespace Meldanix.WorkView.Core.Doctor.Maintenance
{
    internal class FixMissingDefaultScreenRightsForClass : WorkViewDoctorTestBase, IWorkViewDoctorTest
    {
        private readonly ISession _session;
        private readonly ITableUpdaterDataAccess _tableUpdaterDataAccess;
        private readonly IUserSecurityRepositoryProvider _userSecurityRepositoryProvider;
        private readonly IComponentDataAccess _componentDataAccess;
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly IUserSecurityService _userSecurityService;

        public FixMissingDefaultScreenRightsForClass(
            ISession session,
            ICoreAbsStrings strings,
            ITableUpdaterDataAccess tableUpdaterDataAccess,
            IUserSecurityRepositoryProvider userSecurityRepositoryProvider,
            IComponentDataAccess componentDataAccess,
            IUserSecurityService userSecurityService,
            ILegacyWorkView legacyWorkView
        )
            : base(strings)
        {
            _session = session;
            _tableUpdaterDataAccess = tableUpdaterDataAccess;
            _userSecurityRepositoryProvider = userSecurityRepositoryProvider;
            _componentDataAccess = componentDataAccess;
            _legacyWorkView = legacyWorkView;
            _userSecurityService = userSecurityService;
        }

        /// <summary>
        /// The repository is fetched from the provider on each use instead of being held in a
        /// field, so the reads happen after the provider has been cleared in RunAsync.
        /// </summary>
        private IUserSecurityRepository GetUserSecurityRepository(string dataSourceName)
        {
            return _userSecurityRepositoryProvider.GetUserSecurityRepository(dataSourceName);
        }

        public async Task RunAsync(IProgress<WVDoctorProgressInfo> progress, WVResultsLog log, WorkViewDoctorMode mode,
            CancellationToken cancellation)
        {
            var hasMissingScreenRights = false;
            // Keyed by screen id, so each screen maps to exactly one class while a class can own
            // several screens.
            Dictionary<long, long> screenId2ClassId = new Dictionary<long, long>();
            WVResultsLogItem logItem = new WVResultsLogItem(Strings.GetString("STR_RC_WV_DOC_SCREEN_RIGHT_MISMATCHED"));
            log.Items.Add(logItem);
            // In case any updates were performed before this check, we want to make sure we have the most recently updated data regarding rights.
            _userSecurityRepositoryProvider.ClearUserSecurityRepository(_session.DataSourceName);
            // V3 screens are loaded first, so a V2 row with the same screen id is ignored and the
            // V3 mapping wins.
            LoadV3ScreensIntoDictionary(screenId2ClassId);
            LoadV2ScreensIntoDictionaryThatArentAlreadyPresent(screenId2ClassId);

            var class2UserGroupNum2ScreenUGObjectRightsDict =
                GetObjectKey2UserGroupNumDictionaryForObjectType(ObjectType.ApplicationClass);
            var screen2UserGroupNum2ScreenUGObjectRightsDict =
                GetObjectKey2UserGroupNumDictionaryForObjectType(ObjectType.ApplicationScreen);
            foreach (KeyValuePair<long, long> kvp in screenId2ClassId)
            {
                long classId = kvp.Value;
                long screenId = kvp.Key;
                // A class with no rights entries gets an empty map, so its screens produce no log
                // entries and no changes.
                if (!class2UserGroupNum2ScreenUGObjectRightsDict.TryGetValue(classId, out Dictionary<long, AccessRight> userGroupNum2RightsForClassDict))
                {
                    userGroupNum2RightsForClassDict = new Dictionary<long, AccessRight>();
                }
                // A screen with no rights entries gets an empty map, so every user group that has
                // rights on the class counts as missing on the screen.
                if (!screen2UserGroupNum2ScreenUGObjectRightsDict.TryGetValue(screenId,
                    out Dictionary<long, AccessRight> userGroupNum2RightsForScreenDict))
                {
                    userGroupNum2RightsForScreenDict = new Dictionary<long, AccessRight>();
                }

                foreach (KeyValuePair<long, AccessRight> pair in userGroupNum2RightsForClassDict)
                {
                    long userGroupNum = pair.Key;
                    if (userGroupNum2RightsForScreenDict.TryGetValue(userGroupNum,
                        out AccessRight accessRightForScreenForUG))
                    {
                        // The comparison is exact equality of the combined rights. For example,
                        // class rights A|B against screen rights A count as a mismatch, and so
                        // does A against A|B.
                        if (accessRightForScreenForUG != pair.Value)
                        {
                            hasMissingScreenRights = true;
                            if (mode == WorkViewDoctorMode.SaveChanges)
                            {
                                // The old entries are deleted before the new one is created, so
                                // the screen ends up with a single entry carrying the class's
                                // rights rather than an extra entry beside the old one.
                                _userSecurityService.DeleteUserObjects(_session.DataSourceName, userGroupNum,  ObjectType.ApplicationScreen,  screenId);
                                _userSecurityService.Create(_session.DataSourceName, ObjectType.ApplicationScreen, screenId, userGroupNum, pair.Value);
                                logItem.Children.Add(new WVResultsLogItem(
                                    Strings.GetString("STR_WV_FIX_SCREEN_RIGHTS_MISMATCH_PERFORM", classId,
                                        screenId, userGroupNum),
                                    WVLogIconType.Information));
                            }
                            else
                            {
                                logItem.Children.Add(new WVResultsLogItem(
                                    Strings.GetString("STR_WV_FIX_SCREEN_RIGHTS_MISMATCH_ANALYZE", classId,
                                        screenId, userGroupNum),
                                    WVLogIconType.Information));
                            }
                        }
                    }
                    else
                    {
                        // The flag covers both mismatched and missing rights.
                        hasMissingScreenRights = true;
                        if (mode == WorkViewDoctorMode.SaveChanges)
                        {
                            _userSecurityService.Create(_session.DataSourceName, ObjectType.ApplicationScreen, screenId, userGroupNum, pair.Value);
                            logItem.Children.Add(new WVResultsLogItem(
                                Strings.GetString("STR_WV_FIX_SCREEN_RIGHTS_MISSING_PERFORM", classId, screenId,
                                    userGroupNum),
                                WVLogIconType.Information));
                        }
                        else
                        {
                            logItem.Children.Add(new WVResultsLogItem(
                                Strings.GetString("STR_WV_FIX_SCREEN_RIGHTS_MISSING_ANALYZE", classId, screenId,
                                    userGroupNum),
                                WVLogIconType.Information));
                        }
                    }
                }
            }

            // When no mismatch or missing right was found, the header text is replaced by the
            // empty-result message.
            if (!hasMissingScreenRights)
            {
                logItem.Text = Strings.GetString("STR_WV_FIX_SCREEN_RIGHTS_LOG_ITEM_EMPTY");
            }
        }

        /// <summary>
        /// Adds only V3 screens whose priority is the default group, whose type is TaskTabs and
        /// whose ObjectKey property value is 1. Screens are keyed by their legacy screen id and
        /// mapped to their ObjectId property.
        /// </summary>
        private void LoadV3ScreensIntoDictionary(Dictionary<long, long> screenId2ClassId)
        {
            IEnumerable<IV3Component> activeScreens =
                _componentDataAccess.GetActiveComponentsByTypeList(_session.DataSourceName, new[] {ComponentType.Screen}, false);

            foreach (IV3Component v3Screen in activeScreens)
            {
                var screenPriorityProp = v3Screen.Properties
                    .FirstOrDefault(x => x.ComponentPropertyType == ComponentProperty.ScreenPriority);
                var screenTypeProp = v3Screen.Properties
                    .FirstOrDefault(x => x.ComponentPropertyType == ComponentProperty.ScreenType);
                var screenComponentClassFlag = v3Screen.Properties
                    .FirstOrDefault(x => x.ComponentPropertyType == ComponentProperty.ObjectKey);
                // The null checks come before the long.Parse calls, so short-circuiting keeps
                // Parse from ever receiving a missing property. A non-numeric value still makes
                // long.Parse throw a FormatException.
                if (screenPriorityProp is null ||
                    screenTypeProp is null ||
                    screenComponentClassFlag is null ||
                    long.Parse(screenPriorityProp.Value) != (long) ScreenPriorityGroup.Default ||
                    long.Parse(screenTypeProp.Value) != (long) ScreenType.TaskTabs ||
                    long.Parse(screenComponentClassFlag.Value) != 1
                ) continue;
                // The legacy screen id is the key, which is the same id the V2 rows are checked
                // against afterwards.
                var screenId = long.Parse(
                    v3Screen.Properties
                        .FirstOrDefault(x => x.ComponentPropertyType == ComponentProperty.LegacyScreenId)
                        .Value
                );
                var classId = long.Parse(
                    v3Screen.Properties.FirstOrDefault(x => x.ComponentPropertyType == ComponentProperty.ObjectId)
                        .Value
                );
                // Dictionary.Add throws an ArgumentException if two qualifying V3 screens share a
                // legacy screen id.
                screenId2ClassId.Add(screenId, classId);
            }
        }

        /// <summary>
        /// Every V2 screen row is taken without filtering by priority or type, but only when its
        /// screen id is not already in the map.
        /// </summary>
        private void LoadV2ScreensIntoDictionaryThatArentAlreadyPresent(Dictionary<long, long> screenId2ClassId)
        {
            IEnumerable<rmscreen> v2Screens = _tableUpdaterDataAccess.PerformDatabaseQuery<rmscreen>(_session.DataSourceName);
            foreach (rmscreen v2Screen in v2Screens)
            {
                if (screenId2ClassId.ContainsKey(v2Screen.screenid))
                {
                    continue;
                }

                screenId2ClassId.Add(v2Screen.screenid, v2Screen.classid);
            }
        }

        /// <summary>
        /// Builds a map from object key to a map of user group number to rights for one object
        /// type. Several entries for the same object and group are combined with bitwise AND, so
        /// only rights common to all of them remain. For example, entries A|B and A give A.
        /// </summary>
        private Dictionary<long, Dictionary<long, AccessRight>> GetObjectKey2UserGroupNumDictionaryForObjectType(
            ObjectType type)
        {
            var returnValue = new Dictionary<long, Dictionary<long,AccessRight>>();
            // Each value in the security map for the type is a list of user-group objects, and all
            // the lists are flattened into the one result.
            var data = GetUserSecurityRepository(_session.DataSourceName).GetUserGroupSecurityMapForType(type).Values;
            foreach (IUserGroupObjectList userGroupObjects in data)
            {
                foreach (IUserGroupObject userGroupObject in userGroupObjects)
                {
                    if (!returnValue.TryGetValue(userGroupObject.ObjectKey,
                        out Dictionary<long, AccessRight> userGroupNum2Rights))
                    {
                        userGroupNum2Rights = new Dictionary<long, AccessRight>();
                        returnValue.Add(userGroupObject.ObjectKey, userGroupNum2Rights);
                    }

                    if (userGroupNum2Rights.TryGetValue(userGroupObject.UserGroupNum, out AccessRight accessRight))
                    {
                        userGroupNum2Rights[userGroupObject.UserGroupNum] = accessRight & userGroupObject.Rights;
                    }
                    else
                    {
                        userGroupNum2Rights.Add(userGroupObject.UserGroupNum, userGroupObject.Rights);
                    }
                }
            }

            return returnValue;
        }
    }
}
