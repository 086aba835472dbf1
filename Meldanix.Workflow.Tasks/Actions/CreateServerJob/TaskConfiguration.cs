/*
 * Holds the settings of a server-job task: a description, a server ID, a server choice, and
 * whether the document recipient is used as the destination. In the task-type store these live in
 * columns, with the description in ACTIONDESC and the server choice and recipient switch packed
 * into FLAGS. The server ID sits in KEYOPERATOR, and only when the job picks its server. The
 * studio conversions instead pass each property under its own key, and the flag value they read is
 * not masked.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;
using System;

namespace Meldanix.Workflow.Tasks.Actions.CreateServerJob
{
    /// <summary>
    ///     Represents the configuration of the Create Server Job task.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// The configuration keys the studio side reads and writes.
        /// </summary>
        public const string JobDescriptionPropertyKey = TaskConfigurationConstants.JobDescriptionProperty;
        public const string ServerFlagsPropertyKey = TaskConfigurationConstants.ServerFlagsProperty;
        public const string ServerPropertyKey = TaskConfigurationConstants.ServerProperty;
        public const string IfUseDocRecipientPropertyKey = TaskConfigurationConstants.IfUseDocRecipientProperty;

        #region Fields

        private string _jobDescription;
        private long _server;
        /// <summary>
        /// After ReadOverride this holds only the server-choice bits, since the column value is
        /// masked with Choose_Server_Mask. The studio conversion stores whatever value it is given.
        /// </summary>
        private CreateServerJobFlags _serverFlags;
        private CreateServerJobServerTypes _serverTypes;
        private bool _ifUseDocRecipient;

        #endregion // Fields

        #region Constructor

        public TaskConfiguration()
        { }

        #endregion

        #region Properties

        public string JobDescription
        {
            get
            {
                return _jobDescription;
            }
            set
                => SetField(ref _jobDescription, value);
        }

        /// <summary>
        ///     The id of the server.
        /// </summary>
        public long Server
        {
            get
            {
                return _server;
            }
            set
                => SetField(ref _server, value);
        }

        public CreateServerJobFlags ServerFlags
        {
            get
            {
                return _serverFlags;
            }
            set
                => SetField(ref _serverFlags, value);
        }

        public CreateServerJobServerTypes ServerType
        {
            get
            {
                return _serverTypes;
            }
            set
                => SetField(ref _serverTypes, value);
        }

        public bool IfUseDocRecipient
        {
            get
            {
                return _ifUseDocRecipient;
            }
            set
                => SetField(ref _ifUseDocRecipient, value);
        }
        #endregion // Properties

        #region ConfigurationBase Implementation

        /// <summary>
        /// Decodes the FLAGS column twice: once for the server-choice bits under
        /// Choose_Server_Mask, and once for the recipient bit. For example, 0x6000000 masks to
        /// 0x2000000, which is Choose_Server_For_Job, so Server is read from KEYOPERATOR, and bit
        /// 0x4000000 makes IfUseDocRecipient true.
        /// </summary>
        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            JobDescription = internalReader.ReadColumn<string>(action.Columns.ACTIONDESC);
            var taskFlagVal = internalReader.ReadColumn<long>(action.Columns.FLAGS);
            ServerFlags = (CreateServerJobFlags)(taskFlagVal & (long)CreateServerJobFlags.Choose_Server_Mask);
            // Any other server choice, such as Use_Document_Source, leaves Server at its previous
            // value.
            if (ServerFlags == CreateServerJobFlags.Choose_Server_For_Job)
            {
                Server = internalReader.ReadColumn<long>(action.Columns.KEYOPERATOR);
            }
            IfUseDocRecipient = FlagUtility.IsFlagSet(taskFlagVal, CreateServerJobFlags.Use_Document_Recipient);
        }

        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            // The server-choice value seeds the flag word, and the recipient bit then follows
            // IfUseDocRecipient. For example, Use_Document_Source with the recipient used gives
            // 0x1000000 | 0x4000000 = 0x5000000.
            long flags = (int)ServerFlags;
            // Deal with the new flags
            flags = FlagUtility.SetFlag(flags, CreateServerJobFlags.Use_Document_Recipient, IfUseDocRecipient);
            // A null description is written as an empty string.
            internalWriter.WriteColumn(action.Columns.ACTIONDESC, JobDescription ?? string.Empty);
            // Deal with the new flags
            internalWriter.WriteColumn(action.Columns.FLAGS, flags);
            // The server ID is written only for Choose_Server_For_Job. For any other choice the
            // KEYOPERATOR column is not touched.
            if (ServerFlags == CreateServerJobFlags.Choose_Server_For_Job)
            {
                internalWriter.WriteColumn(action.Columns.KEYOPERATOR, Server);
            }
        }

        /// <summary>
        /// Each studio key is applied only when present, so absent keys keep their current values.
        /// The server flags are cast from long without masking.
        /// </summary>
        protected override void ConvertFromStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            string jobDescription;
            if (configuration.TryGetValue(TaskConfigurationConstants.JobDescriptionProperty, out jobDescription))
            {
                JobDescription = jobDescription;
            }

            long serverFlags;
            if (configuration.TryGetValue(TaskConfigurationConstants.ServerFlagsProperty, out serverFlags))
            {
                ServerFlags = (CreateServerJobFlags)serverFlags;
            }

            long serverId;
            if (configuration.TryGetValue(TaskConfigurationConstants.ServerProperty, out serverId))
            {
                Server = serverId;
            }

            bool isRecipientUsed;
            if (configuration.TryGetValue(TaskConfigurationConstants.IfUseDocRecipientProperty, out isRecipientUsed))
            {
                IfUseDocRecipient = isRecipientUsed;
            }
        }

        /// <summary>
        /// All four keys are written every time. That includes Server when no specific server is
        /// chosen, and JobDescription even when it is null.
        /// </summary>
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            configuration.Set(TaskConfigurationConstants.JobDescriptionProperty, JobDescription);
            configuration.Set(TaskConfigurationConstants.ServerFlagsProperty, (long)ServerFlags);
            configuration.Set(TaskConfigurationConstants.ServerProperty, Server);
            configuration.Set(TaskConfigurationConstants.IfUseDocRecipientProperty, IfUseDocRecipient);
        }

        #endregion ConfigurationBase Implementation

        #region Flag Enumerations

        /// <summary>
        /// Choose_Server_Mask covers both server-choice bits, 0x2000000 and 0x1000000, so a masked
        /// value is one of them, both or zero. Localhost and SpecificServer are aliases of those
        /// two bits.
        /// </summary>
        [Flags]
        public enum CreateServerJobFlags
            : int
        {
            Use_Document_Recipient = 0x4000000,  // use document recipient as destination
            Choose_Server_Mask = 0x3000000,  // mask of choose server type
            Choose_Server_For_Job = 0x2000000,  // job picks the server
            Use_Document_Source = 0x1000000,  // use document source as destination
            // The names the configuration services give the two server choices.
            Localhost = Use_Document_Source,
            SpecificServer = Choose_Server_For_Job,
        }

        #endregion // Flag Enumerations

        #region Job Enumerations

        public enum CreateServerJobServerTypes
            : long
        {
            Print         = 1,
            AutoCD        = 7,
            Fax           = 8,
            EMail         = 9,
            Web           = 10,
            // The report's default when no server type is stored; no caller or data gives its number.
            OnlyHighVolServers = 11
        }
        #endregion // Job Enumerations

        #region TaskConfigurationConstants Class

        /// <summary>
        /// Keys of the studio form; the public PropertyKey constants above copy these strings.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string JobDescriptionProperty = "JobDescription";
            public const string ServerFlagsProperty = "ServerFlags";
            public const string ServerProperty = "Server";
            public const string IfUseDocRecipientProperty = "IfUseDocRecipient";
        }

        #endregion // TaskConfigurationConstants Class
    }
}
