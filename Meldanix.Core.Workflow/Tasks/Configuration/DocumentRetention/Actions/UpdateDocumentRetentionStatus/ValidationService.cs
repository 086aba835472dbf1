/*
 * Validates the update-retention-status settings, and which keys must be present depends on
 * "UpdateType". Incrementing by value needs a time unit other than Indefinite and a time value.
 * Incrementing by property needs a non-blank property name, and incrementing by keyword type needs
 * a "KeywordTypeID" key. Any other type passes with no issues, and the result is returned already
 * completed with no asynchronous work.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Core.Workflow.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Localization;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.UpdateDocumentRetentionStatus
{
  #region Validation

  internal class ValidationService : ValidationServiceBase
  {
    public ValidationService( ConfigurationModule module )
      : base( module )
    { }

    public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
    {
      IValidationResult result = Create<IValidationResult>();

      // retrieve the configuration value
      Int64 value;
      args.Configuration.TryGetValue( "UpdateType", out value );

      switch( (DocumentRetentionUpdateType) value )
      {
        case DocumentRetentionUpdateType.IncrementRetentionPeriodByValue:
          long unit = 0;
          long timeValue = 0;

          // The conditions short-circuit, so TimeValue is read only after TimeUnit passes. For
          // example, TimeUnit Indefinite with TimeValue 5 fails, while a valid unit with TimeValue
          // 0 passes because the value itself is not range-checked.
          if( args.Configuration.TryGetValue( "TimeUnit", out unit ) && unit != (long) DateTimeUnit.Indefinite &&
              args.Configuration.TryGetValue( "TimeValue", out timeValue ) )
          {
            // test passed -- validation successful.
          }
          else
          {
            // One Error issue covers all three failing conditions and is tied to "RetentionPeriod"
            // rather than to either key.
            result.AddIssue( ValidationCategories.TaskConfigurationIssue,
              Localization.Strings.GetString( "STR_RC_WF_RETENTION_PERIOD_NOT_SPECIFIED" ),
              ValidationIssueSeverity.Error,
              "RetentionPeriod" );
          }

          break;

        case DocumentRetentionUpdateType.IncrementRetentionPeriodByProperty:
          var propertyName = String.Empty;

          // Whitespace-only names fail, matching the dependency service's test.
          if( args.Configuration.TryGetValue( "TimeValuePropName", out propertyName ) && !string.IsNullOrWhiteSpace( propertyName ) )
          {
            // test passed -- validation successful.
          }
          else
          {
            // Raise issue, as the task timeframe value has not been configured.
            result.AddIssue( new PropertyNotConfiguredIssue( "TimeValuePropName" ) );
          }

          break;

        case DocumentRetentionUpdateType.IncrementRetentionPeriodByKeywordType:
          // Only the key's presence is checked; ReadOverride leaves the key out when the stored ID
          // IsNone.
          if( !args.Configuration.ContainsKey( "KeywordTypeID" ) )
          {
            result.AddIssue( new KeywordTypeNotConfiguredIssue( "KeywordTypeID" ) );
          }

          break;
      }

      return Task.FromResult( result );
    }
  }
  #endregion Validation
}
