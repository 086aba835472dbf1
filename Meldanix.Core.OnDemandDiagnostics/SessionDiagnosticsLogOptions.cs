/*
 * Options for a single SessionDiagnostics.Log call; Empty returns a new instance on every read, so
 * changing one does not affect others.
 */
namespace Meldanix.Core.OnDemandDiagnostics
{
	public class SessionDiagnosticsLogOptions
	{
		public SessionDiagnosticsScopedLogOptions Scoped { get; set; } = SessionDiagnosticsScopedLogOptions.Empty;

		public static SessionDiagnosticsLogOptions Empty
		{
			get { return new SessionDiagnosticsLogOptions(); }
		}
	}//SessionDiagnosticsLogOptions
} // Meldanix.Core.OnDemandDiagnostics
