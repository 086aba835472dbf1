/*
 * Holds a script action's settings (which script to run or which property supplies it, and whether
 * to refresh afterward) and moves them between two forms. The stored task form is read and written
 * through a packed Flags value and columns. The studio form is exchanged by key. In the stored
 * form only the active mode's fields are kept, and ReadOverride and WriteOverride share the same
 * flag bits, so they must stay in step.
 */
using System;
using Meldanix.Common;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RunUnityScript
{
	public class Configuration : TaskConfigurationBase
	{
		/// <summary>
		/// Key names used with the reader and writer; the studio conversions below use the same
		/// strings written inline.
		/// </summary>
		private static class TaskConfigurationConstants
		{
			public const string ScriptID = "ScriptID";
			public const string GetScriptFromProperty = "GetScriptFromProperty";
			public const string ScriptPropertyName = "ScriptPropertyName";
			public const string Refresh = "Refresh";
		}

		/// <summary>
		/// Bit values packed into the stored Flags value; for example, a property-sourced script
		/// with Refresh on is written as 2 | 1 = 3.
		/// </summary>
		[Flags]
		private enum Flags
		{
			RefreshDocument = 1,
			GetScriptFromProperty = 2
		}

		private long _scriptID;
		private string _scriptName;
		private bool _getScriptFromProperty;
		private string _scriptPropertyName;
		private bool _refresh;
		#region Properties

		public Configuration()
		{
		}

		public long ScriptID
		{
			get { return _scriptID; }
			set { SetField(ref _scriptID, value); }
		}

		public string ScriptName
		{
			get { return _scriptName; }
			set { SetField(ref _scriptName, value); }
		}

		public bool GetScriptFromProperty
		{
			get { return _getScriptFromProperty; }
			set { SetField(ref _getScriptFromProperty, value); }
		}

		public string ScriptPropertyName
		{
			get { return _scriptPropertyName; }
			set { SetField(ref _scriptPropertyName, value); }
		}

		public bool Refresh
		{
			get { return _refresh; }
			set { SetField(ref _refresh, value); }
		}

		#endregion

		protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader, "reader");

			ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

			long flags;
			// A configuration stored without a Flags value reads as 0, which means script by ID
			// and no refresh.
			if (!reader.TryGetValue("Flags", out flags))
			{
				flags = 0;
			}
			GetScriptFromProperty = FlagUtility.IsFlagSet(flags, Flags.GetScriptFromProperty);
			if (GetScriptFromProperty)
			{
				string scriptPropertyName;
				reader.TryGetValue(TaskConfigurationConstants.ScriptPropertyName, out scriptPropertyName);
				ScriptPropertyName = scriptPropertyName;
			}
			else
			{
				long scriptId = internalReader.ReadColumn<long>(action.Columns.FORMNUM);
				// A non-positive column value leaves ScriptID untouched, so it keeps whatever it
				// held before, which is 0 on a new instance.
				if (scriptId > 0)
				{
					ScriptID = scriptId;
				}
				ScriptName = internalReader.ReadColumn<string>(action.Columns.KEYVALUECHAR);
			}

			// This reader also serves GenerateReportComputed tasks, and for those Refresh is
			// always forced to false whatever the stored bit says.
			if (internalReader.GetTaskType<ActionType>() == ActionType.GenerateReportComputed)
			{
				Refresh = false;
			}
			else
			{
				Refresh = FlagUtility.IsFlagSet(flags, Flags.RefreshDocument);
			}
		}

		protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer, "writer");

			ITaskTypeConfigurationInternalWriter internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

			// Only the active mode's fields are written, so the other mode's values are dropped
			// from the stored form; null strings are written as empty.
			if (GetScriptFromProperty)
			{
				writer.Set(TaskConfigurationConstants.ScriptPropertyName, ScriptPropertyName ?? string.Empty);
			}
			else
			{
				internalWriter.WriteColumn<long>(action.Columns.FORMNUM, ScriptID);
				internalWriter.WriteColumn<string>(action.Columns.KEYVALUECHAR, ScriptName ?? string.Empty);
			}

			long flags = 0;
			FlagUtility.SetFlag(ref flags, Flags.GetScriptFromProperty, GetScriptFromProperty);
			FlagUtility.SetFlag(ref flags, Flags.RefreshDocument, Refresh);
			writer.Set("Flags", flags);
		}

		protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(configuration, "configuration");

			bool useScriptFieldName;
			// A missing key leaves the out value false, which makes script-by-ID the mode.
			configuration.TryGetValue("GetScriptFromProperty", out useScriptFieldName);
			GetScriptFromProperty = useScriptFieldName;

			if (useScriptFieldName)
			{
				string scriptPropertyName;
				configuration.TryGetValue("ScriptPropertyName", out scriptPropertyName);
				ScriptPropertyName = scriptPropertyName;
			}
			else
			{
				IItemID itemID;
				if (configuration.TryGetValue("ScriptID", out itemID))
				{
					ScriptID = itemID.ID;
				}
			}

			bool refresh;
			// Refresh is overwritten only when the key is present, so an absent key keeps the
			// current value.
			if (configuration.TryGetValue("Refresh", out refresh))
			{
				Refresh = refresh;
			}
		}

		protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(ctx, "ctx");
			Guard.VerifyArgumentNotNull(configuration, "configuration");

			configuration.Set("GetScriptFromProperty", GetScriptFromProperty);
			if (GetScriptFromProperty)
			{
				configuration.Set("ScriptPropertyName", ScriptPropertyName);
			}
			else if (ScriptID != 0)
			{
				// Reached only for a non-zero ScriptID; with 0, the ScriptID key is left unset.
				configuration.Set("ScriptID", ctx.ItemID.Create(IDType.Action, ScriptID));
			}
			configuration.Set("Refresh", Refresh);
		}
	}
}
