using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer
{
	/// <summary>
	/// A collection of <see cref="RootInitializerError" />.
	/// </summary>
	internal class RootInitializerErrorList : DataObjectList<RootInitializerError>
	{
		#region Constructors
		/// <summary>
		/// Initializes a new <see cref="RootInitializerErrorList" /> with default values.
		/// </summary>
		public RootInitializerErrorList()
		{
		}
		#endregion
	}
}
