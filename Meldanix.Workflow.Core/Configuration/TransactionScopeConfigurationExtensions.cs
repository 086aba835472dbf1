/*
 * Each call makes its own short-lived WorkflowDataAccess over the transaction and keeps no
 * instance between calls, so the transaction is the only thing shared across calls.
 */
using System;
using Meldanix.Common.Core.Configuration;
using Meldanix.Core.Data;
using Meldanix.Data;

namespace Meldanix.Workflow.Core.Configuration
{
	/// <summary>
	/// Writes action and rule configuration properties inside the caller's transaction, through
	/// the workflow data access bound to it.
	/// </summary>
	internal static class TransactionScopeConfigurationExtensions
	{
		/// <summary>
		/// The Set methods take any object value and a generic switch, both passed through
		/// unchanged; the Add methods take an ItemID and no switch.
		/// </summary>
		public static void SetActionConfigurationProperty(this TransactionScope transaction, Int64 actionID, String propertyName, Object propertyValue, Boolean generic)
		{
			new WorkflowDataAccess(transaction).SetActionConfigurationProperty(actionID, propertyName, propertyValue, generic);
		}

		public static void SetRuleConfigurationProperty(this TransactionScope transaction, Int64 ruleID, String propertyName, Object propertyValue, Boolean generic)
		{
			new WorkflowDataAccess(transaction).SetRuleConfigurationProperty(ruleID, propertyName, propertyValue, generic);
		}

		public static void AddActionConfigurationProperty(this TransactionScope transaction, Int64 actionID, String propertyName, ItemID value)
		{
			new WorkflowDataAccess(transaction).AddActionConfigurationProperty(actionID, propertyName, value);
		}

		/// <summary>
		/// Rule counterpart of AddActionConfigurationProperty, keyed by rule ID instead of action
		/// ID.
		/// </summary>
		public static void AddRuleConfigurationProperty(this TransactionScope transaction, Int64 ruleID, String propertyName, ItemID value)
		{
			new WorkflowDataAccess(transaction).AddRuleConfigurationProperty(ruleID, propertyName, value);
		}
	}
}
