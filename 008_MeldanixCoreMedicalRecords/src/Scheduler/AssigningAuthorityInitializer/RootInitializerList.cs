using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer
{
	/// <summary>
	/// A collection of <see cref="RootInitializer" />.
	/// </summary>
	internal class RootInitializerList : DataObjectList<RootInitializer>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="RootInitializerList" /> with default values.
		/// </summary>
		public RootInitializerList()
		{
		}
		#endregion
	}
}
