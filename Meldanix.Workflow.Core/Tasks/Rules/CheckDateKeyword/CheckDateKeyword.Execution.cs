/*
 * Evaluates a date rule against a work item's keywords, optionally across its related items.
 * Execute either runs InternalExecute once on the item or, with TargetOnRel, runs it on each
 * related item until one yields True. InternalExecute builds a "from" list from the life cycle
 * entry date or a keyword, and a "to" list from a keyword, a constant or the data source time. It
 * then compares the two lists with the old static comparer or a RuleDateComparer instance. When
 * CompareAsDateTime is false, dates are truncated to midnight; when it is true, keyword, constant,
 * current-time and entry dates go through StripSecondFromDateTime.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Common.Core;
using Meldanix.Keywords;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Core.Tasks.Rules.CheckDateKeyword
{
	internal class Execution : ExecutionBase<global::Meldanix.Workflow.Tasks.Rules.CheckDateKeyword.TaskConfiguration, IWorkItemWithKeywords>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		/// <summary>
		/// Resolves the life cycle whose entry date supplies the queue-date "from" value.
		/// </summary>
		private readonly ILifeCycleProvider _lifeCycleProvider;

		public Execution(
			ITaskExecutionUtils taskExecutionUtils,
			ILifeCycleProvider lifeCycleProvider)
		{
			Guard.VerifyArgumentNotNull(
				taskExecutionUtils,
				nameof(taskExecutionUtils));
			Guard.VerifyArgumentNotNull(
				lifeCycleProvider,
				nameof(lifeCycleProvider));

			_taskExecutionUtils = taskExecutionUtils;
			_lifeCycleProvider = lifeCycleProvider;
		}

		public override ExecutionResult Execute(
			ISession session,
			IWorkItemWithKeywords item,
			IQueue queue,
			global::Meldanix.Workflow.Tasks.Rules.CheckDateKeyword.TaskConfiguration configuration,
			ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(
				session,
				nameof(session));
			Guard.VerifyArgumentNotNull(
				item,
				nameof(item));
			// queue may be null; it is only passed on, and it is checked before its calendar is
			// used.
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(
				configuration,
				nameof(configuration));
			Guard.VerifyArgumentNotNull(
				args,
				nameof(args));

			ExecutionResult result = ExecutionResult.False;

			// With TargetOnRel the result comes from related items only; the item itself is not
			// evaluated.
			if (configuration.TargetOnRel)
			{
				// The enumerator is disposed after the loop; with no related items the result
				// stays False.
				using (var relateditems = _taskExecutionUtils.WorkItems.GetRelatedItems(
					session,
					item,
					true,
					args,
					configuration.RelatedConfiguration))
				{
					while (relateditems.MoveNext())
					{
						// Each related item is converted to its keyword view before evaluation.
						// result holds the last outcome, so it is True only when the loop stopped
						// on a match.
						result = InternalExecute(
							session,
							_taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(
								relateditems.Current),
							queue,
							configuration,
							args);
						if (result == ExecutionResult.True)
						{
							break;
						}
					}
				}
			}
			else
			{
				result = InternalExecute(
					session,
					item,
					queue,
					configuration,
					args);
			}

			return result;
		}

		/// <summary>
		/// Evaluates one work item: it fetches the optional business-day calendar, builds both date
		/// lists and maps the comparison to an ExecutionResult.
		/// </summary>
		private ExecutionResult InternalExecute(
			ISession session,
			IWorkItemWithKeywords item,
			IQueue queue,
			global::Meldanix.Workflow.Tasks.Rules.CheckDateKeyword.TaskConfiguration configuration,
			ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(
				session,
				nameof(session));
			Guard.VerifyArgumentNotNull(
				item,
				nameof(item));
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(
				configuration,
				nameof(configuration));
			Guard.VerifyArgumentNotNull(
				args,
				nameof(args));

			ExecutionResult finalResult = ExecutionResult.False;

			IBusinessCalendar fromLifeCycle = null;
			// Only the new comparer with business-day periods needs the calendar, and only a
			// present queue can supply it; otherwise null is passed.
			if (!configuration.OldVersion
				&& configuration.PeriodUnit == Meldanix.Workflow.PeriodUnit.BusinessDays && queue != null)
			{
				fromLifeCycle = queue.LifeCycle.GetCalendar(session, item.Institution);
			}

			var compareFromValues = GetCompareFromValues(
				session,
				item,
				configuration,
				args);
			var compareToValues = GetCompareToValues(
				session,
				item,
				configuration);

			bool result;
			// Old configurations compare by an operator and a day count; new ones use a comparison
			// type, a period, a period unit and the calendar.
			if (configuration.OldVersion)
			{
				result = RuleDateComparer.CompareDateValues_Old(
					compareFromValues,
					compareToValues,
					configuration.OperatorType,
					configuration.Days);
			}
			else
			{
				RuleDateComparer newVersionComparer = new RuleDateComparer(
					session,
					configuration.ComparisonType,
					configuration.Period,
					configuration.PeriodUnit,
					fromLifeCycle);
				result = newVersionComparer.CompareDates(compareFromValues, compareToValues);
			}

			if (result)
			{
				finalResult = ExecutionResult.True;
			}
			return finalResult;
		}

		/// <summary>
		/// Builds the "from" list from the first enabled source, queue date before keyword; with
		/// neither enabled, or no value found, the list is empty.
		/// </summary>
		private List<DateTime> GetCompareFromValues(
			ISession session,
			IWorkItemWithKeywords item,
			global::Meldanix.Workflow.Tasks.Rules.CheckDateKeyword.TaskConfiguration configuration,
			ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(
				session,
				nameof(session));
			Guard.VerifyArgumentNotNull(
				configuration,
				nameof(configuration));
			Guard.VerifyArgumentNotNull(
				item,
				nameof(item));
			Guard.VerifyArgumentNotNull(
				args,
				nameof(args));

			var compareFromValues = new List<DateTime>();

			if (configuration.CompareFromQueueDate)
			{
				// The life cycle ID comes from the execution args, not from the queue, so this
				// branch works even when queue is null.
				long lifeCycleID = args.LifeCycleID;

				var queueDate = _lifeCycleProvider.GetLifeCycle(
					session.DataSourceName,
					lifeCycleID);

				// A missing life cycle, or no recorded entry for this item, adds nothing.
				if (queueDate != null
					&& queueDate.TryGetEntryDateForWorkItem(
						session.DataSourceName,
						item,
						out DateTime compareDate))
				{
					if (!configuration.CompareAsDateTime)
					{
						var dateWithoutTime = new DateTime(
							compareDate.Year,
							compareDate.Month,
							compareDate.Day,
							0,
							0,
							0);
						compareFromValues.Add(dateWithoutTime);
					}
					else
					{
						// In date-time mode the seconds are removed through
						// StripSecondFromDateTime instead of being kept as read.
						compareFromValues.Add(
							_taskExecutionUtils.StripSecondFromDateTime(compareDate));
					}
				}
			}
			else if (configuration.CompareFromKeyword)
			{
				long compareFromKeywordType = configuration.FromKeywordTypeID;

#pragma warning disable CS0618 // Type or member is obsolete
				// ItemDate and ItemAddedDate are read from item properties, not from keywords.
				if (compareFromKeywordType == Convert.ToInt64(DefaultKeywordTypes.ItemDate)
					|| compareFromKeywordType == Convert.ToInt64(DefaultKeywordTypes.ItemAddedDate))
#pragma warning restore CS0618 // Type or member is obsolete
				{
					DateTime compareDate;

#pragma warning disable CS0618 // Type or member is obsolete
					if (compareFromKeywordType == Convert.ToInt64(DefaultKeywordTypes.ItemDate))
#pragma warning restore CS0618 // Type or member is obsolete
					{
						// ItemDate is truncated to midnight whatever CompareAsDateTime says, while
						// ItemAddedDate only loses its seconds through StripSecondFromDateTime.
						compareDate = item.Date;
						compareDate = new DateTime(
							compareDate.Year,
							compareDate.Month,
							compareDate.Day,
							0,
							0,
							0);
					}
					else
					{
						compareDate = _taskExecutionUtils.StripSecondFromDateTime(item.InitialDate);
					}

					compareFromValues.Add(compareDate);
				}
				else
				{
					// We have to iterate through all keywords of this type, just in case there is more than one.
					foreach (IKeyword keyword in item.GetKeywordsOfType(
						global::Meldanix.Common.Core.Keywords.KeywordType.FromID(
							session.DataSourceName,
							compareFromKeywordType)))
					{
						// Blank keywords and values that cannot be converted are skipped; each
						// remaining keyword adds one date, so several keywords of this type give
						// several candidates.
						if (!keyword.IsBlank
							&& _taskExecutionUtils.DateTimeFromObjectValue(
								keyword.RawValue,
								out DateTime compareDate))
						{
							if (!configuration.CompareAsDateTime)
							{
								compareDate = new DateTime(
									compareDate.Year,
									compareDate.Month,
									compareDate.Day,
									0,
									0,
									0);
							}
							else
							{
								compareDate = _taskExecutionUtils.StripSecondFromDateTime(
									compareDate);
							}
							compareFromValues.Add(compareDate);
						}
					}
				}
			}

			return compareFromValues;
		}

		/// <summary>
		/// Builds the "to" list from the first enabled source, in the order keyword, constant,
		/// current time; with none enabled the list stays empty.
		/// </summary>
		private List<DateTime> GetCompareToValues(
			ISession session,
			IWorkItemWithKeywords item,
			global::Meldanix.Workflow.Tasks.Rules.CheckDateKeyword.TaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(
				session,
				nameof(session));
			Guard.VerifyArgumentNotNull(
				item,
				nameof(item));
			Guard.VerifyArgumentNotNull(
				configuration,
				nameof(configuration));

			var compareToValues = new List<DateTime>();

			if (configuration.CompareToKeyword)
			{
				long compareToKeywordType = configuration.ToKeywordTypeID;

#pragma warning disable CS0618 // Type or member is obsolete
				if (compareToKeywordType == Convert.ToInt64(DefaultKeywordTypes.ItemDate)
					|| compareToKeywordType == Convert.ToInt64(DefaultKeywordTypes.ItemAddedDate))
#pragma warning restore CS0618 // Type or member is obsolete
				{
					DateTime compareDate;

#pragma warning disable CS0618 // Type or member is obsolete
					// As in the "from" list, ItemDate always loses its time of day and
					// ItemAddedDate loses only its seconds.
					if (compareToKeywordType == Convert.ToInt64(DefaultKeywordTypes.ItemDate))
#pragma warning restore CS0618 // Type or member is obsolete
					{
						compareDate = item.Date;
						compareDate = new DateTime(
							compareDate.Year,
							compareDate.Month,
							compareDate.Day,
							0,
							0,
							0);
					}
					else
					{
						compareDate = _taskExecutionUtils.StripSecondFromDateTime(item.InitialDate);
					}

					compareToValues.Add(compareDate);
				}
				else
				{
					// We have to iterate through all keywords of this type, just in case there is more than one.
					foreach (IKeyword keyword in item.GetKeywordsOfType(
						global::Meldanix.Common.Core.Keywords.KeywordType.FromID(
							session.DataSourceName,
							compareToKeywordType)))
					{
						if (!keyword.IsBlank
							&& _taskExecutionUtils.DateTimeFromObjectValue(
								keyword.RawValue,
								out DateTime compareDate))
						{
							if (!configuration.CompareAsDateTime)
							{
								compareDate = new DateTime(
									compareDate.Year,
									compareDate.Month,
									compareDate.Day,
									0,
									0,
									0);
							}
							else
							{
								compareDate = _taskExecutionUtils.StripSecondFromDateTime(
									compareDate);
							}
							compareToValues.Add(compareDate);
						}
					}
				}
			}
			else if (configuration.CompareToConstantValue)
			{
				// An empty constant is skipped before parsing; text that does not parse under the
				// invariant culture also leaves the list empty.
				if (configuration.ToKeyValueChar.Length > 0
					&& DateTime.TryParse(configuration.ToKeyValueChar, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime compareDate))
				{
					if (!configuration.CompareAsDateTime)
					{
						compareDate = new DateTime(
							compareDate.Year,
							compareDate.Month,
							compareDate.Day,
							0,
							0,
							0);
					}
					else
					{
						compareDate = _taskExecutionUtils.StripSecondFromDateTime(
							compareDate);
					}

					compareToValues.Add(compareDate);
				}
			}
			else if (configuration.CompareToCurrentDate)
			{
				// The current time is taken per session from GetDataSourceTime; in date-time mode
				// its seconds are removed like every other value here.
				var compareDate = _taskExecutionUtils.GetDataSourceTime(session);
				if (!configuration.CompareAsDateTime)
				{
					compareDate = new DateTime(
						compareDate.Year,
						compareDate.Month,
						compareDate.Day,
						0,
						0,
						0);
				}
				else
				{
					compareDate = _taskExecutionUtils.StripSecondFromDateTime(
						compareDate);
				}

				compareToValues.Add(compareDate);
			}

			return compareToValues;
		}
	}
}
