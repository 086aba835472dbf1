/*
 * Maps the hold settings between the store's named values (ReadOverride, WriteOverride) and the
 * studio's configuration object (the two Convert overrides). The store and the studio use
 * different keys for three settings: for example, the store has HoldReasonNum where the studio has
 * HoldReasonNumber. The studio carries the reason and the hold set as item IDs, while the store
 * keeps bare numbers. On read and on conversion from the studio, a property is set only when its
 * key is found, so an absent key leaves the instance's current value in place.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions.PlaceHoldOnManagedFolder
{
  /// <summary>
  /// Settings for placing a hold on a managed folder. They are read and saved as named values only.
  /// </summary>
  public class TaskConfiguration : TaskConfigurationBase
  {
    /// <summary>
    /// Hold set number, saved under the store key HoldSetNum and exchanged with the studio as a
    /// HoldSet item.
    /// </summary>
    private long _holdSetId;
    private long _holdReasonNumber;
    private bool _useAnotherReasonText;
    private string _holdReasonText;

    public TaskConfiguration()
    {
    }

    public long HoldSetId
    {
      get { return _holdSetId; }
      set { SetField(ref _holdSetId, value); }
    }

    public long HoldReasonNumber
    {
      get { return _holdReasonNumber; }
      set { SetField(ref _holdReasonNumber, value); }
    }

    public bool UseAnotherReasonText
    {
      get { return _useAnotherReasonText; }
      set { SetField(ref _useAnotherReasonText, value); }
    }

    public string HoldReasonText
    {
      get { return _holdReasonText; }
      set { SetField(ref _holdReasonText, value); }
    }

    /// <summary>
    /// Keys for the studio model. The store uses its own literal keys for three settings
    /// (HoldReasonNum, UseAnotherReason and HoldSetNum) and shares only the HoldReasonText key.
    /// </summary>
    internal static class TaskConfigurationConstants
    {
      public const string HoldReasonNumber = "HoldReasonNumber";
      public const string UseAnotherReasonText = "UseAnotherReasonText";
      public const string HoldReasonText = "HoldReasonText";
      public const string HoldSetNumber = "HoldSetNumber";
      public const string ManagedFolder = "ManagedFolder";
    }

    protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
    {
      Guard.VerifyArgumentNotNull(reader, nameof(reader));

      // A reason number of zero or less is ignored on read, and such a number is also never
      // written.
      if (reader.TryGetValue("HoldReasonNum", out long holdReasonNumber))
      {
        if (holdReasonNumber > 0)
          HoldReasonNumber = holdReasonNumber;
      }

      // The store keeps the flag as a number, and any nonzero value reads as true. A stored 2
      // therefore gives true, and the next write saves it back as 1.
      if (reader.TryGetValue("UseAnotherReason", out long useAnotherReasonText))
        UseAnotherReasonText = useAnotherReasonText != 0;
      if (reader.TryGetValue(TaskConfigurationConstants.HoldReasonText, out string holdReasonText))
        HoldReasonText = holdReasonText ?? string.Empty;
      // Unlike the reason number, any hold set number is taken here, including zero. This matches
      // WriteOverride, which saves HoldSetNum on every call.
      if (reader.TryGetValue("HoldSetNum", out long holdSetNumber))
        HoldSetId = holdSetNumber;
    }

    protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
    {
      Guard.VerifyArgumentNotNull(writer, nameof(writer));

      if (HoldReasonNumber > 0)
        writer.Set("HoldReasonNum", HoldReasonNumber);

      writer.Set("UseAnotherReason", UseAnotherReasonText ? 1L : 0L);

      // The custom text is saved only while the flag is on. When the flag is off, the store keeps
      // nothing for this value.
      if (UseAnotherReasonText)
        writer.Set(TaskConfigurationConstants.HoldReasonText, HoldReasonText ?? string.Empty);
      writer.Set("HoldSetNum", HoldSetId);
    }

    protected override void ConvertFromStudioTaskConfigurationOverride(
      ITaskConfigurationSerializationContext ctx,
      ITaskConfiguration configuration)
    {
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

      // The studio supplies the reason and the hold set as item IDs, and only the numeric ID of
      // each is kept.
      if (configuration.TryGetValue(TaskConfigurationConstants.HoldReasonNumber, out IItemID holdReasonNumber))
        HoldReasonNumber = holdReasonNumber.ID;
      if (configuration.TryGetValue(TaskConfigurationConstants.UseAnotherReasonText, out bool useAnotherReasonText))
        UseAnotherReasonText = useAnotherReasonText;
      if (configuration.TryGetValue(TaskConfigurationConstants.HoldReasonText, out string holdReasonText))
        HoldReasonText = holdReasonText;
      if (configuration.TryGetValue(TaskConfigurationConstants.HoldSetNumber, out IItemID holdSetNumber))
        HoldSetId = holdSetNumber.ID;
    }

    protected override void ConvertToStudioTaskConfigurationOverride(
      ITaskConfigurationSerializationContext ctx,
      ITaskConfiguration configuration)
    {
      Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

      // Only a positive reason is sent, wrapped as a HoldReason item. Otherwise the key is not set
      // at all.
      if (HoldReasonNumber > 0)
        configuration.Set(TaskConfigurationConstants.HoldReasonNumber, ctx.ItemID.Create(IDType.HoldReason, HoldReasonNumber));

      configuration.Set(TaskConfigurationConstants.UseAnotherReasonText, UseAnotherReasonText);
      // Null text is sent as an empty string, so the studio never receives null.
      configuration.Set(TaskConfigurationConstants.HoldReasonText, HoldReasonText ?? string.Empty);
      // The hold set item is sent on every call, even when HoldSetId is 0.
      configuration.Set(TaskConfigurationConstants.HoldSetNumber, ctx.ItemID.Create(IDType.HoldSet, HoldSetId));
    }
  }
}
