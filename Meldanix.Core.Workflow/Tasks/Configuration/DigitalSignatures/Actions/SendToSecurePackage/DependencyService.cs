/*
 * Yields at most one dependent property name, the configured save-to-file property, and skips it
 * when the value is absent or blank.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Actions.SendToSecurePackage;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Actions.SendToSecurePackage
{
	/// <summary>
	/// Provides references to WorkView external dependencies; i.e. Document Types, Properties.
	/// </summary>
	internal class DependencyService : WVDependencyServiceBase
	{
		public DependencyService(ConfigurationModule module) : base( module ) { }

		public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration )
		{
			string value;

			// The Flags value is not consulted, so a stored name is returned whichever modes are
			// set.
			if ( configuration.TryGetValue( "SaveToFileProperty", out value ) && 
			     ( !string.IsNullOrWhiteSpace( value ) ) )
				yield return value;
		}
	}
}
