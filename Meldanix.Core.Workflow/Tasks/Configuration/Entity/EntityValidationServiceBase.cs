/*
 * Checks the value-source part of an entity task configuration and adds issues to a result the
 * caller supplies. ValidateSourceType reads the numeric SourceType, then checks the setting that
 * this source needs: a constant value or a work item property name. Enumeration sources pass here
 * unchecked. The same result object is returned, so callers can chain further checks onto it.
 */
using System;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity
{
    abstract class EntityValidationServiceBase : ValidationServiceBase
    {
        protected EntityValidationServiceBase( ConfigurationModule module )
            : base( module )
        { }

        protected IValidationResult ValidateSourceType( ITaskConfiguration config, IValidationResult result, string errorMessageKey )
        {
            // first check the source type
            if ( !config.TryGetValue( "SourceType", out long sourceType ) || sourceType <= 0 )
            {
                // A missing, zero or negative SourceType stops here as an error, and no
                // source-specific setting is checked.
                result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_RC_VALUE_TO_SET_WAS_NOT_CONFIGURED" ), ValidationIssueSeverity.Error );
            }
            else
            {
                // Any long casts to the enum without a range check, so an unknown number reaches
                // the default branch and throws instead of adding an issue.
                switch ( (EntityValueSourceType)sourceType )
                {
                    case EntityValueSourceType.Constant:
                        {
                            if ( !config.TryGetValue( "ConstantValue", out string value ) || string.IsNullOrWhiteSpace( value ) )
                            {
                                // A blank constant is only a warning, while a blank property name
                                // below is an error.
                                result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_RC_VALUE_TO_CHECK_WAS_NOT_CONFIGURED" ), ValidationIssueSeverity.Warning );
                            }
                        }
                        break;
                    case EntityValueSourceType.WorkItemProperty:
                        {
                            if ( !config.TryGetValue( "WorkItemProperty", out string value ) || string.IsNullOrWhiteSpace( value ) )
                            {
                                result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_RC_VALUE_TO_CHECK_WAS_NOT_CONFIGURED" ), ValidationIssueSeverity.Error );
                            }
                        }
                        break;
                    // Enumerations handled by Rules.RelatedEntityExists
                    case EntityValueSourceType.Enumeration:
                    case EntityValueSourceType.BaseTypeHierarchyEnumeration:
                    case EntityValueSourceType.UserOrGroupEnumeration:
                        break;
                    default:
                        throw new NotImplementedException( $"Source type {sourceType} needs code to support it" );
                }
            }

            return result;
        }
    }
}
