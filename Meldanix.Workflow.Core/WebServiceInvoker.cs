/*
 * Calls a web service through a proxy assembly, using the XML configuration document the caller
 * passes in. A CallWebServiceInvokeHelper built once from the session's trace and a cookie
 * container carries out every invocation. The object must be disposed after use, and Invoke must
 * not be called once it has been disposed.
 */
using Meldanix.Core;
using Meldanix.Server.Workflow.CallWebServiceHelpers;
using Meldanix.Workflow.Internal.CallWebService;
using Meldanix.Workflow.Shared;
using System;
using System.Net;
using System.Reflection;
using System.Xml;

namespace Meldanix.Workflow.Core
{
	internal class WebServiceInvoker : IWebServiceInvoker
	{
		#region Member Variables

		private CallWebServiceInvokeHelper _serviceInvokeHelper;

		#endregion

		#region Constructors

		/// <summary>
		/// Every Invoke on this instance reuses the same cookie container, because the helper is
		/// created only here.
		/// </summary>
		public WebServiceInvoker( ISession session, CookieContainer cookieContainer )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( cookieContainer );

			// The session must be a concrete Meldanix.Core.Session, or the cast throws.
			Meldanix.Workflow.Core.Trace.WorkflowTraceByRef trace = new Trace.WorkflowTraceByRef( (Meldanix.Core.Session)session );
			this._serviceInvokeHelper = new CallWebServiceInvokeHelper( trace, cookieContainer );
		}

		#endregion // Constructors

		#region IWebServiceInvoker implementation

		XmlDocument IWebServiceInvoker.Invoke(Assembly assembly, XmlDocument xmlConfigDoc, string nameSpace /*= null*/)
		{
			Guard.DoNotVerify( assembly );
			Guard.DoNotVerify( xmlConfigDoc );
			Guard.DoNotVerify( nameSpace );

			XmlDocument result = null;
			try
			{
				// A null, empty or whitespace nameSpace, such as " ", falls back to the fixed
				// generated-types namespace.
				result = this._serviceInvokeHelper.Invoke( assembly,
															xmlConfigDoc,
															string.IsNullOrWhiteSpace( nameSpace )
																? "Meldanix.Core.Workflow.Actions.Sys.CallWebService.GeneratedTypes"
																: nameSpace );
			}
			catch (CallWebServiceInvokeHelper.InvokeException exc)
			{
				// The helper's nested exception is wrapped in this namespace's InvokeException, so
				// callers catch one type. Other exceptions pass through unwrapped.
				throw new InvokeException( exc );
			}
			return result;
		}

		#endregion IWebServiceInvoker implementation

		#region IDisposable Implementation
		private bool disposedValue = false;

		/// <summary>
		/// disposedValue makes repeat calls do nothing. Because the helper is set to null here, any
		/// later Invoke would find no helper.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if (!this.disposedValue)
			{
				if (disposing)
				{
					if (this._serviceInvokeHelper != null)
					{
						this._serviceInvokeHelper.Dispose();
						this._serviceInvokeHelper = null;
					}
				}

				this.disposedValue = true;
			}
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			this.Dispose( true );
		}

		#endregion // IDisposable Implementation
	}
}
