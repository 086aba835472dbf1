using System;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using System.Web.Hosting;
using System.Web;
using System.IO;

namespace Meldanix.Web.ManagementConsole.ThemeDesigner
{
	/// <remarks>
	/// Hosts the ASP.NET application object, exposing methods to process an ASP.NET page and write the generated HTML.
	/// </remarks>
	public class AspProxy : MarshalByRefObject
	{
		#region Properties

		private AppDomain _appDomain = null;
		public AppDomain AppDomain
		{
			get { return _appDomain; }
			set { _appDomain = value; }
		}

		#endregion Properties


		#region Methods

		/// <remarks>
		/// Build a worker request, process it, and write the generated html to the output file.
		/// </remarks>
		/// <param name="page">The ASP.NET page to process.</param>
		/// <param name="queryString">sample querystring in the form var1=value1&amp;var2=value2.</param>
		/// <param name="outputPage">path of the file the generated html is written to.</param>
		/// <returns>The error message, or an empty string on success.</returns>
		public string ProcessRequest(string page, string queryString, string outputPage)
		{
			var output = string.Empty;
			try
			{
				// The writer is disposed when the using block ends, so the generated HTML is
				// flushed to the file before this method returns.
				using (var streamWriter = new StreamWriter(outputPage))
				{
					SimpleWorkerRequest request = new SimpleWorkerRequest(page, queryString, streamWriter);
					// Runs synchronously in the current AppDomain, which must be one set up by the
					// ASP.NET hosting APIs for the runtime to find the application.
					HttpRuntime.ProcessRequest(request);
				}
			}
			catch (Exception ex)
			{
				// Failures are reported through the return value rather than thrown, so callers
				// across the domain boundary only need to check for a non-empty string.
				output = ex.Message;
				ErrorViewerWriter.Write(ex, null, LogLevel.Error);
			}
			return output;
		}

		/// <remarks>
		/// Capture our dynamically spawned app domain.
		/// </remarks>
		internal void CaptureAppDomain()
		{
			// Called from inside the hosted domain, so this records that domain rather than the
			// caller's.
			AppDomain = AppDomain.CurrentDomain;
		}

		/// <remarks>
		/// Tell ASP.NET we're done with this particular instance.
		/// </remarks>
		internal void UnloadRuntime()
		{
			HttpRuntime.UnloadAppDomain();
		}
		#endregion Methods
	}

}
