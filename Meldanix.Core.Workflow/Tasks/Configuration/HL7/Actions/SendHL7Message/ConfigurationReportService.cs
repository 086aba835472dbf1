/*
 * Builds the configuration report for a Send HL7 Message task from the typed values that
 * Configuration.ReadOverride stores. GetSettingItemsAsync resolves the destination, message and
 * keyword type IDs to repository item names. It adds a mapping table only when the selected
 * message has default field values, then appends the URL-append section and the text transcription
 * checkbox. Rows are appended in a fixed order.
 */
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.SendHL7Message
{
    /// <summary>
    /// Repository items are found through the inherited ID lookup; wherever it returns null, the
    /// matching row is still added but with an empty value.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        /// <summary>
        /// Used to generate a report of the configuration settings for the configuration.
        /// </summary>
        /// <param name="args">Task processing service args containing a view to the configuration.</param>
        /// <returns>A collection of settings that were configured in the task.</returns>
        public override async Task< IEnumerable< ConfigReportSetting > > GetSettingItemsAsync( ConfigurationArgs args )
        {
            List<ConfigReportSetting> resultList = new List<ConfigReportSetting>();

            // The destination and message rows are always present; a null lookup result shows as
            // an empty name instead of dropping the row.
            RepositoryItem item = await GetRepositoryItemFromConfigItemIDAsync( args, "HL7DestinationID" );
            resultList.Add( new ConfigReportSettingNameValuePair(
                Strings.GetString( "STR_RC_DESTINATION" ),
                item == null ? string.Empty : await item.GetNameAsync() ) );

            RepositoryItem message = await GetRepositoryItemFromConfigItemIDAsync( args, "HL7MessageID" );
            resultList.Add( new ConfigReportSettingNameValuePair(
                    Strings.GetString( "STR_RC_MESSAGE" ),
                    message == null ? string.Empty : await message.GetNameAsync() ) );

            // Report the field mappings when the message has default field values
            var messageItem = message as HL7Message;
            // The mapping table appears only when the message resolves to an HL7Message with at
            // least one default field. Any other item type, or no item, skips the table.
            if ( messageItem != null && messageItem.DefaultFieldValues.Any() )
            {
                // Build the default field value list
                var fieldMappings = new List<SegmentFieldMapping>();
                // Each default field starts as a string mapping with an empty value, giving one
                // row per field in the message's order.
                foreach ( var fieldName in messageItem.DefaultFieldValues )
                {
                    var field = new SegmentFieldMapping( fieldName, HL7MsgSegmentFieldMappingType.HL7MsgSegmentFieldMappingString, string.Empty );
                    fieldMappings.Add( field );
                }

                string fieldMappingsList = string.Empty;
                // When HL7Parameters is absent, the rows keep those starting values; otherwise the
                // stored XML is passed with the list to
                // SegmentFieldMapping.InitializeMappedFieldsAsync.
                if ( args.Configuration.TryGetValue( "HL7Parameters", out fieldMappingsList ) )
                {
                    await SegmentFieldMapping.InitializeMappedFieldsAsync( (Repository)args.Repository, fieldMappingsList, fieldMappings );
                }

                var fieldMappingResultsSection = new ConfigReportSettingTable( Strings.GetString( "STR_RC_MAPPINGS" ),
                    new[] { Strings.GetString( "STR_RC_NAME" ), Strings.GetString( "STR_RC_TYPE" ), Strings.GetString( "STR_RC_VALUE" ) } );
                foreach ( SegmentFieldMapping fieldMapping in fieldMappings )
                {
                    // Each row holds the name and the type and value display strings, matching the
                    // three column headings above.
                    fieldMappingResultsSection.AddRow( new[] { fieldMapping.Name, fieldMapping.MappingTypeDisplayString, fieldMapping.MappingValueDisplayString } );
                }

                resultList.Add( fieldMappingResultsSection );
            }

            var appendURLSection = new ConfigReportSettingSection(
                    Strings.GetString( "STR_RC_APPEND_TO_URL" ) );

            bool isUsingHandle;
            // Both checkboxes below come from this one setting, so the document handle and keyword
            // checkboxes always show opposite states.
            args.Configuration.TryGetValue( "IsAppendDocumentHandle", out isUsingHandle );

            appendURLSection.Items.Add(
                new ConfigReportSettingCheckBox(
                    Strings.GetString( "STR_RC_DOCUMENTHANDLE" ),
                    isUsingHandle ) );
            appendURLSection.Items.Add(
                new ConfigReportSettingCheckBox(
                    Strings.GetString( "STR_RC_KEYWORD_VALUE" ),
                    !isUsingHandle ) );
            // The parameter name and keyword type rows appear only in keyword mode, matching what
            // Configuration.WriteOverride persists.
            if ( !isUsingHandle )
            {
                string paramName;
                args.Configuration.TryGetValue( "KeyValueParameterName", out paramName );
                appendURLSection.Items.Add(
                    new ConfigReportSettingNameValuePair(
                        Strings.GetString( "STR_RC_WF_URL_PARAMETER_NAME" ),
                        paramName ) );

                var keywordType = await GetRepositoryItemFromConfigItemIDAsync( args, "KeywordTypeID" );
                appendURLSection.Items.Add(
                    new ConfigReportSettingNameValuePair(
                        Strings.GetString( "STR_RC_KEYWORDTYPE" ),
                        keywordType == null ? string.Empty : await keywordType.GetNameAsync() ) );
            }

            resultList.Add( appendURLSection );

            bool includeTranscription;
            // The transcription checkbox is added last, after the URL section.
            args.Configuration.TryGetValue( "IncludeTextTranscription", out includeTranscription );

            resultList.Add(
                    new ConfigReportSettingCheckBox(
                        Strings.GetString( "STR_RC_INC_TEXT_TRANSCRIPTION" ),
                        includeTranscription ) );

            return resultList;
        }
    }
}
