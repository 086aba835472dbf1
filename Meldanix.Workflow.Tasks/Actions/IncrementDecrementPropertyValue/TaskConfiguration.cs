using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using System.Linq;
using Schema = FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.IncrementDecrementPropertyValue
{
  /// <summary>
  /// Configuration settings
  /// </summary>
  public class TaskConfiguration : TaskConfigurationBase
  {
    private string _propertyName;
    private long _amount;
    private bool _decrementValue;

    public string PropertyName
    {
      get { return _propertyName; }
      set { SetField(ref _propertyName, value); }
    }

    public long Amount
    {
      get { return _amount; }
      set { SetField(ref _amount, value); }
    }

    public bool DecrementValue
    {
      get { return _decrementValue; }
      set { SetField(ref _decrementValue, value); }
    }

    private static class TaskConfigurationConstants
    {
      public const string SrcProperty = "SrcProperty";
      public const string Amount = "Amount";
      public const string DecrementValue = "DecrementValue";
    }

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the TaskConfiguration class.
    /// </summary>
    public TaskConfiguration()
    {
    }

    #endregion

    #region TaskConfigurationBase Overrides

    /// <summary>
    /// Populates the properties of this class from data persisted to a database or file.
    /// </summary>
    /// <param name="ctx">
    /// The digital transformation context under which this task configuration exists.
    /// </param>
    /// <param name="reader">
    /// The reader from which to read the persisted configuration data for this task type.
    /// </param>
    protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
    {
      Guard.VerifyArgumentNotNull(reader, nameof(reader));

      var readerInternal = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
      var flags = readerInternal.ReadColumn<long>(Schema.action.Columns.FLAGS);
      // Only the InheritKeywords bit is tested, but write stores the whole FLAGS column as 1 or 0.
      // The two agree only while that flag's value is 1.
      DecrementValue = FlagUtility.IsFlagSet(flags, ActionFlags.InheritKeywords);
      // The amount is kept in the NOTETYPENUM column, and write uses the same column.
      Amount = readerInternal.ReadColumn<long>(Schema.action.Columns.NOTETYPENUM);
      // The property name is kept in the KEYVALUECHAR column.
      PropertyName = readerInternal.ReadColumn<string>(Schema.action.Columns.KEYVALUECHAR);
    }

    /// <summary>
    /// Writes the properties of this class to persistent storage.
    /// </summary>
    /// <param name="ctx">
    /// The digital transformation context under which this task configuration exists.
    /// </param>
    /// <param name="writer">
    /// The writer with which to save the persisted configuration data for this task type.
    /// </param>
    protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
    {
      Guard.VerifyArgumentNotNull(writer, nameof(writer));

      var writerInternal = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

      // Any other bits in FLAGS are replaced on save.
      writerInternal.WriteColumn(Schema.action.Columns.FLAGS, DecrementValue ? 1L : 0L);
      writerInternal.WriteColumn(Schema.action.Columns.NOTETYPENUM, Amount);
      writerInternal.WriteColumn(Schema.action.Columns.KEYVALUECHAR, PropertyName);
    }

    /// <summary>
    /// Converts the provided unison <see cref="ITaskConfiguration"/> object
    /// to this class's properties.
    /// </summary>
    /// <param name="ctx">
    /// The digital transformation context in which this conversion is occurring.
    /// </param>
    /// <param name="configuration">
    /// The configuration object containing the values to use for conversion.
    /// </param>
    protected override void ConvertFromStudioTaskConfigurationOverride(
      ITaskConfigurationSerializationContext ctx,
      ITaskConfiguration configuration)
    {
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      
      if (configuration.TryGetValue(TaskConfigurationConstants.SrcProperty, out string propertyName))
        PropertyName = propertyName;

      if (configuration.TryGetValue(TaskConfigurationConstants.Amount, out long amount))
        Amount = amount;

      if (configuration.TryGetValue(TaskConfigurationConstants.DecrementValue, out bool decrementValue))
        DecrementValue = decrementValue;
    }

    /// <summary>
    /// Converts this task configuration to a unison <see cref="ITaskConfiguration" /> object
    /// for use in the studio.
    /// </summary>
    /// <param name="ctx">
    /// The digital transformation context in which this conversion is occurring.
    /// </param>
    /// <param name="configuration">
    /// The configuration object in which to store the converted configuration values.
    /// </param>
    protected override void ConvertToStudioTaskConfigurationOverride(
      ITaskConfigurationSerializationContext ctx,
      ITaskConfiguration configuration)
    {
      Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

      // A blank name is not sent, so the studio keeps whatever value it already has.
      if (!string.IsNullOrWhiteSpace(PropertyName))
        configuration.Set(TaskConfigurationConstants.SrcProperty, PropertyName);

      configuration.Set(TaskConfigurationConstants.Amount, Amount);
      configuration.Set(TaskConfigurationConstants.DecrementValue, DecrementValue);
    }
    #endregion
  }
}
