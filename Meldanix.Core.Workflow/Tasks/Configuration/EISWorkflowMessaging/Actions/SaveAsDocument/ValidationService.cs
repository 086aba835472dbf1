/*
 * Validates the save-as-document action's settings and adds an error issue for each missing or
 * blank value that the chosen options require. Checks run in a fixed order: document option, file
 * extension override, document type, document handle property, then each configured keyword. Every
 * check runs whether or not earlier ones failed, so one configuration can collect several issues.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SaveAsDocument
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService( ConfigurationModule module ) : base( module ) { }

		public async override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
		{
			var result = Create<IValidationResult>();

			// If the document option is 'The ID of the document handle in a property' see if there is a valid property name configured
			long documentOption;
			// Any other option, or no stored option, skips this check; only the value 2 requires
			// the extracted property name.
			if( args.Configuration.TryGetValue( "documentoption", out documentOption ) && (int) documentOption == 2 )
			{
				var extractDocPropValue = string.Empty;
				if( ( !args.Configuration.TryGetValue(
					"extractedDocumentPropValue",
					out extractDocPropValue ) ) || string.IsNullOrWhiteSpace( extractDocPropValue ) )
				{
					result.AddIssue(
						new PropertyNotConfiguredIssue(
							ValidationIssueSeverity.Error,
							"extractedDocumentPropValue" ) );
				}
			}

			// if the option to override the file type is set to 'The Extension in a Property' then make sure this
			// property is valid. Otherwise if it is 'constant' validate this
			long overrideFileExtOption;
			// With no override option stored, or a value that matches neither PropertyValue nor
			// ConstantValue, neither branch adds an issue.
			if( args.Configuration.TryGetValue( "overrideoption", out overrideFileExtOption ) && overrideFileExtOption == (int)OverrideOptions.PropertyValue )
			{
				var propName = string.Empty;
				if( !args.Configuration.TryGetValue( "fileExtProp", out propName ) || string.IsNullOrWhiteSpace( propName ) )
				{
					result.AddIssue( new PropertyNotConfiguredIssue( ValidationIssueSeverity.Error,
						"fileExtProp" ) );
				}
			}
			// else if only the constant is selected then make sure that is valid
			else if( args.Configuration.TryGetValue( "overrideoption", out overrideFileExtOption ) && overrideFileExtOption == (int)OverrideOptions.ConstantValue )
			{
				var constValue = string.Empty;
				if( !args.Configuration.TryGetValue( "fileExtension", out constValue ) || string.IsNullOrWhiteSpace( constValue ) )
				{
					// The constant case raises a localized message tied to the fileExtension key
					// instead of a dedicated issue type.
					result.AddIssue( Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue,
						Meldanix.Localization.Strings.GetString( "STR_RC_NO_CONSTANT_CONFIGURED" ), ValidationIssueSeverity.Error, "fileExtension" );
				}
			}

			// A missing key leaves docTypeID at zero, so a missing type and any ID below one both
			// raise the document type issue.
			long docTypeID = 0;
			IItemID id;
			if( args.Configuration.TryGetValue( "DocumentTypeID", out id ) )
			{
				docTypeID = id.ID;
			}

			// Make sure a valid document type is configured for this service
			if( docTypeID < 1 )
			{
				result.AddIssue( new DocumentTypeIsNotConfiguredIssue( "DocumentTypeID" ) );
			}

			// Validate that the Document handle property is configured only if Document handle was selected 
			bool isDocHandle = false;
			// Without a Flags value the doc handle flag counts as unset, so no doc handle issue
			// can arise.
			long actFlags;
			if( args.Configuration.TryGetValue( "Flags", out actFlags ) )
			{
				isDocHandle = Meldanix.Common.FlagUtility.IsFlagSet( actFlags, ActionFlags.ActUseDocHandleError );
			}

			string propName2;
			// The issue needs both the flag and a stored but blank name; if the key is absent, no
			// issue is added even when the flag is set.
			if( args.Configuration.TryGetValue( "DocHandleProperty", out propName2 ) )
			{
				if( isDocHandle && string.IsNullOrWhiteSpace( propName2 ) )
				{
					result.AddIssue( new PropertyNotConfiguredIssue( "DocHandleProperty" ) );
				}
			}

			// The keyword checks run last and add to the same result object.
			await ValidateCreateKeywordSettingsAsync( args, result, cancellation ).ConfigureAwait( false );

			return result;
		}

		private static async Task ValidateCreateKeywordSettingsAsync( ValidationArgs args, IValidationResult result, CancellationToken cancellation )
		{
			string kwCollString;
			// A missing or empty collection string means there are no keywords to check; otherwise
			// it is deserialized into a KeywordInfoCollection.
			if( args.Configuration.TryGetValue( "kwdCollection", out kwCollString ) && !string.IsNullOrEmpty( kwCollString ) )
			{
				var collection = Meldanix.Common.XmlSerializerUtility.Deserialize<KeywordInfoCollection>( kwCollString );
				foreach( KeywordInfo info in collection.Keywords )
				{
					// Each keyword's type ID must resolve to a repository item; a null lookup
					// result means the type is unknown.
					if( await ( (Meldanix.Configuration.Repository.Repository)args.Repository ).TryGetRepositoryItemAsync<RepositoryItem>( info.KeywordTypeID, cancellation )
						.ConfigureAwait( false ) == null )
					{
						result.AddIssue(
							Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue,
							Meldanix.Localization.Strings.GetString(
								"STR_RC_KEYWORD_TYPE_IS_NOT_CONFIGURED" ),
							ValidationIssueSeverity.Error,
							"AddKeywords" );
					}

					// A keyword whose value source is Input needs a non-blank value. One keyword
					// can add both issues, and each is tagged AddKeywords.
					if( info.ValueSource == KeyValueSource.Input && string.IsNullOrWhiteSpace( info.KeywordValue ) )
					{
						result.AddIssue(
							Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue,
							Meldanix.Localization.Strings.GetString(
								"STR_PROPERTY_NAME_WAS_NOT_CONFIGURED" ),
							ValidationIssueSeverity.Error,
							"AddKeywords" );
					}
				}
			}
		}
	}
}
