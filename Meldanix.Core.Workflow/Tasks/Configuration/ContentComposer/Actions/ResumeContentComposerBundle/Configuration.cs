/*
 * Holds the three settings of the resume-bundle action and moves them to and from the task
 * configuration store. Each property setter goes through SetField from the base class.
 * ReadOverride fills a property only when the reader finds its key, so an absent key leaves the
 * existing value untouched. WriteOverride writes the profile only when it is non-zero but always
 * writes the other two. The key names come from PropertyNames, which extends PropertyNamesBase so
 * one class exposes both the shared profile key and this action's own keys.
 */
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.ResumeContentComposerBundle
{
	public class Configuration : TaskConfigurationBase
	{
		private long _composerProfileId;
		private string _bundlePropertyName;
		private bool _updateBundle;

		public long ComposerProfileId
		{
			get { return _composerProfileId; }
			set { SetField(ref _composerProfileId, value); }
		}

		public string BundlePropertyName
		{
			get { return _bundlePropertyName; }
			set { SetField(ref _bundlePropertyName, value); }
		}

		public bool UpdateBundleWithRevisedDocs 
		{
			get { return _updateBundle; }
			set { SetField(ref _updateBundle, value); }
		}

		protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
		{
			Guard.VerifyArgumentNotNull( reader, "reader" );

			IItemID id;

			// The profile is stored as an item ID, and only its numeric ID is kept.
			if (reader.TryGetValue( PropertyNamesBase.CCProfileID, out id ))
				ComposerProfileId = id.ID;

			string name;
			if (reader.TryGetValue( PropertyNames.BundleIdPropertyName, out name))
				BundlePropertyName = name;

			bool updateBundle;
			if ( reader.TryGetValue( PropertyNames.UpdateRevisedDocuments, out updateBundle ) )
				UpdateBundleWithRevisedDocs = updateBundle;
		}

		protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
		{
			Guard.VerifyArgumentNotNull( writer, "writer" );

			// A zero ID is not written, so reading the configuration back leaves the profile key
			// absent.
			if ( ComposerProfileId != 0 )
				writer.Set(PropertyNamesBase.CCProfileID, IDType.DataDefinition, ComposerProfileId );

			writer.Set( PropertyNames.BundleIdPropertyName, BundlePropertyName );
			writer.Set( PropertyNames.UpdateRevisedDocuments, UpdateBundleWithRevisedDocs );
		}
	}

	public abstract class PropertyNames : PropertyNamesBase
	{
		protected PropertyNames() { }
        
		public static readonly string BundleIdPropertyName = "BundleIdPropertyName";
        /// <summary>
        /// nameof yields the field's own name, so the stored key is "UpdateRevisedDocuments".
        /// </summary>
        public static readonly string UpdateRevisedDocuments = nameof( UpdateRevisedDocuments );
	}
}
