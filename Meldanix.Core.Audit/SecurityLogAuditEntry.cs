/*
 * Audit entry for login, licensing, logout, configuration and access events in securitylog. Every
 * SecurityLogEvent packs a category in its high 16 bits and a subaction in the low 16, and
 * LogAction converts that code to and from the separate action and subaction columns. OnBeforeSave
 * re-applies LogAction, so a subclass that fixes its event through the getter still stores it, and
 * then copies a non-zero ExtraInfo1 to the row.
 */
using System;
using FenteLor;

namespace Meldanix.Core.Audit
{
    public class SecurityLogAuditEntry : DBAuditBase<securitylog>
    {
        /// <summary>
        /// Categories: 1 login, 2 licensing, 3 logout and session termination, 4 configuration, 5
        /// access checks; LoginFailure 0x00010007, for example, is action 1, subaction 7.
        /// </summary>
        public enum SecurityLogEvent : long
        {
            /// <summary>The login category (action 1) with no subaction.</summary>
            Login = 0x00010000,
            LoginFailure = 0x00010007,
            LoginLicenseOverage = 0x00010008,
            LoginCoreServices = 0x00010009,
            LoginDisconnectedScanning = 0x0001000A,
            LoginFrontOfficeScanning = 0x0001000B,
            LoginWebClientHTML = 0x0001000C,
            LoginWebClientActiveX = 0x0001000D,
            LoginOnBaseStudio = 0x0001000E,
            LoginUnityClient = 0x0001000F,
            LoginManagementConsole = 0x00010010,
            LoginUnityApi = 0x00010011,
            LoginUnitySchedulerService = 0x00010012,
            LoginRevenueCycleManagement = 0x00010013,
            LoginWebServerPopIntegration = 0x00010014,
            LoginWebServerWorkflowPopIntegration = 0x00010015,
            LoginWebServerWorkViewPopIntegration = 0x00010016,
            LoginWebServerLoginFormProc = 0x00010017,
            LoginWebServerSharedForm = 0x00010018,
            LoginPatientWindow = 0x00010019,
            LoginDeficiencyPop = 0x0001001A,
            LoginExternalAccessClient = 0x0001001B,
            LoginReportingDashboards = 0x0001001C,

            /// <summary>
            /// Licensing events run subactions 1 to 0x12 in one unbroken block: shortages first,
            /// then manual and automatic assignment and revocation, a sync, and tracked-license
            /// states.
            /// </summary>
            LicenseOutOfQuery = 0x00020001,
            LicenseOutOfConcurrent = 0x00020002,
            LicenseOutOfNamed = 0x00020003,
            LicenseOutOfEmailArchiver = 0x00020004,
            LicenseOutOfWorkstation = 0x00020005,
            LicenseOutOfAEApplications = 0x00020006,

            ManualAssignmentNamedUserLicense = 0x00020007,
            ManualRevokedNamedUserLicense = 0x00020008,
            ManualRegisteredWorkstationLicense = 0x00020009,
            ManualRevokedWorkstationLicense = 0x0002000A,

            AutoAssignedNamedUserLicense = 0x0002000B,
            AutoRevokedNamedUserLicense = 0x0002000C,
            AutoRegisteredWorkstationLicense = 0x0002000D,
            AutoRevokedWorkstationLicense = 0x0002000E,

            SynchronizeNamedUserLicenses = 0x0002000F,

            TrackedLicenseAcquired = 0x00020010,
            TrackedLicenseActive = 0x00020011,
            TrackedLicenseReleased = 0x00020012,

            /// <summary>
            /// Subactions are numbered per category, so a logout entry need not share its login
            /// counterpart's number: core services logs in as 0x09 but out as 0x07. Map between
            /// them by name, not by arithmetic.
            /// </summary>
            LogoutCoreServices = 0x00030007,
            LogoutDiconnectedScanning = 0x00030008,
            LogoutFrontOfficeScanning = 0x00030009,
            LogoutWebClientHTML = 0x0003000C,
            LogoutWebClientActiveX = 0x0003000D,
            LogoutOnBaseStudio = 0x0003000E,
            LogoutUnityClient = 0x0003000F,
            LogoutManagementConsole = 0x00030010,
            LogoutUnityApi = 0x00030011,
            LogoutUnitySchedulerService = 0x00030012,
            LogoutRevenueCycleManagement = 0x00030013,
            LogoutWebServerPopIntegration = 0x00030014,
            LogoutWebServerWorkflowPopIntegration = 0x00030015,
            LogoutWebServerWorkViewPopIntegration = 0x00030016,
            LogoutWebServerLoginFormProc = 0x00030017,
            LogoutWebServerSharedForm = 0x00030018,
            LogoutPatientWindow = 0x00030019,
            LogoutDeficiencyPop = 0x0003001A,
            LogoutExternalAccessClient = 0x0003001B,
            LogoutReportingDashboards = 0x0003001C,
            /// <summary>
            /// Session terminations share the logout category and continue its subactions at 0x1D
            /// and 0x1E.
            /// </summary>
            TerminateSessionsForUser = 0x0003001D,
            TerminateSessionsForUserGroupMembers = 0x0003001E,

            /// <summary>
            /// Configuration subactions leave gaps, namely 1, 3, 4, 5 and 8, which no member here
            /// uses.
            /// </summary>
            ConfigChangedUserPassword = 0x00040002,
            ConfigCreatedUser = 0x00040006,
            ConfigDeletedUser = 0x00040007,
            ConfigEnvelopeShared = 0x00040009,
            ConfigProtectedLifeCycleDenied = 0x0004000A,
            ConfigChangedUsername = 0x0004000B,
            ConfigUserAddedToUserGroup = 0x0004000C,
            ConfigUserRemovedFromUserGroup = 0x0004000D,
            ConfigUserAccountLocked = 0x0004000E,
            ConfigUserAccountUnlocked = 0x0004000F,
            ConfigAddedSecurityKeywordToUser = 0x00040010,
            ConfigAddedSecurityKeywordToUserGroup = 0x00040011,
            ConfigRemovedSecurityKeywordFromUser = 0x00040012,
            ConfigRemovedSecurityKeywordFromUserGroup = 0x00040013,
            ConfigRemovedBatchOfSecurityKeywordsFromUser = 0x00040014,
            ConfigRemovedBatchOfSecurityKeywordsFromUserGroup = 0x00040015,
            ConfigUnityScriptsConnectionStringChanged = 0x00040016,
            ConfigUpdatedInstitutionsForUser = 0x00040017,
            ConfigChangedUserAuthenticationToStandard = 0x00040018,
            ConfigChangedUserAuthenticationToExternal = 0x00040019,
            ConfigAddedIndexLimitToUserGroup = 0x0004001A,
            ConfigRemovedIndexLimitFromUserGroup = 0x0004001B,
            ConfigAddedIndexLimitToUser = 0x0004001C,
            ConfigRemovedIndexLimitFromUser = 0x0004001D,
            ConfigRemovedBatchOfIndexLimitsFromUser = 0x0004001E,
            ConfigRemovedBatchOfIndexLimitsFromUserGroup = 0x0004001F,
            ConfigGlobalPasswordReset = 0x00040020,

            WFQueueNoRights = 0x00050001,

            /// <summary>
            /// Parts of the Unity Scripts entries: UnityBase | Updated is
            /// ConfigUnityScriptsConnectionStringChanged.
            /// </summary>
            UnityBase = 0x00040000,
            /// <summary>
            /// Updated on its own is only the low half; combined with UnityBase it gives action 4,
            /// subaction 0x16.
            /// </summary>
            Updated = 0x00000016
        }

        /// <summary>
        /// Category bases, each the action number shifted left 16 bits.
        /// </summary>
        private const long LoginAction = 0x00010000;
        private const long LicensingAction = 0x00020000;
        private const long LogoutAction = 0x00030000;
        private const long ConfigAction = 0x00040000;
        private const long AccessFromAPI_Security = 0x00050000;

        protected sealed override long UserId
        {
            set { DataObject.usernum = value; }
        }
        protected sealed override long WorkstationId
        {
            set { DataObject.registernum = value; }
        }
        protected sealed override DateTime LogTime
        {
            set { DataObject.logdate = value; }
        }
        protected sealed override long SeverityFlag
        {
            set { DataObject.severityflag = value; }
        }
        protected sealed override long TraceLvl
        {
            set { DataObject.tracelvl = value; }
        }
        protected sealed override long Action
        {
            get { return DataObject.actionnum; }
            set { DataObject.actionnum = value; }
        }
        protected sealed override long SubAction
        {
            get { return DataObject.subactionnum; }
            set { DataObject.subactionnum = value; }
        }

        /// <summary>
        /// Readable by subclasses as well as settable; zero means not set.
        /// </summary>
        private long _extraInfo1;
        protected long ExtraInfo1
        {
            get { return _extraInfo1; }
            set { _extraInfo1 = value; }
        }

        /// <summary>
        /// The getter rebuilds the code and the setter splits it: 0x0004000E becomes Action 4 and
        /// SubAction 0x0E. An Action and SubAction pair with no matching member casts to an unnamed
        /// value rather than failing.
        /// </summary>
        public virtual SecurityLogEvent LogAction
        {
            get { return (SecurityLogEvent)((Action << 16) | SubAction); }
            set
            {
                long primAction = System.Convert.ToInt64(value) >> 16;
                long subaction = System.Convert.ToInt64(value) & 0xFFFF;
                Action = primAction;
                SubAction = subaction;
            }
        }

        protected override void OnBeforeSave()
        {
            // Reading then writing LogAction stores what the most derived getter returns; for
            // LoginFailureLogItem that is action 1, subaction 7, whatever was set before.
            LogAction = LogAction;
            WriteTransientValues();
        }

        private void WriteTransientValues()
        {
            // A zero ExtraInfo1 leaves the extrainfo1 column as it already was.
            if (ExtraInfo1 != 0)
                DataObject.extrainfo1 = ExtraInfo1;
        }
    }
}
