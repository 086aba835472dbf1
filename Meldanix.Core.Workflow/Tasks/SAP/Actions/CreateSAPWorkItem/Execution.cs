/*
 * Workflow action whose Execute unconditionally throws NotSupportedException with a localized
 * message, so a workflow reaching it fails at that point. The nested Configuration class wraps an
 * ITaskConfiguration, reading Flags once at construction and reading the content server, object
 * type and document type settings on each property access.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.SAP.Actions.CreateSAPWorkItem
{
    internal class Execution : ExecutionBase<global::Meldanix.Core.Workflow.Tasks.Configuration.SAP.Actions.CreateSAPWorkItem.Configuration, global::Meldanix.Workflow.IWorkItem>
    {
        readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession sessionIn, global::Meldanix.Workflow.IWorkItem item, IQueue queue, global::Meldanix.Core.Workflow.Tasks.Configuration.SAP.Actions.CreateSAPWorkItem.Configuration configuration, ITaskExecutionArgs args)
        {
            throw new NotSupportedException(Strings.GetString("The CAll SAP Work Item action is no longer supported"));
        }

        public class Configuration
        {
            readonly ITaskConfiguration _config;
            readonly long _flags;

            public Configuration(ITaskConfiguration config)
            {
                _config = config;
                // Flags is read once here; ProcessingOptions returns this cached value.
                _config.TryGetValue("Flags", out _flags);
            }
            public long SAPServerURLID
            {
                get
                {
                    // Unlike the string settings, a missing content server is an error: the getter
                    // throws TaskTypeConfigurationException on every access.
                    if (!_config.TryGetValue("ContentServerID", out ItemID contentServerID))
                    {
                        throw new TaskTypeConfigurationException("Content server was not specified");
                    }
                    return contentServerID.DatabaseID;
                }
            }

            public string SAPObjectType
            {
                get
                {
                    _config.TryGetValue("SAPObjectType", out string value);
                    return value;
                }
            }

            public string SAPDocumentType
            {
                get
                {
                    _config.TryGetValue("SAPDocumentType", out string value);
                    return value;
                }
            }

            public long ProcessingOptions => _flags;
        }
    }
}
