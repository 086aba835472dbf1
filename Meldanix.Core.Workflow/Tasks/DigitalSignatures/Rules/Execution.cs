/*
 * Evaluates a workflow rule that is True only when the digital signature on the default rendition
 * of the document's latest revision verifies as Successful, and False for every other signing
 * result.
 */
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.DigitalSignatures.Rules.
  SignatureIsValidOnDocument
{
    using Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Rules.
      SignatureIsValidOnDocument;

    /// <summary>
    /// Holds no state beyond the injected utilities, which convert the work item into a document.
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        #region Constructors

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(
              paramName: nameof(taskExecutionUtils),
              paramValue: taskExecutionUtils);

            _taskExecutionUtils = taskExecutionUtils;
        }

        #endregion Constructors

        #region Methods

        public override ExecutionResult Execute(
          ISession sessionIn,
          IWorkItem item,
          IQueue queue,
          Configuration configuration,
          ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(
              paramName: nameof(sessionIn),
              paramValue: sessionIn);

            Guard.VerifyArgumentNotNull(
              paramName: nameof(item),
              paramValue: item);

            Guard.VerifyArgumentNotNull(
              paramName: nameof(configuration),
              paramValue: configuration);

            Guard.VerifyArgumentNotNull(
              paramName: nameof(args),
              paramValue: args);

            Session session = (Session)sessionIn;
            var document = (Document)_taskExecutionUtils.WorkItems
            .GetWorkItemAs<IDocument>(item);

            // False remains the result for any verification outcome other than Successful.
            var resultType = ExecutionResult.False;

            // verify the signature on the current rendition of the document
            DigitalSignatureUtility.SigningResult verfyResult;
            var sec = session.Security;
            var privileges = new List<DocumentPrivilege>();
            privileges.Add(DocumentPrivilege.ViewDocument);
            privileges.Add(DocumentPrivilege.OverridePageLock);
            // Verification runs while ViewDocument and OverridePageLock privilege checks are
            // overridden. The override ends with the using block, before the result is compared.
            using (sec.OverrideDocumentTypePrivilegeChecks(privileges))
            {
                verfyResult = DigitalSignatureUtility.VerifyDigitalSignature(session, document.DefaultRenditionOfLatestRevision);
            }
            if (verfyResult == DigitalSignatureUtility.SigningResult.Successful)
            {
                resultType = ExecutionResult.True;
            }
            return resultType;
        }
        #endregion Methods
    }
}
