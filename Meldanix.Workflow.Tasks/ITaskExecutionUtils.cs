/*
 * Helpers that tasks use while they run: sub-utilities for keywords, keyword records, work items
 * and property bags, plus date conversions, data source time, membership checks, currency keyword
 * comparison and expression evaluation.
 */
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks.Utilities;
using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Tasks;

public interface ITaskExecutionUtils
{
  ITaskExecutionKeywordUtils Keywords { get; }

  ITaskExecutionKeywordRecordUtils KeywordRecords { get; }

  ITaskExecutionWorkItemUtils WorkItems { get; }

  ITaskExecutionPropertyBagUtils PropertyBags { get; }

  /// <summary>
  /// The return value reports whether value converted; the converted DateTime comes back in
  /// dateTime.
  /// </summary>
  bool DateTimeFromObjectValue(object value, out DateTime dateTime);

  List<DateTime> CreateDateTimeArrayFromObjectValue(object value, bool stripTime);

  DateTime StripSecondFromDateTime(DateTime dateTime);

  DateTime GetDataSourceTime(ISession session);

  bool IsUserMemberOf(ISession session, IUser user, IUserGroup userGroup, long? institutionID);

  bool IsUserMemberOf(ISession session, IUser user, IRole role);

  /// <summary>
  /// Compares one currency keyword on each item with keyOperator and returns an ExecutionResult.
  /// </summary>
  ExecutionResult CompareCurrencyKeywordValues(ISession session, IWorkItemWithKeywords item1, long firstKeyTypeID, IWorkItemWithKeywords item2, long secondKeyTypeID, OperatorType keyOperator);

  IFolder GetManagedFolderOfDocument(ISession session, long docID);

  bool TryHandleEvaluateExpression(ISession session, string expression, IPropertyBag propertyBag, ILifeCycle lifeCycle, IWorkItem item, ITaskExecutionArgs args, out object result);
}
