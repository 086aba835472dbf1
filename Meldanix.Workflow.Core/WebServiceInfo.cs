using Meldanix.Core;
using FenteLor;
using Meldanix.Server.Workflow;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System;
using System.Net;
using System.Reflection;
using System.Web.Services.Configuration;

namespace Meldanix.Workflow.Core
{
	/// <summary>
	/// Wraps a stored web service definition; reads come straight from the wrapped row, and the
	/// WSDL location is what the proxy is built from.
	/// </summary>
	internal class WebServiceInfo : WFCoreDataObjectContainer<wfwebserviceinfo>, IWebServiceInfo
	{
		#region Constructors

		public WebServiceInfo(string dataSourceName, wfwebserviceinfo dataObject) : base(dataSourceName, dataObject)
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
			Guard.VerifyArgumentNotNull( dataObject, "dataObject" );
		}

		#endregion // Constructors

		/// <summary>
		/// Gets the web service info ID
		/// </summary>
		[TestDatabaseColumn( "webservicenum" )]
		public long ID { get => this.dataObject.webservicenum; }

		/// <summary>
		/// Gets the name of the web service info
		/// </summary>
		[TestDatabaseColumn( "webservicename" )]
		public string Name { get => this.dataObject.webservicename; }

		/// <summary>
		/// Gets the location of the wsdl
		/// </summary>
		[TestDatabaseColumn( "wsdllocation" )]
		public string WsdlLocation { get => this.dataObject.wsdllocation; }

		#region IWebServiceInfo implementation

		/// <summary>
		/// Builds or fetches the proxy assembly from the per-data-source cache. Throws if the
		/// stored WSDL location is not a valid absolute URI, since it goes through new Uri.
		/// </summary>
		public Assembly GetProxyAssembly(ISession session, WebServiceProtocols protocol, string proxyServer, ICredentials proxyCredentials, ICredentials credentials)
		{
			Guard.VerifyArgumentNotNull( session, "session" );
			Guard.DoNotVerify( proxyServer );
			Guard.DoNotVerify( proxyCredentials );
			Guard.DoNotVerify( credentials );

			// The cast requires the session to be the concrete Meldanix.Core.Session; any other
			// ISession implementation throws InvalidCastException here.
			IWorkflowTraceByRef trace = new Trace.WorkflowTraceByRef( (Meldanix.Core.Session)session );
			return WebServiceClientProxyCache
				.GetCache( session.DataSourceName )
				.GetProxyAssembly( trace, protocol, new Uri( this.dataObject.wsdllocation ), proxyServer, proxyCredentials, credentials );
		}

		#endregion // IWebServiceInfo implementation
	}
}
