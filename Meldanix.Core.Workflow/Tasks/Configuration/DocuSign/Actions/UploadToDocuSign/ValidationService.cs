/*
 * Checks the upload-to-DocuSign action's settings and reports which suspended task types it can
 * create. ValidateAsync adds no issues and returns its result already completed.
 * GetSuspendedTaskTypesImplAsync reads the "Flags" configuration bit field and maps two of its
 * bits to suspended task types.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocuSign.Actions.UploadToDocuSign
{
  internal class ValidationService : ValidationServiceBase
  {
    #region Construction

    /// <summary>
    /// Construction
    /// </summary>
    public ValidationService( ConfigurationModule module )
      : base( module )
    { }
    #endregion Construction

    /// <inheritdoc/>
    public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
    {
      IValidationResult result = Create<Meldanix.Common.Core.Workflow.Tasks.IValidationResult>();

      return Task.FromResult( result );
    }

    /// <inheritdoc/>
    public async override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync( ValidationArgs args, CancellationToken cancellation )
    {
      var suspendedTypes = new List<SuspendedTaskType>();
      // If "Flags" is absent the value stays 0, so neither bit tests as set and an empty list is
      // returned.
      long value = 0;
      args.Configuration.TryGetValue( "Flags", out value );

      bool waitForViewing = FlagUtility.IsFlagSet( value, ActionFlags.DocuSignActionWaitForViewing );
      bool waitForSigning = FlagUtility.IsFlagSet( value, ActionFlags.DocuSignActionWaitForSigning );

      // The two bits are tested separately: with both set the list holds viewing then signing, and
      // with one set it holds just that type.
      if( waitForViewing )
      {
        suspendedTypes.Add( SuspendedTaskType.DocuSignWaitForViewing );
      }

      if( waitForSigning )
      {
        suspendedTypes.Add( SuspendedTaskType.DocuSignWaitForSigning );
      }

      return suspendedTypes;
    }
  }
}
