using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Routing;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Core.Scanning.Data;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Allows information about a specific routing evaluation to be hydrated
    /// and saved to a database store.
    /// </summary>
    public class Evaluator : CoreDataObjectContainerSessionBased<statusevaluator>, IProcessEdge
    {
        /// <summary>
        /// The ID of the evaluator- unique per batch source.
        /// </summary>
        public long StatusEvaluatorID
        {
            get { return dataObject.evaluatornum; }
            set { dataObject.evaluatornum = value; }
        }

        /// <summary>
        /// The ID of node inside the batch source from which this evaluator is allowed to pass documents.
        /// </summary>
        public long SourceNodeID
        {
            get { return dataObject.sourcenodenum; }
            set { dataObject.sourcenodenum = value; }
        }

        /// <summary>
        /// The ID of node inside the batch source to which this evaluator is allowed to pass documents.
        /// </summary>
        public long TargetNodeID
        {
            get { return dataObject.targetnodenum; }
            set { dataObject.targetnodenum = value; }
        }

        /// <summary>
        /// The type of this evaluator.
        /// </summary>
        public EvaluatorType Type
        {
            get { return (EvaluatorType) dataObject.evaluatortype; }
            set { dataObject.evaluatortype = Convert.ToInt64(value); }
        }

        /// <summary>
        /// The ID of the value with which to evaluate each passing document.
        /// </summary>
        public long ValueID
        {
            get { return dataObject.valuenum; }
            set { dataObject.valuenum = value; }
        }

        /// <summary>
        /// The name of the value with which this evaluator evaluates passing documents.
        /// </summary>
        public string Value
        {
            get { return dataObject.evaluatorvalue; }
            set { dataObject.evaluatorvalue = value; }
        }

        /// <summary>
        /// A position to use to evaluate multiple edges that pass documents to the same step.
        /// </summary>
        public long OrdinalPosition
        {
            get { return dataObject.ordinalposition; }
            set { dataObject.ordinalposition = value; }
        }

        /// <summary>
        /// Not used, saved to pass query tests.
        /// Represents the ID of the scanning process this evaluator is allowed to pass.
        /// </summary>
        public long ScanProcessID
        {
            get { return dataObject.scanprocessxsqnum; }
            set { dataObject.scanprocessxsqnum = value; }
        }

        /// <summary>
        /// Ctor for the evaluator using values.
        /// </summary>
        /// <param name="sourceNodeID">The ID of node inside the batch source from which this evaluator is allowed to pass documents.</param>
        /// <param name="targetNodeID">The ID of node inside the batch source to which this evaluator is allowed to pass documents.</param>
        /// <param name="type">The type of this evaluator.</param>
        /// <param name="valueID">The ID of the value with which to evaluate each passing document.</param>
        /// <param name="value">The name of the value with which this evaluator evaluates passing documents.</param>
        /// <param name="ordinalPosition">A position to use to evaluate multiple edges between two nodes</param>
        public Evaluator(long sourceNodeID, long targetNodeID, EvaluatorType type, long valueID = 0, string value = "", int ordinalPosition = 0)
        {
            this.SourceNodeID = sourceNodeID;
            this.TargetNodeID = targetNodeID;
            this.Type = type;
            this.ValueID = valueID;
            this.Value = value;
            this.OrdinalPosition = ordinalPosition;
        }

        /// <summary>
        /// Copy Ctor for the container with a corresponding core driver data object.
        /// </summary>
        /// <param name="evaluator">The data object on which to base this container</param>
        internal Evaluator(statusevaluator evaluator)
        {
            dataObject = evaluator;
        }

        /// <summary>
        /// Parameterless ctor for serializer use only
        /// </summary>
        [Obsolete("For serialization only")]
        public Evaluator()
        {
        }

        /// <summary>
        /// A simple description of this evaluator in boolean form.
        /// </summary>
        public override string ToString()
        {
            // -1 means no value ID; the text shows Value first, then the ID, then "*" when neither
            // is set.
            string valueName = this.ValueID != -1 ? ValueID.ToString() : null;
            string value = Value ?? valueName ?? "*";
            return String.Format("Evaluates ({0} == \"{1}\")", this.Type, value);
        }
    }

    /// <summary>
    /// A list of evaluators.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "DataObjectList<Evaluator> requires this.")]
    public class EvaluatorList : DataObjectList<Evaluator>
    {
    }

    internal static class CoreEvaluatorExtensions
    {
        /// <summary>
        /// Saves one at a time through a single data-access instance; an exception leaves earlier
        /// evaluators saved.
        /// </summary>
        public static void Save(this IEnumerable<Evaluator> evaluators, Session session)
        {
            var statusEvaluatorDA = StatusEvaluatorDataAccessRegistry.Instance.GetService().Create(session);
            foreach (var evaluator in evaluators)
            {
                statusEvaluatorDA.SaveEvaluator(evaluator);
            }
        }
    }
}
