/*
 * Converts a Send HL7 Message task's settings between the flat tokens handled by the reader and
 * writer and the typed TaskConfiguration values used by the other services. ReadOverride turns the
 * numeric destination, message and keyword type tokens into repository IDs. It packs the numbered
 * HL7MsgParam tokens into one HL7Parameters XML string and derives IsAppendDocumentHandle from the
 * lowest bit of Flags. WriteOverride reverses each step, unpacking the XML back into numbered
 * tokens and rebuilding Flags. The two methods must stay symmetric: a key renamed or a flag bit
 * moved on one side alone breaks the round trip of stored tasks.
 */
using System;
using System.Xml;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using ID = Meldanix.Common.Core.Configuration.ItemID;
using RepoType = Meldanix.Common.Core.Repository.RepositoryItemType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.SendHL7Message
{
    /// <summary>
    /// Configuration class for a Send HL7 Message task.
    /// </summary>
    /// <inheritdoc />
    public class Configuration : GenericTaskConfigurationBase
    {
        /// <inheritdoc />
        public Configuration()
        {
        }

        /// <inheritdoc />
        protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
        {
            // The reader is checked before any token is read, so a null reader fails at once
            // rather than partway through the parsing.
            Guard.VerifyArgumentNotNull( reader, nameof( reader ), null );
            ITaskTypeConfigurationInternalReader iReader = GetReaderAs<ITaskTypeConfigurationInternalReader>( reader );

            // token value of 1 = true. Otherwise, it is missing or false
            long includeText;
            // The setting is stored only when the token exists. Only exactly 1 counts as true, so
            // a stored 2, for example, becomes false.
            if ( reader.TryGetValue( "IncludeTextTranscription", out includeText ) )
            {
                TaskConfiguration.Set( "IncludeTextTranscription", ( includeText == 1 ) );
            }

            // The property bag type is copied as is; WriteOverride hands it back through
            // SetPropertyBagType.
            PropertyBagType = reader.GetPropertyBagType();

            // Retrieve Destination ID and store it in the configuration as an ID
            long destID;
            // A zero destination means none was chosen and leaves HL7DestinationID unset.
            // WriteOverride writes 0 when the key is missing, so the empty state survives a round
            // trip.
            if ( reader.TryGetValue( "HL7DestinationID", out destID ) &&
                destID != 0 )
            {
                TaskConfiguration.Set( "HL7DestinationID", new ID( RepoType.HL7Endpoint, destID ) );
            }

            // Retrieve Message ID and store it in the configuration as an ID
            long messageID;
            // Same zero-means-unset rule as the destination, typed here as an HL7Message
            // repository item.
            if ( reader.TryGetValue( "HL7MessageID", out messageID ) &&
                messageID != 0 )
            {
                TaskConfiguration.Set( "HL7MessageID", new ID( RepoType.HL7Message, messageID ) );
            }

            // Read the rest of the custom mapping parameters and store this in xml format since these can
            // have variable parameters/values based on the message selected.
            var doc = new XmlDocument() { XmlResolver = null };
            // The document's resolver is null, so no external resources are fetched. The
            // HL7Parameters root is appended even when no parameter tokens exist, so the stored
            // string always holds at least this root element.
            var xmlParams = doc.CreateElement( "HL7Parameters" );
            doc.AppendChild( xmlParams );
            long paramCount;
            if ( reader.TryGetValue( "HL7MsgParamCount", out paramCount ) )
            {
                // Tokens are numbered from 1, so index i maps to suffix i + 1. Entries with a
                // missing or blank name are dropped: with a count of 3 and a blank
                // HL7MsgParamName2, only parameters 1 and 3 reach the XML, and WriteOverride later
                // renumbers them as 1 and 2 with a count of 2.
                for ( int i = 0; i < paramCount; i++ )
                {
                    int paramNum = i + 1;
                    string paramNameKey = string.Format( "HL7MsgParamName{0}", paramNum );
                    string paramName;
                    if ( reader.TryGetValue( paramNameKey, out paramName ) &&
                        !string.IsNullOrWhiteSpace( paramName ) )
                    {
                        // create parameter node
                        var paramElement = doc.CreateElement( "HL7Parameter" );
                        var nameAttribute = doc.CreateAttribute( "name" );
                        nameAttribute.Value = paramName;
                        paramElement.Attributes.Append( nameAttribute );

                        // create type attribute
                        var typeAttribute = doc.CreateAttribute( "type" );
                        string paramTypeKey = string.Format( "HL7MsgParamType{0}", paramNum );
                        long typeVal;
                        // The return value is ignored, so a missing type token still produces a
                        // type attribute, holding whatever the reader assigns to typeVal.
                        reader.TryGetValue( paramTypeKey, out typeVal );
                        typeAttribute.Value = typeVal.ToString();
                        paramElement.Attributes.Append( typeAttribute );

                        // create value attribute
                        var valueAttribute = doc.CreateAttribute( "value" );
                        string paramValueKey = string.Format( "HL7MsgParamValue{0}", paramNum );
                        string val;
                        // A missing value token becomes an empty value attribute, so every element
                        // carries a name, a type and a value.
                        if ( !reader.TryGetValue( paramValueKey, out val ) )
                        {
                            val = string.Empty;
                        }
                        valueAttribute.Value = val;
                        paramElement.Attributes.Append( valueAttribute );

                        xmlParams.AppendChild( paramElement );
                    }
                }
            }

            // The whole document is stored as one string. WriteOverride and the dependency service
            // parse it back by the /HL7Parameters/HL7Parameter path, and the report service passes
            // it to SegmentFieldMapping.
            TaskConfiguration.Set( "HL7Parameters", doc.InnerXml );

            // Determine whether there are any flags to process.
            long bitFlags;
            // A missing Flags token counts as 0, which selects document handle mode below.
            if ( !reader.TryGetValue( "Flags", out bitFlags ) )
            {
                bitFlags = 0;
            }

            // Determine whether we're in bookmark mode.
            bool documentHandleFlag = ( ( bitFlags & 1 ) != 0 ) ? false : true;
            // A set lowest bit means keyword mode, so IsAppendDocumentHandle is its inverse: Flags
            // 0 gives true and Flags 1 gives false.
            TaskConfiguration.Set( "IsAppendDocumentHandle", documentHandleFlag );

            // Keyword settings are read only in keyword mode; in document handle mode,
            // ParameterName and KeyTypeNum3 are ignored even when present.
            if ( !documentHandleFlag )
            {
                // Use Keyword parameter name mode
                string keywordValueParam;
                if ( !reader.TryGetValue( "ParameterName", out keywordValueParam ) )
                {
                    // A missing parameter name is stored as an empty string, so
                    // KeyValueParameterName is always set in keyword mode.
                    keywordValueParam = string.Empty;
                }
                TaskConfiguration.Set( "KeyValueParameterName", keywordValueParam );

                long keywordTypeValue;
                // Unlike the destination and message checks, which reject only zero, this check
                // also treats negative keyword type values as unset.
                if ( reader.TryGetValue( "KeyTypeNum3", out keywordTypeValue ) && keywordTypeValue > 0 )
                {
                    TaskConfiguration.Set( "KeywordTypeID", new ID( RepoType.KeywordType, keywordTypeValue ) );
                }
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// Serialize specific data for task configuration for storage of the configuration in the database.
        /// </summary>
        protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
        {
            // The writer is checked before any token is written.
            Guard.VerifyArgumentNotNull( writer, nameof( writer ), null );

            // Writes the destination ID
            long destination = 0;
            IItemID destinationID = null;
            // Each ID setting is written as its numeric part, with 0 when unset, matching the
            // zero-means-unset rule in ReadOverride.
            if ( TaskConfiguration.TryGetValue( "HL7DestinationID", out destinationID ) )
            {
                destination = destinationID.ID;
            }
            writer.Set( "HL7DestinationID", destination );

            bool includeIndexing;
            if ( !TaskConfiguration.TryGetValue( "IncludeTextTranscription", out includeIndexing ) )
            {
                includeIndexing = false;
            }
            // The bool is written as 1 or 0 because ReadOverride accepts only exactly 1 as true.
            writer.Set( "IncludeTextTranscription", (long)( includeIndexing ? 1 : 0 ) );
            writer.SetPropertyBagType( PropertyBagType );

            // Writes the message ID
            long message = 0;
            IItemID messageID = null;
            if ( TaskConfiguration.TryGetValue( "HL7MessageID", out messageID ) )
            {
                message = messageID.ID;
            }
            writer.Set( "HL7MessageID", message );

            // When HL7Parameters is missing or blank, the parameter block is skipped and no
            // HL7MsgParamCount token is written; ReadOverride then finds no parameters.
            string strXMLParams = string.Empty;
            TaskConfiguration.TryGetValue( "HL7Parameters", out strXMLParams );

            // Split out the parameters
            if ( !string.IsNullOrWhiteSpace( strXMLParams ) )
            {
                var doc = new XmlDocument() { XmlResolver = null };
                Meldanix.SecureXmlDocument.SecureLoadXml( doc, strXMLParams );
                var parameterNodes = doc.SelectNodes( "/HL7Parameters/HL7Parameter" );
                // The count covers every HL7Parameter element, including any with an empty name.
                // Tokens are numbered by element position starting at 1.
                writer.Set( "HL7MsgParamCount", (long)parameterNodes.Count );
                for ( int i = 0; i < parameterNodes.Count; i++ )
                {
                    XmlElement elem = (XmlElement)parameterNodes[ i ];
                    if ( elem.Attributes != null )
                    {
                        int paramNumber = i + 1;
                        string tokenkey;

                        // Get the Parameter Name
                        tokenkey = string.Format( "HL7MsgParamName{0}", paramNumber );
                        // A missing name, type or value attribute is written as an empty string,
                        // or as 0 for the type.
                        string paramName = ( elem.Attributes[ "name" ] != null ) ? elem.Attributes[ "name" ].Value : string.Empty;
                        writer.Set( tokenkey, paramName );

                        // Get the Parameter Type
                        tokenkey = string.Format( "HL7MsgParamType{0}", paramNumber );
                        string strParameterType = ( elem.Attributes[ "type" ] != null ) ? elem.Attributes[ "type" ].Value : string.Empty;
                        long iParameterType = 0;
                        // A type that is not a valid long, such as an empty string, is written as
                        // 0, because TryParse sets its output to 0 on failure.
                        long.TryParse( strParameterType, out iParameterType );
                        writer.Set( tokenkey, iParameterType );

                        // Get the Parameter Value
                        tokenkey = string.Format( "HL7MsgParamValue{0}", paramNumber );
                        string paramValue = ( elem.Attributes[ "value" ] != null ) ? elem.Attributes[ "value" ].Value : string.Empty;
                        writer.Set( tokenkey, paramValue );
                    }
                }
            }

            // Determine whether we're in Bookmark mode
            bool isBookmarkMode = false;
            // The bookmark mode value read here is IsAppendDocumentHandle. The Flags bit is set
            // only when it is false, mirroring the test in ReadOverride.
            TaskConfiguration.TryGetValue( "IsAppendDocumentHandle", out isBookmarkMode );

            // Initialize the flags
            long iReportFlags = 0;

            // Set the keyword parameter name flag
            iReportFlags = FlagUtility.SetFlag( iReportFlags, 1, ( !isBookmarkMode ) );

            // Write the token flags
            writer.Set( "Flags", iReportFlags );

            // Only store the keyword value settings if want to use Keyword Mode
            if ( !isBookmarkMode )
            {
                // Keyword tokens are written only in keyword mode, so a task saved in document
                // handle mode writes none of its keyword settings.
                string keywordParamName = string.Empty;
                TaskConfiguration.TryGetValue( "KeyValueParameterName", out keywordParamName );
                writer.Set( "ParameterName", keywordParamName );

                long keywordType = 0;
                IItemID keywordTypeID = null;
                // A missing keyword type is written as 0, which ReadOverride's greater-than-zero
                // check leaves unset.
                if ( TaskConfiguration.TryGetValue( "KeywordTypeID", out keywordTypeID ) )
                {
                    keywordType = keywordTypeID.ID;
                }
                writer.Set( "KeyTypeNum3", keywordType );
            }
        }
    }
}
