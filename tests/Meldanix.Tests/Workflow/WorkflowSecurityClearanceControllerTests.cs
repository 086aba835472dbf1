using System;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// The session's map of workflow security clearances and its callbacks.
    /// </summary>
    public class WorkflowSecurityClearanceControllerTests
    {
        private static readonly Type Controller = typeof(Meldanix.Workflow.Core.Security.WorkflowSecurityClearance).Assembly
            .GetType("Meldanix.Workflow.Core.Security.WorkflowSecurityClearanceController", true);

        [Fact]
        public void ReEvaluatingNoClearanceGivesNoRights()
        {
            object rights = Controller.GetMethod("ReEvaluate").Invoke(null, new object[] { null });

            Assert.Equal(0L, Convert.ToInt64(rights));
        }
    }
}
