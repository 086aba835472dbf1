/*
 * Validates the export-to-network-location configuration in one synchronous pass, adding an issue
 * for each missing or malformed setting and returning the result as a completed task. Two flags
 * drive most checks: UseIndexFile gates the index file name, field mapping and separator checks,
 * while IncludeDocument gates the document name, page range and extension checks, and either one
 * enables the directory check. Compression is checked on its own. Missing choice flags for
 * directory, index file name and document handle default to true, which selects the fixed
 * directory, the fixed index file name and the document handle.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks.Actions.ExportToNetworkLocation;
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ExportToNetworkLocation
{
  internal class ValidationService : ValidationServiceBase
  {
    public ValidationService( ConfigurationModule module ) : base( module ) { }

    public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
    {
      var result = this.Create<IValidationResult>();

      //First, see if any export method has been specified
      bool bUseIndexFile = false;
      args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.UseIndexFile, out bUseIndexFile );
      bool bIncludeDocument = false;
      args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.IncludeDocument, out bIncludeDocument );
      // Having neither export method is reported as a warning rather than an error, and the later
      // checks still run.
      if ( !bUseIndexFile && !bIncludeDocument )
      {
        result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_NO_EXECUTION" ), ValidationIssueSeverity.Warning, "NotConfigured" );
      }

      // validate the directory
      if ( bUseIndexFile || bIncludeDocument )
      {
        bool shouldSpecifyDirectory = true;
        // A missing SpecifyNetworkLocation key is treated as true, so the fixed DefaultDirectory
        // must then be filled in.
        if ( !args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.SpecifyNetworkLocation, out shouldSpecifyDirectory ) )
        {
          shouldSpecifyDirectory = true;
        }

        // True requires a non-blank DefaultDirectory; false requires a non-blank
        // DirectoryPropertyName instead, and each branch reports an issue keyed by the setting it
        // checks.
        if ( shouldSpecifyDirectory )
        {
          // check to see if the directory has been put in
          if ( !args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.DefaultDirectory, out string directory ) ||
            string.IsNullOrWhiteSpace( directory ) )
          {
            result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_DIRECTORY_NOT_DEFINED" ), ValidationIssueSeverity.Error, TaskConfiguration.TaskConfigurationConstants.DefaultDirectory );
          }
        }
        else
        {
          // check to see if a property has been specified
          if ( !args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.DirectoryPropertyName, out string directoryPropertyName ) ||
          string.IsNullOrWhiteSpace( directoryPropertyName ) )
          {
            result.AddIssue( new PropertyNotConfiguredIssue( TaskConfiguration.TaskConfigurationConstants.DirectoryPropertyName ) );
          }
        }
      }


      // validate index file name is set if the document is to be exported and the file name isn't to be used
      if ( bUseIndexFile )
      {
        bool bSpecifyFileName = true;
        // As with the directory, a missing SpecifyIndexFileName means the fixed DefaultFileName is
        // required; otherwise the name must come from IndexFileNameProperty.
        if ( !args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.SpecifyIndexFileName, out bSpecifyFileName ) )
        {
          bSpecifyFileName = true;
        }

        if ( bSpecifyFileName )
        {
          string strFileName;
          if ( !args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.DefaultFileName, out strFileName ) ||
            string.IsNullOrWhiteSpace( strFileName ) )
          {
            result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_INDEX_FILE_NAME_NOT_DEFINED" ), ValidationIssueSeverity.Error, TaskConfiguration.TaskConfigurationConstants.DefaultFileName );
          }
        }
        else
        {
          // check to see if a property has been specified
          if ( !args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.IndexFileNameProperty, out string indexFileNameProperty ) ||
          string.IsNullOrWhiteSpace( indexFileNameProperty ) )
          {
            result.AddIssue( new PropertyNotConfiguredIssue( "FileNameProperty" ) );
          }
        }
      }

      // validate export options
      if ( bIncludeDocument )
      {
        // validate doc file name is define if the doc handle name option is set
        bool bUseDocHandle = true;
        // A missing UseDocHandle is treated as true, and in that case no document name property is
        // needed.
        if ( !args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.UseDocHandle, out bUseDocHandle ) )
        {
          bUseDocHandle = true;
        }

        // When the document handle is not used, the exported file name must come from a non-blank
        // DocNameProperty.
        if ( !bUseDocHandle )
        {
          string strDocNameProperty;
          if ( !args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.DocNameProperty, out strDocNameProperty ) ||
            string.IsNullOrWhiteSpace( strDocNameProperty ) )
          {
            result.AddIssue( new PropertyNotConfiguredIssue( TaskConfiguration.TaskConfigurationConstants.DocNameProperty ) );
          }
        }

        bool specifyPageRange = false;
        args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.SpecifyPageRange, out specifyPageRange );
        // The page range is checked only when SpecifyPageRange is true; a blank range, or one the
        // regex does not match, is an error.
        if ( specifyPageRange )
        {
          args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.PageRange, out string pageRange );
          if ( string.IsNullOrWhiteSpace( pageRange ) || !_regex.IsMatch( pageRange ) )
          {
            result.AddIssue( ValidationCategories.TaskConfigurationIssue,
              Strings.GetString( "STR_RC_INVALIDPAGERANGE" ),
              ValidationIssueSeverity.Error,
              TaskConfiguration.TaskConfigurationConstants.PageRange );
          }
        }

        // validate the extension if we are using a custom format and a custom extension
        if ( args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.FileFormat, out string strFileFormat )
          && Enum.TryParse<TaskConfiguration.ExportedFileFormat>( strFileFormat, out TaskConfiguration.ExportedFileFormat fileFormat )
          && (fileFormat == TaskConfiguration.ExportedFileFormat.OtherFormat) )
        {
          // These extension checks run only when FileFormat holds text that Enum.TryParse accepts
          // as OtherFormat; a missing or unparsable format skips them.
          bool extensionUseConstantValue;
          // A missing ExtensionUseConstantValue counts as false here, so the property branch runs
          // and ExtensionPropertyName must be set; this differs from the default of true used for
          // the other choice flags.
          if ( args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.ExtensionUseConstantValue, out extensionUseConstantValue )
            && extensionUseConstantValue )
          {
            string customExtension;
            if ( !args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.ExtensionConstantValue, out customExtension ) || string.IsNullOrWhiteSpace( customExtension ) )
            {
              result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_CUSTOM_EXTENSION_NOT_DEFINED" ), ValidationIssueSeverity.Error, TaskConfiguration.TaskConfigurationConstants.ExtensionConstantValue );
            }
          }
          else
          {
            string customExtensionProperty;
            if ( !args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.ExtensionPropertyName, out customExtensionProperty ) || string.IsNullOrWhiteSpace( customExtensionProperty ) )
            {
              result.AddIssue( new PropertyNotConfiguredIssue( TaskConfiguration.TaskConfigurationConstants.ExtensionPropertyName ) );
            }
          }
        }
      }

      // if the contents are to be compressed, validate the output filename
      bool compressContents = false;
      // Compression is validated whatever export options are chosen, and it only requires a
      // non-blank DefaultCompressedFileName.
      args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.CompressContents, out compressContents );
      if ( compressContents )
      {
        string defaultCompressedFileName;
        if ( !args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.DefaultCompressedFileName, out defaultCompressedFileName ) || string.IsNullOrWhiteSpace( defaultCompressedFileName ) )
        {
          result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_COMPRESSED_FILE_NAME_NOT_DEFINED" ), ValidationIssueSeverity.Error, TaskConfiguration.TaskConfigurationConstants.DefaultCompressedFileName );
        }
      }

      // validate the index file fields
      // the configuration choice of which fields we are exporting to but index file only supports
      // putting fields into the index file.
      if ( bUseIndexFile )
      {
        // validate index field mappings
        if ( args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.FieldOrderTypes, out long[] fieldOrderTypes )
          && args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.FieldOrderValues, out string[] fieldOrderValues )
          && args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.FieldOrder, out long[] fieldOrders ) )
        {
          // just check the lengths - they should always be the same size
          if ( ( fieldOrderTypes.Length != fieldOrderValues.Length ) || ( fieldOrderValues.Length != fieldOrders.Length ) )
          {
            // Only the lengths are compared here; ImportExportService skips arrays whose lengths
            // differ, so a mapping flagged by this error would not be remapped on import.
            result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_ERROR_FIELD_MAPPING" ), ValidationIssueSeverity.Error, "FieldMapping" );
          }
        }
        else
        {
          // the index file is being used, but we have no configured fields to export to
          if ( bIncludeDocument )
          {
            // When no field mapping is stored, a warning is raised either way, and the message
            // depends on whether the document is also exported.
            result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_FIELD_MAPPING_NOT_CONFIGURED" ), ValidationIssueSeverity.Warning, "FieldMapping" );
          }
          else
          {
            // this would just be a no-op, so warn
            result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_FIELD_MAPPING_NOT_CONFIGURED_NO_INDEX" ), ValidationIssueSeverity.Warning, "FieldMapping" );
          }
        }

        // validate custom field seperator
        long separator = 0;
        // Separator is read as a long and cast to SeparatorTypes; only the Custom value requires a
        // non-blank CustomSeparator, and missing custom text is a warning rather than an error.
        args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.Separator, out separator );
        if ( (TaskConfiguration.SeparatorTypes)separator == TaskConfiguration.SeparatorTypes.Custom )
        {
          string customSeperator;
          if ( !args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.CustomSeparator, out customSeperator ) || string.IsNullOrWhiteSpace( customSeperator ) )
          {
            result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_CUSTOM_SEPERATOR_NOT_DEFINED" ), ValidationIssueSeverity.Warning, TaskConfiguration.TaskConfigurationConstants.CustomSeparator );
          }
        }

        // validate custom secondary separator
        long secondarySeparator = 0;
        // The secondary separator follows the same rule with its own keys and reuses the same
        // message text.
        args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.SecondarySeparator, out secondarySeparator );
        if ( (TaskConfiguration.SeparatorTypes)secondarySeparator == TaskConfiguration.SeparatorTypes.Custom )
        {
          string customSecondarySeperator;
          if ( !args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.CustomSecondarySeparator, out customSecondarySeperator ) || string.IsNullOrWhiteSpace( customSecondarySeperator ) )
          {
            result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_CUSTOM_SEPERATOR_NOT_DEFINED" ), ValidationIssueSeverity.Warning, TaskConfiguration.TaskConfigurationConstants.CustomSecondarySeparator );
          }
        }
      }

      // Nothing here awaits, so the result is wrapped with Task.FromResult; callers receive every
      // issue found, not just the first.
      return Task.FromResult( result );
    }

    /// <summary>
    /// Accepts a range such as "3-7" or "3 - 7" (captured as FirstPage and LastPage) or a single
    /// page such as "5"; the pattern is compiled once and shared, and a match that runs longer than
    /// one second throws RegexMatchTimeoutException.
    /// </summary>
    private static Regex _regex = new Regex( @"((?<FirstPage>\d+)\s*-\s*(?<LastPage>\d+))|(?<SinglePage>\d+)", RegexOptions.Compiled, TimeSpan.FromSeconds( 1 ) );
  }
}
