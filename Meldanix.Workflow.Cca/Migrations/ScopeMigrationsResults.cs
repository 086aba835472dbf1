/*
 * Outcome of a successful migration run: the report text and its archived document id.
 */
namespace Meldanix.Workflow.Cca.Migrations
{
	internal class ScopeMigrationsResults
	{
		public string Report { get; set; }

		public long ReportDocumentId { get; set; }
	}
}
