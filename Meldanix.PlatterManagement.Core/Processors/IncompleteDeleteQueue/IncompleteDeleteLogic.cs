using System.Threading;

using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.Processors.IncompleteDeleteQueue
{
	/// <summary>
	/// Contains processing for files in the Incomplete Delete Queue
	/// </summary>
	/// <remarks>
	/// The IDQ exists to hold lingering physical files after a platter has been marked "Pending".  Pending is
	/// also Possibly-Online.  A file in the IDQ could be the last remaining copy of all the data associated with
	/// an item.  Pending platters are typically in-use by the system for known item processing.  The IDQ delays
	/// the final destruction of the file while the system looks for other possible copies across any remaining
	/// storage resources.
	/// </remarks>
	internal interface IIncompleteDeleteFileProcessor
	{
        /// <summary>
        /// Looks for possibly-online resources that could hold a copy of the file.
        /// </summary>
        /// <returns>true if the file can be deleted, false if not.</returns>
        bool ProcessFile(IncompleteDelete file);
	}

	/// <summary>
	/// Work Unit for processing a platter in the IDQ.
	/// </summary>
	/// <remarks>
	/// This will be instantiated by the TaskFactory, and invoked via Autofac.
	/// </remarks>
	internal interface IIncompleteDeletePlatterProcessor
	{
		/// <summary>
		/// Processes all files of the platter in the IDQ.  If the files can be resolved elsewhere, the
		/// IDQ records and physical files will be deleted.  If not, the IDQ will continue to wait for
		/// the platter to possibly go online for X number of days.
		/// </summary>
		ProcessPlatterResult ProcessPlatter (PhysicalPlatter platter, CancellationToken cancelToken);

	}

	/// <summary>
	/// Generator Factory for IDQ units of work.
	/// </summary>
	internal interface IIncompleteDeleteQueueFactory
	{
		/// <summary>
		/// Returns a fresh platter work unit on each call.
		/// </summary>
		IIncompleteDeletePlatterProcessor GetPlatterProcessor ();
		/// <summary>
		/// A file processor is bound to one mounted platter access, so get a new one for each
		/// platter.
		/// </summary>
		IIncompleteDeleteFileProcessor GetFileProcessor (IMountedPlatterAccess platterAccess);
	}

}
