/*
 * Shared base for the schema tree nodes: it keeps the parent link and the XML element that derived
 * view models read and write. It also holds selection and expansion flags that live only in
 * memory. It provides two walks over the schema: one collects the keyword type IDs and property
 * names that fields map to, and one rewrites keyword type IDs from an old-to-new table. Property
 * changes are announced through PropertyChanged by way of OnPropertyChanged.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI.Xml
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml;
    using Meldanix.Common.Core.OnBaseStudio;
    using Meldanix.Workflow.Tasks.Actions.CallRestAPI;
    using Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;

    /// <summary>
    /// Represents the base class all ViewModels inherit from
    /// </summary>
    public abstract class SchemaItemBaseViewModel
        :ISchemaItemBase, INotifyPropertyChanged
    {
        private readonly SchemaItemBaseViewModel _parent;
        private bool _isSelected;
        private bool _isExpanded;

        /// <summary>
        /// Represents the underlying parsed XML element
        /// </summary>
        protected readonly XmlElement _xmlElement;

        /// <summary>
        /// Constructor
        /// </summary>
        public SchemaItemBaseViewModel( SchemaItemBaseViewModel parent, XmlElement xmlElement )
        {
            _parent = parent;
            _xmlElement = xmlElement;
        }

        /// <summary>
        /// Lets code in the same assembly reach the backing element without going through the view
        /// model properties.
        /// </summary>
        internal XmlElement XmlElement => _xmlElement;

        //
        // ISchemaItemBase

        /// <inheritdoc/>
        public ISchemaItemBase Parent => _parent;

        /// <inheritdoc/>
        public abstract SchemaItemType SchemaItemType { get; }

        /// <inheritdoc/>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Selection and expansion are kept only in this object and are not written to the
                // XML element.
                _isSelected = value;
                OnPropertyChanged( nameof( IsSelected ) );
            }
        }

        /// <inheritdoc/>
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                OnPropertyChanged( nameof( IsExpanded ) );
            }
        }

        /// <inheritdoc/>
        public abstract NotifyTaskCompletion<string> CaptionAsync { get; }

        /// <inheritdoc/>
        public void GetMappedKeywordsAndPropertyNames(out HashSet<long> keywordTypeIds, out HashSet<string> propertyNames)
        {
            keywordTypeIds = new HashSet<long>();
            // Property names are compared ignoring case, so "Foo" and "foo" are collected once;
            // keyword IDs are deduplicated by value.
            propertyNames = new HashSet<string>( System.StringComparer.InvariantCultureIgnoreCase );

            foreach( SchemaFieldViewModel field in this.GetSchemaFields() )
            {
                // Only keyword and property mappings are collected; constant and unmapped fields
                // add nothing.
                switch( field.MappingType )
                {
                    case MappingType.Keyword:
                        keywordTypeIds.Add( field.KeywordTypeID );
                        break;

                    case MappingType.Property:
                        propertyNames.Add( field.PropertyName );
                        break;
                }
            }
        }

        /// <inheritdoc/>
        public void UpdateMappedKeywordTypeIds( IDictionary<long, long> old2NewKeywordTypeId )
        {
            // Depth-first walk from this node using an explicit stack, so deep schemas need no
            // recursion.
            var queue = new Stack<SchemaItemBaseViewModel>();
            queue.Push( this );

            while( queue.Any() )
            {
                var current = queue.Pop();
                // Container nodes only add their children to the walk; field nodes are the only
                // ones whose values change.
                if( current is SchemaResponseAndObjectBaseViewModel obj )
                {
                    foreach( var child in obj.Children )
                    {
                        queue.Push( child );
                    }
                }
                else if( current is SchemaFieldViewModel field )
                {
                    if( MappingType.Keyword != field.MappingType )
                        continue;

                    // Non-keyword fields and IDs missing from the table are left as they are.
                    // Example: with 5 mapped to 12, a keyword field on 5 becomes 12 and one on 7
                    // keeps 7.
                    if( !old2NewKeywordTypeId.TryGetValue( field.KeywordTypeID, out long newKeywordTypeId ) )
                        continue;

                    // Going through the setter rewrites the attribute and raises change events, so
                    // the field's caption is rebuilt.
                    field.KeywordTypeID = newKeywordTypeId;
                }
            }
        }

        //
        // INotifyPropertyChanged

        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when the property is changed
        /// </summary>
        protected void OnPropertyChanged( string propertyName )
        {
            // With no subscribers the event is null and nothing is raised.
            this.PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
        }
    }
}
