
namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// MedicalRecords context class for administration.
	/// </summary>
	/// <seealso cref="Meldanix.Core.MedicalRecords.CodingContext" />
	internal class CodingAdministrationContext : CodingContext
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="CodingAdministrationContext"/> class.
		/// </summary>
		/// <param name="session">The session.</param>
		public CodingAdministrationContext(Session session)
			: base(session)
		{ }
	}
}
