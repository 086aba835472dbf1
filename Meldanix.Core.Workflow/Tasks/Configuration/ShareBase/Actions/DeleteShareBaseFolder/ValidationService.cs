using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Public;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.DeleteShareBaseFolder
{
	/// <summary>
	/// Checks the delete-folder configuration: profile, library, parent path and folder name.
	/// </summary>
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService( ConfigurationModule module ) : base( module ) { }

		public override async Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
		{
			var validationResult = Create<IValidationResult>();

			ItemID sbProfileItemID = ItemID.None;
			args.Configuration.TryGetValue( "ShareBaseProfileID", out sbProfileItemID );
			IRepositoryItem sbProfileRepositoryItem = null;
			// ItemID.None means no profile was chosen, so the lookup is skipped and the profile
			// error is raised.
			if ( sbProfileItemID != ItemID.None )
				sbProfileRepositoryItem = await ( (Meldanix.Configuration.Repository.Repository)args.Repository ).TryGetRepositoryItemAsync<RepositoryItem>( sbProfileItemID, cancellation ).ConfigureAwait( false );
			if ( sbProfileRepositoryItem == null )
				validationResult.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_INVALID_PROFILE" ), ValidationIssueSeverity.Error, "ShareBaseProfileID" );


			ShareBaseProfile sbProfile = sbProfileRepositoryItem as ShareBaseProfile;

			string shareBaseLibraryID;
			// A missing library setting is always an error; an existing one is checked against the
			// server only when the profile resolved.
			if ( !args.Configuration.TryGetValue( "ShareBaseLibrary", out shareBaseLibraryID ) )
			{
				validationResult.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_INVALID_OR_MISSING_SHAREBASE_LIBRARY" ), ValidationIssueSeverity.Error, "ShareBaseLibrary" );
			}
			else if ( sbProfile != null)
			{
				var repo = args.Repository as Meldanix.Configuration.Repository.Repository;
				try
				{
					// Any ServiceException from the library list is reported as an error against
					// the library setting rather than thrown.
					var libraries = await repo.GetShareBaseLibrariesAsync( sbProfile.URL, sbProfile.AuthToken, cancellation );
					if ( !libraries.ContainsKey( shareBaseLibraryID ) )
						validationResult.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_INVALID_OR_MISSING_SHAREBASE_LIBRARY" ), ValidationIssueSeverity.Error, "ShareBaseLibrary" );
				}
				catch ( Meldanix.Public.ServiceException )
				{
					validationResult.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_OS_FAILED_CONNECTION_SHAREBASE_CANNOT_REPORT" ), ValidationIssueSeverity.Error, "ShareBaseLibrary" );
				}
			}

			// Determine parent folder
			bool bShareBasePathMissing = false;
			bool bFolderNameMissing = false;
			bool bGetPathFromProperty = false;
			bool bGetFolderNameFromProperty = false;

			// Determine if we are getting the path from a property or from the "ShareBasePath" configuration
			args.Configuration.TryGetValue( "GetPathFromProperty", out bGetPathFromProperty );
			// A missing GetPathFromProperty setting leaves the flag false, so the literal path is
			// checked.
			if ( bGetPathFromProperty )
			{
				// If we are getting the path from a property, check that a property has been specified
				string pathProperty;
				if ( !args.Configuration.TryGetValue( "PathPropertyName", out pathProperty ) || string.IsNullOrWhiteSpace( pathProperty ) )
					validationResult.AddIssue( new PropertyNotConfiguredIssue( "PathPropertyName" ) );
			}
			else
			{
				// If we are not getting the path from a property, check that the ShareBasePath has been specified
				string shareBasePath;
				if ( args.Configuration.TryGetValue( "ShareBasePath", out shareBasePath ) && !string.IsNullOrWhiteSpace( shareBasePath ) )
				{
					// An invalid-character check runs only on a non-blank literal path.
					if ( _regexInvalidFolderCharactersPattern.IsMatch( shareBasePath ) )
					{
						validationResult.AddIssue(
							  ValidationCategories.TaskConfigurationIssue,
							  Strings.GetString( "STR_OS_SBPATH_HAS_INVALID_CHARACTERS" ),
							  ValidationIssueSeverity.Error,
							  "ShareBasePath"
						);
					}
				}
				else
				{
					string[] paths;
					// A blank path is not missing by itself; only an absent ShareBasePath key
					// marks the path as missing.
					if ( !args.Configuration.TryGetValue( "ShareBasePath", out paths ) )
						bShareBasePathMissing = true;
				}
			}

			// Determine if we are getting the folder name from a property or from the "FolderName" configuration
			args.Configuration.TryGetValue( "GetFolderNameFromProperty", out bGetFolderNameFromProperty );
			if ( bGetFolderNameFromProperty )
			{
				// If we are getting the folder name from a property, check that a property has been specified
				string folderNameProperty;
				if ( !args.Configuration.TryGetValue( "FolderNamePropertyName", out folderNameProperty ) || string.IsNullOrWhiteSpace( folderNameProperty ) )
					validationResult.AddIssue( new PropertyNotConfiguredIssue( "FolderNamePropertyName" ) );
			}
			else
			{
				// If we are not getting the folder name from a property, check that the FolderName has been specified
				string folderName;
				// Unlike the path, a blank folder name counts as missing.
				if ( !args.Configuration.TryGetValue( "FolderName", out folderName ) || string.IsNullOrWhiteSpace( folderName ) )
					bFolderNameMissing = true;
				else if ( _regexInvalidFolderCharactersPattern.IsMatch( folderName ) )
				{
					validationResult.AddIssue(
								  ValidationCategories.TaskConfigurationIssue,
								  Strings.GetString( "STR_FOLDER_NAME_HAS_INVALID_CHARACTERS" ),
								  ValidationIssueSeverity.Error,
								  "FolderName" );
				}
			}

			// we want to error if both are missing
			if ( bShareBasePathMissing && bFolderNameMissing )
			{
				// An error is raised only when both the path key is absent and the folder name is
				// blank, and it is attached to both settings.
				validationResult.AddIssue( new ShareBasePathNotConfiguredIssue( "ShareBasePath" ) );
				validationResult.AddIssue( new ShareBasePathNotConfiguredIssue( "FolderName" ) );
			}

			return validationResult;
		}
	}
}
