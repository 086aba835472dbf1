using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
	public class RowDecision
	{
		public static RowDecision DoNotImport(PackageRow row)
		{
			return new RowDecision(row, ImportAction.DoNotImport, new Nothing<MapTarget>());
		}

		public static RowDecision Create(PackageRow row)
		{
			return new RowDecision(row, ImportAction.Create, new Nothing<MapTarget>());
		}

		/// <summary>
		/// The target's identifier columns become value setters, so mapped rows take on the
		/// target's key values.
		/// </summary>
		public static RowDecision Map(PackageRow row, MapTarget target)
		{
			return new RowDecision(row, ImportAction.Map, target.ToMaybe(), target.ToIdentifier().Columns.Select(c => new ImportValueSetter(c.Name, c.Value)));
		}

		public static RowDecision Replace(PackageRow row, MapTarget target)
		{
			return new RowDecision(row, ImportAction.Replace, target.ToMaybe(),
				target.ToIdentifier().Columns.Select(c => new ImportValueSetter(c.Name, c.Value)));
		}

		/// <summary>
		/// Create a new item with specific values set on create automatic columns
		/// </summary>
		/// <param name="row">the source row as it exists in the package</param>
		/// <param name="valueSetter">a columnValue for columns that should receive non-automatic value, e.g. obmark for form revisions</param>
		public static RowDecision CreateAndSetValues(PackageRow row, IEnumerable<ImportValueSetter> valueSetter)
		{
			return new RowDecision(row, ImportAction.Create, new Nothing<MapTarget>(), valueSetter);
		}

		public PackageRow Row { get; }
		public ImportAction Action { get; }

		public Maybe<MapTarget> Target { get; }

		/// <summary>
		/// Stays empty for DoNotImport and Create, so callers can enumerate it without a null
		/// check.
		/// </summary>
		public IEnumerable<ImportValueSetter> ColumnValueSetters { get; } = Enumerable.Empty<ImportValueSetter>();

		private RowDecision(PackageRow row, ImportAction action, Maybe<MapTarget> target)
		{
			Row = row;
			Action = action;
			Target = target;
		}

		private RowDecision(PackageRow row, ImportAction action, Maybe<MapTarget> target, IEnumerable<ImportValueSetter> valueSetters)
		{
			Row = row;
			Action = action;
			Target = target;
			ColumnValueSetters = valueSetters;
		}

		/// <summary>
		/// Returns true if the Action is Create, Replace, or Delete
		/// </summary>
		public bool ActionModifiesDatabase()
		{
			return Action.ActionModifiesDatabase();
		}

		/// <summary>
		/// Returns true if the Action is Delete, Replace or Map
		/// </summary>
		public bool ActionChangesReference()
		{
			return Action.ActionChangesReference();
		}

		/// <summary>
		/// Returns true if the Action is Map or Replace
		/// </summary>
		public bool ShouldMapToTarget()
		{
			return Action.ShouldMapToTarget();
		}
	}
}
