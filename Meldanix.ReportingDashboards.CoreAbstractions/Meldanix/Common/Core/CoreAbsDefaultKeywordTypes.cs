/*
 * Built-in keyword type identifiers, held as long values. Every named value except Dummy is
 * negative, so each sits apart from the positive IDs.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core
{
   internal enum CoreAbsDefaultKeywordTypes : long
   {
      /// <summary>
      /// The only non-negative member. It is also the enum's default value.
      /// </summary>
      Dummy = 0,
      BeginDocumentExclusive = -1L,
      BeginDocumentInclusive = -2L,
      FileName = -3L,
      FilePath = -4L,
      FullPath = -5L,
      DocumentDate = -6L,
      DateStored = -7L,
      DocumentName = -8L,
      DocumentType = -9L,
      StartPage = -10L,
      EndPage = -11L,
      NumberPage = -12L,
      Offset = -13L,
      Size = -14L,
      AddKeytype = -15L,
      DeleteKeytype = -16L,
      ReplaceKeytype = -17L,
      SearchKeytype = -18L,
      TraceNumber = -19L,
      DiskGroup = -20L,
      Volume = -21L,
      Revision = -22L,
      FileType = -23L,
      /// <summary>
      /// Values are not contiguous: -24 and -25 are skipped, and -26 follows -23.
      /// </summary>
      DocumentHandle = -26L,
      /// <summary>
      /// Jumps from -26 to -50, and the workflow group then resumes at -71, so do not derive
      /// members by counting.
      /// </summary>
      TextSearchCrossReference = -50L,
      WorkflowEntryToQueueDate = -71L,
      WorkflowAssignedTo = -72L,
      WorkflowRevision = -73L,
      WorkflowVersion = -74L,
      WorkflowBatchNumber = -75L,
      FullTextSearch = -76L,
      Author = -77L,
   }
}
