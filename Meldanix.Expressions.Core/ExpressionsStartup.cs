/*
 * Registers the expression engine's services with a dependency injection container: providers, the
 * standard function sets and one shared ExpressionUtils. Each registration is a singleton, and the
 * collection is returned so calls can be chained.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Meldanix.Expressions.StandardFunctions;
using Meldanix.Expressions.Core.StandardFunctions;

namespace Meldanix.Expressions.Core
{

    //****************************************************************************
    /// <summary>
    /// ExpressionsStartup
    /// </summary>
    public static class ExpressionsStartup
    {
        /// <summary>
        /// Add Expression services to the IServiceCollection
        /// </summary>
        /// <param name="coll">Service collection.</param>
        /// <returns>ServiceCollection for Expression handling.</returns>
        public static IServiceCollection AddExpressionsServices( this IServiceCollection coll )
        {
            Guard.VerifyArgumentNotNull( coll, nameof( coll ) );

            // TryAddSingleton adds a service only when nothing is registered for that interface
            // yet. A host that registers its own implementation beforehand therefore keeps it.
            coll.TryAddSingleton<IVariantAPIProvider,         VariantAPIProvider>();
            coll.TryAddSingleton<IEvaluatorOptionsProvider,   EvaluatorOptionsProvider>();
            coll.TryAddSingleton<ILanguageDefinitionProvider, LanguageDefinitionProvider>();
            coll.TryAddSingleton<IEvaluateContextProvider,    EvaluateContextProvider>();
            coll.TryAddSingleton<ITraceProvider,              TraceProvider>();

            coll.TryAddSingleton<IConversionFunctions,  ConversionFunctions>();
            coll.TryAddSingleton<IDateTimeFunctions,    DateTimeFunctions>();
            coll.TryAddSingleton<IGeneralFunctions,     GeneralFunctions>();
            coll.TryAddSingleton<INumericFunctions,     NumericFunctions>();
            coll.TryAddSingleton<IStringFunctions,      StringFunctions>();

            // A single instance is registered under both interfaces, so code that asks for either
            // one gets the same object and its compiled regexes.
            var expressionUtils = new ExpressionUtils();
            coll.TryAddSingleton<IExpressionUtils>( expressionUtils );
            coll.TryAddSingleton<IExpressionUtilsInternal>( expressionUtils );

            return coll;
        }
    }
}
