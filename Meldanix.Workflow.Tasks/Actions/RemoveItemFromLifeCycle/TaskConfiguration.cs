/*
 * Holds a task's break, removal and life-cycle settings and maps them between a stored form and a
 * studio form. The stored form packs the break type and the user-assignment choice into one long
 * flags column. It names the life cycle either by a number in the LCNUM column or, when
 * GetLCFromProperty is 1, by a property name under a key. The studio form keeps one key per
 * setting and passes the life cycle as an item id. IsBreakProcessing moves only through the studio
 * form.
 */
using System.Runtime.CompilerServices;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.RemoveItemFromLifeCycle
{
	public class TaskConfiguration : TaskConfigurationBase
	{
		private static class TaskConfigurationConstants
		{
			public const string IsBreakProcessing = "IsBreakProcessing";

			public const string RemoveUserAssignments = "RemoveUserAssignments";

			public const string RemovePersistProps = "RemovePersistProps";

			public const string GetLifeCycleFromProperty = "GetLifeCycleFromProperty";

			public const string LifeCyclePropertyName = "LifeCyclePropertyName";

			public const string BreakType = "BreakType";

			public const string PropertyBagType = "PropertyBagType";

			public const string LifeCycleID = "LifeCycleID";
		}

		private bool _isBreakProcessing;

		private bool _removeUserAssignment;

		private bool _removePersistProp;

		/// <summary>
		/// Selects which one of LifeCyclePropertyName and LifeCycleID the stored form keeps; the
		/// other one is not written.
		/// </summary>
		private bool _getLifeCycleFromProperty;

		private string _lifeCyclePropertyName;

		private BreakProcessingType _breakType;

		/// <summary>
		/// A value of zero or less means no life cycle: ReadOverride assigns only positive numbers,
		/// and the studio output emits only positive ones.
		/// </summary>
		private long _lifeCycleID;

		public bool IsBreakProcessing
		{
			get
			{
				return _isBreakProcessing;
			}
			set
			{
				SetField(ref _isBreakProcessing, value);
			}
		}

		public bool RemoveUserAssignments
		{
			get
			{
				return _removeUserAssignment;
			}
			set
			{
				SetField(ref _removeUserAssignment, value);
			}
		}

		public bool RemovePersistProps
		{
			get
			{
				return _removePersistProp;
			}
			set
			{
				SetField(ref _removePersistProp, value);
			}
		}

		public bool GetLifeCycleFromProperty
		{
			get
			{
				return _getLifeCycleFromProperty;
			}
			set
			{
				SetField(ref _getLifeCycleFromProperty, value);
			}
		}

		public string LifeCyclePropertyName
		{
			get
			{
				return _lifeCyclePropertyName;
			}
			set
			{
				SetField(ref _lifeCyclePropertyName, value);
			}
		}

		public BreakProcessingType BreakType
		{
			get
			{
				return _breakType;
			}
			set
			{
				SetField(ref _breakType, value);
			}
		}

		public long LifeCycleID
		{
			get
			{
				return _lifeCycleID;
			}
			set
			{
				SetField(ref _lifeCycleID, value);
			}
		}

		protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader, "reader");
			ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
			long flags = internalReader.ReadColumn<long>(action.Columns.FLAGS);
			// BreakType is reset first, so only a matching task type with a break bit set yields
			// anything other than None.
			BreakType = BreakProcessingType.None;
			if (internalReader.GetTaskType<ActionType>() == ActionType.Doc_RemoveItemFromLifeCycle)
			{
				// BreakAll is checked first, so flags with both BreakAll and UseCurrentDate set
				// give BreakAllProcessingTopLevelDocument.
				if (FlagUtility.IsFlagSet(flags, ActionFlags.BreakAll))
				{
					BreakType = BreakProcessingType.BreakAllProcessingTopLevelDocument;
				}
				else if (FlagUtility.IsFlagSet(flags, ActionFlags.UseCurrentDate))
				{
					BreakType = BreakProcessingType.BreakAllProcessingCurrentDocument;
				}
			}
			// The DisplaySeparate bit holds the user-assignment choice.
			RemoveUserAssignments = FlagUtility.IsFlagSet(flags, ActionFlags.DisplaySeparate);
			// The stored key is a long, and only the value 1 selects the property route; 0, any
			// other number or a missing key falls through to the LCNUM column.
			if (reader.TryGetValue<long>("GetLCFromProperty", out var fromProperty) && fromProperty == 1)
			{
				GetLifeCycleFromProperty = true;
				if (reader.TryGetValue<string>("LifeCycleProperty", out var propertyName))
				{
					// A stored null becomes an empty name, while a missing key leaves the current
					// name in place.
					LifeCyclePropertyName = propertyName ?? string.Empty;
				}
			}
			else
			{
				GetLifeCycleFromProperty = false;
				long lifeCycleNumber = internalReader.ReadColumn<long>(action.Columns.LCNUM);
				// A zero or negative number leaves LifeCycleID unchanged; for example, a column
				// holding 0 keeps the earlier ID.
				if (lifeCycleNumber > 0)
				{
					LifeCycleID = lifeCycleNumber;
				}
			}
			// An absent key keeps RemovePersistProps as it was, and WriteOverride writes the key
			// only when the value is true.
			if (reader.TryGetValue<bool>("RemovePersistProps", out var removePersistProps))
			{
				RemovePersistProps = removePersistProps;
			}
		}

		protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer, "writer");
			ITaskTypeConfigurationInternalWriter internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
			// Flags are built up from zero, so no other bits of the stored flags column survive a
			// write.
			long flags = 0L;
			flags = FlagUtility.SetFlag(flags, ActionFlags.UseCurrentDate, BreakType == BreakProcessingType.BreakAllProcessingCurrentDocument);
			flags = FlagUtility.SetFlag(flags, ActionFlags.BreakAll, BreakType == BreakProcessingType.BreakAllProcessingTopLevelDocument);
			flags = FlagUtility.SetFlag(flags, ActionFlags.DisplaySeparate, RemoveUserAssignments);
			internalWriter.WriteColumn(action.Columns.FLAGS, flags);
			// Exactly one life-cycle source is written: the key pair on this branch or the LCNUM
			// column on the other, matching the branch ReadOverride takes.
			if (GetLifeCycleFromProperty)
			{
				// The value is written as the long 1 because ReadOverride reads a long and
				// compares it with 1.
				writer.Set("GetLCFromProperty", 1L);
				writer.Set("LifeCycleProperty", LifeCyclePropertyName ?? string.Empty);
			}
			else
			{
				// A LifeCycleID of zero or less is still written, and ReadOverride then ignores
				// it.
				internalWriter.WriteColumn(action.Columns.LCNUM, LifeCycleID);
			}
			if (RemovePersistProps)
			{
				writer.Set("RemovePersistProps", RemovePersistProps);
			}
		}

		protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			// Each studio key is optional, and an absent key keeps the current value; note that
			// these key names differ from the stored ones, for example GetLifeCycleFromProperty
			// versus GetLCFromProperty.
			if (configuration.TryGetValue<bool>("RemoveUserAssignments", out var removeUserAssignments))
			{
				RemoveUserAssignments = removeUserAssignments;
			}
			if (configuration.TryGetValue<bool>("RemovePersistProps", out var removePersistProps))
			{
				RemovePersistProps = removePersistProps;
			}
			if (configuration.TryGetValue<bool>("IsBreakProcessing", out var isBreakProcessing))
			{
				IsBreakProcessing = isBreakProcessing;
			}
			if (configuration.TryGetValue<long>("BreakType", out var breakType))
			{
				// The long is cast straight to the enum with no range check.
				BreakType = (BreakProcessingType)breakType;
			}
			if (configuration.TryGetValue<bool>("GetLifeCycleFromProperty", out var getLifeCycleFromProperty))
			{
				GetLifeCycleFromProperty = getLifeCycleFromProperty;
			}
			if (configuration.TryGetValue<string>("LifeCyclePropertyName", out var lifeCyclePropertyName))
			{
				LifeCyclePropertyName = lifeCyclePropertyName;
			}
			// The life cycle arrives as an item id, and only its ID number is kept.
			if (configuration.TryGetValue<IItemID>("LifeCycleID", out var lifeCycleID))
			{
				LifeCycleID = lifeCycleID.ID;
			}
		}

		protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			// ctx is needed here because it builds the item id for LifeCycleID.
			Guard.VerifyArgumentNotNull(ctx, "ctx");
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			configuration.Set("RemoveUserAssignments", RemoveUserAssignments);
			configuration.Set("RemovePersistProps", RemovePersistProps);
			configuration.Set("IsBreakProcessing", IsBreakProcessing);
			configuration.Set("BreakType", (long)BreakType);
			// The flag is always written, but only the matching life-cycle value follows it.
			configuration.Set("GetLifeCycleFromProperty", GetLifeCycleFromProperty);
			if (GetLifeCycleFromProperty)
			{
				configuration.Set("LifeCyclePropertyName", LifeCyclePropertyName ?? string.Empty);
			}
			else if (LifeCycleID > 0)
			{
				// The number is wrapped as a WFLifeCycle item id so it reads back as IItemID; a
				// LifeCycleID of zero or less emits no key at all.
				configuration.Set("LifeCycleID", ctx.ItemID.Create(IDType.WFLifeCycle, LifeCycleID));
			}
		}
	}
}
