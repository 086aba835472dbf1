namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Constants for CONFIGURATION Audit Log event IDs which should be used when
    /// putting new config Log data.
    /// The defined values of this enum should not be changed, since this
    /// value is stored in the audit store. If changing the value is required,
    /// an AS upgrade must be performed and the AS docs must be updated.
    /// </summary>
    public enum ConfigLogEvent : long
    {
        /// <summary>
        /// Each category starts at a multiple of 65536 (1 &lt;&lt; 16), and the events in it are
        /// that base plus 1, 2 and so on. For example, SettingsUpdateUser is 65536 + 11 = 65547.
        /// The bare base value names the category itself. Values are persisted, so new events go
        /// after the last one in their category.
        /// </summary>
        SettingsAction = 65536,
        SettingsScanFormatModified = 65537,
        SettingsDialogCreate = 65538,
        SettingsDialogUpdate = 65539,
        SettingsDialogDelete = 65540,
        SettingsDialogAccessed = 65541,
        SettingsDialogAdd = 65542,
        SettingsDialogRemove = 65543,
        SettingsCreationCancelled = 65544,
        SettingsDialogEnter = 65545,
        SettingsCreateUserGroup = 65546,
        SettingsUpdateUser = 65547,

        /// <summary>
        /// Category 2: 2 &lt;&lt; 16 = 131072.
        /// </summary>
        UnityScriptsAction = 131072,
        UnityScriptsConfigurationItemChanged = 131073,
        UnityScriptsConnectionStringChanged = 131074,
        UnityScriptImportedAssemblyChanged = 131075,
        UnityScriptProjectChanged = 131076,
        UnityScriptProjectSettingsChanged = 131077,

        UnityIntegrationsAction = 196608,
        UnityIntegrationsChanged = 196609,
        UnityIntegrationsSettingsChanged = 196610,

        RoleAction = 262144,
        RoleUserAdded = 262145,
        RoleUserRemoved = 262146,

        GISAction = 327680,
        GISConfigurationChanged = 327681,
        AuditGISConfigChanged = GISConfigurationChanged,

        DocRetentionAction = 393216,
        DocRetentionTypeChanged = 393217,
        DocRetentionDateOptionChanged = 393218,
        DocRetentionPeriodChanged = 393219,
        DocRetentionTypeChangedByExternalSystem = 393220,
        DocRetentionDateOptionChangedByExternalSystem = 393221,
        DocRetentionPeriodChangedByExternalSystem = 393222,

        /// <summary>
        /// Category 7: 7 &lt;&lt; 16 = 458752.
        /// </summary>
        DocumentTransferAction = 458752,
        DocTransferSiteSubscribedToPackage = 458753,

        /// <summary>
        /// Parts that the Unity Scripts and Unity Integrations events are combined from:
        /// UnityBase | Added is UnityScriptsConfigurationItemChanged, UnityBase | Changed
        /// UnityScriptsConnectionStringChanged, UnityBase | Imported UnityScriptImportedAssemblyChanged,
        /// UnityBase | Updated UnityScriptProjectChanged, UnityBase | Modified
        /// UnityScriptProjectSettingsChanged; UnityBase | SchemaBase is UnityIntegrationsAction, so
        /// with Added it is UnityIntegrationsChanged and with Changed UnityIntegrationsSettingsChanged.
        /// </summary>
        SchemaBase = 1 << 16,
        UnityBase = 2 << 16,
        Added = 1,
        Changed = 2,
        Imported = 3,
        Updated = 4,
        Modified = 5
    }
}
