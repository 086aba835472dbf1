using Meldanix.Keywords;
using Meldanix.Workflow.PropertyBags;
using System.Collections.Generic;

namespace Meldanix.Workflow.Tasks.Utilities;

/// <summary>
/// Provides helper methods for manipulating keyword records on a content with respect to task execution.
/// </summary>
public interface ITaskExecutionKeywordRecordUtils
{
  /// <summary>
  /// Tries to add a keyword record to the item.
  /// </summary>
  /// <param name="session">The session from the execution context.</param>
  /// <param name="trace">The tracing from the execution context.</param>
  /// <param name="item">The work item.</param>
  /// <param name="keyRecord">The keyword record to add.</param>
  /// <returns>true if the keyword record was newly added to the item. false if the keyword record was already on the item and no item keyword records were modified.</returns>
  bool TryAddKeywordRecordToWorkItem(ISession session, IWorkflowTrace trace, IWorkItemWithKeywords item, IKeywordRecord keyRecord);

  /// <summary>
  /// Checks whether or not the keyword record is already added to the keyword record collection.
  /// </summary>
  /// <param name="keyRecords">The keyword record collection whose contents to check.</param>
  /// <param name="keyRecord">The keyword record to check if its already in the <paramref name="keyRecords"/> collection.</param>
  /// <returns>True if the keyword record is already in the collection, otherwise false.</returns>
  /// <remarks>This will only check records, not keyword types.</remarks>
  bool IsKeywordRecordPresent(ISession session, ICoreObjectList<IKeywordRecord> keyRecords, IKeywordRecord keyRecord);

  /// <summary>
  /// Determines if the keyword record meets the criteria provided in the parameters, such as
  /// the desired keyword record set, set number, and the list of keyword value settings.
  /// </summary>
  /// <param name="session">The session.</param>
  /// <param name="trace">The trace.</param>
  /// <param name="content">The content.</param>
  /// <param name="keyRecord">The keyword record.</param>
  /// <param name="props">The property bag.</param>
  /// <param name="searchCriteria">The search criteria.</param>
  /// <param name="keyValueSettings">The key value settings.</param>
  /// <exception cref="T:System.ArgumentNullException">content
  /// or
  /// keyRecord
  /// or
  /// props
  /// or
  /// keyValueSettings</exception>
  bool DoesThisKeywordRecordMeetCondition(ISession session, IWorkflowTrace trace, IWorkItemWithKeywords content, IKeywordRecord keyRecord, IPropertyBag props, SearchCriteria searchCriteria, IEnumerable<KeywordValueSetting> keyValueSettings);

  /// <summary>
  /// Copies the keyword records.
  /// </summary>
  /// <param name="session">The session.</param>
  /// <param name="trace">The trace.</param>
  /// <param name="keyRecordsCopied">The key records copied.</param>
  /// <param name="content">The content.</param>
  /// <param name="targetKRT">The target KRT.</param>
  /// <param name="keyMappings">The key mappings.</param>
  /// <exception cref="T:System.ArgumentNullException">content
  /// or
  /// keyRecordsCopied
  /// or
  /// keyMappings</exception>
  /// <exception cref="T:System.InvalidOperationException">Cannot copy keyword record to item if item type is ImageRenditionType.Thumbnail, ImagePageType.IndexGridThumbnail, ImagePageType.DocListGridThumbnail, or ImagePageType.TaskPreviewGridThumbnail.
  /// Or
  /// Cannot copy keyword record from item if item type is ImageRenditionType.Thumbnail, ImagePageType.IndexGridThumbnail, ImagePageType.DocListGridThumbnail, or ImagePageType.TaskPreviewGridThumbnail.</exception>
  bool CopyKeywordRecordsToOtherWorkItem(ISession session, IWorkflowTrace trace, IEnumerable<IKeywordRecord> keyRecordsCopied, IWorkItemWithKeywords content, IKeywordRecordType targetKRT, IEnumerable<KeywordMapping> keyMappings);

  /// <summary>
  /// Removes the record from the item when it is present.
  /// </summary>
  bool TryRemoveKeywordRecordFromWorkItem(IWorkflowTrace trace, IWorkItemWithKeywords content, IKeywordRecord keyRecord);

  /// <summary>
  /// Compares two records only over the keyword types given for each side.
  /// </summary>
  bool AreKeywordRecordsTheSame(ISession session, IKeywordRecord leftKR, IEnumerable<IKeywordType> leftKTs, IKeywordRecord rightKR, IEnumerable<IKeywordType> rightKTs);

  /// <summary>
  /// Returns the new keyword values keyed by keyword type ID.
  /// </summary>
  IDictionary<long, object> GetKeywordModificationValues(ISession session, IWorkItemWithKeywords item, IWorkflowTrace trace, IPropertyBag props, IEnumerable<KeywordValueSetting> keywordValueSettings);

  /// <summary>
  /// Applies the values from GetKeywordModificationValues to the given records.
  /// </summary>
  bool ModifyKeywordRecords(ISession session, IWorkflowTrace trace, IEnumerable<IKeywordRecord> keywordRecords, IDictionary<long, object> modificationKeywordValues, IEnumerable<KeywordValueSetting> modificationKeywordValueSettings);
}
