namespace Meldanix.Workflow.Tasks.Rules.AuditSample
{
    /// <summary>
    /// Task Configuration for the Audit Sample Task. 
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// There is only one Studio key. The database keeps the same value in the KEYOPERATOR
        /// column of the rule table rather than in a named property.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string PercentageToPass = "PercentageToPass";
        }

        // This private variable holds all the data we need to configure this rule.
        private long _percentageToPass;

        #region [ Constructor ]

        /// <summary>
        /// Constructor for the TaskConfiguration.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #endregion [ Constructor ]

        #region [ Properties ]

        /// <summary>
        /// The percentage entered into the Audit Percentage Field. 
        /// 
        /// (Example: User Enters 50% Audit Percentage, 
        /// Then 50 will go into the PercentageToPass.)
        /// </summary>
        public long PercentageToPass
        {
            get { return _percentageToPass; }
            set { SetField(ref _percentageToPass, value); }
        }

        #endregion [ Properties ]

        #region [ Methods ]
        /// <summary>
        /// Code to write out the read of the database within the TaskConfiguration. 
        /// 
        /// Reads the value from the KEYOPERATOR column of the rule table.
        /// </summary>
        /// <param name="ctx">Serialization Context used to aid in serializing task configuration.</param>
        /// <param name="reader">Object that is responsible for reading task config out of th database. When
        /// the reader has had its read method called, it has all of the data that need to be accessed as part
        /// of the same transaction.</param>
        protected override void ReadOverride(Meldanix.Workflow.Configuration.ITaskConfigurationSerializationContext ctx, 
                                             ITaskTypeConfigurationReader reader)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(reader, "reader");

            // Can cast an ITaskTypeConfigurationReader to an ITaskTypeConfigurationInternalReader if the rule resides within 
            // the database, otherwise, you can use ITaskTypeConfigurationReader to access some of the exposed properties.
            ITaskTypeConfigurationInternalReader r = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);   

            // Use this method to read the KEYOPERATOR column field to fill in the percentage to pass (which is a property
            // in this custom class. 
            PercentageToPass = r.ReadColumn<long>(FenteLor.ruletable.Columns.KEYOPERATOR);
        }

        /// <summary>
        /// Code to write out the write of data to the database within the TaskConfiguration.
        /// 
        /// Writes the value to the KEYOPERATOR column of the rule table.
        /// </summary>
        /// <param name="ctx">Serialization Context used to aid in serializing task configuration.</param>
        /// <param name="writer">The object that is responsible for writing task configuration when it is created 
        /// through one of several helper methods:
        /// CreateTaskType()
        /// ModifyTaskType()
        /// </param>
        protected override void WriteOverride(Meldanix.Workflow.Configuration.ITaskConfigurationSerializationContext ctx,
                                              ITaskTypeConfigurationWriter writer)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(writer, "writer");

            // Can cast an ITaskTypeConfigurationWriter to an ITaskTypeConfigurationInternalWriter if the rule resides within 
            // the database, otherwise, you can use ITaskTypeConfigurationWriter to write some of the exposed properties.
            GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer).WriteColumn<long>(FenteLor.ruletable.Columns.KEYOPERATOR, PercentageToPass);
        }

        /// <summary>
        /// Reads the percentage from the Studio configuration. If the key is missing or does not
        /// hold a long, the current value is kept.
        /// </summary>
        protected override void ConvertFromStudioTaskConfigurationOverride(Meldanix.Workflow.Configuration.ITaskConfigurationSerializationContext ctx,
                                                                           ITaskConfiguration configuration)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Ensure there is no error by checking if the value we are trying to get out is the
            // object we want: long.
            long percentageToPass;
            if (configuration.TryGetValue(TaskConfigurationConstants.PercentageToPass, out percentageToPass))
            {
                this.PercentageToPass = percentageToPass;
            }
        }

        /// <summary>
        /// Copies the percentage into the Studio configuration under the same key that the method
        /// above reads back.
        /// </summary>
        protected override void ConvertToStudioTaskConfigurationOverride(Meldanix.Workflow.Configuration.ITaskConfigurationSerializationContext ctx,
                                                                         ITaskConfiguration configuration)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(ctx, "ctx");
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(configuration, "configuration");

            configuration.Set(TaskConfigurationConstants.PercentageToPass, PercentageToPass);
        }

        #endregion [ Methods ]
    }
}
