/*
 * Hands ModuleFactory a remoting transparent proxy in place of the workstation's core wrapper.
 * Each call on the proxy reaches Core.Invoke, which answers three methods by name. The test then
 * reads which document type groups and types a stored query marks as selected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Meldanix.UserDefinedCustomQuery;
using Meldanix.UserDefinedCustomQuery.Models;
using Xunit;

namespace Meldanix.Tests.Applications
{
    using IDocumentType = Meldanix.UserDefinedCustomQuery.Models.IDocumentType;
    using IDocumentTypeGroup = Meldanix.UserDefinedCustomQuery.Models.IDocumentTypeGroup;

    /// <summary>
    /// The custom query module as its module root builds it (a factory over the workstation's core
    /// wrapper), asked for the document type groups of a stored query.
    /// </summary>
    public class UserDefinedCustomQueryTests
    {
        /// <summary>
        /// The workstation's core: two groups of two types; the stored query names group 1 and type 22.
        /// </summary>
        private sealed class Core : RealProxy
        {
            public Core() : base(typeof(ICoreWrapper)) { }

            /// <summary>
            /// Every method not named below gets null back. The answers ignore the call's
            /// arguments, so any query id receives the same groups and ids.
            /// </summary>
            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                object result = null;
                switch (call.MethodName)
                {
                    case "GetDocumentTypeGroups":
                        result = new[] { Group(1, 11, 12), Group(2, 21, 22) };
                        break;
                    case "GetQueryDocumentTypeGroupIDs":
                        result = new long[] { 1 };
                        break;
                    case "GetQueryDocumentTypeIDs":
                        result = new long[] { 22 };
                        break;
                }
                // The ReturnMessage carries no out arguments, only the result for the caller.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }

            private static IDocumentTypeGroup Group(long id, params long[] types) => new DocumentTypeGroup
            {
                DocumentTypeGroupID = id,
                DocumentTypes = types.Select(t => (IDocumentType)new DocumentType { DocumentTypeID = t, DocumentTypeGroupID = id }).ToList(),
            };
        }

        [Fact]
        public void AStoredQuerysGroupSelectsAllItsTypesAndOtherTypesAreSelectedOneByOne()
        {
            var module = new ModuleFactory((ICoreWrapper)new Core().GetTransparentProxy()).UserDefinedCustomQueryModule;

            List<IDocumentTypeGroup> groups = module.Query.GetDocumentTypeGroups(5).ToList();

            Assert.Equal(new[] { true, false }, groups.Select(g => g.IsSelected));
            // Types 11 and 12 are selected through group 1. Type 21 is not selected, and type 22
            // is selected on its own although its group is not.
            Assert.Equal(new[] { true, true, false, true }, groups.SelectMany(g => g.DocumentTypes).Select(t => t.IsSelected));
        }
    }
}
