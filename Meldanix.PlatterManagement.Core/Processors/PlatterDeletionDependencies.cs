using System.Threading;

using Meldanix.PlatterManagement.Core.Processors.Analysis;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.Processors
{
	/// <summary>
	/// External dependencies that need to be set before running.
	/// </summary>
	/// <remarks>
	/// This interface exists because some classes in UnitOfWork for PlatterDeletion are deep
	/// in the call stack, and just passing a "Factory" object is not feasible.
	/// </remarks>
	internal interface PlatterDeletionDependencies
	{
		/// <summary>
		/// Used by PlatterDeleter when setting a platter to pending
		/// </summary>
		bool DeletePlatterInIDFile(IPMSessionContext context, PhysicalPlatter platter);

		/// <summary>
		/// Used by PlatterDeleter when setting a platter to pending
		/// </summary>
		bool VolumeAnalyzerAnalysis(IPMSessionContext context, AutoDeletionJob job, CancellationToken cancellationToken);
	}
}
