using System;

namespace Meldanix.Expressions.Core.Impl
{
    /// <summary>
    /// Writes trace lines, indented by the open <see cref="Indent"/> scopes, to a
    /// <see cref="TraceDelegate"/>; with no delegate nothing is written.
    /// </summary>
    internal class TraceImpl : ITrace
    {
        private const string IndentText = "    ";

        private readonly TraceDelegate _fnTrace;
        private int _indent;

        public TraceImpl(TraceDelegate fnTrace)
        {
            _fnTrace = fnTrace;
        }

        public void Write(string message)
        {
            if (_fnTrace == null)
                return;

            if (_indent > 0)
                message = string.Concat(System.Linq.Enumerable.Repeat(IndentText, _indent)) + message;
            _fnTrace(message);
        }

        public IDisposable Indent()
        {
            _indent++;
            return new IndentScope(this);
        }

        private class IndentScope : IDisposable
        {
            private TraceImpl _trace;

            public IndentScope(TraceImpl trace)
            {
                _trace = trace;
            }

            public void Dispose()
            {
                // A second Dispose does not take off a second level.
                if (_trace != null)
                {
                    _trace._indent--;
                    _trace = null;
                }
            }
        }
    }
}
