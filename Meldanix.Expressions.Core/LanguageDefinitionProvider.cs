/*
 * Creates language definitions and function parameters, passing the injected expression utilities
 * to every definition it builds. The constructor rejects a null utilities object.
 */
using Meldanix.Expressions.Core.Impl;

namespace Meldanix.Expressions.Core
{
    //****************************************************************************
    internal class LanguageDefinitionProvider : ILanguageDefinitionProvider
    {
        private readonly IExpressionUtilsInternal _expressionUtils;

        //*********************************************************
        public LanguageDefinitionProvider( IExpressionUtilsInternal expressionUtils )
        {
            Guard.VerifyArgumentNotNull( expressionUtils, nameof( expressionUtils ) );
            _expressionUtils = expressionUtils;
        }
        //*********************************************************
        public ILanguageDefinition CreateLanguageDefinition() 
        { 
            // The parameterless overload uses CreateLanguageDefinitionOptions.Default. Apart from
            // that it matches the overload below.
            return new LanguageDefinition( CreateLanguageDefinitionOptions.Default , _expressionUtils ); 
        }
        //*********************************************************
        public ILanguageDefinition CreateLanguageDefinition( CreateLanguageDefinitionOptions options ) 
        { 
            return new LanguageDefinition( options, _expressionUtils ); 
        }

        //*********************************************************
        public ILanguageFunctionParameter CreateLanguageFunctionParameter( string name, bool isOptional ) 
        {
            // Blank names are rejected, and the optional flag is stored as given. AddFunctions in
            // ExpressionUtils uses this method to build every function parameter.
            Guard.StringIsNotNullOrWhitespace( name, nameof( name ) );
            return new LanguageFunctionParameter( name, isOptional );
        }
    }
}
