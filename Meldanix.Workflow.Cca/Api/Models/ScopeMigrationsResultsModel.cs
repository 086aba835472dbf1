/*
 * API copy of a scope migration outcome; Create copies Report and ReportDocumentId unchanged from
 * ScopeMigrationsResults.
 */
namespace Meldanix.Workflow.Cca.Api.Models
{
    using Meldanix.Workflow.Cca.Migrations;

    public class ScopeMigrationsResultsModel
    {
        public string Report { get; set; }
        public long ReportDocumentId { get; set; }

        internal static ScopeMigrationsResultsModel Create(ScopeMigrationsResults results)
        {
            return new ScopeMigrationsResultsModel()
            {
                Report = results.Report,
                ReportDocumentId = results.ReportDocumentId,
            };
        }
    }
}
