using Meldanix.Common.Core;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Providers;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;
using Microsoft.Extensions.Logging;
using System;

namespace Meldanix.Workflow.Core.Tasks.Actions
{
  /// <summary>
  /// Represents the a copy keyword task execution.
  /// </summary>
  /// <typeparam name="Tconfig">The configuration type</typeparam>
  /// <typeparam name="Tworkitem">The workitem type</typeparam>
  internal abstract class CopyKeywordExecutionBase<Tconfig, Tworkitem>
    : ExecutionBase<Tconfig, Tworkitem>
    where Tconfig : CopyKeywordConfigurationBase, ITaskTypeConfiguration
    where Tworkitem : class, IWorkItem
  {
    readonly ITaskExecutionUtils _taskExecutionUtils;
    readonly IKeywordTypeProvider _keywordTypeProvider;
    readonly IPropertyBagService _propertyBagService;

    /// <summary>
    /// Constructs a new copy keyword execution base object.
    /// </summary>
    /// <param name="taskExecutionUtils">Utility classes required for task execution</param>
    /// <param name="keywordTypeProvider">The keyword type provider class</param>
    /// <param name="propertyBagService">The PropertyBagService class</param>
    protected CopyKeywordExecutionBase(
      ITaskExecutionUtils taskExecutionUtils, IKeywordTypeProvider keywordTypeProvider, IPropertyBagService propertyBagService)
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
      Guard.VerifyArgumentNotNull(keywordTypeProvider, nameof(keywordTypeProvider));
      Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));

      _taskExecutionUtils = taskExecutionUtils;
      _keywordTypeProvider = keywordTypeProvider;
      _propertyBagService = propertyBagService;
    }

    /// <summary>
    /// This method determines the source keyword type ID based on the configuration.
    /// </summary>
    /// <param name="session">Current Session</param>
    /// <param name="item">Current work item</param>
    /// <param name="config">Action Configuration</param>
    /// <param name="args">Action Execution Args</param>
    /// <param name="includeSystemKeywordTypesForSource">Include system keywords as source or not</param>
    /// <returns>Source keyword type ID</returns>
    protected long GetSourceKeywordTypeFromConfiguration(ISession session, IWorkItem item, CopyKeywordConfigurationBase config, ITaskExecutionArgs args, bool includeSystemKeywordTypesForSource)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.VerifyArgumentNotNull(config, nameof(config));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      long sourceKeywordTypeID = 0;

      // The property value may be a keyword type name or ID; system keyword types are accepted for
      // the source only when the caller asks for them.
      if (config.IsSourceKeyTypeFromPropertyBag)
      {
        IPropertyBag prop = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, config.PropertyBagType, item, args);

        if (_propertyBagService.TryGetProperty(prop, args.WorkflowTrace, config.PropertyNameForSourceKeyType, out string propValue))
        {
          if (!GetNormalKeywordFromPropValue(session.DataSourceName, propValue, out sourceKeywordTypeID) && includeSystemKeywordTypesForSource)
          {
            GetSystemKeywordFromPropValue(session.DataSourceName, propValue, out sourceKeywordTypeID);
          }
        }

        // Zero means unresolved; the error is logged and traced but zero is still returned, so
        // callers have to handle it.
        if (sourceKeywordTypeID == 0)
        {
          string error = string.Format("The value '" + propValue + "' of property " + config.PropertyNameForSourceKeyType + " does not contain a valid keyword name/id");
          ErrorViewerWriter.Write(0, error, LogLevel.Error);
          args.WorkflowTrace.Write(error);
        }
      }
      else
      {
        sourceKeywordTypeID = config.SourceKeyTypeID;
      }

      return sourceKeywordTypeID;
    }

    /// <summary>
    /// This method determines the destination keyword type ID based on the configuration.
    /// </summary>
    /// <param name="session">Current Session</param>
    /// <param name="item">Current work item</param>
    /// <param name="config">Action Configuration</param>
    /// <param name="args">Action Execution Args</param>
    /// <returns>Destination keyword type ID</returns>
    protected long GetDestinationKeywordTypeFromConfiguration(ISession session, IWorkItem item, CopyKeywordConfigurationBase config, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.VerifyArgumentNotNull(config, nameof(config));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      long destinationKeywordTypeID = 0;

      if (config.IsDestKeyTypeFromPropertyBag)
      {
        IPropertyBag prop = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, config.PropertyBagType, item, args);

        // Unlike the source, the destination always falls back to system keyword types when no
        // normal type matches.
        if (_propertyBagService.TryGetProperty(prop, args.WorkflowTrace, config.PropertyNameForDestKeyType, out string propValue) && !GetNormalKeywordFromPropValue(session.DataSourceName, propValue, out destinationKeywordTypeID))
        {
          GetSystemKeywordFromPropValue(session.DataSourceName, propValue, out destinationKeywordTypeID);
        }

        if (destinationKeywordTypeID == 0)
        {
          string error = string.Format("The value '" + propValue + "' of property " + config.PropertyNameForDestKeyType + " does not contain a valid keyword name/id");
          ErrorViewerWriter.Write(0, error, LogLevel.Error);
          args.WorkflowTrace.Write(error);
        }
      }
      else
      {
        destinationKeywordTypeID = config.DestKeyTypeID;
      }

      return destinationKeywordTypeID;
    }

    /// <summary>
    /// Looks up by name first, then by numeric ID, and returns false with ID 0 when neither
    /// matches.
    /// </summary>
    private bool GetNormalKeywordFromPropValue(string dataSourceName, string propertyValue, out long keywordTypeID)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      Guard.DoNotVerify( propertyValue );

      keywordTypeID = 0;

      // Try to get the keyword by Name or ID, as enetered in the Item Properties bag prop
      // If this fails the call will return null
      IKeywordType keywordType = _keywordTypeProvider.GetKeywordTypes(dataSourceName).Find(propertyValue);

      //Try getting by ID if keyword type not found yet
      if (keywordType == null && long.TryParse(propertyValue, out long keywordTypeIDFromProp))
        keywordType = _keywordTypeProvider.GetKeywordType(dataSourceName, keywordTypeIDFromProp);

      // this is the normal case:    
      if (keywordType != null)
      {
        keywordTypeID = keywordType.ID;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Accepts only numeric values defined in DefaultKeywordTypes; names are not matched here.
    /// </summary>
    private bool GetSystemKeywordFromPropValue(string dataSourceName, string propertyValue, out long keywordTypeID)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      Guard.DoNotVerify( propertyValue );

      keywordTypeID = 0;

      // if not a normal keyword, check if it is a System keywordType
      if (long.TryParse(propertyValue, out long keywordTypeIDFromProp) && Enum.IsDefined(typeof(DefaultKeywordTypes), keywordTypeIDFromProp))
      {
        keywordTypeID = keywordTypeIDFromProp;
        return true;
      }

      return false;
    }
  }
}
