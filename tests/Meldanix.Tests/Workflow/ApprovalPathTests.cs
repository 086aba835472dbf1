/*
 * Builds the internal ApprovalPath by reflection over an approvalpath row for path 4 in process 3.
 * Its provider facade's data access returns a prepared level from CreateNewLevel. CreateLevel,
 * given a Level-type rule for the same process, must return exactly that object.
 */
using System;
using System.Reflection;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// An approval path of an approval process and the levels made on it.
    /// </summary>
    public class ApprovalPathTests
    {
        [Fact]
        public void ALevelIsMadeFromALevelRule()
        {
            var level = Fakes.Of<IApprovalLevel>();
            // Only CreateNewLevel is answered; every other data access member returns null or a
            // default.
            var dataAccess = Fakes.Of<IApprovalsDataAccess>((name, a) => name == "CreateNewLevel" ? level : null);
            var facade = Fakes.Of<IApprovalProviderFacade>((name, a) =>
                name == "get_ApprovalsDataAccess" ? dataAccess : name == "get_WorkflowApprovalService" ? Fakes.Of<Meldanix.Workflow.WAM.Services.IWorkflowApprovalService>() : null);
            var path = (IApprovalPath)Activator.CreateInstance(typeof(IApprovalPath).Assembly.GetType("Meldanix.Workflow.Core.WAM.ApprovalPath", true),
                BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { "TestDataSource", new approvalpath { approvalpathnum = 4, approvalprocnum = 3 }, facade }, null);
            // The rule's process 3 matches the path's approvalprocnum, and its type is Level.
            var rule = Fakes.Of<IApprovalRule>((name, a) =>
                name == "get_ApprovalRuleType" ? ApprovalRuleType.Level : name == "get_ApprovalProcessID" ? (object)3L : null);

            // Assert.Same requires the very instance returned by CreateNewLevel, not merely an
            // equal one.
            Assert.Same(level, path.CreateLevel(Fakes.Of<ISession>((name, a) => name == "get_DataSourceName" ? "TestDataSource" : null), rule));
        }
    }
}
