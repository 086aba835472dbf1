/*
 * Turns type-instance and row import decisions into row-level decisions and target identifiers,
 * and builds identifiers and reference lists for package rows from the table tags held by
 * TableTagManager. Each target accessor checks the decision's action and target before reading the
 * target, and the identifier helpers build on TryGetObjectIdentifier.
 */
using System;
using System.Collections.Generic;

using Meldanix.ChangeControl.Shared.Import;
using Meldanix.ChangeControl.Shared.Tags;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
    public static class DecisionExtensions
    {
        /// <summary>
        /// Replace and Map read Target.Value(), so those decisions must carry a target; an action
        /// outside the four handled cases throws InvalidOperationException.
        /// </summary>
        public static RowDecision GetBaseRowDecision(this TypeInstanceDecision decisioned)
        {
            PackageRow baseRow = decisioned.Instance.BaseObject;
            switch (decisioned.Action)
            {
                case ImportAction.DoNotImport:
                    return RowDecision.DoNotImport(baseRow);

                case ImportAction.Create:
                    return RowDecision.Create(baseRow);

                case ImportAction.Replace:
                    return RowDecision.Replace(baseRow, decisioned.Target.Value());

                case ImportAction.Map:
                    return RowDecision.Map(baseRow, decisioned.Target.Value());

                default:
                    throw new InvalidOperationException("Unknown Action");
            }
        }

        public static TypeInstanceDecision GetDecision(this TypeInstance instance, ImportConfiguration configuration) => configuration.GetDecisionForInstance(instance);

        public static RowDecision GetDecision(this PackageRow row, ImportConfiguration configuration) => configuration.GetDecisionForRow(row);


        /// <summary>
        /// Throws unless the action is one that maps to a target and a target is actually present;
        /// both checks are needed because either can fail on its own.
        /// </summary>
        public static ObjectIdentifier GetTargetIdentifier(this RowDecision decision)
        {
            if (decision.Action.ShouldMapToTarget() == false || decision.Target.IsNothing())
                throw new ArgumentException("Row does not have a target");

            return decision.Target.Value().ToIdentifier();
        }

        public static ObjectIdentifier GetTargetIdentifier(this TypeInstanceDecision decision)
        {
            if (decision.Action.ShouldMapToTarget() == false || decision.Target.IsNothing())
                throw new ArgumentException("Instance does not have a target");

            return decision.Target.Value().ToIdentifier();
        }

        /// <summary>
        /// Uses the same guard as GetTargetIdentifier but returns the target's numeric ID rather
        /// than an ObjectIdentifier.
        /// </summary>
        public static long GetMapTargetID(this TypeInstanceDecision decision)
        {
            if (decision.Action.ShouldMapToTarget() == false || decision.Target.IsNothing())
                throw new ArgumentException("Instance does not have a target");

            return decision.Target.Value().ID;
        }

        public static long GetMapTargetID(this RowDecision decision)
        {
            if (decision.Action.ShouldMapToTarget() == false || decision.Target.IsNothing())
                throw new ArgumentException("Row does not have a target");

            return decision.Target.Value().ID;
        }
        /// <summary>
        /// Returns false with id left null when the table has no tags or no max-num key column;
        /// otherwise the identifier pairs that column with the row's value from GetMaxNumValue.
        /// </summary>
        public static bool TryGetObjectIdentifier(this PackageRow row, out ObjectIdentifier id)
        {
            id = null;

            if (TableTagManager.TryGetTagsForTable(row.TableName, out TableTag table) == false || table.TryGetMaxNumKeyColumn(out DatabaseColumn col) == false)
                return false;

            id = new ObjectIdentifier(
                row.TableName,
                col,
                TableTagManager.GetMaxNumValue(row.Data));

            return true;
        }

        /// <summary>
        /// Throws ArgumentException where TryGetObjectIdentifier would return false.
        /// </summary>
        public static ObjectIdentifier GetObjectIdentifier(this PackageRow row)
        {
            if (row.TryGetObjectIdentifier(out ObjectIdentifier id))
                return id;
            throw new ArgumentException("Unable to generate unique identifier for row");
        }

        /// <summary>
        /// True only when an identifier can be built and its value parses to 100 or less, so "42"
        /// gives true and "101" false; long.Parse throws on a non-numeric value.
        /// </summary>
        public static bool IsSystemObject(this PackageRow row) => row.TryGetObjectIdentifier(out ObjectIdentifier id) && long.Parse(id.ColumnValue) <= 100;

        /// <summary>
        /// Runs lazily as an iterator: tag-declared references come first, then the row's
        /// conditional references, and GetTableTags only runs on the first enumeration.
        /// </summary>
        public static IEnumerable<ReferenceDefinition> GetAllReferences(this IReadOnlyRow row)
        {
            TableTag table = TableTagManager.GetTableTags(row.TableName);
            foreach (ColumnTag tag in table.AllReferences)
                yield return new ReferenceDefinition(tag.ReferencedTable.TableName, tag.Name);

            foreach (ConditionalReference r in row.ConditionalReferences)
                yield return new ReferenceDefinition(r);
        }
    }
}
