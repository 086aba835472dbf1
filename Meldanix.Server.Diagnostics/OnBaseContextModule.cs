using Meldanix.Logging;
using System;
using System.Web;

using System.Web.SessionState;

namespace Meldanix.Server.Diagnostics
{
    /// <summary>
    /// Provides for the creation of an OnBaseContext object for each IIS (ASP.Net)
    /// request. Allows for the seemless tracking of OnBaseContext data throughout a
    /// request without having explicitly to pass it around.
    /// Which fields are truly mutable within a context are determined by the context
    /// constructor that was utilized at creation
    /// </summary>
	public class OnBaseContextModule : IHttpModule
	{
		/// <summary>
		/// Static and shared by every module instance. It becomes true on the first Init and is
		/// never set back to false.
		/// </summary>
		private static bool _enabled;

		static OnBaseContextModule()
		{
            _enabled = false;
		}

		public void Init (HttpApplication context)
		{
			// By PreRequestHandlerExecute the session state has been acquired, so
			// InitializeLoggingContext can read context.Session.
			context.PreRequestHandlerExecute += OnBeginRequest;
			context.EndRequest += OnEndRequest;
            _enabled = true;
		}

		public void Dispose ()
		{
		}

		public static bool Enabled
		{
			get
			{
				return _enabled;
			}
		}

		private static void InitializeLoggingContext(HttpContext context)
		{
			string sessionId = string.Empty;
			HttpSessionState session = context.Session;
			if(session != null)
			{
				// If the item is missing, Convert.ToString(null) gives "" and the session id stays
				// empty.
				sessionId = Convert.ToString(session["sessionID"]);
			}

			OnBaseContext.Current = new ApplicationServerContext(context, string.Empty, string.Empty, sessionId, 0L);
		}

		private void OnBeginRequest (object sender, EventArgs e)
		{
			try
			{
				HttpContext context = ((HttpApplication)sender).Context;
				if (context != null)
				{
                    InitializeLoggingContext(context);
					RequestLog.Start (context);
				}
			}
			catch
			{
				// don't have anything to log yet
			}
		}

		private void OnEndRequest (object sender, EventArgs e)
		{
			try
			{
				HttpContext context = ((HttpApplication)sender).Context;
				if (context != null)
				{
					// Rebuilt here because EndRequest can also run for requests that never reached
					// PreRequestHandlerExecute.
					InitializeLoggingContext(context);
					RequestLog.End (context);
				}
			}
			finally
			{
                // Ensure we clear the context so the contexts can not leak between requests
				OnBaseContext.Clear ();
			}
		}
	}
}
