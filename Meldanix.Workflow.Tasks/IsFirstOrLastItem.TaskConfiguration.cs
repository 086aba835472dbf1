/*
 * Maps one LastItem boolean onto bit 0x0001 of a stored "Flags" number, and onto a "LastDocument"
 * boolean in the studio configuration. Reads and writes go through the bit, while the studio
 * conversion copies the boolean directly. The private flags enum is used only for that one bit.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using System;


namespace Meldanix.Workflow.Tasks
{
    namespace Rules
    {
        namespace IsFirstOrLastItem
        {
            public class TaskConfiguration
                : TaskConfigurationBase
            {
                #region Configuration Object Properties

                /// <summary>
                /// Only the LastDocument bit is defined; any other bits in a stored number have no
                /// meaning here.
                /// </summary>
                [Flags]
                private enum IsFirstOrLastDocumentFlags
                {
                    LastDocument = 0x0001,
                }

                private bool _lastItem;

                #endregion Configuration Object Properties

                #region Constructors

                public TaskConfiguration()
                {
                    //// Because all known booleans have a default of 'false',
                    //// do not need to set default values explicitly
                }

                #endregion Constructors

                #region Public Properties - Configuration

                public bool LastItem
                {
                    get { return _lastItem; }
                    set { SetField(ref _lastItem, value); }
                }

                #endregion Public Properties - Configuration

                #region TaskConfigurationBaseOverrides

                protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
                {
                    Guard.VerifyArgumentNotNull(reader, "reader");

                    // A missing Flags value reads as 0, which gives LastItem false. A stored 3 has
                    // bit 0x0001 set and gives true.
                    var flags = reader.Get("Flags", 0L);
                    LastItem = FlagUtility.IsFlagSet(flags, IsFirstOrLastDocumentFlags.LastDocument);
                }

                protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
                {
                    Guard.VerifyArgumentNotNull(writer, "writer");

                    // Builds the number from LastItem alone, so the written value is 1 or 0 and
                    // other bits from a read are not kept: a stored 3 reads as true and is written
                    // back as 1.
                    var flags = LastItem ? (long)IsFirstOrLastDocumentFlags.LastDocument : 0L;
                    writer.Set("Flags", flags);
                }

                protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
                {
                    Guard.VerifyArgumentNotNull(configuration, "configuration");

                    if (configuration.TryGetValue(TaskConfigurationConstants.LastItem, out bool lastDocument))
                        LastItem = lastDocument;
                }

                protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
                {
                    Guard.VerifyArgumentNotNull(ctx, "ctx");
                    Guard.VerifyArgumentNotNull(configuration, "configuration");

                    configuration.Set(TaskConfigurationConstants.LastItem, LastItem);
                }

                #endregion TaskConfigurationBaseOverrides

                private static class TaskConfigurationConstants
                {
                    /// <summary>
                    /// The studio key is "LastDocument" while the property is LastItem; both
                    /// conversion hooks use this key.
                    /// </summary>
                    public const string LastItem = "LastDocument";
                }
            }
        }
    }
}
