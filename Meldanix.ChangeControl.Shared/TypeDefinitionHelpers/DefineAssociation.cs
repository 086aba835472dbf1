/*
 * Factory methods that build AssociatedItemDefinition objects for the kinds of table tied to a
 * type instance. Each one fixes a replacement behavior and a lambda that turns an instance
 * decision into row decisions. Plain tables copy each instance row as a create decision. Cross
 * tables take their rows from a CrossReferenceRelationship. Blob tables find the tag columns that
 * reference the blob table and pass each referencing row to ImportBlobHelper.
 */
using Meldanix.ChangeControl.Shared.Tags;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
	public class DefineAssociation
	{
		public static AssociatedItemDefinition Ignore(Type table)
		{
			// Every row of the table in the instance gets a DoNotImport decision, whatever action
			// the instance itself has.
			return new AssociatedItemDefinition(table, ReplacementBehavior.Ignore, (d, l, i) => i.Instance.GetTable(table.Name).Select(r => RowDecision.DoNotImport(r)));
		}

		public static AssociatedItemDefinition CreateAndRemoveExisting(Type table)
		{
			// These three factories produce identical row decisions and differ only in the
			// replacement behavior they record.
			return new AssociatedItemDefinition(table, ReplacementBehavior.AutomaticallyRemove, (decisions, logger, instance) => CreateAssociatedItems(instance, table.Name));
		}

		public static AssociatedItemDefinition CreateAndIgnoreExisting(Type table)
		{
			return new AssociatedItemDefinition(table, ReplacementBehavior.Ignore, (decisions, logger, instance) => CreateAssociatedItems(instance, table.Name));
		}

		public static AssociatedItemDefinition CreateCustom(Type table)
		{
			return new AssociatedItemDefinition(table, ReplacementBehavior.Custom, (decisions, logger, instance) => CreateAssociatedItems(instance, table.Name));
		}

		public static AssociatedItemDefinition CreateCrossTable(Type crossTable, ReplacementBehavior behavior = ReplacementBehavior.AutomaticallyRemove)
		{
			// The relationship is rebuilt from the cross table's tags on every call, because it
			// needs the decisions and logger that reach only the lambda.
			return new AssociatedItemDefinition(crossTable, behavior, (decisions, logger, decisioned) =>
				CreateCrossTable(decisioned, CrossReferenceRelationship.StandardRelationship(decisions, logger, crossTable.Name).CreateCrossReferences));
		}

		public static AssociatedItemDefinition CreateCrossTable(Type crossTable, CrossReferenceInfo info, ReplacementBehavior behavior = ReplacementBehavior.AutomaticallyRemove)
		{
			return new AssociatedItemDefinition(crossTable, behavior, (decisions, logger, decisioned) =>
				CreateCrossTable(decisioned, new CrossReferenceRelationship(info, decisions, logger).CreateCrossReferences));
		}

		public static AssociatedItemDefinition CreateAndPreserveCrossTable(Type crossTable, ReplacementBehavior behavior = ReplacementBehavior.Ignore)
		{
			// The preserve variants default to Ignore rather than AutomaticallyRemove, and hand
			// the package decisions to the relationship along with the instance decision.
			return new AssociatedItemDefinition(crossTable, behavior, (decisions, logger, decisioned) =>
				CreateCrossTable(decisioned, d => CrossReferenceRelationship.StandardRelationship(decisions, logger, crossTable.Name).CreateAndPreserveCrossReferences(decisions, d)));
		}

		public static AssociatedItemDefinition CreateAndPreserveCrossTable(Type crossTable, CrossReferenceInfo info, ReplacementBehavior behavior = ReplacementBehavior.Ignore)
		{
			return new AssociatedItemDefinition(crossTable, behavior, (decisions, logger, decisioned) =>
				CreateCrossTable(decisioned, d => new CrossReferenceRelationship(info, decisions, logger).CreateAndPreserveCrossReferences(decisions, d)));
		}

		public static AssociatedItemDefinition CreateBlobTable(Type blobTable, ReplacementBehavior behavior = ReplacementBehavior.AutomaticallyRemove)
		{
			return new AssociatedItemDefinition(blobTable, behavior, (decisions, logger, instance) => CreateBlobItems(instance, blobTable.Name, decisions));
		}

		public static AssociatedItemDefinition Custom(Type table, ReplacementBehavior behavior = ReplacementBehavior.Custom)
		{
			// Produces no row decisions for any instance; only the table and its behavior are
			// recorded.
			return new AssociatedItemDefinition(table, behavior, (d, l, i) => Enumerable.Empty<RowDecision>());
		}

		private static IEnumerable<RowDecision> CreateAssociatedItems(TypeInstanceDecision decisioned, string table)
		{
			if (decisioned.ActionModifiesDatabase())
			{
				// The Select is lazy, and CreateAssociatedItem checks the action again for each
				// row, so the exception there cannot occur on this path.
				return decisioned.Instance.GetTable(table).Select(row => CreateAssociatedItem(decisioned, row));
			}
			return Enumerable.Empty<RowDecision>();
		}

		private static RowDecision CreateAssociatedItem(TypeInstanceDecision decisionedParent, PackageRow associatedRow)
		{
			if (decisionedParent.ActionModifiesDatabase())
			{
				return RowDecision.Create(associatedRow);
			}
			throw new ArgumentException("Attempted to generate an associated action on an instance not involved in the import: " + decisionedParent.Instance.InstanceName);
		}

		private static IEnumerable<RowDecision> CreateBlobItems(TypeInstanceDecision decisioned, string blobTable, PackageDecisionInformation decisions)
		{
			var definition = decisioned.Instance.TypeDefinition;
			// Gathers the associated tables plus the base table, expands each into its blob
			// reference tags, and keeps tags whose referenced table matches blobTable ignoring
			// case. For example, a base table with two columns referencing the blob table gives
			// two tuples, each handled separately.
			var blobTableTuples = definition.AssociatedTables.Append(definition.BaseTableDefinition.TableName)
				.SelectMany(t => TableTagManager.GetTableTags(t).GetBlobReferences(), (t, tag) => new { t, tag })
				.Where(a => a.tag.ReferencedTable.TableName.Equals(blobTable, StringComparison.OrdinalIgnoreCase))
				.Select(a => new { Tag = a.tag, ReferencingTable = a.t });
			// This check runs before any ActionModifiesDatabase test, so a blob table with no
			// matching tag throws even for instances that are not imported.
			if (!blobTableTuples.Any())
			{
				throw new ArgumentException("Table was marked as a blob table, but no blob tag reference was found: " + blobTable);
			}

			// Flattens the per-column results into one sequence of decisions.
			return blobTableTuples.SelectMany(tuple =>
				CreateBlobItems(decisioned, tuple.ReferencingTable, blobTable, (string)tuple.Tag.Name, decisions),
				(tuple, decision) => decision);
		}

		private static IEnumerable<RowDecision> CreateBlobItems(TypeInstanceDecision decisioned, string referencingTable, string blobTable, string blobReferenceColumn, PackageDecisionInformation decisions)
		{
			if (!decisioned.ActionModifiesDatabase())
			{
				return Enumerable.Empty<RowDecision>();
			}
			var helper = new ImportBlobHelper();

			return decisioned.Instance.GetTable(referencingTable)
				.Select(row => new { row, referencingDecision = GetReferencingDecision(decisioned, row) })
				.SelectMany(a => helper.GetActionsForBlobTable(a.referencingDecision, blobTable, blobReferenceColumn, decisions), (a, action) => action);
		}

		private static RowDecision GetReferencingDecision(TypeInstanceDecision decisioned, PackageRow referencingRow)
		{
			// A row from the base table reuses the instance's existing base row decision, so its
			// blob actions follow that decision; rows from other tables get a fresh Create
			// decision.
			if (decisioned.Instance.BaseObject.TableName == referencingRow.TableName)
			{
				return decisioned.GetBaseRowDecision();
			}

			return RowDecision.Create(referencingRow);
		}

		private static IEnumerable<RowDecision> CreateCrossTable(TypeInstanceDecision decisionedParent, Func<TypeInstanceDecision, IEnumerable<PackageRow>> getCrossRowsToCreate)
		{
			if (!decisionedParent.ActionModifiesDatabase())
			{
				return Enumerable.Empty<RowDecision>();
			}

			// Each row the relationship returns becomes a create decision; instances that do not
			// modify the database yield nothing and never reach the relationship.
			return getCrossRowsToCreate(decisionedParent)
				.Select(row => CreateAssociatedItem(decisionedParent, row));
		}
	}
}
