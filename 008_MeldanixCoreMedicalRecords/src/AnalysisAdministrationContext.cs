
namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// administrative analysis context for medical records security
    /// </summary>
    /// <seealso cref="Meldanix.Core.MedicalRecords.FullAccessContext" />
    internal class AnalysisAdministrationContext : FullAccessContext
    {
        /// <summary>
        /// Initializes the context; every access rule is inherited from the full-access base with
        /// nothing overridden.
        /// </summary>
        public AnalysisAdministrationContext(Session session)
            : base(session)
        { }
    }
}
