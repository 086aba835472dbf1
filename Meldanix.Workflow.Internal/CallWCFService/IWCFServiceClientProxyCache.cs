/*
 * Declares how a WCF proxy assembly with its endpoints is obtained for a session, a service
 * location, a metadata protocol and credentials.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using Meldanix.Types;
using Meldanix.Workflow.Services;
using Microsoft.CSharp;
using System.Runtime;
using Meldanix.Common.Core;
using ServiceMetadataProtocol = Meldanix.Workflow.Tasks.Actions.CallWCFService.TaskConfiguration.ServiceMetadataProtocol;

namespace Meldanix.Workflow.Internal.CallWCFService
{
    public interface IWCFServiceClientProxyCache
    {
        /// <summary>
        /// requestTimeout is nullable, so a caller may leave the timeout unset.
        /// </summary>
        AssemblyAndEndPoints GetProxyAssembly(
            ISession session,
            ServiceMetadataProtocol metadataProtocol, 
            Uri serviceLocation, 
            ICredentials credentials, 
            long? requestTimeout);
    }
}
