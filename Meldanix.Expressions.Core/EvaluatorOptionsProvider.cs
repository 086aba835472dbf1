/*
 * Hands out evaluator options bound to the injected variant API provider. CreateEvaluatorOptions
 * returns a fresh, editable instance on every call, while GetDefaultEvaluatorOptions returns one
 * shared read-only instance.
 */
namespace Meldanix.Expressions.Core
{
    //****************************************************************************
    internal class EvaluatorOptionsProvider : IEvaluatorOptionsProvider
    {
        private readonly IVariantAPIProvider _variantAPIProvider;
        private static EvaluatorOptions _defaultOptions;

        //*********************************************************
        public EvaluatorOptionsProvider( IVariantAPIProvider variantAPIProvider )
        {
            Guard.VerifyArgumentNotNull( variantAPIProvider, nameof( variantAPIProvider ) );
            _variantAPIProvider = variantAPIProvider;
        }
        //*********************************************************
        public EvaluatorOptions CreateEvaluatorOptions()
        {
            return new EvaluatorOptions( _variantAPIProvider );
        }
        //*********************************************************
        public EvaluatorOptions GetDefaultEvaluatorOptions()
        {
            // The default is built on first use and kept in a static field, so every provider
            // instance returns the same object. That object holds the variant API provider of
            // whichever instance asked first.
            if( _defaultOptions == null )
            {
                EvaluatorOptions op = new EvaluatorOptions( _variantAPIProvider );
                op.IsReadOnly = true;
                _defaultOptions = op;
            }
            return _defaultOptions;
        }
    }
}
