/*
 * Pairs a table type with a replacement behavior and a delegate that turns an instance decision
 * into row decisions for that table. GetActionsForItem only forwards its three arguments to the
 * delegate, so the real logic lives in the lambda the caller supplies.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
	public class AssociatedItemDefinition
	{
		private readonly Func<PackageDecisionInformation, IMigrationLogger, TypeInstanceDecision, IEnumerable<RowDecision>> _getActionsForItem;

		/// <summary>
		/// The AutomaticallyRemove initializer is always overwritten, because the only constructor
		/// assigns ReplacementBehavior.
		/// </summary>
		public ReplacementBehavior ReplacementBehavior { get; } = ReplacementBehavior.AutomaticallyRemove;

		public AssociatedItemDefinition(
			Type table,
			ReplacementBehavior behavior,
			Func<PackageDecisionInformation, IMigrationLogger, TypeInstanceDecision, IEnumerable<RowDecision>> action)
		{
			Table = table;
			_getActionsForItem = action;
			ReplacementBehavior = behavior;
		}

		public string TableName => Table.Name;

		public Type Table { get; }

		public IEnumerable<RowDecision> GetActionsForItem(PackageDecisionInformation decisions, IMigrationLogger logger, TypeInstanceDecision decisionedInstance)
		{
			return _getActionsForItem(decisions, logger, decisionedInstance);
		}
	}
}
