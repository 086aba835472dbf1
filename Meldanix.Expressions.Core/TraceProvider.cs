/*
 * Wraps a caller's trace delegate in a new TraceImpl on each call and returns it as an ITrace.
 */
using Meldanix.Expressions.Core.Impl;

namespace Meldanix.Expressions.Core
{
    //****************************************************************************
    internal class TraceProvider : ITraceProvider
    {
        //*********************************************************
        public ITrace CreateTrace( TraceDelegate fnTrace )
        {
            return new TraceImpl( fnTrace );
        }
    }
}
