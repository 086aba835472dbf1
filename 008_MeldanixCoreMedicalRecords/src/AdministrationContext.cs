namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// MedicalRecords context class for administration.
    /// </summary>
    /// <seealso cref="Meldanix.Core.MedicalRecords.FullAccessContext" />
    internal class AdministrationContext : FullAccessContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AdministrationContext"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        public AdministrationContext(Session session)
            : base(session)
        { }
    }
}
