/*
 * Replaces values of one configured keyword type, either on the work item itself or on each item
 * found through a related-item configuration. Execute picks the target items and InternalExecute
 * changes them. InternalExecute builds an "old" keyword to match and a "new" keyword to write,
 * each from the configuration, a property bag value or a system value. It then either blanks every
 * value of the type and adds the new one, or overwrites each matching value in place. Changes are
 * stored as metadata with events triggered, and the outcome goes to args.LastExecutionStatus.
 */
using System;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ReplaceKeyword;
using TaskConfiguration = Meldanix.Workflow.Tasks.Actions.ReplaceKeyword.TaskConfiguration;

namespace Meldanix.Workflow.Core.Tasks.Actions.ReplaceKeyword
{
	internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		
		#region Constructors
		public Execution(ITaskExecutionUtils taskExecutionUtils)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");

			_taskExecutionUtils = taskExecutionUtils;
		}

		#endregion

		/// <summary>
		/// Returns ExecutionResult.None on every path that does not throw; the queue is accepted
		/// but not used.
		/// </summary>
		public override ExecutionResult Execute(ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");

			ExecutionResult executionResult = ExecutionResult.None;

			// Without a related configuration only the item itself is changed, and only when its
			// keywords are not read-only; otherwise the status is left as it was on entry.
			if (configuration.RelatedConfiguration == null)
			{
				if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
				{
					executionResult = InternalExecute(session, item, configuration, args);
				}
			}
			else
			{
				// The using block disposes the related-items result even if InternalExecute throws
				// partway through the loop.
				using (Meldanix.Workflow.WorkItemQuery.Results.IRelatedWorkItemResults Items = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, false, args, configuration.RelatedConfiguration))
				{
					bool atLeastOne = false;
					while (Items.MoveNext())
					{
						atLeastOne = true;

						IWorkItemWithKeywords workItem = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(Items.Current);

						// The status each call writes is overwritten after the loop, so a failed
						// update on one related item does not show in the final status.
						InternalExecute(session, workItem, configuration, args);
					}
					// The final status reflects only whether any related item was found: one or
					// more gives Success, none gives Failure.
					if (atLeastOne)
					{
						args.LastExecutionStatus = LastExecutionStatus.Success;
					}
					else
					{
						args.LastExecutionStatus = LastExecutionStatus.Failure;
					}
				}
			}

			return executionResult;
		}

		private ExecutionResult InternalExecute(ISession session, IWorkItemWithKeywords item, TaskConfiguration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");

			// Failure is the default; it becomes Success only when a value was changed and the add
			// step, if any, succeeded.
			args.LastExecutionStatus = LastExecutionStatus.Failure;

			bool oneActionTaken = false;
			bool success = true;

			long newKeywordTypeId = configuration.KeywordTypeID;
			// The keyword type is resolved in the session's data source; an unknown ID stops the
			// task with a configuration exception before any keyword is read or changed.
			Meldanix.Keywords.IKeywordType keywordType = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, newKeywordTypeId);
			if (keywordType == null)
			{
				throw new TaskTypeConfigurationException("Keyword Type invalid or not configured");
			}

			// Both keywords are built before any value is touched, because the current-date flag
			// only comes out of building the new one; with DeleteAllExistingValues the old keyword
			// is blank and unused.
			Meldanix.Keywords.IKeyword oldKeyword = CreateOldKeywordFromConfig(session, configuration, args, item, keywordType);

			bool useCurrentDate = false;
			Meldanix.Keywords.IKeyword newKeyword = CreateNewKeywordFromConfig(session, configuration, args, item, keywordType, out useCurrentDate);

			// Every value of the type is blanked and the item stored once if anything was blanked;
			// then the new keyword is added and the item is stored again below.
			if (configuration.DeleteAllExistingValues)
			{
				args.WorkflowTrace.Write("Attempting to delete all keywords of type '" + keywordType.NameLocalized + "'");

				bool updated = false;
				foreach (Meldanix.Keywords.IKeyword kw in item.GetKeywordsOfType(keywordType))
				{
					kw.SetBlank();

					if (!updated)
					{
						updated = true;
					}
				}

				if (updated)
				{
					Meldanix.Core.WorkflowServerUtils.StoreDocument(session, item, Meldanix.Core.StorageType.Metadata, Meldanix.Core.StorageOptions.TriggerEvents, true);
				}

				// The result of TryAddKeywordToDocument is the only thing that can turn a taken
				// action into Failure.
				success = _taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, args.WorkflowTrace, item, newKeyword);
				oneActionTaken = true;
			}
			else
			{
				foreach (Meldanix.Keywords.IKeyword kw in item.GetKeywordsOfType(keywordType))
				{
					// For example, if Equals matches a stored "ABC" against a configured "abc",
					// the value is replaced only when the type is not case sensitive, since a
					// case-sensitive type also needs equal localized strings.
					if (kw.Equals(oldKeyword))
					{
						if (!kw.KeywordType.CaseSensitive || kw.GetLocalizedString().Equals(oldKeyword.GetLocalizedString()))
						{

							// In current-date mode each matched value gets the data source time
							// read at that moment, not the value already put into newKeyword.
							if (useCurrentDate)
							{
								args.WorkflowTrace.Write("Attempting to replace keyword value '" + kw.GetLocalizedString() + "' of type '" + kw.KeywordType.NameLocalized + "' with current date");

								SetKeywordToCurrentDateTime(session, kw, args);
							}
							else
							{
								// Currency values take the new keyword's currency format before
								// the value is written; an unknown format ID leaves the existing
								// format in place.
								if (kw.DataType == Meldanix.Keywords.KeywordDataType.Currency)
								{
									Meldanix.ICurrencyFormat format = session.CurrencyFormatProvider.GetCurrencyFormatByID(newKeyword.CurrencyFormatID);
									if (format != null)
									{
										kw.CurrencyFormat = format;
									}
								}

								args.WorkflowTrace.Write("Attempting to replace keyword value '" + kw.GetLocalizedString() + "' of type '" + kw.KeywordType.NameLocalized + "' with '" + newKeyword.GetLocalizedString() + "'");

								// For security-masked text-like types the new keyword's unmasked
								// string is written, so the masked form is not stored as the
								// value.
								if ((kw.KeywordType.DataType == Meldanix.Keywords.KeywordDataType.AlphaNumeric || kw.DataType == Meldanix.Keywords.KeywordDataType.Hyperlink ||
									kw.DataType == Meldanix.Keywords.KeywordDataType.LongText || kw.DataType == Meldanix.Keywords.KeywordDataType.MultiValue) &&
									kw.KeywordType.IsSecurityMasked)
								{
									kw.SetNormalizedString(newKeyword.LocalizedStringWithoutSecurityMasking);
								}
								else
								{
									kw.SetNormalizedString(newKeyword.GetNormalizedString());
								}
							}
							oneActionTaken = true;
						}
					}
				}
			}

			// Nothing is stored when no value matched, and the status then stays Failure.
			if (oneActionTaken)
			{
				Meldanix.Core.WorkflowServerUtils.StoreDocument(session, item, Meldanix.Core.StorageType.Metadata, Meldanix.Core.StorageOptions.TriggerEvents, true);
				args.LastExecutionStatus = success ? LastExecutionStatus.Success : LastExecutionStatus.Failure;
			}

			return ExecutionResult.None;
		}

		/// <summary>
		/// Text-like types receive the time formatted with the session's DateTimeFormat and cut to
		/// the type's DataLength; a 19-character formatted time into a type of length 10 keeps its
		/// first 10 characters. Date and DateTime types receive the DateTime itself.
		/// </summary>
		private void SetKeywordToCurrentDateTime(ISession session, Meldanix.Keywords.IKeyword keyword, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(keyword, "keyword");
			Guard.VerifyArgumentNotNull(args, "args");

			DateTime currentDataSourceTime = _taskExecutionUtils.GetDataSourceTime(session);

			switch (keyword.KeywordType.DataType)
			{
				case Meldanix.Keywords.KeywordDataType.AlphaNumeric:
				case Meldanix.Keywords.KeywordDataType.LongText:
				case Meldanix.Keywords.KeywordDataType.MultiValue:
				case Meldanix.Keywords.KeywordDataType.Hyperlink:
				{
					string dt = currentDataSourceTime.ToString(session.DateTimeFormat);
					if (dt.Length > keyword.KeywordType.DataLength)
					{
						dt = dt.Substring(0, Convert.ToInt32(keyword.KeywordType.DataLength));
					}
					keyword.SetValue(dt);
					break;
				}

				case Meldanix.Keywords.KeywordDataType.Date:
				case Meldanix.Keywords.KeywordDataType.DateTime:
					keyword.SetValue(currentDataSourceTime);
					break;

				// Any other data type is only traced as a warning and the keyword keeps its value.
				default:
					args.WorkflowTrace.Write(WorkflowTraceLevel.Warning, string.Format("Cannot Set Key Type [{0}]'{1}'(Data Type [{2}]) to current time", keyword.KeywordType.ID, keyword.KeywordType.Name, keyword.KeywordType.DataType));
					break;
			}

		}

		/// <summary>
		/// Builds the keyword that existing values are compared against, from a property value or
		/// the configured KeywordValue normalized string.
		/// </summary>
		private Meldanix.Keywords.IKeyword CreateOldKeywordFromConfig(ISession session, TaskConfiguration configuration, ITaskExecutionArgs args, IWorkItemWithKeywords item, Meldanix.Keywords.IKeywordType keywordType)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.VerifyArgumentNotNull(keywordType, "keywordType");

			Meldanix.Keywords.IKeyword kw = keywordType.CreateKeyword(session);

			// The delete-all path needs no old value, so the blank keyword of the type is returned
			// as is.
			if (configuration.DeleteAllExistingValues)
			{
				return kw;
			}

			if (keywordType.DataType == Meldanix.Keywords.KeywordDataType.Currency)
			{
				// An unknown old currency format ID leaves the keyword's default format.
				Meldanix.ICurrencyFormat format = session.CurrencyFormatProvider.GetCurrencyFormatByID(configuration.OldCurrencyFormatID);
				if (format != null)
				{
					kw.CurrencyFormat = format;
				}
			}

			// An invalid configured value is only traced as an error; the keyword is still
			// returned and used for matching.
			if (configuration.GetOldValueFromProperty)
			{
				SetKeywordFromPropertyValue(session, configuration.OldValueProperty, configuration, args, item, kw);
			}
			else if (!kw.TrySetNormalizedString(configuration.KeywordValue))
			{
				// Keyword isn't normalized so failed to set normalized String
				args.WorkflowTrace.Write(WorkflowTraceLevel.Error, string.Format("Value to be replaced '{0}' invalid for Keyword Type {1}", configuration.KeywordValue, keywordType));
			}

			return kw;
		}


		/// <summary>
		/// Takes the new value from the first source that applies: a property value, then a system
		/// value, then the configured NewKeywordValue. Only the system-value path can set
		/// useCurrentDate.
		/// </summary>
		private Meldanix.Keywords.IKeyword CreateNewKeywordFromConfig(ISession session, TaskConfiguration configuration, ITaskExecutionArgs args, IWorkItemWithKeywords item, Meldanix.Keywords.IKeywordType keywordType, out bool useCurrentDate)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.VerifyArgumentNotNull(keywordType, "keywordType");

			useCurrentDate = false;

			Meldanix.Keywords.IKeyword kw = keywordType.CreateKeyword(session);

			if (keywordType.DataType == Meldanix.Keywords.KeywordDataType.Currency)
			{
				long newCurrencyFormat = configuration.NewCurrencyFormatID;
				// Unlike the old keyword, the format is assigned whatever the lookup returns.
				kw.CurrencyFormat = session.CurrencyFormatProvider.GetCurrencyFormatByID(newCurrencyFormat);
			}

			if (configuration.GetNewValueFromProperty)
			{
				SetKeywordFromPropertyValue(session, configuration.NewValueProperty, configuration, args, item, kw);
			}
			else if (configuration.UseSystemValue)
			{
				SetNewSystemKeywordValue(session, configuration, args, kw, out useCurrentDate);
			}
			else if (!kw.TrySetNormalizedString(configuration.NewKeywordValue))
			{
				// Keyword isn't normalized so failed to set normalized String
				args.WorkflowTrace.Write(WorkflowTraceLevel.Error, string.Format("Value to be replaced '{0}' invalid for Keyword Type {1}", configuration.NewKeywordValue, keywordType));
			}

			return kw;
		}

		/// <summary>
		/// Reads the named property from the bag chosen by configuration.PropertyBagType and uses
		/// only the first element of its array; a missing property or an empty array leaves the
		/// keyword untouched, with no trace.
		/// </summary>
		private void SetKeywordFromPropertyValue(ISession session, string propertyName, TaskConfiguration configuration, ITaskExecutionArgs args, IWorkItemWithKeywords item, Meldanix.Keywords.IKeyword newKey)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.StringIsNotNullOrWhitespace(propertyName, "propertyName");
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.VerifyArgumentNotNull(newKey, "newKey");

			object propertyValue = null;
			bool success = true;
			PropertyBagType propertyBagType = configuration.PropertyBagType;
			Meldanix.Workflow.PropertyBags.IPropertyBag bag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, propertyBagType, item, args);
			Array val = null;
			bag.TryGetPropertyValueAsArray(propertyName, out val);
			if (val != null && val.Length > 0)
			{
				propertyValue = val.GetValue(0);
			}

			if (propertyValue != null)
			{
				switch (newKey.KeywordType.DataType)
				{
					case Meldanix.Keywords.KeywordDataType.Date:
						{
							DateTime parsedDate;
							// A parsable date loses its time part before being set; an unparsable
							// value is still tried as a localized string as it came.
							if (DateTime.TryParse(propertyValue.ToString(), out parsedDate))
							{
								propertyValue = new DateTime(parsedDate.Year, parsedDate.Month, parsedDate.Day);
							}
							success = newKey.TrySetLocalizedString(propertyValue.ToString());
							break;
						}
					case Meldanix.Keywords.KeywordDataType.DateTime:
						success = newKey.TrySetLocalizedString(propertyValue.ToString());
						break;
					case Meldanix.Keywords.KeywordDataType.Numeric:
					case Meldanix.Keywords.KeywordDataType.Currency:
						success = newKey.TrySetLocalizedString(propertyValue.ToString());
						// When the localized string does not convert, a raw decimal value is set
						// directly, and any exception from that counts as failure.
						if (!success)
						{
							try
							{
								if (propertyValue is decimal)
								{
									newKey.SetValue((decimal)propertyValue);
									success = true;
								}
							}
							catch
							{
								success = false;
							}
						}
						break;
					default:
						success = newKey.TrySetLocalizedString(propertyValue.ToString());
						break;
				}

				// Conversion failures are traced as errors but do not stop the task.
				if (!success)
				{
					// Keyword isn't normalized so failed to set normalized String
					args.WorkflowTrace.Write(WorkflowTraceLevel.Error, string.Format("Value to be replaced '{0}' invalid for Keyword Type {1}", propertyValue, newKey.KeywordType));
				}
			}
		}

		/// <summary>
		/// Always returns null; the chosen value is written into newKey. Unlike the other value
		/// sources, an unknown value type or a failed conversion throws
		/// TaskTypeConfigurationException after tracing.
		/// </summary>
		private object SetNewSystemKeywordValue(ISession session, TaskConfiguration configuration, ITaskExecutionArgs args, Meldanix.Keywords.IKeyword newKey, out bool useCurrentDate)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");
			Guard.VerifyArgumentNotNull(newKey, "newKey");

			string val = string.Empty;

			useCurrentDate = false;

			switch (configuration.NewValueType)
			{
				// Current date/time only raises the flag here; the keyword is filled by
				// SetKeywordToCurrentDateTime below.
				case TaskConfiguration.ReplaceKeywordNewValueType.CurrentDateTime:
					useCurrentDate = true;
					break;

				case TaskConfiguration.ReplaceKeywordNewValueType.UserID:
					// The user ID becomes a string so every non-date choice goes through
					// TrySetLocalizedString.
					val = Convert.ToString(session.UserID);
					break;

				case TaskConfiguration.ReplaceKeywordNewValueType.UserName:
					val = session.User.Name;
					break;

				case TaskConfiguration.ReplaceKeywordNewValueType.UserRealname:
					val = session.User.RealName;
					break;

				default:
					string errMessage = string.Format("Invalid System Value Type: {0}", configuration.NewValueType);
					args.WorkflowTrace.Write(WorkflowTraceLevel.Error, errMessage);
					throw new TaskTypeConfigurationException(errMessage);
			}

			if (useCurrentDate)
			{
				SetKeywordToCurrentDateTime(session, newKey, args);
			}
			else
			{
				// A failed conversion here is traced and reported as a configuration error, for
				// example a user name set into a numeric type.
				if (!newKey.TrySetLocalizedString(val))
				{
					string errMessage = string.Format("System value '{0}' invalid for Keyword Type {1}", val, newKey.KeywordType);
					args.WorkflowTrace.Write(WorkflowTraceLevel.Error, errMessage);
					throw new TaskTypeConfigurationException(errMessage);
				}
			}

			return null;
		}
	}
}
