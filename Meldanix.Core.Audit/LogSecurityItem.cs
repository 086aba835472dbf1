/*
 * Builds the text and identifiers for security log entries. Each event kind (failed logins,
 * license overages and shortages, license assignment and tracking, client login and logout,
 * session termination, user and user group changes, workflow queue violations) is its own nested
 * class. Every concrete class overrides the sealed FormatMessage method, which fetches a localized
 * resource string for ServerLogLocale and fills it with the item's own properties. Many items also
 * copy an identifier into the inherited ExtraInfo1 or StringParam members as they format. Login
 * and logout items choose their LogAction from a client type, and ModuleNameFromLogEvent turns
 * that action back into a readable module name for the message.
 */
namespace Meldanix.Core.Audit
{
	/// <summary>
	/// Static container only; it holds no state of its own, so the nested items share nothing
	/// except the private ModuleNameFromLogEvent helper.
	/// </summary>
	public static class LogSecurityItem
	{
		/// <summary>
		/// Maps a login or logout event to the module name shown in core login and logoff messages.
		/// The login and logout event for the same client share one case group, so both directions
		/// print the same name.
		/// </summary>
		private static string ModuleNameFromLogEvent(SecurityLogAuditEntry.SecurityLogEvent Event)
		{
			switch (Event)
			{
			case SecurityLogAuditEntry.SecurityLogEvent.LoginFrontOfficeScanning:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutFrontOfficeScanning:
				return "Front Office Scanning";
			case SecurityLogAuditEntry.SecurityLogEvent.LoginDisconnectedScanning:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutDiconnectedScanning:
				return "Disconnected Scanning";
			case SecurityLogAuditEntry.SecurityLogEvent.LoginOnBaseStudio:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutOnBaseStudio:
				return "Studio";
			case SecurityLogAuditEntry.SecurityLogEvent.LoginUnityClient:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutUnityClient:
				return "Unity Client";
			case SecurityLogAuditEntry.SecurityLogEvent.LoginWebClientActiveX:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutWebClientActiveX:
				return "ActiveX Web Client";
			case SecurityLogAuditEntry.SecurityLogEvent.LoginWebClientHTML:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutWebClientHTML:
				return "HTML Web Client";
			case SecurityLogAuditEntry.SecurityLogEvent.LoginManagementConsole:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutManagementConsole:
				return "Management Console";
			case SecurityLogAuditEntry.SecurityLogEvent.LoginUnityApi:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutUnityApi:
				return "Unity Api";
			case SecurityLogAuditEntry.SecurityLogEvent.LoginUnitySchedulerService:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutUnitySchedulerService:
				return "Unity Scheduler Service";
			case SecurityLogAuditEntry.SecurityLogEvent.LoginRevenueCycleManagement:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutRevenueCycleManagement:
				return "Revenue Cycle Management Client";
			case SecurityLogAuditEntry.SecurityLogEvent.LoginWebServerPopIntegration:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutWebServerPopIntegration:
				return "Web Server Pop Integration";
			case SecurityLogAuditEntry.SecurityLogEvent.LoginWebServerWorkflowPopIntegration:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutWebServerWorkflowPopIntegration:
				return "Workflow Pop Integration";
			case SecurityLogAuditEntry.SecurityLogEvent.LoginWebServerWorkViewPopIntegration:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutWebServerWorkViewPopIntegration:
				return "WorkView Pop Integration";
			case SecurityLogAuditEntry.SecurityLogEvent.LoginDeficiencyPop:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutDeficiencyPop:
				return "DeficiencyPop";
			case SecurityLogAuditEntry.SecurityLogEvent.LoginPatientWindow:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutPatientWindow:
				return "Patient Window";
			case SecurityLogAuditEntry.SecurityLogEvent.LoginExternalAccessClient:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutExternalAccessClient:
				return "External Access Client";
			case SecurityLogAuditEntry.SecurityLogEvent.LoginWebServerSharedForm:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutWebServerSharedForm:
				return "Web Server Shared Form";
			case SecurityLogAuditEntry.SecurityLogEvent.LoginWebServerLoginFormProc:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutWebServerLoginFormProc:
				return "Web Server LoginFormProc";
			case SecurityLogAuditEntry.SecurityLogEvent.LoginReportingDashboards:
			case SecurityLogAuditEntry.SecurityLogEvent.LogoutReportingDashboards:
				return "Reporting Viewer";
			// Reached by LoginCoreServices and LogoutCoreServices, which have no case of their
			// own, and by any event not listed above. For example, ClientType Generic sets the
			// action to LoginCoreServices, and this branch returns "Core Services".
			default:
				return "Core Services";
			}
		}

		/// <summary>
		/// The failure items override only FormatMessage here. Each passes the base's UserName as
		/// the single format argument after the locale, and only the resource key differs between
		/// them.
		/// </summary>
		internal class LoginFailureImproperPermissions : LoginFailureLogItem
		{
			protected sealed override string FormatMessage()
			{
				// The message names the user from UserName and reads ServerLogLocale from the base
				// type, so both must be set before formatting.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_LOGINFAILURE_IMPROPERPERMISSIONS", ServerLogLocale, UserName);
			}
		}

		internal class LoginFailureLockedOutUser : LoginFailureLogItem
		{
			protected sealed override string FormatMessage()
			{
				// This is the only failure key in the group without the LOGX segment. It is passed
				// through unchanged.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGINFAILURE_LOCKEDOUT", ServerLogLocale, UserName);
			}
		}

		internal class LoginFailureInvalidUser : LoginFailureLogItem
		{
			protected sealed override string FormatMessage()
			{
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_LOGINFAILURE_INVALIDUSER", ServerLogLocale, UserName);
			}
		}

		internal class LoginFailureTimeOutOfSync : LoginFailureLogItem
		{
			protected sealed override string FormatMessage()
			{
				// Same one-argument pattern. Only the resource key separates this failure case
				// from the others.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_LOGINFAILURE_TIMESYNC", ServerLogLocale, UserName);
			}
		}

		internal class LoginFailureReplayAttack : LoginFailureLogItem
		{
			protected sealed override string FormatMessage()
			{
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_LOGINFAILURE_REPLAY", ServerLogLocale, UserName);
			}
		}

		internal class LoginFailureInvalidPassword : LoginFailureLogItem
		{
			protected sealed override string FormatMessage()
			{
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_LOGINFAILURE_INVALIDPASSWORD", ServerLogLocale, UserName);
			}
		}

		internal class LoginFailureGeneric : LoginFailureLogItem
		{
			protected sealed override string FormatMessage()
			{
				// Covers a login failure with no more specific class. It is formatted exactly like
				// the specific ones, with just the user name.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_LOGINFAILURE_GENERIC", ServerLogLocale, UserName);
			}
		}

		internal class LoginFailureConcurrentClient : LoginFailureLogItem
		{
			protected sealed override string FormatMessage()
			{
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_LOGINFAILURE_NOCONCURRENTCLIENT", ServerLogLocale, UserName);
			}
		}

		/// <summary>
		/// Shared base for the three license overage items. The abstract modifier and protected
		/// constructor mean it can only be created through a subclass. Every subclass logs the same
		/// LoginLicenseOverage action and differs only in its resource key.
		/// </summary>
		internal abstract class LicenseOverageLogItem : StandardSecurityLogItem
		{
			/// <summary>
			/// Set by callers and read only when the message is formatted. Unlike ProductID and
			/// ClientName, this count is not stored in an inherited member.
			/// </summary>
			private long _numLicenses;

			private long _maxLicenses;

			/// <summary>
			/// Fixed for every overage subclass, so the concurrent, named-user and assignment cases
			/// all record the same action and can only be told apart by their message text.
			/// </summary>
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.LoginLicenseOverage;

			/// <summary>
			/// Stored in the inherited ExtraInfo1 rather than a field of its own, so setting
			/// ProductID overwrites any other value kept there. The public setter and protected
			/// getter let callers write it while only subclasses read it.
			/// </summary>
			public long ProductID
			{
				protected get
				{
					return ExtraInfo1;
				}
				set
				{
					ExtraInfo1 = value;
				}
			}

			/// <summary>
			/// Aliases the inherited StringParam. A later write to StringParam through another path
			/// replaces the client name.
			/// </summary>
			public string ClientName
			{
				protected get
				{
					return StringParam;
				}
				set
				{
					StringParam = value;
				}
			}

			/// <summary>
			/// Current license count. It is the second format argument after ClientName, and
			/// MaxLicenses is the third.
			/// </summary>
			public long NumberLicenses
			{
				protected get
				{
					return _numLicenses;
				}
				set
				{
					_numLicenses = value;
				}
			}

			public long MaxLicenses
			{
				protected get
				{
					return _maxLicenses;
				}
				set
				{
					_maxLicenses = value;
				}
			}

			protected LicenseOverageLogItem()
			{
			}
		}

		/// <summary>
		/// Overage for concurrent licensing. The arguments are the client name, the number in use
		/// and the maximum, in that order.
		/// </summary>
		internal class LoginLicenseOverageConcurrent : LicenseOverageLogItem
		{
			protected sealed override string FormatMessage()
			{
				return Meldanix.Localization.Strings.GetString("STR_RC_LOG_EXCEEDED_CONCURRENT_LICENSING", ServerLogLocale, ClientName, NumberLicenses, MaxLicenses);
			}
		}

		internal class LoginLicenseOverageNamedUser : LicenseOverageLogItem
		{
			protected sealed override string FormatMessage()
			{
				// Same argument order as the concurrent case, under the key for simultaneous
				// named-user logins.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOG_GRANTED_OVERAGE_FOR_SIMULTANEOUS_LOGINS", ServerLogLocale, ClientName, NumberLicenses, MaxLicenses);
			}
		}

		internal class AssignmentLicenseOverageNamedUser : LicenseOverageLogItem
		{
			protected sealed override string FormatMessage()
			{
				// Same three arguments, under the key for a named-user assignment that went over
				// the limit.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOG_GRANTED_OVERAGE_FOR_NAMEDUSER_ASSIGNMENT", ServerLogLocale, ClientName, NumberLicenses, MaxLicenses);
			}
		}

		/// <summary>
		/// Query-count overage. It shares the LoginLicenseOverage action with the license overage
		/// items but does not derive from their base. The counts live only in private fields with
		/// private getters, so nothing is written to ExtraInfo1 or StringParam.
		/// </summary>
		internal class LoginLicenseOverageQuery : StandardSecurityLogItem
		{
			private long _numQueries;

			private long _maxQueries;

			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.LoginLicenseOverage;

			public long NumberQueries
			{
				private get
				{
					return _numQueries;
				}
				set
				{
					_numQueries = value;
				}
			}

			public long MaxQueries
			{
				private get
				{
					return _maxQueries;
				}
				set
				{
					_maxQueries = value;
				}
			}

			protected sealed override string FormatMessage()
			{
				// Only the two counts fill the message. No user or client name appears in it.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_APILICENSEEXCEEDED", ServerLogLocale, NumberQueries, MaxQueries);
			}
		}

		/// <summary>
		/// Login entry for a client session. _action starts as LoginCoreServices, so an item whose
		/// ClientType is never set logs as a core services login. Setting ClientType recomputes
		/// _action right away.
		/// </summary>
		internal class LoginCoreServices : StandardSecurityLogItem
		{
			private SecurityLogAuditEntry.SecurityLogEvent _action = SecurityLogAuditEntry.SecurityLogEvent.LoginCoreServices;

			/// <summary>
			/// Starts empty rather than null, so FormatMessage adds no suffix unless a caller
			/// supplies text.
			/// </summary>
			private string _additionalInformation = string.Empty;

			private Meldanix.Common.Core.LoginClientType _type;

			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => _action;

			public string AdditionalInformation
			{
				get
				{
					return _additionalInformation;
				}
				set
				{
					_additionalInformation = value;
				}
			}

			/// <summary>
			/// The setter stores the value first and then maps it to an action. An unmapped value
			/// still leaves _type changed, while _action keeps its previous value when the mapping
			/// throws.
			/// </summary>
			public Meldanix.Common.Core.LoginClientType ClientType
			{
				get
				{
					return _type;
				}
				set
				{
					_type = value;
					SetLogActionFromClientType();
				}
			}

			/// <summary>
			/// Reads the current Session and dereferences Session.User and the lookups for its data
			/// source, so a session with a user and a data source name must exist when this runs. A
			/// missing workstation only yields an empty name and is the one null case handled here.
			/// </summary>
			protected sealed override string FormatMessage()
			{
				Session session = Session;
				string workstationName = session.Workstation != null ? session.Workstation.Name : string.Empty;
				// The core version and the second workstation name come from lookups by data
				// source name, not from the session's own workstation. The message therefore
				// carries both the client's workstation and the one registered for the data
				// source.
				string coreVersion = SystemProperties.GetSystemProperties(session.DataSourceName).CoreVersion;
				string name = DataSource.GetWorkstation(session.DataSourceName).Name;
				string databaseProvidersString = Meldanix.Data.Database.OnBaseDatabase.GetOnBaseDatabaseProperties(session.DataSourceName).DatabaseProvider + " (" + ")";
				// Uses _action, not _type, so the module name always agrees with the logged
				// LogAction.
				string moduleName = ModuleNameFromLogEvent(_action);
				// Non-empty extra text becomes ", " plus the text. With "retry", for example, the
				// final message ends in ", retry". An empty or null value adds nothing.
				string additionalText = (string.IsNullOrEmpty(_additionalInformation) ? string.Empty : (", " + _additionalInformation));
				// The session ID is written to ExtraInfo1 as a side effect of formatting, so
				// ExtraInfo1 holds it only after FormatMessage has run.
				ExtraInfo1 = session.SessionID;
				// Arguments in order: the user's display name, the module, the session
				// workstation, the data source workstation, the core version, the session ID and
				// the database provider text. The additional text is appended after localization,
				// so it never passes through the resource format.
				return Meldanix.Localization.Strings.GetString("STR_RC_SECLOG_CORELOGIN", ServerLogLocale, session.User.DisplayName, moduleName, workstationName, name, coreVersion, session.SessionID, databaseProvidersString) + additionalText;
			}

			/// <summary>
			/// Turns each known client type into its login event. Any client type without a case
			/// throws, so a new client type needs a case here and in LogoutCoreServices, plus a
			/// matching pair in ModuleNameFromLogEvent to get its own module name.
			/// </summary>
			private void SetLogActionFromClientType()
			{
				switch (_type)
				{
				case Meldanix.Common.Core.LoginClientType.Generic:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginCoreServices;
					break;
				case Meldanix.Common.Core.LoginClientType.DisconnectedScanning:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginDisconnectedScanning;
					break;
				case Meldanix.Common.Core.LoginClientType.FrontOfficeScanning:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginFrontOfficeScanning;
					break;
				case Meldanix.Common.Core.LoginClientType.Console:
					// The Console client type maps to the event whose logout twin is
					// LogoutOnBaseStudio. Its module name comes from that case group in
					// ModuleNameFromLogEvent.
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginOnBaseStudio;
					break;
				case Meldanix.Common.Core.LoginClientType.UnityClient:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginUnityClient;
					break;
				case Meldanix.Common.Core.LoginClientType.WebClientActiveX:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginWebClientActiveX;
					break;
				case Meldanix.Common.Core.LoginClientType.WebClientHtml:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginWebClientHTML;
					break;
				case Meldanix.Common.Core.LoginClientType.ManagementConsole:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginManagementConsole;
					break;
				case Meldanix.Common.Core.LoginClientType.UnityApi:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginUnityApi;
					break;
				case Meldanix.Common.Core.LoginClientType.UnitySchedulerService:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginUnitySchedulerService;
					break;
				case Meldanix.Common.Core.LoginClientType.RevenueCycleManagement:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginRevenueCycleManagement;
					break;
				case Meldanix.Common.Core.LoginClientType.WebServerPopIntegration:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginWebServerPopIntegration;
					break;
				case Meldanix.Common.Core.LoginClientType.WebServerWorkflowPopIntegration:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginWebServerWorkflowPopIntegration;
					break;
				case Meldanix.Common.Core.LoginClientType.WebServerWorkViewPopIntegration:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginWebServerWorkViewPopIntegration;
					break;
				case Meldanix.Common.Core.LoginClientType.DeficiencyPopModule:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginDeficiencyPop;
					break;
				case Meldanix.Common.Core.LoginClientType.PatientWindow:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginPatientWindow;
					break;
				case Meldanix.Common.Core.LoginClientType.ExternalAccess:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginExternalAccessClient;
					break;
				case Meldanix.Common.Core.LoginClientType.WebServerSharedFormModule:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginWebServerSharedForm;
					break;
				case Meldanix.Common.Core.LoginClientType.WebServerLoginFormProcModule:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginWebServerLoginFormProc;
					break;
				case Meldanix.Common.Core.LoginClientType.ReportingDashboardsModule:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LoginReportingDashboards;
					break;
				default:
					// Thrown from the ClientType setter, so an invalid client type fails when it
					// is assigned, not later when the message is formatted.
					throw new global::System.Exception("A valid Client Type is required for Security Log login messages.");
				}
			}
		}

		/// <summary>
		/// Logged when no concurrent license is left. The message has no parameters besides the
		/// locale, and nothing is copied into ExtraInfo1.
		/// </summary>
		public class LicenseOutOfConcurrent : StandardSecurityLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.LicenseOutOfConcurrent;

			protected sealed override string FormatMessage()
			{
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_APIOUTOFCONCURRENT", ServerLogLocale);
			}
		}

		public class LicenseOutOfNamed : StandardSecurityLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.LicenseOutOfNamed;

			protected sealed override string FormatMessage()
			{
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_APIOUTOFNAMED", ServerLogLocale);
			}
		}

		/// <summary>
		/// Logged when no workstation license is left. Both properties are plain strings that feed
		/// the message only and are not kept in the inherited members.
		/// </summary>
		public class LicenseOutOfWorkstation : StandardSecurityLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.LicenseOutOfWorkstation;

			public string WorkstationName { get; set; }

			public string ProductType { get; set; }

			protected sealed override string FormatMessage()
			{
				// A null WorkstationName or ProductType is passed through as it is, and the
				// resource formatting decides how it appears.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_OUTOFWORKSTATION", ServerLogLocale, WorkstationName, ProductType);
			}
		}

		/// <summary>
		/// Fixed message with only the locale. The event name uses the LicenseOutOfAEApplications
		/// action.
		/// </summary>
		public class LicenseApplicationEnablerExcededApplications : StandardSecurityLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.LicenseOutOfAEApplications;

			protected sealed override string FormatMessage()
			{
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_AEEXCEEDEDAPPLICATIONS", ServerLogLocale);
			}
		}

		/// <summary>
		/// ProductType is kept in ExtraInfo1 as its underlying long and cast back when read. The
		/// recorded ID and the name in the message therefore come from the same value.
		/// </summary>
		public class ManualAssignmentNamedUserLicense : StandardSecurityLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ManualAssignmentNamedUserLicense;

			public Meldanix.ProductType ProductType
			{
				private get
				{
					return (Meldanix.ProductType)ExtraInfo1;
				}
				set
				{
					ExtraInfo1 = (long)value;
				}
			}

			public User User { get; set; }

			protected sealed override string FormatMessage()
			{
				// Enum.GetName prints the member name of the product type, or gives null when the
				// stored long matches no defined member. User must be set, because its Name and ID
				// are read with no check.
				return Meldanix.Localization.Strings.GetString("STR_LOGX_ASSIGNNAMEDLICENSE", ServerLogLocale, global::System.Enum.GetName(typeof(Meldanix.ProductType), ProductType), User.Name, User.ID);
			}
		}

		/// <summary>
		/// Mirrors the manual assignment item with the revoke resource key and action. ProductType
		/// likewise round-trips through ExtraInfo1.
		/// </summary>
		public class ManualRevokedNamedUserLicense : StandardSecurityLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ManualRevokedNamedUserLicense;

			public Meldanix.ProductType ProductType
			{
				private get
				{
					return (Meldanix.ProductType)ExtraInfo1;
				}
				set
				{
					ExtraInfo1 = (long)value;
				}
			}

			public User User { get; set; }

			protected sealed override string FormatMessage()
			{
				// Same argument order as the assignment message: product name, user name, then
				// user ID.
				return Meldanix.Localization.Strings.GetString("STR_LOGX_REVOKEDNAMEDLICENSE", ServerLogLocale, global::System.Enum.GetName(typeof(Meldanix.ProductType), ProductType), User.Name, User.ID);
			}
		}

		/// <summary>
		/// The three tracked-license items (acquired, active, released) share one shape.
		/// ProductType is stored in ExtraInfo1, and the message gets the product name plus the
		/// user's name and ID.
		/// </summary>
		public class TrackedLicenseAcquired : StandardSecurityLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.TrackedLicenseAcquired;

			public Meldanix.ProductType ProductType
			{
				private get
				{
					return (Meldanix.ProductType)ExtraInfo1;
				}
				set
				{
					ExtraInfo1 = (long)value;
				}
			}

			public User User { get; set; }

			protected sealed override string FormatMessage()
			{
				// User is read here with no null check, so it must be set before the item is
				// formatted.
				return Meldanix.Localization.Strings.GetString("STR_LOGX_TRACKEDLICENSEBEGIN", ServerLogLocale, global::System.Enum.GetName(typeof(Meldanix.ProductType), ProductType), User.Name, User.ID);
			}
		}

		public class TrackedLicenseActive : StandardSecurityLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.TrackedLicenseActive;

			public Meldanix.ProductType ProductType
			{
				private get
				{
					return (Meldanix.ProductType)ExtraInfo1;
				}
				set
				{
					ExtraInfo1 = (long)value;
				}
			}

			public User User { get; set; }

			protected sealed override string FormatMessage()
			{
				// Same arguments as the acquired message, under the key for a license that is
				// still active.
				return Meldanix.Localization.Strings.GetString("STR_LOGX_TRACKEDLICENSEACTIVE", ServerLogLocale, global::System.Enum.GetName(typeof(Meldanix.ProductType), ProductType), User.Name, User.ID);
			}
		}

		public class TrackedLicenseReleased : StandardSecurityLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.TrackedLicenseReleased;

			public Meldanix.ProductType ProductType
			{
				private get
				{
					return (Meldanix.ProductType)ExtraInfo1;
				}
				set
				{
					ExtraInfo1 = (long)value;
				}
			}

			public User User { get; set; }

			protected sealed override string FormatMessage()
			{
				// Same arguments as the acquired message, under the key for a released license.
				return Meldanix.Localization.Strings.GetString("STR_LOGX_TRACKEDLICENSEEND", ServerLogLocale, global::System.Enum.GetName(typeof(Meldanix.ProductType), ProductType), User.Name, User.ID);
			}
		}

		/// <summary>
		/// Workstation registration counterpart of the named-user items. ProductType goes to
		/// ExtraInfo1, and the register's name and number are used only in the message.
		/// </summary>
		public class ManualRegisteredWorkstationLicense : StandardSecurityLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ManualRegisteredWorkstationLicense;

			public Meldanix.ProductType ProductType
			{
				private get
				{
					return (Meldanix.ProductType)ExtraInfo1;
				}
				set
				{
					ExtraInfo1 = (long)value;
				}
			}

			public string RegisterName { get; set; }

			public long RegisterNum { get; set; }

			protected sealed override string FormatMessage()
			{
				// Arguments: the product type name (null for an undefined value), the register
				// name, then the register number.
				return Meldanix.Localization.Strings.GetString("STR_LOGX_REGISTEREDWKSTNLICENSE", ServerLogLocale, global::System.Enum.GetName(typeof(Meldanix.ProductType), ProductType), RegisterName, RegisterNum);
			}
		}

		/// <summary>
		/// Revocation twin of the registered workstation item, with the same property layout and
		/// argument order.
		/// </summary>
		public class ManualRevokedWorkstationLicense : StandardSecurityLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ManualRevokedWorkstationLicense;

			public Meldanix.ProductType ProductType
			{
				private get
				{
					return (Meldanix.ProductType)ExtraInfo1;
				}
				set
				{
					ExtraInfo1 = (long)value;
				}
			}

			public string RegisterName { get; set; }

			public long RegisterNum { get; set; }

			protected sealed override string FormatMessage()
			{
				return Meldanix.Localization.Strings.GetString("STR_LOGX_REVOKEDWKSTNLICENSE", ServerLogLocale, global::System.Enum.GetName(typeof(Meldanix.ProductType), ProductType), RegisterName, RegisterNum);
			}
		}

		/// <summary>
		/// Records who ran a named-user license sync. The acting user comes from the session
		/// instead of a property.
		/// </summary>
		public class SynchronizeNamedUserLicenses : StandardSecurityLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.SynchronizeNamedUserLicenses;

			protected sealed override string FormatMessage()
			{
				// ExtraInfo1 receives the acting user's ID during formatting, so it is only filled
				// once FormatMessage has run.
				ExtraInfo1 = Session.User.ID;
				return Meldanix.Localization.Strings.GetString("STR_LOGX_SYNCNAMEDUSERSLICENSES", ServerLogLocale, Session.User.Name, Session.User.ID);
			}
		}

		/// <summary>
		/// Logoff counterpart of LoginCoreServices with the same fields and flow. _action starts as
		/// LogoutCoreServices, and its client type switch maps to the logout events instead.
		/// </summary>
		internal class LogoutCoreServices : StandardSecurityLogItem
		{
			private SecurityLogAuditEntry.SecurityLogEvent _action = SecurityLogAuditEntry.SecurityLogEvent.LogoutCoreServices;

			private string _additionalInformation = string.Empty;

			private Meldanix.Common.Core.LoginClientType _type;

			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => _action;

			public string AdditionalInformation
			{
				get
				{
					return _additionalInformation;
				}
				set
				{
					_additionalInformation = value;
				}
			}

			public Meldanix.Common.Core.LoginClientType ClientType
			{
				get
				{
					return _type;
				}
				set
				{
					_type = value;
					SetLogActionFromClientType();
				}
			}

			protected sealed override string FormatMessage()
			{
				Session session = Session;
				string workstationName = session.Workstation != null ? session.Workstation.Name : string.Empty;
				string coreVersion = SystemProperties.GetSystemProperties(session.DataSourceName).CoreVersion;
				string name = DataSource.GetWorkstation(session.DataSourceName).Name;
				// The provider text is built in exactly the same way as in the login message, so
				// login and logoff entries stay alike.
				string databaseProvider = Meldanix.Data.Database.OnBaseDatabase.GetOnBaseDatabaseProperties(session.DataSourceName).DatabaseProvider + " (" + ")";
				// The logout event resolves to the same module name as its login twin, because
				// ModuleNameFromLogEvent groups each pair.
				string moduleName = ModuleNameFromLogEvent(_action);
				string value = (string.IsNullOrEmpty(_additionalInformation) ? string.Empty : (", " + _additionalInformation));
				// As in the login item, the session ID is copied into ExtraInfo1 only when the
				// message is formatted.
				ExtraInfo1 = session.SessionID;
				// Uses the logoff resource key with the same seven arguments, in the same order as
				// the login message, followed by the optional suffix.
				return Meldanix.Localization.Strings.GetString("STR_RC_SECLOG_CORELOGOFF", ServerLogLocale, session.User.DisplayName, moduleName, workstationName, name, coreVersion, session.SessionID, databaseProvider) + value;
			}

			private void SetLogActionFromClientType()
			{
				switch (_type)
				{
				case Meldanix.Common.Core.LoginClientType.Generic:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutCoreServices;
					break;
				case Meldanix.Common.Core.LoginClientType.DisconnectedScanning:
					// The enum member is spelled LogoutDiconnectedScanning, and it is used under
					// that spelling here and in ModuleNameFromLogEvent.
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutDiconnectedScanning;
					break;
				case Meldanix.Common.Core.LoginClientType.FrontOfficeScanning:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutFrontOfficeScanning;
					break;
				case Meldanix.Common.Core.LoginClientType.Console:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutOnBaseStudio;
					break;
				case Meldanix.Common.Core.LoginClientType.UnityClient:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutUnityClient;
					break;
				case Meldanix.Common.Core.LoginClientType.WebClientActiveX:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutWebClientActiveX;
					break;
				case Meldanix.Common.Core.LoginClientType.WebClientHtml:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutWebClientHTML;
					break;
				case Meldanix.Common.Core.LoginClientType.ManagementConsole:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutManagementConsole;
					break;
				case Meldanix.Common.Core.LoginClientType.UnityApi:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutUnityApi;
					break;
				case Meldanix.Common.Core.LoginClientType.UnitySchedulerService:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutUnitySchedulerService;
					break;
				case Meldanix.Common.Core.LoginClientType.RevenueCycleManagement:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutRevenueCycleManagement;
					break;
				case Meldanix.Common.Core.LoginClientType.WebServerPopIntegration:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutWebServerPopIntegration;
					break;
				case Meldanix.Common.Core.LoginClientType.WebServerWorkflowPopIntegration:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutWebServerWorkflowPopIntegration;
					break;
				case Meldanix.Common.Core.LoginClientType.WebServerWorkViewPopIntegration:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutWebServerWorkViewPopIntegration;
					break;
				case Meldanix.Common.Core.LoginClientType.DeficiencyPopModule:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutDeficiencyPop;
					break;
				case Meldanix.Common.Core.LoginClientType.PatientWindow:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutPatientWindow;
					break;
				case Meldanix.Common.Core.LoginClientType.ExternalAccess:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutExternalAccessClient;
					break;
				case Meldanix.Common.Core.LoginClientType.WebServerSharedFormModule:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutWebServerSharedForm;
					break;
				case Meldanix.Common.Core.LoginClientType.WebServerLoginFormProcModule:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutWebServerLoginFormProc;
					break;
				case Meldanix.Common.Core.LoginClientType.ReportingDashboardsModule:
					_action = SecurityLogAuditEntry.SecurityLogEvent.LogoutReportingDashboards;
					break;
				default:
					// Same rule as the login switch: an unmapped client type is rejected when it
					// is assigned.
					throw new global::System.Exception("A valid Client Type is required for Security Log logout messages.");
				}
			}
		}

		/// <summary>
		/// Logged when a user's active sessions are removed. Two users are involved: the message
		/// names the target User, and ExtraInfo1 records the acting session user.
		/// </summary>
		internal class DeletedActiveSessionTrackingForUser : StandardSecurityLogItem
		{
			public User User { get; set; }

			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.TerminateSessionsForUser;

			protected sealed override string FormatMessage()
			{
				// This is the ID of the user running the session, not of the User property, so the
				// two can differ.
				ExtraInfo1 = Session.User.ID;
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_INVALIDATEDUSERSESSION", ServerLogLocale, User.Name, User.ID);
			}
		}

		/// <summary>
		/// Group version of the session removal entry. The message names the group, and ExtraInfo1
		/// again gets the acting session user's ID.
		/// </summary>
		internal class DeletedActiveSessionTrackingForUserGroupMembers : StandardSecurityLogItem
		{
			public UserGroup UserGroup { get; set; }

			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.TerminateSessionsForUserGroupMembers;

			protected sealed override string FormatMessage()
			{
				ExtraInfo1 = Session.User.ID;
				// UserGroup must be set, because its Name and ID are dereferenced with no check.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_INVALIDATEDUSERSESSIONFORGROUP", ServerLogLocale, UserGroup.Name, UserGroup.ID);
			}
		}

		/// <summary>
		/// The user config items read User from the UserConfigLogItem base. This one formats only
		/// the display name and ID.
		/// </summary>
		public class ConfigActionChangedUserPassword : UserConfigLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigChangedUserPassword;

			protected sealed override string FormatMessage()
			{
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_CHANGEDPASSWORD", ServerLogLocale, User.DisplayName, User.ID);
			}
		}

		public class ConfigActionUserAddedToUserGroup : UserConfigLogItem
		{
			/// <summary>
			/// The target group is only used for the message. The ID copied to ExtraInfo1 is the
			/// user's.
			/// </summary>
			public UserGroup UserGroup { get; set; }

			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigUserAddedToUserGroup;

			protected sealed override string FormatMessage()
			{
				// Assigned before formatting, so ExtraInfo1 holds the user ID even if the resource
				// lookup later fails.
				ExtraInfo1 = User.ID;
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_USERADDEDTOUSERGROUP", ServerLogLocale, User.Name, UserGroup.Name);
			}
		}

		public class ConfigActionUserRemovedFromUserGroup : UserConfigLogItem
		{
			public UserGroup UserGroup { get; set; }

			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigUserRemovedFromUserGroup;

			protected sealed override string FormatMessage()
			{
				ExtraInfo1 = User.ID;
				// Same arguments as the add message, user name then group name, under the removal
				// key.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_USERREMOVEDFROMUSERGROUP", ServerLogLocale, User.Name, UserGroup.Name);
			}
		}

		public class ConfigActionUserAccountLocked : UserConfigLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigUserAccountLocked;

			protected sealed override string FormatMessage()
			{
				ExtraInfo1 = User.ID;
				// Only the user name fills the message, and the user ID goes to ExtraInfo1.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_USERACCOUNTLOCKED", ServerLogLocale, User.Name);
			}
		}

		public class ConfigActionUserAccountUnlocked : UserConfigLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigUserAccountUnlocked;

			protected sealed override string FormatMessage()
			{
				ExtraInfo1 = User.ID;
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_USERACCOUNTUNLOCKED", ServerLogLocale, User.Name);
			}
		}

		/// <summary>
		/// The keyword add and remove items require KeywordType, and the explicit check turns a
		/// missing value into a NullReferenceException with a descriptive message.
		/// </summary>
		public class ConfigActionAddedSecurityKeywordToUser : UserConfigLogItem
		{
			public Meldanix.Keywords.IKeywordType KeywordType { get; set; }

			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigAddedSecurityKeywordToUser;

			protected sealed override string FormatMessage()
			{
				// Checked before ExtraInfo1 is assigned, so a missing keyword type leaves
				// ExtraInfo1 untouched.
				if (KeywordType == null)
				{
					throw new global::System.NullReferenceException("KeywordType cannot be null when attempting to log adding a security keyword to a User");
				}
				ExtraInfo1 = User.ID;
				// Arguments: the keyword type's name and ID, then the user's name. The index-limit
				// messages add the user ID as well.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_SECURITYKEYWORDADDEDTOUSERACCOUNT", ServerLogLocale, KeywordType.Name, KeywordType.ID, User.Name);
			}
		}

		public class ConfigActionAddedIndexLimitToUser : UserConfigLogItem
		{
			public Meldanix.Keywords.IKeywordType KeywordType { get; set; }

			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigAddedIndexLimitToUser;

			protected sealed override string FormatMessage()
			{
				if (KeywordType == null)
				{
					throw new global::System.NullReferenceException("KeywordType cannot be null when attempting to log adding an index limit to a User");
				}
				ExtraInfo1 = User.ID;
				// The index-limit message takes four arguments, ending with the user ID after the
				// name.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_ADDEDINDEXLIMITTOUSER", ServerLogLocale, KeywordType.Name, KeywordType.ID, User.Name, User.ID);
			}
		}

		/// <summary>
		/// Group counterpart of the keyword add item. UserGroup comes from the
		/// UserGroupConfigLogItem base, and its ID rather than a user ID goes to ExtraInfo1.
		/// </summary>
		public class ConfigActionAddedSecurityKeywordToUserGroup : UserGroupConfigLogItem
		{
			public Meldanix.Keywords.IKeywordType KeywordType { get; set; }

			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigAddedSecurityKeywordToUserGroup;

			protected sealed override string FormatMessage()
			{
				if (KeywordType == null)
				{
					throw new global::System.NullReferenceException("KeywordType cannot be null when attempting to log adding a security keyword to a UserGroup");
				}
				ExtraInfo1 = UserGroup.ID;
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_SECURITYKEYWORDADDEDTOUSERGROUP", ServerLogLocale, KeywordType.Name, KeywordType.ID, UserGroup.Name);
			}
		}

		public class ConfigActionAddedIndexLimitToUserGroup : UserGroupConfigLogItem
		{
			public Meldanix.Keywords.IKeywordType KeywordType { get; set; }

			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigAddedIndexLimitToUserGroup;

			protected sealed override string FormatMessage()
			{
				if (KeywordType == null)
				{
					throw new global::System.NullReferenceException("KeywordType cannot be null when attempting to log adding an index limit to a UserGroup");
				}
				ExtraInfo1 = UserGroup.ID;
				// Four arguments: the keyword type's name and ID, then the group's name and ID.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_ADDEDINDEXLIMITTOUSERGROUP", ServerLogLocale, KeywordType.Name, KeywordType.ID, UserGroup.Name, UserGroup.ID);
			}
		}

		public class ConfigActionRemovedSecurityKeywordFromUser : UserConfigLogItem
		{
			public Meldanix.Keywords.IKeywordType KeywordType { get; set; }

			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigRemovedSecurityKeywordFromUser;

			protected sealed override string FormatMessage()
			{
				if (KeywordType == null)
				{
					throw new global::System.NullReferenceException("KeywordType cannot be null when attempting to log removing a security keyword from a User");
				}
				ExtraInfo1 = User.ID;
				// Same three arguments as the add message, under the removal key.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_SECURITYKEYWORDREMOVEDFROMUSERACCOUNT", ServerLogLocale, KeywordType.Name, KeywordType.ID, User.Name);
			}
		}

		public class ConfigActionRemovedIndexLimitFromUser : UserConfigLogItem
		{
			public Meldanix.Keywords.IKeywordType KeywordType { get; set; }

			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigRemovedIndexLimitFromUser;

			protected sealed override string FormatMessage()
			{
				if (KeywordType == null)
				{
					throw new global::System.NullReferenceException("KeywordType cannot be null when attempting to log removing an index limit from a User");
				}
				ExtraInfo1 = User.ID;
				// Same four arguments as the index-limit add message, under the removal key.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_REMOVEDINDEXLIMITFROMUSER", ServerLogLocale, KeywordType.Name, KeywordType.ID, User.Name, User.ID);
			}
		}

		public class ConfigActionRemovedSecurityKeywordFromUserGroup : UserGroupConfigLogItem
		{
			public Meldanix.Keywords.IKeywordType KeywordType { get; set; }

			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigRemovedSecurityKeywordFromUserGroup;

			protected sealed override string FormatMessage()
			{
				if (KeywordType == null)
				{
					throw new global::System.NullReferenceException("KeywordType cannot be null when attempting to log removing a security keyword from a UserGroup");
				}
				ExtraInfo1 = UserGroup.ID;
				// Arguments: the keyword type's name and ID, then the group name. There is no
				// group ID, unlike the group index-limit messages.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_SECURITYKEYWORDREMOVEDFROMUSERGROUP", ServerLogLocale, KeywordType.Name, KeywordType.ID, UserGroup.Name);
			}
		}

		public class ConfigActionRemovedIndexLimitFromUserGroup : UserGroupConfigLogItem
		{
			public Meldanix.Keywords.IKeywordType KeywordType { get; set; }

			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigRemovedIndexLimitFromUserGroup;

			protected sealed override string FormatMessage()
			{
				if (KeywordType == null)
				{
					throw new global::System.NullReferenceException("KeywordType cannot be null when attempting to log removing an index limit from a UserGroup");
				}
				ExtraInfo1 = UserGroup.ID;
				// Four arguments, ending with the group's name and ID.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_REMOVEDINDEXLIMITFROMUSERGROUP", ServerLogLocale, KeywordType.Name, KeywordType.ID, UserGroup.Name, UserGroup.ID);
			}
		}

		/// <summary>
		/// Batch removals name no keyword type and need no KeywordType property. Only the target
		/// user's name is formatted.
		/// </summary>
		public class ConfigActionRemovedBatchOfSecurityKeywordsFromUser : UserConfigLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigRemovedBatchOfSecurityKeywordsFromUser;

			protected sealed override string FormatMessage()
			{
				ExtraInfo1 = User.ID;
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_SECURITYKEYWORDSREMOVEDFROMUSER", ServerLogLocale, User.Name);
			}
		}

		public class ConfigActionRemovedBatchOfSecurityKeywordsFromUserGroup : UserGroupConfigLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigRemovedBatchOfSecurityKeywordsFromUserGroup;

			protected sealed override string FormatMessage()
			{
				ExtraInfo1 = UserGroup.ID;
				// Group batch removal of security keywords. It records the group ID and formats
				// only the group name.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_SECURITYKEYWORDSREMOVEDFROMUSERGROUP", ServerLogLocale, UserGroup.Name);
			}
		}

		public class ConfigActionRemovedBatchOfIndexLimitsFromUserGroup : UserGroupConfigLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigRemovedBatchOfIndexLimitsFromUserGroup;

			protected sealed override string FormatMessage()
			{
				ExtraInfo1 = UserGroup.ID;
				// Group batch removal of index limits, with the same argument pattern as the
				// keyword batch.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_INDEXLIMITSREMOVEDFROMUSERGROUP", ServerLogLocale, UserGroup.Name);
			}
		}

		public class ConfigActionRemovedBatchOfIndexLimitsFromUser : UserConfigLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigRemovedBatchOfIndexLimitsFromUser;

			protected sealed override string FormatMessage()
			{
				ExtraInfo1 = User.ID;
				// User batch removal of index limits. The user ID goes to ExtraInfo1 and the user
				// name to the message.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_INDEXLIMITSREMOVEDFROMUSER", ServerLogLocale, User.Name);
			}
		}

		public class ConfigActionChangedUsername : UserConfigLogItem
		{
			/// <summary>
			/// The caller supplies the previous name, while User.Name is expected to hold the new
			/// one when formatting. The message prints old, then new.
			/// </summary>
			public string OldName { get; set; }

			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigChangedUsername;

			protected sealed override string FormatMessage()
			{
				ExtraInfo1 = User.ID;
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_CHANGEDUSERNAME", ServerLogLocale, OldName, User.Name);
			}
		}

		public class ConfigActionCreatedUser : UserConfigLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigCreatedUser;

			protected sealed override string FormatMessage()
			{
				ExtraInfo1 = User.ID;
				// Uses the display name here, while most other user config messages format
				// User.Name.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_CREATEDUSER", ServerLogLocale, User.DisplayName, User.ID);
			}
		}

		internal class ConfigActionDeletedUser : UserConfigLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigDeletedUser;

			protected sealed override string FormatMessage()
			{
				// The display name and ID of the deleted user both go into the message text.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_DELETEUSER", ServerLogLocale, User.DisplayName, User.ID);
			}
		}

		internal class ConfigActionUpdatedInstitutionsForUser : UserConfigLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigUpdatedInstitutionsForUser;

			protected sealed override string FormatMessage()
			{
				ExtraInfo1 = User.ID;
				// Only the display name is formatted. Which institutions changed does not appear
				// in the message.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_UPDATEDINSTITUTIONSFORUSER", ServerLogLocale, User.DisplayName);
			}
		}

		/// <summary>
		/// Records an envelope shared with another user. Both properties write straight into the
		/// inherited members: the envelope ID goes to ExtraInfo1 and the other user's display name
		/// to StringParam.
		/// </summary>
		internal class ConfigEnvelopeShared : StandardSecurityLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigEnvelopeShared;

			public long EnvelopeID
			{
				private get
				{
					return ExtraInfo1;
				}
				set
				{
					ExtraInfo1 = value;
				}
			}

			public string OtherUserDisplayName
			{
				private get
				{
					return StringParam;
				}
				set
				{
					StringParam = value;
				}
			}

			protected sealed override string FormatMessage()
			{
				Session session = Session;
				// Arguments: the sharing session user's display name, the envelope ID, then the
				// other user's display name.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_ENVELOPESHARED", ServerLogLocale, session.User.DisplayName, EnvelopeID, OtherUserDisplayName);
			}
		}

		/// <summary>
		/// Records denied access to a protected lifecycle. Unlike the other items, it copies its ID
		/// into ExtraInfo1 on save and not while formatting.
		/// </summary>
		public class ConfigProtectedLifeCycleDenied : StandardSecurityLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.ConfigProtectedLifeCycleDenied;

			public User User { get; set; }

			public long LifeCycleID { get; set; }

			/// <summary>
			/// LifeCycleID stays freely settable until the save begins. The copy runs before the
			/// base call, so the value is already in place when the base implementation runs.
			/// </summary>
			protected override void OnBeforeSave()
			{
				ExtraInfo1 = LifeCycleID;
				base.OnBeforeSave();
			}

			protected sealed override string FormatMessage()
			{
				// The message reads LifeCycleID directly, so it matches ExtraInfo1 as long as the
				// ID is not changed after the save.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_CONFIGPROTECTEDLIFECYCLEDENIED", ServerLogLocale, User.DisplayName, LifeCycleID);
			}
		}

		/// <summary>
		/// Workflow queue rights violation. The action is fixed to WFQueueNoRights, and both
		/// properties are write-only aliases for the inherited ExtraInfo1 and StringParam.
		/// </summary>
		public class WorkflowSecurityLogItem : StandardSecurityLogItem
		{
			public override SecurityLogAuditEntry.SecurityLogEvent LogAction => SecurityLogAuditEntry.SecurityLogEvent.WFQueueNoRights;

			public long ExtraInfo
			{
				private get
				{
					return ExtraInfo1;
				}
				set
				{
					ExtraInfo1 = value;
				}
			}

			public string ViolationDescription
			{
				private get
				{
					return StringParam;
				}
				set
				{
					StringParam = value;
				}
			}

			protected sealed override string FormatMessage()
			{
				Session session = Session;
				// Arguments: the violation description from StringParam, then the session user's
				// display name. The ExtraInfo value is recorded but not formatted.
				return Meldanix.Localization.Strings.GetString("STR_RC_LOGX_APISECURITY_WFQUEUE", ServerLogLocale, ViolationDescription, session.User.DisplayName);
			}
		}
	}
}
