using Meldanix.Common.Core.Email.Mapping;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentsFromEmailAttachment
{
	/// <summary>
	/// This Class handles all Task metadata related to the Email metadata Mapping
	/// </summary>
	public class MappingConfiguration : INotifyPropertyChanged
	{
		#region Event Handling

		public event EventHandler<AddedMappingMetadataEventArgs> MappingAdded;
		public event EventHandler<UpdatedMappingMetadataEventArgs> MappingUpdated;
		public event EventHandler<RemovedMappingEventArgs> MappingRemoved;

		#endregion

		public const string DefaultXML = "<Config version=\"1\"><Settings/></Config>";
		
		private const string PropertyMappingsXPath = "/Config/Settings/PropertyMappings";

		private Meldanix.Common.Core.Email.Mapping.PropertyMappings _propertyMappings;
		private HashSet<KeywordPropertyMapping> _keywordPropertyMappings = new HashSet<KeywordPropertyMapping>();
		private HashSet<AttachmentPropertyMapping> _attachmentPropertyMappings = new HashSet<AttachmentPropertyMapping>();

		/// <summary>
		/// Constructor to set initial state. This should only be accessed from the Unmarshalled out of existing XML
		/// </summary>
		/// <param name="xml">xml string to initiate from</param>
		private MappingConfiguration( string xml )
		{
			// Null is returned when the XML is null or has no PropertyMappings element; in that
			// case an empty collection is created below, so PropertyMappings is never null after
			// construction.
			_propertyMappings = GetMappingsFromXml( xml );

			if(_propertyMappings != null)
			{
				foreach(PropertyMapping property in _propertyMappings)
				{
					// Each loaded mapping is also sorted into the typed set, so the typed sets and
					// the combined collection start out holding the same items. Any mapping type
					// other than Attachment or Keyword aborts construction.
					switch(property.MappingType)
					{
						case MappingType.Attachment:
							_attachmentPropertyMappings.Add( (AttachmentPropertyMapping) property );
							break;
						case MappingType.Keyword:
							_keywordPropertyMappings.Add( (KeywordPropertyMapping) property );
							break;
						default:
							throw new NotSupportedException();
					}
				}
			}
			else
			{
				_propertyMappings = new Meldanix.Common.Core.Email.Mapping.PropertyMappings();
			}
		}

		private Meldanix.Common.Core.Email.Mapping.PropertyMappings GetMappingsFromXml( string xml )
		{
			Meldanix.Common.Core.Email.Mapping.PropertyMappings metadataMappings = null;

			if(xml != null)
			{
				// The resolver is cleared so the document cannot pull in external entities while
				// parsing.
				XmlDocument doc = new XmlDocument() { XmlResolver = null };
				doc.SecureLoadXml( xml );

				XmlElement mappingElement = doc.SelectSingleNode( PropertyMappingsXPath ) as XmlElement;

				if(mappingElement != null)
				{
					metadataMappings = Meldanix.Common.Core.Email.Mapping.PropertyMappings.FromXmlElement( mappingElement );
				}
			}

			return metadataMappings;
		}

		/// <summary>
		/// The output is always rebuilt from DefaultXML, so any other settings in the stored XML
		/// are not carried over. Only the PropertyMappings element is written.
		/// </summary>
		private String GetXmlConfiguration()
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.SecureLoadXml( DefaultXML );

			XmlElement settingsNode = doc.SelectSingleNode( @"/Config/Settings" ) as XmlElement;

			// Add, update and remove change the typed sets right away, but the combined collection
			// only gets new items here. Removals are applied to it directly, which is why every
			// remove path touches both.
			foreach(KeywordPropertyMapping propertyMapping in KeywordPropertyMappings)
			{
				if(!PropertyMappings.Contains(propertyMapping))
				{
					PropertyMappings.Add( propertyMapping );
				}
			}
			foreach(AttachmentPropertyMapping propertyMapping in AttachmentPropertyMappings)
			{
				if(!PropertyMappings.Contains(propertyMapping))
				{
					PropertyMappings.Add( propertyMapping );
				}
			}
			// With no mappings, no PropertyMappings element is written. Reading that XML back then
			// gives an empty collection, which validation reports as an error.
			if(PropertyMappings.HasItems())
			{
				// The navigator writer appends the serialized mappings as a child of the Settings
				// element.
				using(XmlWriter writer = settingsNode.CreateNavigator().AppendChild())
				{
					PropertyMappings.WriteXml( writer );
				}
			}

			return doc.OuterXml;
		}

		private void OnMappingAdded(KeywordPropertyMapping addedMapping)
		{
			MappingAdded?.Invoke( this, new AddedMappingMetadataEventArgs( addedMapping ) );
			// The property name raised is the mapping's ID or name, not a real member name.
			// Listeners such as the one added in FromConfiguration react to any change.
			OnPropertyChanged( addedMapping.PropertyID );
		}

		private void OnMappingAdded(AttachmentPropertyMapping addedMapping)
		{
			MappingAdded?.Invoke( this, new AddedMappingMetadataEventArgs( addedMapping ) );
			OnPropertyChanged( addedMapping.PropertyName );
		}

		private void OnMappingUpdated(KeywordPropertyMapping oldPropertyMapping, KeywordPropertyMapping updatedMapping)
		{
			MappingUpdated?.Invoke( this, new UpdatedMappingMetadataEventArgs( oldPropertyMapping, updatedMapping ) );
			OnPropertyChanged( updatedMapping.PropertyID );
		}

		private void OnMappingUpdated(AttachmentPropertyMapping oldPropertyMapping, AttachmentPropertyMapping updatedMapping)
		{
			MappingUpdated?.Invoke( this, new UpdatedMappingMetadataEventArgs( oldPropertyMapping, updatedMapping ) );
			OnPropertyChanged( updatedMapping.PropertyName );
		}

		private void OnKeywordMappingRemoved(long removedPropertyID)
		{
			MappingRemoved?.Invoke( this, new RemovedMappingEventArgs( removedPropertyID ) );
			OnPropertyChanged( removedPropertyID );
		}

		private void OnAttachmentMappingRemoved(string removedPropertyName)
		{
			MappingRemoved?.Invoke( this, new RemovedMappingEventArgs( removedPropertyName ) );
			OnPropertyChanged( removedPropertyName );
		}

		/// <summary>
		/// Getter for the Property Mappings
		/// </summary>
		public Meldanix.Common.Core.Email.Mapping.PropertyMappings PropertyMappings
		{
			get { return _propertyMappings; }
		}

		/// <summary>
		/// Getter for the Keyword Property Mappings
		/// </summary>
		public HashSet<KeywordPropertyMapping> KeywordPropertyMappings
		{
			get { return _keywordPropertyMappings; }
		}

		/// <summary>
		/// Getter for the Attachment Property Mappings
		/// </summary>
		public HashSet<AttachmentPropertyMapping> AttachmentPropertyMappings
		{
			get { return _attachmentPropertyMappings; }
		}

		/// <summary>
		/// Returns whether or not the given keyword mapping exists already
		/// </summary>
		/// <param name="newKeywordMapping"> The keyword mapping to find </param>
		/// <returns></returns>
		public bool DoesKeywordMappingExist(KeywordPropertyMapping newKeywordMapping)
		{
			return KeywordPropertyMappings.Contains( newKeywordMapping );
		}

		/// <summary>
		/// Returns whether or not an attachment mapping exists already for the given property name
		/// </summary>
		/// <param name="propertyName"> The name of the property to find </param>
		/// <returns></returns>
		public bool AttachmentPropertyNameExists(string propertyName)
		{
			// This matches on name only, unlike AddKeywordMapping, which relies on the set's own
			// equality.
			return _attachmentPropertyMappings.Where(x => x.PropertyName == propertyName).HasItems();
		}

		/// <summary>
		/// Adds a new Keyword mapping to the configuration
		/// </summary>
		/// <param name="mappingToAdd"></param>
		public void AddKeywordMapping(KeywordPropertyMapping mappingToAdd)
		{
			if(!_keywordPropertyMappings.Contains( mappingToAdd ))
			{
				_keywordPropertyMappings.Add( mappingToAdd );
				OnMappingAdded( mappingToAdd );
			}
		}

		/// <summary>
		/// Adds a new Attachment mapping to the configuration
		/// </summary>
		/// <param name="mappingToAdd"></param>
		public void AddKeywordMapping(AttachmentPropertyMapping mappingToAdd)
		{
			if(!_attachmentPropertyMappings.Contains( mappingToAdd ))
			{
				_attachmentPropertyMappings.Add( mappingToAdd );
				OnMappingAdded( mappingToAdd );
			}
		}

		/// <summary>
		/// Updates an attachment mapping in the configuration
		/// </summary>
		/// <param name="dirtyPropertyName"></param>
		/// <param name="updatedMapping"></param>
		public void UpdateAttachmentMapping(string dirtyPropertyName, AttachmentPropertyMapping updatedMapping)
		{
			// Only the first mapping with the given name is replaced. If none matches, the new
			// mapping is ignored and no event is raised.
			AttachmentPropertyMapping mappingToBeUpdated = _attachmentPropertyMappings.FirstOrDefault(x => x.PropertyName == dirtyPropertyName);

			if(mappingToBeUpdated != null)
			{
				_attachmentPropertyMappings.Remove( mappingToBeUpdated );
				_propertyMappings.Remove(mappingToBeUpdated );
				//This will always add a new mapping because when deleting an attchment mapping, the name will be different
				//due to being in the OMIT state or a misconfigured state.
				_attachmentPropertyMappings.Add( updatedMapping );
				OnMappingUpdated( mappingToBeUpdated, updatedMapping );
			}
		}

		/// <summary>
		/// Replaces an attachment mapping in the configuration
		/// </summary>
		/// <param name="dirtyPropertyName"></param>
		/// <param name="updatedMapping"></param>
		public void ReplaceAttachmentMapping(string dirtyPropertyName, AttachmentPropertyMapping updatedMapping)
		{
			AttachmentPropertyMapping mappingToBeReplaced = _attachmentPropertyMappings.FirstOrDefault( x => x.PropertyName == dirtyPropertyName );
			// Both the old name and the new mapping's name must already be present, otherwise
			// nothing changes. This covers moving a mapping onto a name another mapping already
			// holds.
			AttachmentPropertyMapping mappingToBeDeleted = _attachmentPropertyMappings.FirstOrDefault( x => x.PropertyName == updatedMapping.PropertyName );

			if(mappingToBeReplaced != null && mappingToBeDeleted != null)
			{
				_attachmentPropertyMappings.Remove( mappingToBeReplaced );
				_attachmentPropertyMappings.Remove( mappingToBeDeleted );
				_propertyMappings.Remove(mappingToBeReplaced);
				_propertyMappings.Remove(mappingToBeDeleted);

				//When removing due to a replace, we need to have an update message to change the message before it changes.
				//that way the grid using this data can follow the data changes.
				OnAttachmentMappingRemoved(mappingToBeDeleted.PropertyName);

				_attachmentPropertyMappings.Add( updatedMapping );
				OnMappingUpdated( mappingToBeReplaced, updatedMapping );
			}
		}

		/// <summary>
		/// Updates a Keyword mapping in the configuration
		/// </summary>
		/// <param name="updatedMapping"></param>
		public void UpdateKeywordMapping(long dirtyPropertyID, string dirtyProperty, Meldanix.Common.Core.Email.Mapping.Source dirtyPropertySource, KeywordPropertyMapping updatedMapping)
		{
			KeywordPropertyMapping mappingToBeUpdated = null;
			// The dirty text is compared against a different field for each source. For any other
			// source value, nothing matches and the call does nothing.
			switch(dirtyPropertySource)
			{
				case Source.DocTypeDefault:
					mappingToBeUpdated = KeywordPropertyMappings.FirstOrDefault( x => x.PropertyID == dirtyPropertyID && x.MetadataType.ToString() == dirtyProperty );
					break;
				case Source.DocTypeInherited:
					mappingToBeUpdated = KeywordPropertyMappings.FirstOrDefault( x => x.PropertyID == dirtyPropertyID && x.InheritedKeywordID.ToString() == dirtyProperty );
					break;
				case Source.Static:
					mappingToBeUpdated = KeywordPropertyMappings.FirstOrDefault( x => x.PropertyID == dirtyPropertyID && x.PropertyNameKey == dirtyProperty );
					break;
			}

			if(mappingToBeUpdated != null)
			{
				_keywordPropertyMappings.Remove( mappingToBeUpdated );
				_propertyMappings.Remove( mappingToBeUpdated );
				_keywordPropertyMappings.Add( updatedMapping );
				OnMappingUpdated( mappingToBeUpdated, updatedMapping );
			}
		}

		/// <summary>
		/// Removes a keyword mapping using the given Property and Mapping from the configuration if it is present
		/// </summary>
		/// <param name="propertyIDToRemove"> the property attribute of the mapping to remove </param>
		public void RemoveKeywordMapping(long propertyIDToRemove)
		{
			// A mapping found with an ID of zero or below is left in place, so such mappings
			// cannot be removed by ID.
			KeywordPropertyMapping mappingToRemove = _keywordPropertyMappings.Where(x => x.PropertyID == propertyIDToRemove ).FirstOrDefault();

			if(mappingToRemove != null && mappingToRemove.PropertyID > 0)
			{
				_keywordPropertyMappings.Remove( mappingToRemove );
				_propertyMappings.Remove( mappingToRemove );
				OnKeywordMappingRemoved( propertyIDToRemove );
			}
		}

		/// <summary>
		/// Removes an attachment mapping using the given property from the configuration if it is present
		/// </summary>
		/// <param name="propertyNameToRemove"> the name attribute of the mapping to remove </param>
		public void RemoveAttachmentMapping(string propertyNameToRemove)
		{
			AttachmentPropertyMapping mappingToRemove = _attachmentPropertyMappings.FirstOrDefault(x => x.PropertyName == propertyNameToRemove );

			if(mappingToRemove != null)
			{
				_attachmentPropertyMappings.Remove( mappingToRemove );
				_propertyMappings.Remove(mappingToRemove);
				OnAttachmentMappingRemoved( propertyNameToRemove );
			}
		}

		/// <summary>
		/// Factory method for creating from configuration
		/// </summary>
		/// <param name="configuration">object to deserialize from xml</param>
		/// <returns>Metadata Mapping Configuration containing XmlConfigurationControls from xml</returns>
		public static MappingConfiguration FromConfiguration( ITaskConfiguration configuration )
		{
			// Every change event rewrites configuration.Xml in full. Note that the handler is also
			// attached to instances made only for validation.
			MappingConfiguration keywordMetadataConfiguration = new MappingConfiguration( configuration.Xml );

			keywordMetadataConfiguration.PropertyChanged +=
				(s, e) => { configuration.Xml = keywordMetadataConfiguration.GetXmlConfiguration(); };
			return keywordMetadataConfiguration;
		}

		#region INotifyPropertyChanged Implementation

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
		}

		protected void OnPropertyChanged(long propertyID)
		{
			// Numeric IDs are raised as their decimal string, for example 42 becomes "42".
			PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyID.ToString() ) );
		}

		#endregion
	}

	/// <summary>
	/// Only one of the two properties is set, depending on which constructor ran; the other stays
	/// null.
	/// </summary>
	public class AddedMappingMetadataEventArgs : EventArgs
	{
		private KeywordPropertyMapping _addedKeywordMapping;
		private AttachmentPropertyMapping _addedAttachmentMapping;
		
		/// <summary>
		/// Event for the Mapping being added as a keyword
		/// </summary>
		/// <param name="addedKeywordMapping"></param>
		public AddedMappingMetadataEventArgs(KeywordPropertyMapping addedKeywordMapping)
		{
			_addedKeywordMapping = addedKeywordMapping;
		}

		/// <summary>
		/// Event for the Mapping being added as an Attachment
		/// </summary>
		/// <param name="addedAttachmentMapping"></param>
		public AddedMappingMetadataEventArgs(AttachmentPropertyMapping addedAttachmentMapping)
		{
			_addedAttachmentMapping = addedAttachmentMapping;
		}

		/// <summary>
		/// Gets the added mapping(if any) as a keyword mapping
		/// </summary>
		public KeywordPropertyMapping AddedKeywordMapping
		{
			get { return _addedKeywordMapping; }
		}

		/// <summary>
		/// Gets the added mapping(if any) as an attachment mapping
		/// </summary>
		public AttachmentPropertyMapping AddedAttachmentMapping
		{
			get { return _addedAttachmentMapping; }
		}
	}

	/// <summary>
	/// Either the attachment pair or the keyword pair is filled, never both. The Dirty properties
	/// hold the mapping as it was before the update.
	/// </summary>
	public class UpdatedMappingMetadataEventArgs : EventArgs
	{
		private AttachmentPropertyMapping _oldAttPropertyMapping;
		private KeywordPropertyMapping _oldKWPropertyMapping;
		private KeywordPropertyMapping _updatedKeywordMapping;
		private AttachmentPropertyMapping _updatedAttachmentMapping;
		
		/// <summary>
		/// Event for the Mapping being updated as a keyword
		/// </summary>
		/// <param name="oldPropertyMapping"></param>
		/// <param name="updatedKeywordMapping"></param>
		public UpdatedMappingMetadataEventArgs( KeywordPropertyMapping oldPropertyMapping, KeywordPropertyMapping updatedKeywordMapping)
		{
			_oldKWPropertyMapping = oldPropertyMapping;
			_updatedKeywordMapping = updatedKeywordMapping;
		}

		/// <summary>
		/// Event for the Mapping being updated as an Attachment
		/// </summary>
		/// <param name="oldPropertyMapping"></param>
		/// <param name="updatedAttachmentMapping"></param>
		public UpdatedMappingMetadataEventArgs( AttachmentPropertyMapping oldPropertyMapping, AttachmentPropertyMapping updatedAttachmentMapping )
		{
			_oldAttPropertyMapping = oldPropertyMapping;
			_updatedAttachmentMapping = updatedAttachmentMapping;
		}

		public AttachmentPropertyMapping DirtyAttPropertyMapping
		{
			get { return _oldAttPropertyMapping; }
		}

		public KeywordPropertyMapping DirtyKWPropertyMapping
		{
			get { return _oldKWPropertyMapping; }
		}

		public KeywordPropertyMapping AddedKeywordMapping
		{
			get { return _updatedKeywordMapping; }
		}

		public AttachmentPropertyMapping AddedAttachmentMapping
		{
			get { return _updatedAttachmentMapping; }
		}
	}

	/// <summary>
	/// For an attachment removal, RemovedKeywordProperty stays 0. For a keyword removal,
	/// RemovedAttachmentProperty stays null.
	/// </summary>
	public class RemovedMappingEventArgs : EventArgs
	{
		private long _removedKeywordProperty;
		private string _removedAttachmentProperty;

		public RemovedMappingEventArgs(long removedPropertyID)
		{
			_removedKeywordProperty = removedPropertyID;
		}

		public RemovedMappingEventArgs( string removedPropertyName )
		{
			_removedAttachmentProperty = removedPropertyName;
		}

		public long RemovedKeywordProperty
		{
			get { return _removedKeywordProperty; }
		}

		public string RemovedAttachmentProperty
		{
			get { return _removedAttachmentProperty; }
		}
	}
}
