/*
 * Exposes a schema object node, which can hold child items, as a tree view model backed by its XML
 * element. Name, IsArray and IsNullable read and write element attributes the same way the field
 * view model does, and each change also raises CaptionAsync. The root request object is special:
 * its name always comes from the localized request label and cannot be changed.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI.Xml
{
    using System;
    using System.Text;
    using System.Xml;
    using Meldanix.Common.Core.OnBaseStudio;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Localization;
    using Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;

    /// <summary>
    /// Represents an object that can contain other objects and fields
    /// </summary>
    public class SchemaObjectViewModel
        :SchemaResponseAndObjectBaseViewModel, ISchemaObject
    {
        /// <summary>
        /// Fixed at construction, it decides whether Name comes from the attribute or from the
        /// localized label.
        /// </summary>
        private readonly bool _isRootRequestObject;

        /// <summary>
        /// Constructor
        /// </summary>
        public SchemaObjectViewModel( SchemaItemBaseViewModel parent, XmlElement xmlElement, IRepository repository, bool isRootRequestObject = false )
            : base( parent, xmlElement, repository )
        {
            _isRootRequestObject = isRootRequestObject;
        }

        //
        // ISchemaItemBase

        /// <inheritdoc/>
        public override SchemaItemType SchemaItemType => SchemaItemType.Object;

        //
        // ISchemaObject

        /// <inheritdoc/>
        public bool IsRootRequestObject => _isRootRequestObject;

        /// <inheritdoc/>
        public override NotifyTaskCompletion<string> CaptionAsync
        {
            get
            {
                // The caption is built from the current values with no lookup, unlike the field
                // caption. Example: an object named items that is nullable and an array shows as
                // "items?[]".
                var sb = new StringBuilder();
                sb.Append( this.Name );
                if( this.IsNullable )
                {
                    sb.Append( "?" );
                }
                if( this.IsArray )
                {
                    sb.Append( "[]" );
                }
               return new NotifyTaskCompletion<string>( sb.ToString() );
            }
        }

        //
        // ISchemaResponseAndObjectBase

        /// <inheritdoc/>
        public string Name
        {
            get
            {
                //
                // For the root request object, we need the name to be
                // the localized version of the word (Request), since the actual
                // attribute value will be empty
                if( _isRootRequestObject )
                {
                    // The stored attribute is ignored here, so the root shows the label whatever
                    // the XML holds.
                    return Strings.GetString( "STR_OS_REQUEST" );
                }
                return _xmlElement.GetAttribute( "n" );
            }
            // For the root, the assignment is dropped with no error and no change event.
            set
            {
                //
                // Since we localize the value, we do not allow them
                // to set a new value
                if( !_isRootRequestObject )
                {
                    // Trimmed, and null becomes empty, as in the field view model.
                    _xmlElement.SetAttribute( "n", value?.Trim() ?? string.Empty );
                    OnPropertyChanged( nameof( Name ) );
                    OnPropertyChanged( nameof( CaptionAsync ) );
                }
            }
        }

        /// <inheritdoc/>
        public bool IsArray
        {
            // Only the exact text "t" is true; a missing attribute or any other value reads as
            // false.
            get => String.Equals( _xmlElement.GetAttribute( "ia" ), "t", StringComparison.Ordinal );
            set
            {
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
        public override string ToString()
        {
            return $"Object: {Name}";
        }
    }
}
