/*
 * Checks a REST call task's configuration for missing or incomplete settings and reports them as
 * issues. ValidateAsync wraps the repository and configuration from the arguments in one
 * ConfigurationViewModel and gets a result object from the base class. It passes both to four page
 * checks in turn: general, authentication, request and response. Each check only reads the view
 * model and adds issues to the shared result, and none depends on what another added, so one pass
 * can report problems from every page. Nothing is awaited, so the finished result is returned as
 * an already completed task.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository;
    using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
    using Meldanix.Localization;
    using Meldanix.Workflow.Tasks.Actions.CallRestAPI;

    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            :base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            // The view model is built once here and read by every page check, so all four see the
            // configuration through the same object.
            var vm = new ConfigurationViewModel( args.Repository, args.Configuration );
            // The result comes from the base class and is passed to every page check, which only
            // adds issues to it.
            var result = this.Create<IValidationResult>();

            this.ValidateGeneralPage( result, vm );
            this.ValidateAuthenticationPage( result, vm );
            this.ValidateRequestPage( result, vm );
            this.ValidateResponsePage( result, vm );

            return Task.FromResult( result );
        }

        /// <summary>
        /// Checks where the base URL comes from, looks for path parameters with no name in the path
        /// text, and checks that every declared path parameter has a mapping. The three checks are
        /// independent, so one configuration can get an issue from each.
        /// </summary>
        private void ValidateGeneralPage( IValidationResult result, ConfigurationViewModel cfg )
        {
            //
            // If the base URL is from a property, the name of the property is required
            // Otherwise the base URL is required
            if( cfg.IsBaseUrlFromProperty )
            {
                // Whitespace-only values count as missing here, as they do in every check in this
                // class.
                if( String.IsNullOrWhiteSpace( cfg.BaseUrlPropertyName ) )
                {
                    result.AddIssue( new PropertyNotConfiguredIssue( nameof( cfg.BaseUrlPropertyName ) ) );
                }
            }
            else
            {
                // The literal URL is only required when the URL does not come from a property, and
                // the other source is not checked either way.
                if( String.IsNullOrWhiteSpace( cfg.BaseUrl ) )
                {
                    result.AddIssue( 
                        ValidationCategories.TaskConfigurationIssue, 
                        Strings.GetString( "STR_OS_BASEURL_NOT_CONFIGURED" ),
                        ValidationIssueSeverity.Error, 
                        nameof( cfg.BaseUrl ) );
                }
            }

            //
            // a path parameter with no name is just a warning
            if( !String.IsNullOrWhiteSpace( cfg.Path ) )
            {
                // Each regex match over the path is one parameter, and a match exactly two
                // characters long is taken as a parameter with no name; Any stops at the first
                // such match.
                var pathParamsEmpty = TaskConfiguration.PathParameterRegex
                    .Matches( cfg.Path )
                    .OfType<System.Text.RegularExpressions.Match>()
                    .Any( o => o.Length == 2 );

                if( pathParamsEmpty )
                {
                    result.AddIssue( 
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString( "STR_OS_PATH_PARAM_NO_NAME" ),
                        ValidationIssueSeverity.Warning, 
                        nameof( cfg.Path ) );
                }
            }

            //
            // if one or more path parameters are not mapped, report an error
            if( cfg.PathParameters.Any( o => o.MappingType == MappingType.Unmapped ) )
            {
                // Unmapped parameters are an error while nameless ones are only a warning, so one
                // path can raise both issues at once.
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString( "STR_OS_ONEORMORE_PATHPARAMS_NOT_MAPPED" ),
                    ValidationIssueSeverity.Error,
                    nameof( cfg.PathParameters ) );
            }
        }

        /// <summary>
        /// Only the settings of the selected authentication type are checked, and each missing one
        /// is a warning; a type with no case here adds nothing.
        /// </summary>
        private void ValidateAuthenticationPage( IValidationResult result, ConfigurationViewModel cfg )
        {
            switch( cfg.AuthenticationType )
            {
                case AuthenticationType.BasicAuth:
                    // The user name and password are checked separately, so a configuration
                    // missing both gets two warnings.
                    if( String.IsNullOrWhiteSpace( cfg.BasicAuthUserNamePropertyName ) )
                    {
                        result.AddIssue( new PropertyNotConfiguredIssue( ValidationIssueSeverity.Warning, nameof( cfg.BasicAuthUserNamePropertyName ) ) );
                    }

                    if( String.IsNullOrWhiteSpace( cfg.BasicAuthPasswordPropertyName ) )
                    {
                        result.AddIssue( new PropertyNotConfiguredIssue( ValidationIssueSeverity.Warning, nameof( cfg.BasicAuthPasswordPropertyName ) ) );
                    }
                    break;

                case AuthenticationType.ApiKey:
                    // Unlike basic and bearer auth, the API key name and value are reported with
                    // localized messages rather than with the property-not-configured issue.
                    if( String.IsNullOrWhiteSpace( cfg.ApiKeyAuthName ) )
                    {
                        result.AddIssue(
                            ValidationCategories.TaskConfigurationIssue,
                            Strings.GetString( "STR_OS_APIKEYNAME_NOT_CONFIGURED" ),
                            ValidationIssueSeverity.Warning, 
                            nameof( cfg.ApiKeyAuthName ) );
                    }

                    if( String.IsNullOrWhiteSpace( cfg.ApiKeyAuthValue ) )
                    {
                        result.AddIssue(
                            ValidationCategories.TaskConfigurationIssue,
                            Strings.GetString( "STR_OS_APIKEYVALUE_NOT_CONFIGURED" ),
                            ValidationIssueSeverity.Warning,
                            nameof( cfg.ApiKeyAuthValue ) );
                    }
                    break;

                case AuthenticationType.BearerAuth:
                    if( String.IsNullOrWhiteSpace( cfg.BearerAuthTokenPropertyName ) )
                    {
                        result.AddIssue( new PropertyNotConfiguredIssue( ValidationIssueSeverity.Warning, nameof( cfg.BearerAuthTokenPropertyName ) ) );
                    }
                    break;

                case AuthenticationType.CookieAuth:
                    // Cookie auth uses both forms: the cookie name gets a message issue and its
                    // value property name gets a property issue.
                    if( String.IsNullOrWhiteSpace( cfg.CookieAuthName ) )
                    {
                        result.AddIssue(
                            ValidationCategories.TaskConfigurationIssue,
                            Strings.GetString( "STR_OS_COOKIE_NAME_NOT_CONFIGURED" ),
                            ValidationIssueSeverity.Warning,
                            nameof( cfg.CookieAuthName ) );
                    }

                    if( String.IsNullOrWhiteSpace( cfg.CookieAuthValuePropertyName ) )
                    {
                        result.AddIssue( new PropertyNotConfiguredIssue( ValidationIssueSeverity.Warning, nameof( cfg.CookieAuthValuePropertyName ) ) );
                    }
                    break;
            }
        }

        /// <summary>
        /// Only POST, PUT and PATCH are checked; any other verb passes this page with no issue.
        /// </summary>
        private void ValidateRequestPage( IValidationResult result, ConfigurationViewModel cfg )
        {
            //
            // If the verb is POST, PUT or PATCH, then make sure they configured a schema
            if( cfg.RawVerb == HttpVerbs.POST || cfg.RawVerb == HttpVerbs.PUT || cfg.RawVerb == HttpVerbs.PATCH )
            {
                // The stored configuration XML is parsed again with no repository, and only the
                // children of the root request object are read.
                var parser = new Xml.XmlConfigurationBuilder( cfg.Xml, repository: null );

                // A root request object with no children means no request schema was set up, which
                // gives a warning keyed to RequestSchema.
                if( !parser.RootRequestObject.Children.Any() )
                {
                    result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString( "STR_OS_REQUEST_SCHEMA_NOT_CONFIGURED" ),
                        ValidationIssueSeverity.Warning,
                        nameof( cfg.RequestSchema ) );
                }
            }
        }

        private void ValidateResponsePage( IValidationResult result, ConfigurationViewModel cfg )
        {
            //
            // If the property to set the status code is not configured, report an issue
            if( cfg.SetPropertyToStatusCode && String.IsNullOrWhiteSpace( cfg.StatusCodePropertyName ) )
            {
                // The property name is only required when setting the status code is switched on;
                // with the flag off an empty name adds no issue.
                result.AddIssue( new PropertyNotConfiguredIssue( nameof( cfg.StatusCodePropertyName ) ) );
            }
        }
    }
}
