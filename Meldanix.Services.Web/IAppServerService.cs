/*
 * A WCF web contract with three POST operations that take and return XML: Ping, Execute and
 * AdhocExecute.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Meldanix.Services.Web
{
	[ServiceContract]
	public interface IAppServerService
	{
        /// <summary>
        /// Ping takes no body and returns a string.
        /// </summary>
        [OperationContract]
        [WebInvoke( Method = "POST", UriTemplate = "/Ping", RequestFormat = WebMessageFormat.Xml, ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare )]
        String Ping();

        /// <summary>
        /// Bare style makes the XML string the whole request and response body, not wrapped in an
        /// element named after the operation.
        /// </summary>
        [OperationContract]
        [WebInvoke( Method = "POST", UriTemplate = "/Execute", RequestFormat = WebMessageFormat.Xml, ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare )]
		String Execute( String strXML );

		/// <summary>
		/// No BodyStyle is set, so WebInvoke's default of Bare applies; this one takes and returns
		/// typed request and response objects rather than a raw string.
		/// </summary>
		[OperationContract]
        [WebInvoke( Method = "POST", UriTemplate = "/AdhocExecute", RequestFormat = WebMessageFormat.Xml, ResponseFormat = WebMessageFormat.Xml )]
		HttpServiceResponse AdhocExecute( HttpServiceRequest request );
	}
}
