/*
 * Creates evaluation contexts for external components by wrapping the caller's trace delegate in a
 * TraceImpl. The second overload also passes a list of module contexts on to the new context.
 */
using System.Collections.Generic;

using Meldanix.Expressions.Core.Impl;

namespace Meldanix.Expressions.Core
{
    //****************************************************************************
    internal class EvaluateContextProvider : IEvaluateContextProvider
    {
        public IEvaluateContext CreateEvalatorContextForExternalComponent( EvaluatorMode mode, TraceDelegate fnTrace )
        {
            return new EvaluateContextForExternalComponent( mode, new TraceImpl( fnTrace ) );
        }
        public IEvaluateContext CreateEvalatorContextForExternalComponent( EvaluatorMode mode, IEnumerable<IModuleEvaluateContext> moduleContextList, TraceDelegate fnTrace )
        {
            return new EvaluateContextForExternalComponent( mode, moduleContextList, new TraceImpl( fnTrace ) );
        }
    }
}
