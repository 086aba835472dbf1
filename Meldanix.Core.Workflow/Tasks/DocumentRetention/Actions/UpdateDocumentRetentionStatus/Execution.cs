/*
 * Sets a document's dynamic retention state according to the numeric UpdateType setting: mark it
 * for purge, flag its status for update, or set a new expiration date. That date is either the
 * document type's retention period counted from now, or today's data-source date plus a number of
 * years, months or days. The number comes from the configuration, a property bag value, or the
 * first keyword of a configured type. Success and an audit entry follow only when the document
 * call returns true, and configuration gaps raise TaskTypeConfigurationException.
 */
namespace Meldanix.Core.Workflow.Tasks.DocumentRetention.Actions.UpdateDocumentRetentionStatus
{
	using System;

	using Meldanix;
	using Meldanix.Common;
	using Meldanix.Common.Core.Keywords;
	using Meldanix.Common.Core.Workflow;
	using Meldanix.Common.Core.Configuration;
	using Meldanix.Core;
	using Meldanix.Core.Audit;
	using Meldanix.Core.Workflow.Common.Enumerations;
	using Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.UpdateDocumentRetentionStatus;
	using Meldanix.Workflow;
	using Meldanix.Workflow.Tasks;

	/// <summary>
	/// Document Retention - Update Document Retention Status.
	/// </summary>
	internal class Execution : ExecutionBase<Configuration, IWorkItem>
	{
		#region Fields

		private readonly ITaskExecutionUtils _taskExecutionUtils;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Execution" /> class.
		/// </summary>
		/// <param name="taskExecutionUtils">The task execution utils.</param>
		public Execution(ITaskExecutionUtils taskExecutionUtils)
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
			_taskExecutionUtils = taskExecutionUtils;
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Invoked to executing the <see cref="IWorkItem" />  with the supplied <see
		/// cref="ISession" />. The return value indacates the desired outcomem of the execution.
		/// </summary>
		/// <param name="sessionIn">The <see cref="ISession" />.</param>
		/// <param name="item">The <see cref="IWorkItem" />.</param>
		/// <param name="queue">The <see cref="IQueue" />.</param>
		/// <param name="configuration">The <see cref="Configuration" />.</param>
		/// <param name="args">The <see cref="ITaskExecutionArgs" />.</param>
		/// <returns>The desired outcome of the execution.</returns>
		public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
			Meldanix.Common.Guard.VerifyArgumentNotNull(item, "item");
			Meldanix.Common.Guard.VerifyArgumentNotNull(configuration, "configuration");
			Meldanix.Common.Guard.VerifyArgumentNotNull(args, "args");

			// The concrete Session is needed for its DataSourceName and for creating audit
			// entries; any other ISession implementation fails this cast.
			var session = (Session)sessionIn;

			//Get the IStandardDocument from the WorkItem
			var workItem = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.IDocument>(item);

			// This is never reassigned, so every path returns None, and the real outcome is
			// carried by args.LastExecutionStatus.
			ExecutionResult result = ExecutionResult.None;

			//default to Fail
			args.LastExecutionStatus = LastExecutionStatus.Fail;

			// With read-only keywords the task stops before touching the document, and the status
			// stays Fail.
			if (_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(workItem, args))
			{
				return result;
			}

			long updateType = 0;
			// The return value is ignored, so a missing UpdateType is not reported here and is
			// left to the switch below.
			configuration.TaskConfiguration.TryGetValue("UpdateType", out updateType);
			long timeUnit = 0;
			configuration.TaskConfiguration.TryGetValue("TimeUnit", out timeUnit);
			// A number matching none of the cases below passes through the switch untouched,
			// leaving status Fail with no exception.
			DocumentRetentionUpdateType type = (DocumentRetentionUpdateType)updateType;

			switch (type)
			{
				case DocumentRetentionUpdateType.RemoveFromProcessingQueue:
					{
						// Only this branch writes a MarkForPurging audit entry, and that entry
						// records no update type.
						if (workItem.MarkDynamicRetentionItemForPurge())
						{
							args.LastExecutionStatus = LastExecutionStatus.Success;
							LogTransactionItem.MarkForPurging tAudit = AuditEntry.NewEntry<LogTransactionItem.MarkForPurging>(session);
							tAudit.Document = workItem;
							tAudit.Save();
						}
					}
					break;
				case DocumentRetentionUpdateType.UpdateStatusPerDocType:
					{
						// The expiration is the document type's retention period measured from the
						// data source's current time rather than the local clock.
						DateTime expireDate =
							DocRetentionUtility.CalculateExpireDateFromRetentionPeriod(
								workItem.DocumentType.Options.RetentionPeriod,
								DataSource.GetDataSourceTime(session.DataSourceName));
						if (workItem.SetDynamicRetentionExpirationDate(expireDate))
						{
							args.LastExecutionStatus = LastExecutionStatus.Success;
							LogTransactionItem.UpdateDocRetentionStatus tAudit = AuditEntry.NewEntry<LogTransactionItem.UpdateDocRetentionStatus>(session);
							tAudit.Document = workItem;
							tAudit.UpdateType = type;
							tAudit.Save();
						}

					}
					break;
				case DocumentRetentionUpdateType.RetentionPeriodFromCurrentDate:
				case DocumentRetentionUpdateType.RetentionPeriodFromPropertyValue:
				case DocumentRetentionUpdateType.RetentionPeriodFromKeywordValue:
					{
						// .Date drops the time of day. All three sources below supply only the
						// count added to this date, never the base date.
						DateTime workingDate = DataSource.GetDataSourceTime(session.DataSourceName).Date;
						var timeUnitType = (DocumentRetentionTimeUnit)timeUnit;
						long timeValue = 0;
						switch (type)
						{
							case DocumentRetentionUpdateType.RetentionPeriodFromCurrentDate:
								{
									// Unlike UpdateType and TimeUnit, a missing TimeValue is an
									// error.
									if (!configuration.TaskConfiguration.TryGetValue("TimeValue", out timeValue))
									{
										throw new TaskTypeConfigurationException("Retention period not configured");
									}
								}
								break;
							case DocumentRetentionUpdateType.RetentionPeriodFromPropertyValue:
								{
									string propName;
									if (!configuration.TaskConfiguration.TryGetValue(
											"TimeValuePropName", out propName)
										|| string.IsNullOrWhiteSpace(propName))
									{
										throw new TaskTypeConfigurationException("Property Name not configured");
									}

									object propValue;
									// Convert.ToInt64 accepts numbers or numeric strings, so "12"
									// gives 12, while "abc" becomes an Invalid property value
									// error.
									if (_taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session,
											configuration.PropertyBagType, item, args).TryGetValue(
											propName, out propValue))
									{
										try
										{
											timeValue = Convert.ToInt64(propValue);
										}
										catch (Exception)
										{
											throw new TaskTypeConfigurationException("Invalid property value");
										}
									}
									else
									{
										throw new TaskTypeConfigurationException("Property value not found");
									}
								}
								break;
							case DocumentRetentionUpdateType.RetentionPeriodFromKeywordValue:
								{
									ItemID keyTypeID;
									if (!configuration.TaskConfiguration.TryGetValue("KeywordTypeID", out keyTypeID))
									{
										throw new TaskTypeConfigurationException("Keyword type not configured");
									}

									// Only the DatabaseID part of the configured ItemID is used to
									// resolve the keyword type.
									KeywordType keyType = KeywordType.FromID(session.DataSourceName, keyTypeID.DatabaseID);
									if (keyType == null)
									{
										throw new TaskTypeConfigurationException("Invalid keyword type configured");
									}

									Keyword keyword;
									// Only the first keyword of that type is used. Any exception
									// while reading or converting it, not just a format error,
									// becomes Invalid keyword value.
									Meldanix.EnumerableUtils.TryGetFirstItem(((KeywordContainerCore<FenteLor.itemdata>)workItem).GetKeywordsOfType((Meldanix.Keywords.IKeywordType)keyType), out keyword);

									try
									{
										timeValue = Convert.ToInt64(keyword.GetLocalizedString());
									}
									catch (Exception)
									{
										throw new TaskTypeConfigurationException("Invalid keyword value");
									}

								}
								break;
						}
						// The int form is needed for AddYears and AddMonths, which take int
						// arguments.
						int timeValueInt = OnBaseUtility.ConvertToInt32(timeValue);

						// For example, timeValue 3 with CalendarMonths sets the date three months
						// after today. AddMonths clamps the day to the end of a shorter month, and
						// a negative count moves the date backward.
						switch (timeUnitType)
						{
							case DocumentRetentionTimeUnit.CalendarYears:
								workingDate = workingDate.AddYears(timeValueInt);
								break;
							case DocumentRetentionTimeUnit.CalendarMonths:
								workingDate = workingDate.AddMonths(timeValueInt);
								break;
							case DocumentRetentionTimeUnit.CalendarDays:
								workingDate = workingDate.AddDays(timeValue);
								break;
							default:
								throw new TaskTypeConfigurationException("Unknown Time Unit in 'SYS - Update Document Retention Status' action");
						}

						if (workItem.SetDynamicRetentionExpirationDate(workingDate))
						{
							args.LastExecutionStatus = LastExecutionStatus.Success;
							LogTransactionItem.UpdateDocRetentionStatus tAudit = AuditEntry.NewEntry<LogTransactionItem.UpdateDocRetentionStatus>(session);
							tAudit.Document = workItem;
							tAudit.UpdateType = type;
							// Unlike the per-document-type path, this audit entry also records the
							// increment and unit used.
							tAudit.RetentionIncrement = timeValue;
							tAudit.RetentionTimeUnit = timeUnitType;
							tAudit.Save();
						}

					}
					break;
				case DocumentRetentionUpdateType.Unknown:
					throw new TaskTypeConfigurationException("Unknown Update Type in 'SYS - Update Document Retention Status' action");
				case DocumentRetentionUpdateType.UpdateStatus:
					{
						// The document is flagged for a retention status update without computing
						// a date, and the audit records the update type.
						if (workItem.SetDynamicRetentionStatusToUpdate())
						{
							args.LastExecutionStatus = LastExecutionStatus.Success;
							LogTransactionItem.UpdateDocRetentionStatus tAudit = AuditEntry.NewEntry<LogTransactionItem.UpdateDocRetentionStatus>(session);
							tAudit.Document = workItem;
							tAudit.UpdateType = type;
							tAudit.Save();
						}
					}
					break;
			}

			return result;
		}

		#endregion Methods
	}
}
