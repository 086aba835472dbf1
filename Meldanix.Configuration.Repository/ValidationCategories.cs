/*
 * Defines a fixed set of 23 validation categories, each a shared object with a numeric ID, a
 * localized name and a default severity, which validation code attaches to the issues it reports.
 * Every category is a private nested ValidationCategory created once in a static readonly field
 * during type initialization. Its name is looked up through Strings.GetString at that moment and
 * never refreshed. Public static properties expose the fields one by one, and Categories
 * enumerates all of them, so callers can compare categories by reference or by ID.
 * TaskConfigurationIssue alone is exposed as a writable public field rather than a property.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository
{
	public static class ValidationCategories
	{
		/// <summary>
		/// Properties are grouped by topic, not by ID: this one returns the category with ID 11,
		/// while TaskListDisabled below returns ID 1.
		/// </summary>
		public static IValidationCategory TaskListConfigurationIssue
		{
			get { return _taskListConfigurationIssue; }
		}

		public static IValidationCategory TaskListDisabled
		{
			get { return _taskListDisabled; }
		}

		public static IValidationCategory TaskDisabled
		{
			get { return _taskDisabled; }
		}

		public static IValidationCategory TaskObsoleted
		{
			get { return _taskObsoleted; }
		}

		public static IValidationCategory SuspendedTaskTypeNotSupported
		{
			get { return _suspendedTaskTypeNotSupported; }
		}

		public static IValidationCategory ActionTypeNotSet
		{
			get { return _actionTypeNotSet; }
		}

		public static IValidationCategory RuleTypeNotSet
		{
			get { return _ruleTypeNotSet; }
		}

		public static IValidationCategory LifeCycleConfigurationIssue
		{
			get { return _lifeCycleConfigurationIssue; }
		}

		public static IValidationCategory QueueConfigurationIssue
		{
			get { return _queueConfigurationIssue; }
		}

		public static IValidationCategory TransitionConfigurationIssue
		{
			get { return _transitionConfigurationIssue; }
		}

		public static IValidationCategory PortfolioTypeConfigurationIssue
		{
			get { return _portfolioTypeConfigurationIssue; }
		}

		public static IValidationCategory TimerConfigurationIssue
		{
			get { return _timerConfigurationIssue; }
		}

		public static IValidationCategory NotificationConfigurationIssue
		{
			get { return _wfNotificationConfigurationIssue; }
		}

		public static IValidationCategory UserFormConfigurationIssue
		{
			get { return _wfUserFormConfigurationIssue; }
		}

		public static IValidationCategory TaskTypeNotLicensedIssue
		{
			get { return _taskTypeNotLicensedIssue; }
		}

		public static IValidationCategory WFEventDisabled
		{
			get { return _wfEventDisabled; }
		}

		public static IValidationCategory WFEventConfigurationIssue
		{
			get { return _wfEventConfigurationIssue; }
		}

		public static IValidationCategory WVConfigurationIssue
		{
			get { return _wvConfigurationIssue; }
		}

		public static IValidationCategory ScanProcessConfigurationIssue
		{
			get { return _spConfigurationIssue; }
		}

		public static IValidationCategory WFApiTaskConfigurationIssue
		{
			get { return _wfApiTaskConfigurationIssue; }
		}

		public static IValidationCategory WFDisabledApiTaskIssue
		{
			get { return _wfDisabledApiTaskIssue; }
		}

		public static IValidationCategory OBAConfigurationIssue
		{
			get { return _obaConfigurationIssue; }
		}

		/// <summary>
		/// This yields all 23 categories. The order of the list does not
		/// follow the IDs.
		/// </summary>
		public static IEnumerable<IValidationCategory> Categories
		{
			// Each enumeration walks the same 23 shared instances again, in ascending ID order
			// from 1 to 24 with 12 skipped, and creates no new categories. A new category has to
			// be yielded here as well as declared as a field, or it will be missing from this
			// sequence.
			get
			{
				yield return _taskListDisabled;
				yield return _taskDisabled;
				yield return _taskObsoleted;
				yield return _suspendedTaskTypeNotSupported;
				yield return _actionTypeNotSet;
				yield return _ruleTypeNotSet;
				yield return _taskConfigurationIssue;
				yield return _lifeCycleConfigurationIssue;
				yield return _queueConfigurationIssue;
				yield return _timerConfigurationIssue;
				yield return _taskListConfigurationIssue;
				yield return _wfNotificationConfigurationIssue;
				yield return _wfUserFormConfigurationIssue;
				yield return _taskTypeNotLicensedIssue;
				yield return _transitionConfigurationIssue;
				yield return _portfolioTypeConfigurationIssue;
				yield return _wfEventDisabled;
				yield return _wfEventConfigurationIssue;
				yield return _wvConfigurationIssue;
				yield return _spConfigurationIssue;
				yield return _wfApiTaskConfigurationIssue;
				yield return _wfDisabledApiTaskIssue;
				yield return _obaConfigurationIssue;
			} //get
		} //Categories

		/// <summary>
		/// IDs are fixed literals passed to the three-argument constructor, so Description stays
		/// empty. ValidationResultImpl.ToDictionary excludes issues by comparing against this ID,
		/// not by reference.
		/// </summary>
		private static readonly IValidationCategory _taskListDisabled =
			new ValidationCategory(1, Strings.GetString("STR_RC_DISABLED_TASK_LISTS"), ValidationIssueSeverity.Warning);

		private static readonly IValidationCategory _taskDisabled =
			new ValidationCategory(2, Strings.GetString("STR_RC_DISABLED_ACTIONS_AND_RULES"), ValidationIssueSeverity.Warning);

		private static readonly IValidationCategory _taskObsoleted = new ValidationCategory(
			3,
			Strings.GetString("STR_RC_OBSOLETED_ACTIONS_AND_RULES"),
			ValidationIssueSeverity.Warning);

		private static readonly IValidationCategory _suspendedTaskTypeNotSupported =
			new ValidationCategory(4, Strings.GetString("STR_RC_UNSUPPORTED_USER_INTERACTION"), ValidationIssueSeverity.Warning);

		/// <summary>
		/// Only IDs 5, 6 and 15 default to Info; every other category defaults to Warning. A caller
		/// can still override the severity per issue through the severity argument of
		/// ValidationIssueImpl.
		/// </summary>
		private static readonly IValidationCategory _actionTypeNotSet =
			new ValidationCategory(5, Strings.GetString("STR_RC_ACTIONS_THAT_HAVE_NO_ACTION_TYPE_SET"), ValidationIssueSeverity.Info);

		private static readonly IValidationCategory _ruleTypeNotSet =
			new ValidationCategory(6, Strings.GetString("STR_RC_RULES_THAT_HAVE_NO_RULE_TYPE_SET"), ValidationIssueSeverity.Info);

		/// <summary>
		/// Declared here in ID order, but exposed at the bottom through the public
		/// TaskConfigurationIssue field rather than through a property.
		/// </summary>
		private static readonly IValidationCategory _taskConfigurationIssue = new ValidationCategory(
			7,
			Strings.GetString("STR_RC_ACTION_AND_RULE_CONFIGURATION_ISSUES"),
			ValidationIssueSeverity.Warning);

		private static readonly IValidationCategory _lifeCycleConfigurationIssue = new ValidationCategory(
			8,
			Strings.GetString("STR_RC_LIFECYCLE_CONFIGURATION_ISSUES"),
			ValidationIssueSeverity.Warning);

		private static readonly IValidationCategory _queueConfigurationIssue = new ValidationCategory(
			9,
			Strings.GetString("STR_RC_QUEUE_CONFIGURATION_ISSUES"),
			ValidationIssueSeverity.Warning);

		private static readonly IValidationCategory _timerConfigurationIssue = new ValidationCategory(
			10,
			Strings.GetString("STR_RC_TIMER_CONFIGURATION_ISSUES"),
			ValidationIssueSeverity.Warning);

		private static readonly IValidationCategory _taskListConfigurationIssue = new ValidationCategory(
			11,
			Strings.GetString("STR_RC_TASKLIST_CONFIGURATION_ISSUE"),
			ValidationIssueSeverity.Warning);

		/// <summary>
		/// No category in this class uses ID 12; numbering continues at 13, so IDs are not
		/// contiguous and cannot serve as positions within Categories.
		/// </summary>
		private static readonly IValidationCategory _wfNotificationConfigurationIssue = new ValidationCategory(
			13,
			Strings.GetString("STR_RC_NOTIFICATION_CONFIG_ISSUE"),
			ValidationIssueSeverity.Warning);

		private static readonly IValidationCategory _wfUserFormConfigurationIssue = new ValidationCategory(
			14,
			Strings.GetString("STR_RC_USERFORM_CONFIG_ISSUE"),
			ValidationIssueSeverity.Warning);

		/// <summary>
		/// Licensing problems default to Info, not Warning.
		/// </summary>
		private static readonly IValidationCategory _taskTypeNotLicensedIssue = new ValidationCategory(
			15,
			Strings.GetString("STR_RC_ACTION_AND_RULE_LICENSING_ISSUES"),
			ValidationIssueSeverity.Info);

		private static readonly IValidationCategory _transitionConfigurationIssue = new ValidationCategory(
			16,
			Strings.GetString("STR_RC_TRANSITION_CONFIGURATION_ISSUES"),
			ValidationIssueSeverity.Warning);

		private static readonly IValidationCategory _portfolioTypeConfigurationIssue = new ValidationCategory(
			17,
			Strings.GetString("STR_RC_PORTFOLIO_TYPE_CONFIGURATION_ISSUES"),
			ValidationIssueSeverity.Warning);

		private static readonly IValidationCategory _wfEventDisabled =
			new ValidationCategory(18, Strings.GetString("STR_RC_DISABLED_WFEVENTS"), ValidationIssueSeverity.Warning);

		private static readonly IValidationCategory _wfEventConfigurationIssue = new ValidationCategory(
			19,
			Strings.GetString("STR_RC_WFEVENT_CONFIGURATION_ISSUE"),
			ValidationIssueSeverity.Warning);

		private static readonly IValidationCategory _wvConfigurationIssue = new ValidationCategory(
			20,
			Strings.GetString("STR_OS_WORKVIEW_CONFIG_ISSUES"),
			ValidationIssueSeverity.Warning);

		private static readonly IValidationCategory _spConfigurationIssue = new ValidationCategory(
			21,
			Strings.GetString("STR_RC_SCANPROCESS_CONFIG_ISSUES"),
			ValidationIssueSeverity.Warning);

		private static readonly IValidationCategory _wfApiTaskConfigurationIssue = new ValidationCategory(
			22,
			Strings.GetString("STR_OS_APITASK_CONFIGURATION_ISSUES"),
			ValidationIssueSeverity.Warning);

		private static readonly IValidationCategory _wfDisabledApiTaskIssue = new ValidationCategory(
			23,
			Strings.GetString("STR_OS_DISABLED_APITASKS"),
			ValidationIssueSeverity.Warning);

		private static readonly IValidationCategory _obaConfigurationIssue = new ValidationCategory(
			24,
			Strings.GetString("STR_OS_ONBASEAPPS_CONFIG_ISSUES"),
			ValidationIssueSeverity.Warning);

		/// <summary>
		/// Static fields initialize in textual order, so this line must stay below the declaration
		/// of _taskConfigurationIssue; placed above it, this field would read null. Unlike the
		/// other entries it is a mutable field, and reassigning it changes what callers read here
		/// but not what Categories yields.
		/// </summary>
		public static IValidationCategory TaskConfigurationIssue = _taskConfigurationIssue;

		/// <summary>
		/// Immutable holder behind IValidationCategory: all fields are readonly and set once by a
		/// constructor. It has no Equals override, so two categories compare equal only when they
		/// are the same instance.
		/// </summary>
		private class ValidationCategory : IValidationCategory
		{
			private readonly long _id;
			private readonly string _name;
			private readonly string _description;
			private readonly ValidationIssueSeverity _defaultSeverity;

			/// <summary>
			/// Lets a caller supply a description; no category declared in this class uses it.
			/// </summary>
			public ValidationCategory(long id, string name, string description, ValidationIssueSeverity defaultSeverity)
			{
				_id = id;
				_name = name;
				_description = description;
				_defaultSeverity = defaultSeverity;
			} //ctor

			/// <summary>
			/// Used for every category above; Description becomes string.Empty, never null.
			/// </summary>
			public ValidationCategory(long id, string name, ValidationIssueSeverity defaultSeverity)
			{
				_id = id;
				_name = name;
				_description = string.Empty;
				_defaultSeverity = defaultSeverity;
			} //ctor

			#region IValidationCategory Members

			public long ID
			{
				get { return _id; }
			}

			public string Name
			{
				get { return _name; }
			}

			public string Description
			{
				get { return _description; }
			}

			public ValidationIssueSeverity DefaultSeverity
			{
				get { return _defaultSeverity; }
			}

			#endregion
		}
	}
}
