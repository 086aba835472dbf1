/*
 * Checks two static methods of the session's clearance controller through reflection: ReEvaluate
 * of a null clearance must give zero rights, and TryAddToMap must accept a clearance for a
 * document once and refuse a repeat for it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Meldanix.Workflow;
using Meldanix.Workflow.Internal.Security;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// The session's map of workflow security clearances and its callbacks.
    /// </summary>
    public class WorkflowSecurityClearanceControllerTests
    {
        /// <summary>
        /// Passing true makes a missing type throw rather than give null.
        /// </summary>
        private static readonly Type Controller = typeof(Meldanix.Workflow.Core.Security.WorkflowSecurityClearance).Assembly
            .GetType("Meldanix.Workflow.Core.Security.WorkflowSecurityClearanceController", true);

        [Fact]
        public void ReEvaluatingNoClearanceGivesNoRights()
        {
            object rights = Controller.GetMethod("ReEvaluate").Invoke(null, new object[] { null });

            Assert.Equal(0L, Convert.ToInt64(rights));
        }

        [Fact]
        public void AClearanceForAnItemAlreadyClearedIsNotAddedAgain()
        {
            var session = (ISession)Activator.CreateInstance(typeof(Meldanix.Core.Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { "TestDataSource", 7L, Guid.NewGuid().ToString(), null }, null);
            // The fake answers only these three members, making the item document 5 with
            // identifier "5"; any other call gets null.
            var properties = Fakes.Of<IWorkflowSecurityClearanceProperties>((name, a) =>
                name == "get_ContentID" ? 5L : name == "get_ContentType" ? WorkItemType.Document : name == "GetIdentifierList" ? new List<string> { "5" } : (object)null);
            MethodInfo tryAdd = Controller.GetMethod("TryAddToMap");

            Assert.True((bool)tryAdd.Invoke(null, new object[] { session, default(Meldanix.DocumentPrivilege), properties, null }));
            // Same session, privilege and properties as the first call, so false is expected.
            Assert.False((bool)tryAdd.Invoke(null, new object[] { session, default(Meldanix.DocumentPrivilege), properties, null }));
        }
    }
}
