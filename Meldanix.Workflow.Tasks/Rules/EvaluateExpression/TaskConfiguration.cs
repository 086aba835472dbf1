using System;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Rules.EvaluateExpression
{
    /// <summary>
    /// Provides a configuration class for EvaluateExpression rule meldanix tasks.
    /// </summary>
    public class TaskConfiguration :
        TaskConfigurationBase
    {
        #region constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public TaskConfiguration()
        {
        }
        #endregion constructors

        private static class TaskConfigurationConstants
        {
            public const string Expression = "Expression";
        }

        #region properties

        private string _expression;

        /// <summary>
        /// Gets or sets the expression string to evaluate. This can be any string that 
        /// evaluates to a truthy value. This means, if when executed this expression
        /// returns <c>false</c> the rule will fail.
        /// </summary>
        public string Expression
        {
            get { return _expression; }
            set { SetField(ref _expression, value); }
        }

        #endregion properties

        #region Task Configuration Methods

        /// <inheritdoc />
        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");
            // When no "Expression" value is stored, Expression keeps its current value instead of
            // being cleared.
            if (reader.TryGetValue("Expression", out string expression))
            {
                Expression = expression;
            }
        }

        /// <inheritdoc />
        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            // Null, empty or whitespace-only expressions are not written, so reading them back
            // leaves Expression unchanged.
            if (!String.IsNullOrWhiteSpace(Expression))
            {
                writer.Set("Expression", Expression);
            }
        }

        #endregion Task Configuration Methods
    }
}
