/*
 * Exposes one schema field as an editable tree item whose whole state lives in attributes of its
 * XML element. Each property getter reads an attribute and falls back to a default when the
 * attribute is missing or does not parse. Each setter writes the attribute back and raises change
 * notifications for itself and for CaptionAsync. CaptionAsync starts GetCaptionAsync, which builds
 * the caption text from those properties. For keyword mappings it also looks up the keyword type's
 * display name through the repository given to the constructor.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI.Xml
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Threading.Tasks;
    using System.Xml;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.OnBaseStudio;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Repository.Items;
    using Meldanix.Workflow.Tasks.Actions.CallRestAPI;
    using Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;

    /// <summary>
    /// Represents a field mapping
    /// </summary>
    public class SchemaFieldViewModel
        :SchemaItemBaseViewModel, ISchemaField
    {
        /// <summary>
        /// May be null, in which case the keyword name lookup yields an empty string.
        /// </summary>
        private readonly IRepository _repository;

        public SchemaFieldViewModel( SchemaItemBaseViewModel parent, XmlElement xmlElement, IRepository repository )
            :base( parent, xmlElement )
        {
            _repository = repository;
        }

        //
        // ISchemaItemBase

        /// <inheritdoc/>
        public override SchemaItemType SchemaItemType => SchemaItemType.Field;

        /// <inheritdoc/>
        public override NotifyTaskCompletion<string> CaptionAsync => new NotifyTaskCompletion<string>( this.GetCaptionAsync() );

        //
        // ISchemaField

        /// <inheritdoc/>
        public string Name
        {
            get => _xmlElement.GetAttribute( "n" );
            set
            {
                // Names are trimmed and null becomes empty, so a name set through here never keeps
                // leading or trailing spaces.
                _xmlElement.SetAttribute( "n", value?.Trim() ?? string.Empty );
                OnPropertyChanged( nameof( Name ) );
                // Each setter also raises CaptionAsync, because its getter starts a new caption
                // build on every read, so a rebinding picks up the edited value.
                OnPropertyChanged( nameof( CaptionAsync ) );
            }
        }

        /// <inheritdoc/>
        public bool IsArray
        {
            // Only the exact text "t" reads as true; a missing attribute or any other text is
            // false.
            get => String.Equals( _xmlElement.GetAttribute( "ia" ), "t", StringComparison.Ordinal );
            set
            {
                // Written as "t" or "f", so false is stored explicitly rather than by removing the
                // attribute.
                _xmlElement.SetAttribute( "ia", value ? "t" : "f" );
                OnPropertyChanged( nameof( IsArray ) );
                OnPropertyChanged( nameof( CaptionAsync ) );
            }
        }

        /// <inheritdoc/>
        public bool IsNullable
        {
            get => string.Equals( _xmlElement.GetAttribute( "in" ), "t", StringComparison.Ordinal );
            set
            {
                _xmlElement.SetAttribute( "in", value ? "t" : "f" );
                OnPropertyChanged( nameof( IsNullable ) );
                OnPropertyChanged( nameof( CaptionAsync ) );
            }
        }

        /// <inheritdoc/>
        public FieldDataType DataType
        {
            get
            {
                // A missing or non-numeric attribute gives String, and any parsed integer is cast
                // to the enum as it is.
                if( Int32.TryParse( _xmlElement.GetAttribute( "dt" ), out var value ) )
                {
                    return ( FieldDataType ) value;
                }
                return FieldDataType.String;
            }
            set
            {
                // Stored as the enum's integer in invariant culture, the form the getter parses
                // back.
                _xmlElement.SetAttribute( "dt", Convert.ToString( ( int ) value, CultureInfo.InvariantCulture ) );
                OnPropertyChanged( nameof( DataType ) );
                OnPropertyChanged( nameof( CaptionAsync ) );
            }
        }

        /// <inheritdoc/>
        public MappingType MappingType
        {
            get
            {
                if( Int32.TryParse( _xmlElement.GetAttribute( "mt" ), out var value ) )
                {
                    return ( MappingType ) value;
                }
                // A field with no mapping attribute counts as unmapped.
                return MappingType.Unmapped;

            }
            set
            {
                _xmlElement.SetAttribute( "mt", Convert.ToString( ( int ) value, CultureInfo.InvariantCulture ) );
                OnPropertyChanged( nameof( MappingType ) );
                OnPropertyChanged( nameof( CaptionAsync ) );
            }
        }

        /// <inheritdoc/>
        public long KeywordTypeID
        {
            get
            {
                if( Int64.TryParse( _xmlElement.GetAttribute( "kwtid" ), out var value ) )
                {
                    return value;
                }
                else
                {
                    // Zero is returned when the attribute is missing or does not parse.
                    return 0;
                }
            }
            set
            {
                _xmlElement.SetAttribute( "kwtid", Convert.ToString( value, CultureInfo.InvariantCulture ) );
                OnPropertyChanged( nameof( KeywordTypeID ) );
                OnPropertyChanged( nameof( CaptionAsync ) );
            }
        }

        /// <inheritdoc/>
        public string PropertyName
        {
            get => _xmlElement.GetAttribute( "pn" );
            set
            {
                // Unlike Name, the property name and the constant value are stored untrimmed.
                _xmlElement.SetAttribute( "pn", value );
                OnPropertyChanged( nameof( PropertyName ) );
                OnPropertyChanged( nameof( CaptionAsync ) );
            }
        }

        /// <inheritdoc/>
        public string ConstantValue
        {
            get => _xmlElement.GetAttribute( "cv" );
            set
            {
                _xmlElement.SetAttribute( "cv", value );
                OnPropertyChanged( nameof( ConstantValue ) );
                OnPropertyChanged( nameof( CaptionAsync ) );
            }
        }

        /// <summary>
        /// Gets the UI caption used for the tree
        /// </summary>
        private async Task<string> GetCaptionAsync()
        {
            var sb = new StringBuilder();
            // Example: a nullable String field named id that is an array and is mapped to property
            // Foo yields "string? id[] (Foo)".
            sb.Append( this.DataType.ToString().ToLowerInvariant() );
            if( this.IsNullable )
            {
                sb.Append( "?" );
            }
            sb.Append( " " );
            sb.Append( this.Name );
            if( this.IsArray )
            {
                sb.Append( "[]" );
            }
            // Unmapped fields and any mapping without a case here add nothing after the name.
            switch( this.MappingType )
            {
                case MappingType.Keyword:
                    // Only this case awaits a repository lookup; when no name is found the caption
                    // ends in " ()".
                    var kwName = await this.GetKeywordTypeNameAsync( this.KeywordTypeID );
                    sb.Append( $" ({kwName})" );
                    break;

                case MappingType.Property:
                    sb.Append( $" ({this.PropertyName})" );
                    break;

                case MappingType.Constant:
                    sb.Append( $" ({this.ConstantValue})" );
                    break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Gets the name of the keyword type
        /// </summary>
        private async Task<string> GetKeywordTypeNameAsync( long keywordTypeID )
        {
            // Without a repository nothing is looked up.
            if( _repository == null )
            {
                return String.Empty;
            }
            
            // A null result is handled below as not found.
            var kwType = await _repository.TryGetRepositoryItemAsync<IRepositoryItem>( new ItemID( RepositoryItemType.KeywordType, keywordTypeID ) );

            if( kwType == null )
            {
                return String.Empty;
            }

            // A null display name also becomes empty, so callers always get a string back.
            return await kwType.GetDisplayNameAsync() ?? String.Empty;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return $"Field: {Name}";
        }
    }
}
