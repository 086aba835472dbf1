using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow;
using System;
using System.ComponentModel;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ExportToNetworkLocation
{
  /// <summary>
  /// One row of the index file field order: its position, what kind of field it is, and the stored
  /// value, an ID for keywords and keyword groups.
  /// </summary>
  public class FieldOrderInfo : INotifyPropertyChanged
  {
    private IRepository _repository;
    private long _order;
    private FieldType _fieldType;
    private string _value;

    /// <summary>
    /// C'tor
    /// </summary>
    public FieldOrderInfo( IRepository repository, long order, FieldType fieldType, string value )
    {
      _repository = repository;
      _order = order;
      _fieldType = fieldType;
      _value = value;
    }

    /// <summary>
    /// Gets the order number of this field. The index of the item in the field order list box. This is used for saving.
    /// </summary>
    public long Order
    {
      get
      {
        return _order;
      }
      // Order changes raise neither Changed nor PropertyChanged; only Update does.
      internal set
      {
        if ( _order != value )
        {
          _order = value;
        }
      }
    }

    /// <summary>
    /// Gets the mapping type
    /// </summary>
    public FieldType FieldType
    {
      get
      {
        return _fieldType;
      }
    }



    /// <summary>
    /// Get the mapping type as a string - for display purposes.
    /// </summary>
    public string MappingTypeAsString
    {
      // A field type not handled here shows as an empty string.
      get
      {
        switch ( _fieldType )
        {
          case FieldType.Keyword:
            return Strings.GetString( "STR_RC_KEYWORDTYPE" );
          case FieldType.KeywordGroup:
            return Strings.GetString( "STR_RC_KEYWORD_GROUP" );
          case FieldType.Property:
            return Strings.GetString( "STR_RC_PROPERTY" );
          case FieldType.Constant:
            return Strings.GetString( "STR_RC_CONSTANT_VALUE" );
        }
        return string.Empty;
      }
    }


    /// <summary>
    /// Gets the data identifier/name/value for this mapping
    /// </summary>
    public string Value
    {
      // Keyword and keyword group values are stored as IDs and resolved to a name for display. If
      // the item cannot be found in the repository, an empty string is returned rather than the
      // raw ID.
      get
      {
        if ( _fieldType == FieldType.Keyword )
        {
          Meldanix.Common.Core.Configuration.ItemID itemId = Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID( RepositoryItemType.KeywordType, _value );
          if ( _repository.TryGetRepositoryItem( itemId, out var keywordType ) )
          {
            return keywordType.Name;
          }
        }
        else if ( _fieldType == FieldType.KeywordGroup )
        {
          Meldanix.Common.Core.Configuration.ItemID itemId = Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID( RepositoryItemType.KeywordTypeGroup, _value );
          if ( _repository.TryGetRepositoryItem( itemId, out var keywordGroupType ) )
          {
            return keywordGroupType.Name;
          }
        }
        else
        {
          return _value;
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Gets the value as an item id for comparison purposes (this allows us to keep track if the value changes)
    /// </summary>
    public Meldanix.Common.Core.Configuration.ItemID ValueAsItemId
    {
      // Properties and constants have no item ID, so null is returned for them.
      get
      {
        if ( _fieldType == FieldType.Keyword )
        {
          return Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID( RepositoryItemType.KeywordType, _value );
        }
        else if ( _fieldType == FieldType.KeywordGroup )
        {
          return Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID( RepositoryItemType.KeywordTypeGroup, _value );
        }
        return null;
      }
    }

    /// <summary>
    /// Gets the property value for saving purposes
    /// </summary>
    public string ValueAsItemIdString
    {
      // Only keyword and keyword group rows return their ID string for saving; other types return
      // null.
      get
      {
        if ( _fieldType == FieldType.Keyword || _fieldType == FieldType.KeywordGroup )
        {
          return _value;
        }
        return null;
      }
    }

    /// <summary>
    /// Updates the component with the specified values
    /// </summary>
    public void Update( FieldType fieldType, string value )
    {
      // Changed is raised only when the type or the value actually differs.
      if ( _fieldType != fieldType || _value != value )
      {
        _fieldType = fieldType;
        _value = value;

        OnChanged();
      }
    }

    /// <summary>
    /// Raised when one of the values that qualifies the item has changed
    /// </summary>
    public event EventHandler Changed;

    /// <summary>
    /// Raises the Changed event
    /// </summary>
    protected void OnChanged()
    {
      if ( this.Changed != null )
      {
        this.Changed( this, EventArgs.Empty );
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged( string propertyName )
    {
      if ( PropertyChanged != null )
      {
        PropertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
      }
    }
  }
}
