/*
 * Holds the settings for copying a property value to another property, an e-form field or an XML
 * node, and converts them between database storage and Studio's keyed configuration.
 * CopyPropertyType picks the destination; in the database it is stored only as the task type, and
 * each type uses its own keys. Copy-to-property keeps the source name in the KEYVALUECHAR column,
 * the destination under the PropertyName key and the overwrite choice as an inverted FLAGS bit,
 * while the other two keep the source under PropertyName and the destination under EFormField or
 * XMLPath. Studio uses one key per property instead, so a value can sit under different keys in
 * the two forms.
 */
using System.Runtime.Serialization;

using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

using FenteLor;


namespace Meldanix.Workflow.Tasks.Actions.CopyProperty
{
    /// <summary>
    /// The type specific action configuration settings
    /// </summary>
    [DataContract( Name = "CopyPropertyTask", Namespace = "" )]
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Task configuration constants
        /// </summary>
        private static class TaskConfigurationConstants
        {
            /// <summary>
            /// Keys for Studio's configuration; PropertyName and EFormField also serve as database
            /// keys, where PropertyName holds the destination in copy-to-property mode.
            /// </summary>
            public const string CopyPropertyType = "CopyPropertyType";
            public const string PropertyName = "PropertyName";
            public const string XPath = "XPath";
            public const string DestProperty = "DestProperty";
            public const string EFormField = "EFormField";
            public const string OverwriteIfExists = "OverwriteIfExists";
        }

        /// <summary>
        /// Used only in ToAnotherProperty mode; stored as the inverse of the InheritKeywords bit,
        /// so true is saved as a zero FLAGS value.
        /// </summary>
        public bool OverwriteIfExists
        {
            get { return _overwriteifexists; }

            set { SetField( ref _overwriteifexists, value ); }
        }

        /// <summary>
        /// Destination name in ToAnotherProperty mode; the database keeps it under the PropertyName
        /// key while the source goes to KEYVALUECHAR.
        /// </summary>
        public string DestProperty
        {
            get { return _destproperty; }

            set { SetField( ref _destproperty, value ); }
        }

        public string EFormField
        {
            get { return _eformfield; }

            set { SetField( ref _eformfield, value ); }
        }

        /// <summary>
        /// Destination path for ToXPath mode, kept in the database under the XMLPath key but in
        /// Studio under XPath.
        /// </summary>
        public string XPath
        {
            get { return _xpath; }

            set { SetField( ref _xpath, value ); }
        }

        public string PropertyName
        {
            get { return _propertyName; }

            set { SetField( ref _propertyName, value ); }
        }

        /// <summary>
        /// Chooses which destination fields are read and written on each path.
        /// </summary>
        public CopyPropertyType CopyPropertyType
        {
            get { return _copyPropertyType; }

            set { SetField( ref _copyPropertyType, value ); }
        }
        
        /// <summary>
        /// Sets CopyPropertyType from the task type and reads only that mode's fields; an
        /// unrecognised task type leaves every property unchanged. Keys missing from the reader
        /// keep earlier values, and a null stored string becomes empty.
        /// </summary>
        protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
        {
            Guard.VerifyArgumentNotNull( reader, "reader" );

            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>( reader );

            // Read for every type but consulted only in copy-to-property mode.
            long flags = internalReader.ReadColumn< long >( action.Columns.FLAGS );

            string tmp;

            switch ( internalReader.GetTaskType<ActionType>() )
            {
                case ActionType.Prop_CopyProperty:
                    // A set bit means the existing value is kept, so the flag is negated.
                    OverwriteIfExists = !( flags.IsFlagSet( ActionFlags.InheritKeywords ) );
                    CopyPropertyType = CopyPropertyType.ToAnotherProperty;

                    // In this mode the source comes from the column and the PropertyName key holds
                    // the destination, the reverse of the other two modes.
                    PropertyName = internalReader.ReadColumn< string >( action.Columns.KEYVALUECHAR );
                    if ( reader.TryGetValue( TaskConfigurationConstants.PropertyName, out tmp ) )
                    {
                        DestProperty = tmp ?? string.Empty;
                    }
                    break;

                case ActionType.Prop_CopyPropertyToEFormField:
                    CopyPropertyType = CopyPropertyType.ToEFormField;

                    if ( reader.TryGetValue( TaskConfigurationConstants.PropertyName, out tmp ) )
                    {
                        PropertyName = tmp ?? string.Empty;
                    }
                    if ( reader.TryGetValue( TaskConfigurationConstants.EFormField, out tmp ) )
                    {
                        EFormField = tmp ?? string.Empty;
                    }
                    break;
                case ActionType.Prop_CopyPropertyToXmlNode:
                    CopyPropertyType = CopyPropertyType.ToXPath;

                    if ( reader.TryGetValue( TaskConfigurationConstants.PropertyName, out tmp ) )
                    {
                        PropertyName = tmp ?? string.Empty;
                    }
                    // Stored under XMLPath, not the XPath constant used by the Studio path.
                    if ( reader.TryGetValue( "XMLPath", out tmp ) )
                    {
                        XPath = tmp ?? string.Empty;
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Writes only the current mode's fields and sets the matching task type, with null strings
        /// written as empty. For an unrecognised CopyPropertyType nothing is written, not even the
        /// task type.
        /// </summary>
        protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
        {
            Guard.VerifyArgumentNotNull( writer, "writer" );

            ITaskTypeConfigurationInternalWriter internalWriter =
                GetWriterAs<ITaskTypeConfigurationInternalWriter>( writer );

            switch ( CopyPropertyType )
            {
                case CopyPropertyType.ToAnotherProperty:
                    internalWriter.WriteColumn( action.Columns.KEYVALUECHAR, PropertyName ?? string.Empty );
                    writer.Set( TaskConfigurationConstants.PropertyName, DestProperty ?? string.Empty );

                    if ( !OverwriteIfExists )
                    {
                        // Writing 1 is assumed by the read path to be the InheritKeywords bit;
                        // when overwriting is allowed the FLAGS column is written as 0.
                        internalWriter.WriteColumn( action.Columns.FLAGS, 1L );
                    }
                    else
                    {
                        internalWriter.WriteColumn( action.Columns.FLAGS, 0L );
                    }

                    internalWriter.SetTaskType( ActionType.Prop_CopyProperty );
                    break;

                case CopyPropertyType.ToEFormField:
                    writer.Set( TaskConfigurationConstants.PropertyName, PropertyName ?? string.Empty );
                    writer.Set( TaskConfigurationConstants.EFormField, EFormField ?? string.Empty );

                    internalWriter.SetTaskType( ActionType.Prop_CopyPropertyToEFormField );
                    break;

                case CopyPropertyType.ToXPath:
                    writer.Set( TaskConfigurationConstants.PropertyName, PropertyName ?? string.Empty );
                    writer.Set( "XMLPath", XPath ?? string.Empty );

                    internalWriter.SetTaskType( ActionType.Prop_CopyPropertyToXmlNode );
                    break;

                default: 
                    return;
            }
        }

        /// <summary>
        /// Applies each Studio key only when present, so absent keys keep current values. Unlike
        /// the database path, every field is read whatever the mode, and strings are assigned as
        /// found, null included.
        /// </summary>
        protected override void ConvertFromStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
        {
            Guard.VerifyArgumentNotNull( configuration, "configuration" );

            long cpt;
            if ( configuration.TryGetValue( TaskConfigurationConstants.CopyPropertyType, out cpt ) )
            {
                // The stored long is cast straight to the enum; a value that names no case makes
                // both write paths skip the destination fields.
                CopyPropertyType = ( CopyPropertyType )cpt;
            }

            string pn;
            if ( configuration.TryGetValue( TaskConfigurationConstants.PropertyName, out pn ) )
            {
                PropertyName = pn;
            }

            string xp;
            if ( configuration.TryGetValue( TaskConfigurationConstants.XPath, out xp ) )
            {
                XPath = xp;
            }

            string ef;
            if ( configuration.TryGetValue( TaskConfigurationConstants.EFormField, out ef ) )
            {
                EFormField = ef;
            }

            string destProp;
            if ( configuration.TryGetValue( TaskConfigurationConstants.DestProperty, out destProp ) )
            {
                DestProperty = destProp;
            }

            bool overwriteIfExists;
            if ( configuration.TryGetValue( TaskConfigurationConstants.OverwriteIfExists, out overwriteIfExists ) )
            {
                OverwriteIfExists = overwriteIfExists;
            }
        }
        
        /// <summary>
        /// Writes the type and source name, then only the current mode's destination.
        /// OverwriteIfExists is written as false for the e-form and XPath modes, since only
        /// copy-to-property uses it.
        /// </summary>
        protected override void ConvertToStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
        {
            Guard.VerifyArgumentNotNull( ctx, "ctx" );
            Guard.VerifyArgumentNotNull( configuration, "configuration" );

            configuration.Set( TaskConfigurationConstants.CopyPropertyType, (long)CopyPropertyType );

            // A null, empty or whitespace-only name is left out rather than written as empty, so
            // reading back keeps the earlier PropertyName.
            if ( !string.IsNullOrWhiteSpace( PropertyName ) )
            {
                configuration.Set( TaskConfigurationConstants.PropertyName, PropertyName );
            }
            
            switch ( CopyPropertyType )
            {
                case CopyPropertyType.ToAnotherProperty:
                    configuration.Set( TaskConfigurationConstants.DestProperty, DestProperty ?? string.Empty );
                    configuration.Set( TaskConfigurationConstants.OverwriteIfExists, OverwriteIfExists );
					break;
                case CopyPropertyType.ToEFormField:
                    configuration.Set( TaskConfigurationConstants.EFormField, EFormField ?? string.Empty );
                    configuration.Set( TaskConfigurationConstants.OverwriteIfExists, false );
					break;
                case CopyPropertyType.ToXPath:
                    configuration.Set( TaskConfigurationConstants.XPath, XPath ?? string.Empty );
                    configuration.Set( TaskConfigurationConstants.OverwriteIfExists, false );
					break;
                // With an unrecognised type only the type and, if present, the property name have
                // been written.
                default: 
                    return;
            }
        }

        #region Private data members.

        private bool _overwriteifexists;
        private string _destproperty;
        private string _eformfield;
        private string _xpath;
        private string _propertyName;
        private CopyPropertyType _copyPropertyType;

        #endregion
    }
}
