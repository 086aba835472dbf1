/*
 * Holds a run-Unity-script rule's settings and converts them between the stored form and the
 * studio's key/value form. The script is named either by repository ID (with its name) or by a
 * property to read it from. GetScriptFromProperty chooses which, and only the chosen pair is read
 * or written. Storage packs GetScriptFromProperty and Refresh into one Flags value, writes the ID
 * and name through the legacy column writer, and writes the property name through the plain
 * writer.
 */
#nullable enable

using System;
using Meldanix.Common;
using Meldanix.Configuration;
using Meldanix.Data;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

using JetBrains.Annotations;
using Guard = Meldanix.Workflow.Shared.Guard;

using IDType = Meldanix.Workflow.IDType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RunUnityScript
{
    public class Configuration : TaskConfigurationBase
    {
        /// <summary>
        /// Bits of the stored Flags value: RefreshDocument is 1 and GetScriptFromProperty is 2, so
        /// a rule with both set stores 3.
        /// </summary>
        [Flags]
        private enum Flags
        {
            // ReSharper disable once MemberHidesStaticFromOuterClass
            RefreshDocument = 1 << 0,
            GetScriptFromProperty = 1 << 1
        }

        /// <summary>
        /// These key names must match the literal strings used by the report, validation,
        /// dependency and default services, which read the same studio configuration.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string ScriptID = "ScriptID";
            public const string GetScriptFromProperty = "GetScriptFromProperty";
            public const string ScriptPropertyName = "ScriptPropertyName";
            public const string RefreshDocument = "RefreshDocument";
        }

        /// <summary>
        /// A value of 0 means no script: ConvertToStudioTaskConfigurationOverride leaves the
        /// ScriptID key out in that case.
        /// </summary>
        private long _scriptID;
        private string? _scriptName;
        private bool _getScriptFromProperty;
        private string? _scriptPropertyName;
        private bool _refresh;

        public Configuration()
        {
        }

        public long ScriptID
        {
            get => _scriptID;
            set => SetField(ref _scriptID, value);
        }

        /// <summary>
        /// The name travels only through the legacy column; neither studio conversion carries it.
        /// </summary>
        [CanBeNull]
        public string? ScriptName
        {
            get => _scriptName;
            set => SetField(ref _scriptName, value);
        }

        public bool GetScriptFromProperty
        {
            get => _getScriptFromProperty;
            set => SetField(ref _getScriptFromProperty, value);
        }

        [CanBeNull]
        public string? ScriptPropertyName
        {
            get => _scriptPropertyName;
            set => SetField(ref _scriptPropertyName, value);
        }

        public bool Refresh
        {
            get => _refresh;
            set => SetField(ref _refresh, value);
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            ITaskTypeConfigurationInternalReader legacyReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // A missing Flags value reads as 0, which means ID mode with no refresh.
            long flags = reader.Get("Flags", 0L);
            GetScriptFromProperty = FlagUtility.IsFlagSet(flags, Flags.GetScriptFromProperty);
            // Only the active mode's values are read; the other mode's properties keep whatever
            // this instance already held.
            if (GetScriptFromProperty)
            {
                reader.TryGetValue(TaskConfigurationConstants.ScriptPropertyName, out string? scriptPropertyName);
                ScriptPropertyName = scriptPropertyName;
            }
            else
            {
                // The ID and name come from the legacy columns NOTETYPENUM and QUESTIONTEXT, the
                // same ones WriteOverride fills.
                ScriptID = legacyReader.ReadColumn(ruletable.Columns.NOTETYPENUM);
                ScriptName = legacyReader.ReadColumn(ruletable.Columns.QUESTIONTEXT);
            }
            // Refresh comes from the same Flags value in both modes.
            Refresh = FlagUtility.IsFlagSet(flags, Flags.RefreshDocument);
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            ITaskTypeConfigurationInternalWriter legacyWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            if (GetScriptFromProperty)
            {
                // A null property name is stored as an empty string.
                writer.Set(TaskConfigurationConstants.ScriptPropertyName, ScriptPropertyName ?? string.Empty);
            }
            else
            {
                legacyWriter.WriteColumn(ruletable.Columns.NOTETYPENUM, ScriptID);
                legacyWriter.WriteColumn(ruletable.Columns.QUESTIONTEXT, ScriptName ?? string.Empty);
            }

            // Flags is rebuilt from zero using only these two properties, so other bits of a
            // previously stored Flags value are not kept. For example, property mode without
            // refresh writes 2.
            long flags = 0;
            FlagUtility.SetFlag(ref flags, Flags.GetScriptFromProperty, GetScriptFromProperty);
            FlagUtility.SetFlag(ref flags, Flags.RefreshDocument, Refresh);
            writer.Set("Flags", flags);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // The studio key chooses the mode just as the Flags bit does in ReadOverride.
            configuration.TryGetValue(TaskConfigurationConstants.GetScriptFromProperty, out bool getScriptFromProperty);
            GetScriptFromProperty = getScriptFromProperty;
            if (getScriptFromProperty)
            {
                configuration.TryGetValue(TaskConfigurationConstants.ScriptPropertyName, out string? scriptPropertyName);
                ScriptPropertyName = scriptPropertyName;
            }
            else
            {
                // ScriptID changes only when the studio configuration holds an ID, and only its
                // numeric part is kept; otherwise the current value stays.
                if (configuration.TryGetValue(TaskConfigurationConstants.ScriptID, out IItemID? scriptID))
                {
                    ScriptID = scriptID.ID;
                }
            }
            // Refresh also keeps its current value when the key is absent.
            if (configuration.TryGetValue(TaskConfigurationConstants.RefreshDocument, out bool refresh))
            {
                Refresh = refresh;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            configuration.Set(TaskConfigurationConstants.GetScriptFromProperty, GetScriptFromProperty);
            if (GetScriptFromProperty)
            {
                configuration.Set(TaskConfigurationConstants.ScriptPropertyName, ScriptPropertyName);
            }
            else if (ScriptID != 0)
            {
                // ctx.ItemID turns the number into an item ID of type UnityScript. When ScriptID
                // is 0 this key is not written at all.
                configuration.Set(TaskConfigurationConstants.ScriptID,
                                  ctx.ItemID.Create(IDType.UnityScript, ScriptID));
            }
            // Refresh is written in both modes, unlike ScriptID.
            configuration.Set(TaskConfigurationConstants.RefreshDocument, Refresh);
        }
    }
}
