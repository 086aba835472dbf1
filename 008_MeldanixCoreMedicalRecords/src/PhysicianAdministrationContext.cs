
namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// MedicalRecords context class for physician administration users.
	/// </summary>
	/// <seealso cref="Meldanix.Core.MedicalRecords.FullAccessContext" />
	internal class PhysicianAdministrationContext : FullAccessContext
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="PhysicianAdministrationContext"/> class.
		/// </summary>
		/// <param name="session">The session.</param>
		public PhysicianAdministrationContext(Session session)
			: base(session)
		{ }
	}
}
