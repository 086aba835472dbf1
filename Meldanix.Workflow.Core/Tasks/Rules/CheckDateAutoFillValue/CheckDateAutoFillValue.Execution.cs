/*
 * Evaluates a date rule by collecting "from" dates out of autofill keyset rows that match the
 * document's keywords, and "to" dates from the data source time, a constant, or a document keyword
 * or date. Execute converts the work item to a document and builds the two lists through
 * GetCompareFromValues and GetCompareToValues. It then uses configuration.OldVersion to choose
 * between the old static comparison and a RuleDateComparer instance. Both list builders truncate
 * each date to midnight unless CompareAsDateTime is set. The result is ExecutionResult.True when
 * the comparison holds and ExecutionResult.False otherwise.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using DefaultKeywordTypes = Meldanix.Common.Core.DefaultKeywordTypes;

namespace Meldanix.Workflow.Core.Tasks.Rules.CheckDateAutoFillValue
{
	internal class Execution : ExecutionBase<global::Meldanix.Workflow.Tasks.Rules.CheckDateAutoFillValue.TaskConfiguration, IWorkItem>
	{
		/// <summary>
		/// Supplies work item conversion, data source time and keyword value conversion to the list
		/// builders.
		/// </summary>
		private readonly ITaskExecutionUtils _taskExecutionUtils;

		public Execution(ITaskExecutionUtils taskExecutionUtils)
		{
			Guard.VerifyArgumentNotNull(
				taskExecutionUtils,
				nameof(taskExecutionUtils));

			_taskExecutionUtils = taskExecutionUtils;
		}

		public override ExecutionResult Execute(
			ISession session,
			IWorkItem item,
			IQueue queue,
			global::Meldanix.Workflow.Tasks.Rules.CheckDateAutoFillValue.TaskConfiguration configuration,
			ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(
				session,
				nameof(session));
			Guard.VerifyArgumentNotNull(
				item,
				nameof(item));
			// queue may be null; the business-day calendar below is requested only when a queue is
			// present.
			Guard.DoNotVerify(queue);

			Guard.VerifyArgumentNotNull(
				configuration,
				nameof(configuration));
			Guard.VerifyArgumentNotNull(
				args,
				nameof(args));

			// Starts as False, so a comparison that does not hold leaves the rule false.
			ExecutionResult finalResult = ExecutionResult.False;

			// Both list builders read keywords and dates from this document view of the item, not
			// from the work item itself.
			var document =
				_taskExecutionUtils.WorkItems.GetWorkItemAs<global::Meldanix.IDocument>(
					item);

			var compareFromValues = GetCompareFromValues(
				session,
				document,
				configuration);

			var compareToValues = GetCompareToValues(
				session,
				document,
				configuration);

			bool result;
			// The old path takes only the operator and period count; the new path also needs a
			// comparison type, a period unit and an optional calendar.
			if (configuration.OldVersion)
			{
				result = RuleDateComparer.CompareDateValues_Old(
					compareFromValues,
					compareToValues,
					configuration.OperatorType,
					configuration.Periods);
			}
			else
			{
				IBusinessCalendar fromLifeCycle = null;
				// A calendar is fetched only for business-day periods with a queue; otherwise null
				// is passed and the comparer gets no calendar.
				if (configuration.PeriodUnit == global::Meldanix.Workflow.PeriodUnit.BusinessDays && queue != null)
				{
					fromLifeCycle = queue.LifeCycle.GetCalendar(session, item.Institution);
				}

				RuleDateComparer newVersionComparer = new RuleDateComparer(
					(global::Meldanix.Core.Session)session,
					configuration.ComparisonType,
					configuration.Periods,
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
		/// Builds the "from" list. For each document keyword whose type is the keyset's first
		/// keyword type, it finds the matching keyset rows and can keep only rows whose secondary
		/// value matches a document keyword. It then takes every value of CheckedKeyTypeID from the
		/// kept rows. For example, two primary keywords that each match three rows, with no
		/// secondary filter and one checked value per row, give six dates. When no data matches,
		/// the list stays empty.
		/// </summary>
		private List<DateTime> GetCompareFromValues(
			ISession session,
			IDocument document,
			global::Meldanix.Workflow.Tasks.Rules.CheckDateAutoFillValue.TaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(
				session,
				nameof(session));
			Guard.VerifyArgumentNotNull(
				document,
				nameof(document));
			Guard.VerifyArgumentNotNull(
				configuration,
				nameof(configuration));

			var compareFromValues = new List<DateTime>();

			// The keyset is looked up by its configured ID within the session's data source.
			var keyset = Keyset
				.GetKeysets(session.DataSourceName)
				.Find(configuration.KeySetID);

			long keysetKeyTypeID;
			// The keyset's first keyword type acts as its primary key; a keyset with no keyword
			// types makes the rule throw instead of returning an empty list.
			if (keyset.KeywordTypes.Count > 0)
			{
				keysetKeyTypeID = keyset.KeywordTypes[0].ID;
			}
			else
			{
				throw new Exception("Invalid autofill keyset: no keywords");
			}

			foreach (IKeyword keyword in document
				.GetKeywordsOfType(
					global::Meldanix.Common.Core.Keywords.KeywordType.FromID(
						session.DataSourceName,
						keysetKeyTypeID)))
			{
				// The lookup result is disposed after each keyword's rows are read; a null result
				// means this keyword contributes nothing.
				using (var keysetDatas = ((global::Meldanix.IKeyset)keyset).FindData(session, keyword))
				{
					if (keysetDatas != null)
					{
						// We've created a results object that we can iterate through to
						// get all the keyset items that hit. All of these items have the
						// same value for their primary key, but they might have different
						// values for the secondary key. So we have to iterate through all of
						// the values in this loop.
						while (keysetDatas.MoveNext())
						{
							bool isValid = true;
							IKeysetData keysetData = keysetDatas.Current;

							// A SecondaryKeyTypeID of zero or less turns the filter off and keeps
							// every row; otherwise a row starts invalid and needs a match.
							if (configuration.SecondaryKeyTypeID > 0)
							{
								isValid = false;
								foreach (IKeysetValue keysetValue in
									keysetData.KeysetValues)
								{
									if (keysetValue.KeywordType.ID
										== configuration.SecondaryKeyTypeID)
									{
										// We have to iterate through all keywords of
										// this type, just in case there is more than
										// one.
										foreach (IKeyword keyword2 in
											document.GetKeywordsOfType(
												global::Meldanix.Common.Core.Keywords.KeywordType.FromID(
													session.DataSourceName,
													configuration.SecondaryKeyTypeID)))
										{
											// A CompareToKeyword result of zero counts as equal;
											// the first match ends both loops through the isValid
											// checks.
											if (keysetValue.CompareToKeyword(keyword2)
												== 0)
											{
												isValid = true;
												break;
											}
										}
									}
									if (isValid)
									{
										break;
									}
								}
							}

							if (isValid)
							{
								foreach (IKeysetValue keysetValue in
									keysetData.KeysetValues)
								{
									if (keysetValue.KeywordType.ID
										== configuration.CheckedKeyTypeID)
									{
										// Autofill values are truncated to midnight unless
										// CompareAsDateTime is set.
										DateTime compareDate = keysetValue
											.GetValue<DateTime>();
										// For example, a value at 14:37:22 becomes 00:00:00 on the
										// same day.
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
										compareFromValues.Add(compareDate);
									}
								}
							}
						}
					}
				}
			}

			return compareFromValues;
		}

		/// <summary>
		/// Builds the "to" list from the first enabled source, in the order current time, constant,
		/// keyword; with none enabled the list stays empty. The current time or the constant adds
		/// at most one date, while a keyword source can add one date per matching keyword.
		/// </summary>
		private List<DateTime> GetCompareToValues(
			ISession session,
			IDocument document,
			global::Meldanix.Workflow.Tasks.Rules.CheckDateAutoFillValue.TaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(
				session,
				nameof(session));
			Guard.VerifyArgumentNotNull(
				document,
				nameof(document));
			Guard.VerifyArgumentNotNull(
				configuration,
				nameof(configuration));

			var compareToValues = new List<DateTime>();

			if (configuration.CompareToCurrentDate)
			{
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
			else if (configuration.CompareToConstValue)
			{
				string constCompareValue = configuration.ConstDateValue;

				// The constant is parsed with the invariant culture; text that does not parse adds
				// nothing and leaves the list empty.
				if (DateTime.TryParse(
					constCompareValue,
					CultureInfo.InvariantCulture,
					DateTimeStyles.None,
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
			else if (configuration.CompareToKeyword)
			{
				long compareAgainstKeywordType = configuration.KeywordTypeID;

#pragma warning disable CS0618 // Type or member is obsolete
				// Two default keyword types come from document properties instead of keywords:
				// ItemDate from DocumentDate and ItemAddedDate from DateStored.
				if (compareAgainstKeywordType == Convert.ToInt64(DefaultKeywordTypes.ItemDate)
					|| compareAgainstKeywordType == Convert.ToInt64(DefaultKeywordTypes.ItemAddedDate))
#pragma warning restore CS0618 // Type or member is obsolete
				{
					DateTime compareDate;

#pragma warning disable CS0618 // Type or member is obsolete
					if (compareAgainstKeywordType == Convert.ToInt64(DefaultKeywordTypes.ItemDate))
#pragma warning restore CS0618 // Type or member is obsolete
					{
						compareDate = document.DocumentDate;
					}
					else
					{
						compareDate = document.DateStored;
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
					// We have to iterate through all keywords of this type, just in case there is more than one.
					foreach (IKeyword keyword in document
						.GetKeywordsOfType(
							global::Meldanix.Common.Core.Keywords.KeywordType.FromID(
								session.DataSourceName,
								compareAgainstKeywordType)))

					{
						// Blank keywords and values that do not convert to a date are skipped
						// instead of failing the rule.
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

			return compareToValues;
		}
	}
}
