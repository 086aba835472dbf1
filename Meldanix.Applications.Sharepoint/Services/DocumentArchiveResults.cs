/*
 * Holds the outcome of one archive attempt: whether it succeeded, with a failure message if not,
 * the document id and last revision, and flags with messages for keyword truncation or an invalid
 * document date.
 */
using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
  public class DocumentArchiveResults
  {
    public bool HasKeywordTruncation { get; set; }
    public bool HasInvalidDocumentDate { get; set; }
    public string InvalidDocumentDateMessage { get; set; }
    public string KeywordTruncationMessage { get; set; }
    public bool SuccessfulArchive { get; set; }
    public long DocId { get; set; }
    public string FailedArchiveErrorMessage { get; set; }
    public long LastRevision { get; set; }
  }
}
