/*
 * Defines a long-backed enumeration of named batch states, numbered consecutively from 1 to 35,
 * plus a separate sentinel of -1. The code holds only the names and numbers, with no ordering or
 * transition rules between them.
 */
namespace Meldanix.Core
{
  /// <summary>
  /// Because the underlying type is long, a cast from any long value succeeds even when no member
  /// has that number.
  /// </summary>
  public enum BatchTransition : long
  {
    /// <summary>
    /// The sentinel sits outside the positive range, so default(BatchTransition), which is 0,
    /// matches no named member.
    /// </summary>
    None = -1, // 0xFFFFFFFFFFFFFFFF
    AwaitingIndex = 1,
    IndexingInProgress = 2,
    SecondAwaitingIndex = 3,
    SecondInProgress = 4,
    AwaitingOCR = 5,
    AwaitingCommit = 6,
    BeginCommit = 7,
    FinishCommit = 8,
    BeginPurge = 9,
    /// <summary>
    /// From here on, each trailing hex comment restates the member's decimal value.
    /// </summary>
    FailedOCR = 10, // 0x000000000000000A
    DocumentSlicer = 11, // 0x000000000000000B
    EOBQueue = 12, // 0x000000000000000C
    ReindexQueue = 13, // 0x000000000000000D
    ReindexInProgress = 14, // 0x000000000000000E
    IncompleteDisconnectedScan = 15, // 0x000000000000000F
    CheckedoutDisconnectedScan = 16, // 0x0000000000000010
    AdministrativeRepair = 17, // 0x0000000000000011
    QAImageQuality = 18, // 0x0000000000000012
    QAReview = 19, // 0x0000000000000013
    QANeedRescan = 20, // 0x0000000000000014
    ManagerResolution = 21, // 0x0000000000000015
    QAReindex = 22, // 0x0000000000000016
    QAReindexInProgress = 23, // 0x0000000000000017
    PDFCConversion = 24, // 0x0000000000000018
    AwaitingArchiveLink = 25, // 0x0000000000000019
    ExternalIndexing = 26, // 0x000000000000001A
    AwaitingBarcode = 27, // 0x000000000000001B
    AwaitingImageProcess = 28, // 0x000000000000001C
    CustomProcess = 29, // 0x000000000000001D
    AwaitingAdHocRescan = 30, // 0x000000000000001E
    AwaitingAdvancedCapture = 31, // 0x000000000000001F
    QAReviewInProgress = 32, // 0x0000000000000020
    AwaitingIntelligentCaptureAP = 33, // 0x0000000000000021
    AwaitingQueueSorting = 34, // 0x0000000000000022
    SAPArchiveLinkComplete = 35, // 0x0000000000000023
  }
}
