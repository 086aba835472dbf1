/*
 * Declares what a broker exposes: running a named operation on a string or object request, listing
 * operations and data sources, and finding an operation's request and response types.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Security;
using System.ServiceModel;

namespace Meldanix.Integrations.LOBBroker
{

    /// <summary>
    /// Common interface for the Meldanix.Integrations.WebLOBBroker Service and the Meldanix.Integrations.LOBBroker WCF RelayService
    /// </summary>
	public interface ILOBBroker
	{
		string PerformOperation(IOperationContext opContext, string operationID, string requestMessage);
        /// <summary>
        /// Same operation, but with an object request and result instead of strings.
        /// </summary>
        object PerformOperation(IOperationContext opContext, string operationID, object requestMessage);

        IEnumerable<string> GetOperationList();

		IEnumerable<string> GetDataSourceNameList();

        Type GetOperationRequestType(string operationID);

        Type GetOperationResponseType(string operationID);
    }
}
