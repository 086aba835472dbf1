using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions.SetPropertyToExpression
{
    /// <summary>
    /// Task configuration object to hold the Set Property to Expression action.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Constructors

        /// <summary>
        /// A default constructor.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #endregion Constructors

        #region Properties

        private string _propertyName;
        /// <summary>
        /// Which property name gets set by this task.
        /// </summary>
        public string PropertyName
        {
            get => _propertyName;
            set => SetField(ref _propertyName, value);
        }

        private string _expression = null;
        /// <summary>
        /// The Expression that gets set to the PropertyName property.
        /// </summary>
        public string Expression
        {
            get => _expression;
            set => SetField(ref _expression, value);
        }
        #endregion Properties

        #region Private Constants
        private static class TaskConfigurationConstants
        {
            public const string PropertyName = "PropertyName";
            public const string Expression = "Expression";
        }
        #endregion Private Constants

        #region ITxoTaskConfiguration methods.

        /// <summary>
        /// Implement reading the given reader.
        /// </summary>
        /// <param name="ctx">Serialization context.</param>
        /// <param name="reader">The configuration reader.</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // A present key holding null is read as an empty string, so PropertyName is never null
            // after a successful read; an absent key leaves the current value untouched.
            if (reader.TryGetValue(TaskConfigurationConstants.PropertyName, out string propName))
            {
                PropertyName = propName ?? string.Empty; // Default to an empty string.
            }

            // Unlike PropertyName, a null expression is stored as null here, but WriteOverride
            // still writes it back as an empty string.
            if (reader.TryGetValue(TaskConfigurationConstants.Expression, out string e))
            {
                Expression = e;
            }
        }

        /// <summary>
        /// Implement writing to the given writer.
        /// </summary>
		/// <param name="ctx">Serialization context.</param>
		/// <param name="writer">The configuration writer.</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // Null is written as an empty string so the stored value always exists and a later
            // read finds the key.
            writer.Set(TaskConfigurationConstants.PropertyName, PropertyName ?? string.Empty);

            writer.Set(TaskConfigurationConstants.Expression, Expression ?? string.Empty);
        }

        /// <summary>
        /// Implement reading the given configuration.
        /// </summary>
		/// <param name="ctx">Serialization context.</param>
        /// <param name="configuration">The configuration object.</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // The studio path stores a null property name as is, unlike ReadOverride, which turns
            // it into an empty string.
            if (configuration.TryGetValue(TaskConfigurationConstants.PropertyName, out string propName))
            {
                PropertyName = propName;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.Expression, out string expression))
            {
                Expression = expression;
            }
        }

        /// <summary>
        /// Implement writing to the given configuration.
        /// </summary>
		/// <param name="ctx">Serialization context.</param>
		/// <param name="configuration">The configuration object.</param>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Null values become empty strings so the studio configuration always carries both
            // keys.
            configuration.Set(TaskConfigurationConstants.PropertyName, PropertyName ?? string.Empty);

            configuration.Set(TaskConfigurationConstants.Expression, Expression ?? string.Empty);
        }

        #endregion ITxoTaskConfiguration methods.
    }
}
