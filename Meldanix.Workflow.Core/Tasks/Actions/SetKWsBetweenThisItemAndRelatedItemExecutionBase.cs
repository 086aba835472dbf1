/*
 * Resolves the keyword type ID that a set-keywords-between-items task acts on, then hands the real
 * work to a subclass. Execute takes the ID either straight from the configuration or from a named
 * property in a property bag. A property value is tried first as a regular keyword type (by name,
 * then by numeric ID) and then as a numeric ID of a system keyword type. If no ID results, a
 * TaskTypeConfigurationException stops the task. Otherwise the ID goes to the abstract
 * SetKeywordsBetweenThisItemAndRelatedItem, whose result Execute returns unchanged.
 */
using System;
using Meldanix;
using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Common.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;
using Meldanix.Workflow.Services;


using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.Logging;
using FenteLor;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Web;

namespace Meldanix.Workflow.Core.Tasks.Actions
{
	internal abstract class SetKWsBetweenThisItemAndRelatedItemExecutionBase<Tconfig,
																		  Tworkitem>
		  : ExecutionBase<Tconfig,
						  IWorkItem>
		where Tconfig : SetKWsBetweenThisItemAndRelatedItemConfigurationBase, ITaskTypeConfiguration
		where Tworkitem : class, IWorkItem
	{
		protected readonly ITaskExecutionUtils _taskExecutionUtils;
		protected readonly IPropertyBagService _propertyBagService;

		/// <summary>
		/// Subclasses do the keyword copying here and receive an ID that has already been resolved.
		/// </summary>
		protected abstract ExecutionResult SetKeywordsBetweenThisItemAndRelatedItem(ISession session,
																					IWorkItem item,
																					long keywordTypeID,
																					ITaskExecutionArgs args,
																					Tconfig config);

		protected SetKWsBetweenThisItemAndRelatedItemExecutionBase(ITaskExecutionUtils taskExecutionUtils,
																 IPropertyBagService propertyBagService)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils,
										"taskExecutionUtils");
			Guard.VerifyArgumentNotNull(propertyBagService,
										"propertyBagService");

			_taskExecutionUtils = taskExecutionUtils;
			_propertyBagService = propertyBagService;
		}

		public override ExecutionResult Execute(ISession session,
												IWorkItem item,
												IQueue queue,
												Tconfig configuration,
												ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");

			// Stays null when the property is missing or its value matches no keyword type, which
			// leads to the exception below.
			long? keywordTypeIDNullable = null;
			if (configuration.IsKeywordTypeConfigurationFromPropertyBag)
			{
				IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session,
																						   configuration.PropertyBagType,
																						   item,
																						   args);

				if (_propertyBagService.TryGetProperty(propertyBag,
													   args.WorkflowTrace,
													   configuration.PropertyName,
													   out string propertyValue))
				{
					// The short-circuit OR tries the system-keyword check only when no regular
					// keyword type matched; either call that succeeds writes kwID.
					if (GetNormalKeywordFromPropValue(session.DataSourceName, propertyValue, out long kwID) ||
						GetSystemKeywordFromPropValue(session.DataSourceName, propertyValue, out kwID))
					{
						keywordTypeIDNullable = kwID;
					}

					// Only a property that exists but cannot be resolved is logged and traced
					// here; a missing property falls straight through to the exception.
					if (!keywordTypeIDNullable.HasValue)
					{
						var msg = $"The value '{propertyValue}' of property {configuration.PropertyName} does not contain a valid keyword name/id";
						ErrorViewerWriter.Write(0, msg, LogLevel.Error);
						args.WorkflowTrace.Write(msg);
					}
				}
			}
			else
			{
				keywordTypeIDNullable = configuration.KeywordTypeID;
			}

			// This one check covers a configured ID that is null, a missing property and an
			// unresolved property value.
			if (!keywordTypeIDNullable.HasValue)
			{
				throw new TaskTypeConfigurationException("Keyword type is not configured.");
			}

			ExecutionResult executionResult = ExecutionResult.None;
			// The status is set to Failed before the subclass runs, so it stays Failed unless the
			// subclass itself marks success.
			args.LastExecutionStatus = LastExecutionStatus.Failed;

			executionResult = SetKeywordsBetweenThisItemAndRelatedItem(session,
																	   item,
																	   keywordTypeIDNullable.Value,
																	   args,
																	   configuration);

			return executionResult;
		}

		/// <summary>
		/// Verifies that normal keyword exists by attempting to identify the keyword type object associated with the provided property value.
		/// Retrieves the corresponding keyword type ID if such keyword type exists.
		/// </summary>
		private bool GetNormalKeywordFromPropValue(string dataSourceName, string propertyValue, out long keywordTypeID)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(propertyValue, "propertyValue");

			keywordTypeID = 0;

			// A name lookup comes first, so a keyword type whose name is all digits wins over the
			// ID that the same text would parse to.
			IKeywordType keywordType = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(dataSourceName).Find(propertyValue);
			// A numeric fallback turns a value such as "42" into a lookup by ID 42 when no keyword
			// type carries that name.
			if (keywordType == null && long.TryParse(propertyValue, out long kwTypeIDTemp))
			{
				keywordType = Meldanix.Common.Core.Keywords.KeywordType.FromID(dataSourceName, kwTypeIDTemp);
			}

			if (keywordType != null)
			{
				keywordTypeID = keywordType.ID;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Verifies that system keyword exists and if so, retrieves its ID.
		/// </summary>
		private bool GetSystemKeywordFromPropValue(string dataSourceName, string propertyValue, out long keywordTypeID)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(propertyValue, "propertyValue");

			keywordTypeID = 0;

			// The value must parse as a number that is a defined member of DefaultKeywordTypes;
			// names are not accepted here.
			if (long.TryParse(propertyValue, out long kwTypeIDTemp) &&
				Enum.IsDefined(typeof(DefaultKeywordTypes), kwTypeIDTemp))
			{
				keywordTypeID = kwTypeIDTemp;
				return true;
			}
			return false;
		}
	}
}
