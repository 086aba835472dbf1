/*
 * Evaluates a date rule whose "from" dates come from a property bag entry or the life cycle entry
 * date. Its "to" dates come from another property, a keyword or item date, a constant, or the data
 * source time. Execute resolves the property bag for the configured bag type, builds both lists
 * and passes them to the old static comparer or a RuleDateComparer instance. It returns
 * ExecutionResult.True only when the comparison holds. The life cycle ID is taken from the queue
 * and is zero when there is no queue.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Core.Tasks.Rules.CheckDatePropertyValue
{
	internal class Execution : ExecutionBase<global::Meldanix.Workflow.Tasks.Rules.CheckDatePropertyValue.TaskConfiguration, IWorkItem>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		/// <summary>
		/// Resolves the life cycle that supplies the queue-date "from" value.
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
			IWorkItem item,
			IQueue queue,
			global::Meldanix.Workflow.Tasks.Rules.CheckDatePropertyValue.TaskConfiguration configuration,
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
			// A null queue gives life cycle ID 0, and that value is passed to the provider in the
			// queue-date branch.
			long lifeCycleID = queue?.LifeCycleID ?? 0;

			// The same bag serves both the "from" and the "to" property lookups.
			IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
				session,
				configuration.PropertyBagType,
				item,
				args);

			List<DateTime> compareFromValues = GetCompareFromValues(
				session,
				item,
				propertyBag,
				configuration,
				lifeCycleID);
			List<DateTime> compareToValues = GetCompareToValues(
				session,
				item,
				propertyBag,
				configuration,
				args);

			bool result;

			// Old configurations use an operator and a day count; new ones use a comparison type,
			// a period, a period unit and an optional calendar.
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
				IBusinessCalendar fromLifeCycle = null;
				// Only business-day periods with a queue fetch a calendar; otherwise the comparer
				// gets null.
				if (configuration.PeriodUnit == Meldanix.Workflow.PeriodUnit.BusinessDays && queue != null)
				{
					fromLifeCycle = queue.LifeCycle.GetCalendar(session, item.Institution);
				}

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
		/// Uses the first enabled source, property before queue date; with neither enabled, or no
		/// value found, the list is empty.
		/// </summary>
		private List<DateTime> GetCompareFromValues(
			ISession session,
			IWorkItem item,
			IPropertyBag propertyBag,
			global::Meldanix.Workflow.Tasks.Rules.CheckDatePropertyValue.TaskConfiguration configuration,
			long lifeCycleID)
		{
			Guard.VerifyArgumentNotNull(
				session,
				nameof(session));
			Guard.VerifyArgumentNotNull(
				item,
				nameof(item));
			Guard.VerifyArgumentNotNull(
				propertyBag,
				nameof(propertyBag));
			Guard.VerifyArgumentNotNull(
				configuration,
				nameof(configuration));
			Guard.DoNotVerify(lifeCycleID);

			var compareFromValues = new List<DateTime>();

			if (configuration.CompareFromProperty)
			{
				var propertyName = configuration.PropertyName;
				if (propertyBag.TryGetValue(propertyName, out object compareFromObject))
				{
					// The list is replaced by the converted one, so a single property can
					// contribute several dates; !CompareAsDateTime is passed as the conversion
					// flag.
					compareFromValues = _taskExecutionUtils.CreateDateTimeArrayFromObjectValue(
						compareFromObject,
						!configuration.CompareAsDateTime);
				}
			}
			else if (configuration.CompareFromQueueDate)
			{
				// The life cycle is looked up by the ID taken from the queue; a missing life
				// cycle, or no entry for this item, adds nothing.
				var lifeCycle = _lifeCycleProvider.GetLifeCycle(
					session.DataSourceName,
					lifeCycleID);
				if (lifeCycle != null
					&& lifeCycle.TryGetEntryDateForWorkItem(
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
						// In date-time mode the entry date is kept exactly as read, seconds
						// included.
						compareFromValues.Add(compareDate);
					}
				}
			}

			return compareFromValues;
		}

		/// <summary>
		/// Uses the first enabled source, in the order property, keyword, constant, current time;
		/// with none enabled the list stays empty.
		/// </summary>
		private List<DateTime> GetCompareToValues(
			ISession session,
			IWorkItem item,
			IPropertyBag propertyBag,
			global::Meldanix.Workflow.Tasks.Rules.CheckDatePropertyValue.TaskConfiguration configuration,
			ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(
				session,
				nameof(session));
			Guard.VerifyArgumentNotNull(
				item,
				nameof(item));
			Guard.VerifyArgumentNotNull(
				propertyBag,
				nameof(propertyBag));
			Guard.VerifyArgumentNotNull(
				configuration,
				nameof(configuration));
			Guard.VerifyArgumentNotNull(
				args,
				nameof(args));

			var compareToValues = new List<DateTime>();

			if (configuration.CompareToProperty)
			{
				var propertyName = configuration.AgainstPropertyName;
				// A missing property leaves the list empty; a present one is converted, with
				// !CompareAsDateTime as the flag, and may give several dates.
				if (propertyBag.TryGetValue(propertyName, out object compareAgainstObj))
				{
					compareToValues = _taskExecutionUtils
						.CreateDateTimeArrayFromObjectValue(
							compareAgainstObj,
							!configuration.CompareAsDateTime);
				}
			}
			else if (configuration.CompareToKeyword)
			{
				long comparetAgainstKeywordType = configuration.KeywordTypeID;

#pragma warning disable CS0618 // Type or member is obsolete
				// ItemDate maps to item.Date and ItemAddedDate to item.InitialDate; both follow
				// CompareAsDateTime here.
				if (comparetAgainstKeywordType == Convert.ToInt64(DefaultKeywordTypes.ItemDate)
					|| comparetAgainstKeywordType == Convert.ToInt64(DefaultKeywordTypes.ItemAddedDate))
#pragma warning restore CS0618 // Type or member is obsolete
				{
					DateTime compareDate;

#pragma warning disable CS0618 // Type or member is obsolete
					if (comparetAgainstKeywordType == Convert.ToInt64(DefaultKeywordTypes.ItemDate))
#pragma warning restore CS0618 // Type or member is obsolete
					{
						compareDate = item.Date;
					}
					else
					{
						compareDate = item.InitialDate;
					}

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

					compareToValues.Add(compareDate);
				}
				else
				{
					// The IWorkItem is converted to its keyword view so that keywords of the
					// configured type can be read.
					var workItem = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(
						item);

					// We have to iterate through all keywords of this type, just in case there is more than one.
					foreach (Keywords.IKeyword keyword in workItem.GetKeywordsOfType(
						global::Meldanix.Common.Core.Keywords.KeywordType.FromID(
							session.DataSourceName,
							comparetAgainstKeywordType)))
					{
						// Blank keywords and unconvertible values are skipped; each remaining
						// keyword adds one date.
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

							compareToValues.Add(compareDate);
						}
					}
				}
			}
			else if (configuration.CompareToConstantValue)
			{
				string constCompareValue = configuration.ConstDateValue;

				// The constant goes through DateTimeFromObjectValue, the same conversion used for
				// keyword values, rather than invariant-culture parsing; a failed conversion adds
				// nothing.
				if (_taskExecutionUtils.DateTimeFromObjectValue(
					constCompareValue,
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

					compareToValues.Add(compareDate);
				}
			}
			else if (configuration.CompareToCurrentDate)
			{
				// The current time is taken per session from GetDataSourceTime and, unless
				// CompareAsDateTime is set, truncated to midnight.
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

				compareToValues.Add(compareDate);
			}

			return compareToValues;
		}
	}
}
