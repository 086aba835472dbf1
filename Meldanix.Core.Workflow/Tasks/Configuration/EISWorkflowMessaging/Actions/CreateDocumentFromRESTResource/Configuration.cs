/*
 * Holds the settings of the action that creates a document from a web resource as typed
 * properties, and moves them to and from the task configuration store. ReadOverride fills the
 * properties from the reader key by key, and WriteOverride pushes them back to the writer under
 * the same keys. Item IDs are written tagged with an ID type but come back as bare numbers. Both
 * overrides receive a serialization context, but neither uses it. The key names in the two methods
 * must stay paired for a value to survive a round trip.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Diagnostics;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using TaskConfigurationBase = Meldanix.Workflow.Tasks.TaskConfigurationBase;
using Meldanix.Workflow.Tasks.Actions;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CreateDocumentFromRESTResource
{
	/// <summary>
	/// Settings for creating a document from a web resource: every string is written back with null
	/// replaced by an empty string.
	/// </summary>
	public class Configuration : TaskConfigurationBase
	{
		#region Reads/Writes

		/// <summary>
		/// Read from an IItemID, of which only the numeric part is kept. It is written back tagged
		/// as IDType.OffRampId.
		/// </summary>
		private long _offRampID;
		public long OffRampID
		{
			get { return _offRampID; }
			set { SetField( ref _offRampID, value ); }
		}

		private string _operationName;
		public string OperationName
		{
			get { return _operationName; }
			set { SetField( ref _operationName, value ); }
		}

		/// <summary>
		/// Persisted under the OverrideLocationUriProperty key. The value is kept as a plain
		/// string, with no URI format check in this class.
		/// </summary>
		private string _overrideLocationUri;
		public string OverrideLocationUri
		{
			get { return _overrideLocationUri; }
			set { SetField( ref _overrideLocationUri, value ); }
		}

		private long _docTypeGroupID;
		public long DocTypeGroupID
		{
			get { return _docTypeGroupID; }
			set { SetField( ref _docTypeGroupID, value ); }
		}

		private long _docTypeID;
		public long DocTypeID
		{
			get { return _docTypeID; }
			set { SetField( ref _docTypeID, value ); }
		}

		/// <summary>
		/// This is only a stored choice. StagingLocationPropertyName and NetworkLocationName are
		/// both read and written whatever this flag holds, and the report service uses the flag to
		/// pick which one to show.
		/// </summary>
		private bool _useStagingFromProperty;
		public bool UseStagingFromProperty
		{
			get { return _useStagingFromProperty; }
			set { SetField( ref _useStagingFromProperty, value ); }
		}

		private string _stagingLocationPropertyName;
		public string StagingLocationPropertyName
		{
			get { return _stagingLocationPropertyName; }
			set { SetField( ref _stagingLocationPropertyName, value ); }
		}

		private string _networkLocationName;
		public string NetworkLocationName
		{
			get { return _networkLocationName; }
			set { SetField( ref _networkLocationName, value ); }
		}

		private string _errorMessagePropertyName;
		public string ErrorMessageProperty
		{
			get { return _errorMessagePropertyName; }
			set { SetField( ref _errorMessagePropertyName, value ); }
		}

		private string _documentHandleProperty;
		public string DocumentHandleProperty
		{
			get { return _documentHandleProperty; }
			set { SetField( ref _documentHandleProperty, value ); }
		}

		private string _httpStatusPropertyName;
		public string HTTPStatusProperty
		{
			get { return _httpStatusPropertyName; }
			set { SetField( ref _httpStatusPropertyName, value ); }
		}


		/// <summary>
		/// Stored as a raw number for the file type override choice; no range is enforced here.
		/// </summary>
		private long _overrideFileTypeOptions;
		public long OverrideFileTypeOptions
		{
			get { return _overrideFileTypeOptions; }
			set
			{
				SetField( ref _overrideFileTypeOptions, value );
			}
		}

		/// <summary>
		/// Saved under the FileExtensionConstant key. Like ExtensionPropertyName, it is persisted
		/// whichever OverrideFileTypeOptions value is chosen.
		/// </summary>
		private string _constantExtensionValue;
		public string ConstantExtensionValue
		{
			get { return _constantExtensionValue; }
			set { SetField( ref _constantExtensionValue, value ); }
		}

		/// <summary>
		/// Saved under the FileExtensionPropertyValue key, so the property name and the key name
		/// differ.
		/// </summary>
		private string _extensionPropertyName;
		public string ExtensionPropertyName
		{
			get { return _extensionPropertyName; }
			set { SetField( ref _extensionPropertyName, value ); }
		}



		#endregion
		#region Override Read and Write
		/// <summary>
		/// ctx is not used, and the reader is checked before any key is looked up.
		/// </summary>
		protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
		{
			Guard.VerifyArgumentNotNull( reader, "reader" );

			IItemID offRampID;
			// Each setting is replaced only when its key exists, so absent keys keep the current
			// value rather than being reset.
			if( reader.TryGetValue( PropertyNames.OffRampID, out offRampID ) )
				OffRampID = offRampID.ID;

			String operation;
			if( reader.TryGetValue( PropertyNames.OperationName, out operation ) )
				OperationName = operation;

			String overrideLocationUri;
			if( reader.TryGetValue( PropertyNames.OverrideLocationUriProperty, out overrideLocationUri ) )
				OverrideLocationUri = overrideLocationUri;

			// Group and type IDs keep only their numeric part. The IDType they were written with
			// is not checked on read.
			IItemID docTypeGroupID;
			if( reader.TryGetValue( PropertyNames.DocumentTypeGroupItemID, out docTypeGroupID ) )
				DocTypeGroupID = docTypeGroupID.ID;

			IItemID docTypeID;
			if( reader.TryGetValue( PropertyNames.DocumentTypeItemID, out docTypeID ) )
				DocTypeID = docTypeID.ID;

			Boolean useStagingFromProperty;
			if( reader.TryGetValue( PropertyNames.UseStagingLocationFromProperty,
				out useStagingFromProperty ) )
				UseStagingFromProperty = useStagingFromProperty;

			String stagingLocation;
			if( reader.TryGetValue( PropertyNames.StagingLocationPropertyName, out stagingLocation ) )
				StagingLocationPropertyName = stagingLocation;

			String networkLocation;
			if( reader.TryGetValue( PropertyNames.NetworkLocationName, out networkLocation ) )
				NetworkLocationName = networkLocation;

			// Any stored number is accepted, including values outside the known override options.
			// For such a value the report service adds no file-extension row.
			Int64 overrideFileTypeOption;
			if( reader.TryGetValue( PropertyNames.OverrideFileTypeOption, out overrideFileTypeOption ) )
				OverrideFileTypeOptions = overrideFileTypeOption;

			String constantExtension;
			if( reader.TryGetValue( PropertyNames.FileExtensionConstant, out constantExtension ) )
				ConstantExtensionValue = constantExtension;

			String extensionPropertyName;
			if( reader.TryGetValue( PropertyNames.FileExtensionPropertyValue, out extensionPropertyName ) )
				ExtensionPropertyName = extensionPropertyName;

			String documentHandleProperty;
			if( reader.TryGetValue( PropertyNames.DocumentHandleProperty, out documentHandleProperty ) )
				DocumentHandleProperty = documentHandleProperty;

			// Read under the same presence rule as the other keys. WriteOverride always stores
			// this key, so after a write it exists even when the value is blank.
			String hTTPStatusProperty;
			if( reader.TryGetValue( PropertyNames.HTTPStatusProperty, out hTTPStatusProperty ) )
				HTTPStatusProperty = hTTPStatusProperty;

			String errorMessageProperty;
			if( reader.TryGetValue( PropertyNames.ErrorMessageProperty, out errorMessageProperty ) )
				ErrorMessageProperty = errorMessageProperty;
		}

		/// <summary>
		/// ctx is not used. A property that is null when written reads back as "". For example, a
		/// null OperationName is stored as "", and ReadOverride then assigns "" rather than null.
		/// </summary>
		protected override void WriteOverride( ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationWriter writer )
		{
			Guard.VerifyArgumentNotNull( writer, "writer" );

			// The off-ramp ID is always written, even when zero.
			writer.Set( PropertyNames.OffRampID, IDType.OffRampId, OffRampID );
			writer.Set( PropertyNames.OperationName, OperationName ?? String.Empty );
			writer.Set( PropertyNames.OverrideLocationUriProperty, OverrideLocationUri ?? string.Empty );
			// Document type group and type are written only when non-zero, so an unset ID leaves
			// no key, and reading keeps the earlier value.
			if( DocTypeGroupID != 0 )
				writer.Set( PropertyNames.DocumentTypeGroupItemID, IDType.DocGroup, DocTypeGroupID );
			if( DocTypeID != 0 )
				writer.Set( PropertyNames.DocumentTypeItemID, IDType.DocType, DocTypeID );
			// Booleans and the override option are written unconditionally, so false and zero
			// round-trip.
			writer.Set( PropertyNames.UseStagingLocationFromProperty, UseStagingFromProperty );
			writer.Set( PropertyNames.StagingLocationPropertyName, StagingLocationPropertyName ?? String.Empty );
			writer.Set( PropertyNames.NetworkLocationName, NetworkLocationName ?? String.Empty );
			// Written as the raw long with no check, so whatever OverrideFileTypeOptions holds is
			// stored as it is.
			writer.Set( PropertyNames.OverrideFileTypeOption, OverrideFileTypeOptions );
			writer.Set( PropertyNames.FileExtensionConstant, ConstantExtensionValue ?? String.Empty );
			writer.Set( PropertyNames.FileExtensionPropertyValue, ExtensionPropertyName ?? String.Empty );
			writer.Set( PropertyNames.ErrorMessageProperty, ErrorMessageProperty ?? String.Empty );
			writer.Set( PropertyNames.DocumentHandleProperty, DocumentHandleProperty ?? String.Empty );
			writer.Set( PropertyNames.HTTPStatusProperty, HTTPStatusProperty ?? String.Empty );
		}
		#endregion
	}
}
