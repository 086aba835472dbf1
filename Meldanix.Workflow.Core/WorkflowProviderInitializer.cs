using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Workflow.Core.Options;
using Meldanix.Workflow.Core.Providers;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Meldanix.Workflow.Core
{
	/// <summary>
	/// Initializer for the <see cref="IProvider"/>s that are part of the Workflow library.
	/// </summary>
	public static class WorkflowProviderInitializer
	{
		#region Methods
		/// <summary>
		/// Initializes the providers defined in this assembly
		/// </summary>
		/// <param name="coll">collection to add the providers and their services to</param>
		public static void Initialize( IServiceCollection coll )
		{
			Guard.DoNotVerify( coll );

			// Common core services are registered first, then workflow services, then core
			// services.
			coll.AddCommonCoreSerivces();

			WorkflowStartup.AddWorkflowServices( coll );

			CoreStartup.AddCoreServices( coll );
		}
		#endregion //Methods
	}
}
