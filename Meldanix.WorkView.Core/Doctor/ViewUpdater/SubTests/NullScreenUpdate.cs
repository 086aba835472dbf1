/*
 * Finds classes whose default screen is missing or still uses the legacy editor, and views whose
 * screen is missing or legacy. Each finding is logged under the given log item, and in save mode
 * the class cases are repaired. Screens are read once and shared by the class pass and the view
 * pass. A missing class screen is repaired by building a version-3 screen component, storing it,
 * and copying the class's user-group rights onto the new screen key. A legacy class screen is
 * repaired by rewriting its editor version to 2. View problems are only reported, and the result
 * is true when any problem was found, whether or not it was repaired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Solutions;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Enumerations;
using Meldanix.WorkView.Core.Doctor.ViewUpdater.ConversionToV3;
using FenteLor;
using Meldanix.Data;
using Meldanix.WorkView.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests
{
    internal class NullScreenUpdate : IWorkViewDoctorSubTest
    {
        #region Private Fields

        /// <summary>
        /// Source of the active screens and the version-2 views; both passes read through it.
        /// </summary>
        private IViewUpdaterDataAccess _dataAccess;
        private readonly IUserSecurityRepository _userSecurityRepository;
        private readonly IClassDataAccess _classDataAccess;
        private readonly string _dataSourceName;
        private readonly ICoreAbsStrings _strings;
        private readonly IMetadataListDataAccess _metadataListDataAccess;
        private readonly IDBCommandDataAccess _dbdataAccess;
        private readonly IHelperObjectFactory _helperObjectFactory;
        private readonly IDescriptionServicePrivate _descriptionService;
        /// <summary>
        /// Localization keys. Class messages are formatted with the class name and ID, and view
        /// messages with the view name, view ID and screen ID.
        /// </summary>
        private const string CLASS_NO_DEF_SCREEN = "STR_WV_VU_CLASS_NO_DEF_SCREEN";
        private const string CLASS_ADDED_DEF_SCREEN = "STR_WV_VU_CLASS_ADDED_DEF_SCREEN";
        private const string CLASS_V1_DEF_SCREEN = "STR_WV_VU_CLASS_V1_DEF_SCREEN";
        private const string CLASS_UPDATED_V1_DEF_SCREEN = "STR_WV_VU_CLASS_UPDATED_V1_DEF_SCREEN";
        private const string VIEW_HAS_NO_SCREEN = "STR_WV_VU_VIEW_HAS_NO_SCREEN";
        private const string VIEW_HAS_V1_SCREEN = "STR_WV_VU_VIEW_HAS_V1_SCREEN";

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// This variant stores the metadata list data access; the database command access used by
        /// the save-mode repairs is set only by the other constructor.
        /// </summary>
        public NullScreenUpdate(string dataSourceName, IViewUpdaterDataAccess viewUpdaterDataAccess, IUserSecurityRepository userSecurityRepository,
            IClassDataAccess classDataAccess, ICoreAbsStrings strings, IMetadataListDataAccess metadataListDataAccess, IHelperObjectFactory helperObjectFactory, IDescriptionServicePrivate descriptionService)
        {
            _dataAccess = viewUpdaterDataAccess;
            _userSecurityRepository = userSecurityRepository;
            _classDataAccess = classDataAccess;
            _dataSourceName = dataSourceName;
            _strings = strings;
            _metadataListDataAccess = metadataListDataAccess;
            _helperObjectFactory = helperObjectFactory;
            _descriptionService = descriptionService;
        }

        /// <summary>
        /// This variant stores the database command access, which the screen insert, the legacy
        /// upgrade and the user-group inserts all write through.
        /// </summary>
        public NullScreenUpdate(string dataSourceName, IViewUpdaterDataAccess viewUpdaterDataAccess, IUserSecurityRepository userSecurityRepository,
            IClassDataAccess classDataAccess, ICoreAbsStrings strings, IDBCommandDataAccess dbdataAccess, IHelperObjectFactory helperObjectFactory, IDescriptionServicePrivate descriptionService)
        {
            _dataAccess = viewUpdaterDataAccess;
            _userSecurityRepository = userSecurityRepository;
            _classDataAccess = classDataAccess;
            _dataSourceName = dataSourceName;
            _strings = strings;
            _dbdataAccess = dbdataAccess;
            _helperObjectFactory = helperObjectFactory;
            _descriptionService = descriptionService;
        }

        #endregion Public Constructors


        //FT_VU_CLASS_NO_V3_SCREEN: Restore v3 screen
        //Restore only if the class does not have a v3 screen
        //if the class has previous V1 screen, then upgrade them



        #region Public Methods

        public async Task<bool> Run(WVResultsLogItem viewLog, WorkViewDoctorMode mode)
        {
            // Passes the log item and mode through to the check unchanged.
            return await runNullScreenCheckAsync(viewLog, mode);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Returns true once any class or view finding is recorded, whatever the mode, so a
        /// save-mode run that repaired every class still returns true.
        /// </summary>
        private async Task<bool> runNullScreenCheckAsync(WVResultsLogItem viewLog, WorkViewDoctorMode mode)
        {
            var hasError = false;
            // Read once and reused by both loops; screens created below are never added to this
            // list.
            var screens = _dataAccess.GetActiveScreens(_dataSourceName);
            //check classes
            foreach (var cls in _classDataAccess.GetClasses(_dataSourceName))
            {
                //does it have a v3 screen?
                var screen = screens.FirstOrDefault(s => s.DataSourceID == cls.ID && s.IsDefault);
                // A class needs a screen whose DataSourceID is the class ID and that is flagged
                // default; a non-default screen for the class does not count. If several default
                // screens match, only the first is checked.
                if (screen == null)
                {
                    // Modes other than CheckOnly and SaveChanges log nothing here, but the class
                    // is still counted as a finding.
                    switch (mode)
                    {
                        case WorkViewDoctorMode.CheckOnly:
                            viewLog.Children.Add(new WVResultsLogItem(_strings.GetString(CLASS_NO_DEF_SCREEN, new object[] { cls.Name, cls.ID }), WVLogIconType.Error));
                            break;
                        case WorkViewDoctorMode.SaveChanges:
                            //create a v3 screen for it
                            var screenId = KeyGenerator.GenerateKey<rmkey>(_dataSourceName, TableDefinitionManager.GetTableDefinition<rmcomponent>().TableName);
                            // The new key is used both as the component ID and as the object key
                            // of the copied rights, so the same value must reach both calls below.
                            StructComp comp = createV3DefaultScreen(cls, screenId);
                            // The screen is stored before the rights rows that reference its key
                            // are inserted.
                            ViewUpdaterUtilities.StoreComponentsInDatabase(_dataSourceName, _dbdataAccess, new List<StructComp>() { comp });
                            //attach user groups from class to screen
                            attachUserGroupsFromClassToScreen(cls, screenId);
                            viewLog.Children.Add(new WVResultsLogItem(_strings.GetString(CLASS_ADDED_DEF_SCREEN, new object[] { cls.Name, cls.ID }), WVLogIconType.Warning));
                            break;
                    }
                    hasError = true;
                }
                else if (screen.EditorVersion == EditorVersion.Legacy)
                {
                    switch (mode)
                    {
                        case WorkViewDoctorMode.CheckOnly:
                            viewLog.Children.Add(new WVResultsLogItem(_strings.GetString(CLASS_V1_DEF_SCREEN, new object[] { cls.Name, cls.ID }), WVLogIconType.Error));
                            break;
                        case WorkViewDoctorMode.SaveChanges:
                            //upgrade this v1 screen to v2
                            updateScreenFromV1ToV2(screen as ILegacyScreen);
                            viewLog.Children.Add(new WVResultsLogItem(_strings.GetString(CLASS_UPDATED_V1_DEF_SCREEN, new object[] { cls.Name, cls.ID }), WVLogIconType.Warning));
                            break;
                    }
                    hasError = true;
                }
            }
            //check views
            foreach (var view in _dataAccess.GetV2Views(_dataSourceName))
            {
                // A view's screen is matched by ID alone, with no default flag required. Views are
                // never repaired here, so both view cases log errors in every mode.
                var screen = screens.FirstOrDefault(s => s.ID == view.ScreenID);
                if (screen == null)
                {
                    viewLog.Children.Add(new WVResultsLogItem(_strings.GetString(VIEW_HAS_NO_SCREEN, new object[] { view.Name, view.ID, view.ScreenID }), WVLogIconType.Error));
                    hasError = true;
                }
                else if (screen.EditorVersion == EditorVersion.Legacy)
                {
                    viewLog.Children.Add(new WVResultsLogItem(_strings.GetString(VIEW_HAS_V1_SCREEN, new object[] { view.Name, view.ID, view.ScreenID }), WVLogIconType.Error));
                    hasError = true;
                }
            }
            return hasError;
        }

        /// <summary>
        /// Builds the screen in memory only; the caller stores it. Display name and name come from
        /// the class, and the data source points at the class. The shown data source points back at
        /// the screen's own new key. The design version is fixed at 3 and the details tab property
        /// at 1.
        /// </summary>
        private StructComp createV3DefaultScreen(IClass cls, long screenId)
        {
            var comp = new StructComp(_dataSourceName, ComponentType.Screen, null, _helperObjectFactory, _descriptionService);
            comp.SetProperty(new StructCompProp(_dataSourceName, ComponentProperty.DisplayName, cls.DisplayName, _helperObjectFactory, _descriptionService));
            comp.Name = cls.Name;
            comp.ID = screenId;
            comp.SetProperty(new StructCompProp(_dataSourceName, ComponentProperty.DataSourceType, (long)ComponentDataSourceType.Class, _helperObjectFactory, _descriptionService));
            comp.SetProperty(new StructCompProp(_dataSourceName, ComponentProperty.DataSourceId, cls.ID, _helperObjectFactory, _descriptionService));
            comp.SetProperty(new StructCompProp(_dataSourceName, ComponentProperty.ShownDataSourceType, (long)ComponentDataSourceType.Screen, _helperObjectFactory, _descriptionService));
            comp.SetProperty(new StructCompProp(_dataSourceName, ComponentProperty.ShownDataSourceId, screenId, _helperObjectFactory, _descriptionService));
            comp.SetProperty(new StructCompProp(_dataSourceName, ComponentProperty.CurrentDesignVersion, 3L, _helperObjectFactory, _descriptionService));
            comp.SetProperty(new StructCompProp(_dataSourceName, ComponentProperty.DetailsTab, 1L, _helperObjectFactory, _descriptionService));

            // Both flag sets start at zero, so only bits set to true below end up on; setting a
            // bit false on zero leaves it clear. The result is color stripe blocking on, with its
            // support flag and the modified flag off. Activity logging is allowed, while delete
            // and downgrade are not.
            long uiFlags = 0;
            long permissions = 0;
            FlagUtility.SetFlag(ref uiFlags, ComponentUIFlags.SupportColorStripeBlocking, false);
            FlagUtility.SetFlag(ref uiFlags, ComponentUIFlags.ColorStripeBlocking, true);
            FlagUtility.SetFlag(ref uiFlags, ComponentUIFlags.ModifiedFlagEnabled, false);

            FlagUtility.SetFlag(ref permissions, ComponentPermissionFlags.AllowActivityLogging, true);
            FlagUtility.SetFlag(ref permissions, ComponentPermissionFlags.AllowDelete, false);
            FlagUtility.SetFlag(ref permissions, ComponentPermissionFlags.CanDowngrade, false);

            comp.SetProperty(new StructCompProp(_dataSourceName, ComponentProperty.UIFlags, uiFlags, _helperObjectFactory, _descriptionService));
            comp.SetProperty(new StructCompProp(_dataSourceName, ComponentProperty.Permissions, permissions, _helperObjectFactory, _descriptionService));

            return comp;
        }

        /// <summary>
        /// Writes a copy of the screen's data object with editorversion set to 2, inside its own
        /// transaction. The passed screen object itself is not changed, and no other part of the
        /// screen is converted.
        /// </summary>
        private void updateScreenFromV1ToV2(ILegacyScreen v1Screen)
        {
            // The caller casts with as, so a legacy screen that is not an ILegacyScreen arrives
            // here as null.
            Guard.VerifyArgumentNotNull(v1Screen);

            using (var transaction = new DatabaseContext(_dataSourceName).BeginTransaction())
            {
                var tempScreen = v1Screen.GetDataObjectCopy();
                tempScreen.editorversion = 2;
                _dbdataAccess.Update(_dataSourceName, tempScreen);
                transaction.Commit();
            }
        }

        /// <summary>
        /// For each user group with an entry for the class, copies that entry's rights to the new
        /// screen. The group number and rights are kept, the object key becomes the screen key, and
        /// the object type becomes Screen. Groups with no entry for the class get no row. All
        /// inserts share one transaction, committed after the loop.
        /// </summary>
        private void attachUserGroupsFromClassToScreen(IClass cls, long screenId)
        {
            using (var transaction = new DatabaseContext(_dataSourceName).BeginTransaction())
            {
                var userGroupMap = _userSecurityRepository.GetUserGroupSecurityMapForType(ObjectType.Class);
                foreach (var userGroupKey in userGroupMap.Keys)
                {
                    // Only the first entry in each group whose object key equals the class ID is
                    // copied.
                    var userGroupObject = userGroupMap.GetUserGroupList(userGroupKey).FirstOrDefault(o => o.ObjectKey == cls.ID);
                    if (userGroupObject != null)
                    {
                        var tempUsergObj = new rmusergobject
                        {
                            usergroupnum = userGroupObject.UserGroupNum,
                            rmobjectkey = screenId,
                            rmobjecttype = (long)ObjectType.Screen,
                            rights = (long)userGroupObject.Rights,
                            usergobjectid = KeyGenerator.GenerateKey<rmkey>(_dataSourceName, TableDefinitionManager.GetTableDefinition<rmusergobject>().TableName)
                        };
                        _dbdataAccess.Insert(_dataSourceName, tempUsergObj);
                    }
                }
                transaction.Commit();
            }
        }

        #endregion Private Methods
    }
}
