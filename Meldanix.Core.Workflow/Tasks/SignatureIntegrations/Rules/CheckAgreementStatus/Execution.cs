/*
 * Workflow rule that asks the signature service for an agreement's status and compares it with a
 * configured status. The agreement ID is the first value of the configured keyword type on the
 * document, read for the queue's life cycle. The configured SignatureStatus sets the expected
 * ESignatureStatus and defaults to 2 when absent. The rule returns ExecutionResult.True on a match
 * and ExecutionResult.False otherwise. It throws TaskTypeConfigurationException when the keyword
 * type is not configured or holds no usable value.
 */
using System;
using System.Linq;
using Meldanix.Applications.Web.Security;
using Meldanix.Core.SignatureIntegrations.Services;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using MeldanixConfig = Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Rules.CheckAgreementStatus.Configuration;
using SignatureStatus = Meldanix.SignatureService.Common.ESignatureStatus;

#pragma warning disable 1591

namespace Meldanix.Core.Workflow.Tasks.SignatureIntegrations.Rules.CheckAgreementStatus
{
    class Execution : ExecutionBase<MeldanixConfig, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            _taskExecutionUtils = taskExecutionUtils;
        }
#pragma warning disable 1591
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, MeldanixConfig configuration,
            ITaskExecutionArgs args)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Meldanix.Common.Guard.VerifyArgumentNotNull(item, "item");
            Meldanix.Common.Guard.VerifyArgumentNotNull(configuration, "configuration");
            Meldanix.Common.Guard.VerifyArgumentNotNull(args, "args");

            Session session = (Session)sessionIn;
            Document doc = item as Document;

            // The initial true never decides the result; every path that does not throw overwrites
            // it with the comparison below.
            bool check = true;
            long statusInt;
            if (!configuration.TaskConfiguration.TryGetValue("SignatureStatus", out statusInt))
            {
                statusInt = 2L;
            }

            if (configuration.TaskConfiguration.TryGetValue("KeywordTypeID", out Meldanix.Common.Core.Configuration.ItemID keywordType))
            {
                // With no queue, life cycle 0 is passed to the keyword lookup.
                var keywords = _taskExecutionUtils.Keywords.GetWorkItemKeywordValues(session, doc, keywordType.DatabaseID, false, queue != null ? queue.LifeCycleID : 0);
                // make sure keywords were found, and the first value isn't null
                if (keywords == null || keywords.Count() == 0)
                {
                    throw new TaskTypeConfigurationException("The keyword type configured for the agreementid does not have a value");
                }
                // Only the first value is used, and a value that is not a string becomes null here
                // and fails the blank check below.
                string agreementID = keywords.First() as string;

                if (String.IsNullOrWhiteSpace(agreementID))
                {
                    throw new TaskTypeConfigurationException($"The keyword type configured for the agreementid is empty");
                }

                // The configured number is cast to the status enum; for example, a missing setting
                // compares against status 2.
                check = EndPointService.GetSignatureStatus(agreementID, session).Status == (SignatureStatus)statusInt;
            }
            else
            {
                throw new TaskTypeConfigurationException("The keyword type is not configured for this rule");
            }

            // A mismatch is reported as ExecutionResult.False rather than as an error.
            if (!check)
            {
                return ExecutionResult.False;
            }
            return ExecutionResult.True;
        }
    }
}
