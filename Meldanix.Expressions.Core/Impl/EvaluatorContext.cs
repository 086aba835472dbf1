using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Expressions.Core.Impl
{
    /// <summary>
    /// This is a context that is injected into tokens as part of an expression's evaluation.
    /// </summary>
    class EvaluatorContext : IEvaluateContext
    {
        private readonly IEvaluator _evaluator;
        private readonly EvaluatorMode _mode;
        private readonly ITrace _trace;
        private readonly string _expressionText;

        /// <summary>
        /// Holds each module context under its concrete type and under each interface from
        /// ModuleEvaluateContextInterfaceCache, so GetContext works with either.
        /// </summary>
        private readonly Dictionary<Type, IModuleEvaluateContext> _contextMap = new Dictionary<Type,IModuleEvaluateContext>();

        /// <summary>
        /// Construct a new execution context
        /// </summary>
        /// <param name="evaluator">the associated evalutor.</param>
        /// <param name="mode">Optional evaluation mode to use for the execution</param>
        /// <param name="trace">optional logger to receive trace information.</param>
        /// <param name="expressionText">the expression.</param>
        /// <exception cref="ArgumentNullException">If evaluator is null.</exception>
        public EvaluatorContext(IEvaluator evaluator,
                                EvaluatorMode mode,
                                ITrace trace,
                                string expressionText)
            : this(evaluator,
                   mode,
                   trace,
                   expressionText,
                   Enumerable.Empty<IModuleEvaluateContext>())
        {
        }

        /// <summary>
        /// Construct a new execution context
        /// </summary>
        /// <param name="evaluator">the associated evalutor.</param>
        /// <param name="mode">Optional evaluation mode to use for the execution</param>
        /// <param name="trace">optional logger to receive trace information.</param>
        /// <param name="expressionText">the expression.</param>
        /// <param name="moduleContext">additional evaluation context to supply for the expression.</param>
        /// <exception cref="ArgumentNullException">If evaluator is null.</exception>
        public EvaluatorContext(IEvaluator evaluator,
                                EvaluatorMode mode,
                                ITrace trace,
                                string expressionText,
                                IModuleEvaluateContext moduleContext)
            : this(evaluator,
                   mode,
                   trace,
                   expressionText,
                   new IModuleEvaluateContext[] { moduleContext })
        {
        }

        /// <summary>
        /// Construct a new execution context
        /// </summary>
        /// <param name="evaluator">the associated evalutor.</param>
        /// <param name="mode">Optional evaluation mode to use for the execution</param>
        /// <param name="trace">optional logger to receive trace information.</param>
        /// <param name="expressionText">the expression.</param>
        /// <param name="moduleContextList">additional evaluation contexts to supply for the expression.</param>
        /// <exception cref="ArgumentNullException">If evaluator or moduleContextList is null.</exception>
        public EvaluatorContext(IEvaluator evaluator,
                                EvaluatorMode mode,
                                ITrace trace,
                                string expressionText,
                                IEnumerable<IModuleEvaluateContext> moduleContextList)
        {
            // Only evaluator and the list are checked; a null entry in the list throws a
            // NullReferenceException at GetType.
            Guard.VerifyArgumentNotNull(evaluator, "evaluator");
            Guard.VerifyArgumentNotNull(moduleContextList, "moduleContextList");

            _evaluator = evaluator;
            _mode = mode;
            // Contexts go in list order; Dictionary.Add throws on a second context with the same
            // type or a shared cached interface.
            foreach (IModuleEvaluateContext moduleContext in moduleContextList)
            {
                Type type = moduleContext.GetType();
                _contextMap.Add(type, moduleContext);

                foreach (Type iType in ModuleEvaluateContextInterfaceCache.GetInterfaces(type))
                    _contextMap.Add(iType, moduleContext);
            }
            _trace = trace;
            _expressionText = expressionText;

            // A null trace becomes a TraceImpl with no target, so Trace is never null here even
            // though its summary says it may be.
            if (_trace == null)
                _trace = new TraceImpl(null);
        }

        /// <summary>
        /// The Evaluator that are we associated with.
        /// </summary>
        public IEvaluator Evaluator
        {
            get { return _evaluator; }
        }

        /// <summary>
        /// The evaluator mode being used.
        /// </summary>
        public EvaluatorMode Mode
        {
            get { return _mode; }
        }

        /// <summary>
        /// The language that defines the expression.
        /// </summary>
        public ILanguage Language
        {
            get { return _evaluator.Language; }
        }

        /// <summary>
        /// The language definition that defines the expression.
        /// </summary>
        public IReadOnlyLanguageDefinition LanguageDefinition
        {
            get { return _evaluator.LanguageDefinition; }
        }

        /// <summary>
        /// Get all additional module contexts that were passed in.
        /// </summary>
        public IModuleEvaluateContext[] ModuleContexts
        {
            get
            {
                // Distinct removes the repeat entries a context gets from its interface keys, so
                // each context appears once.
                return _contextMap.Values.Distinct().ToArray();
            }
        }

        /// <summary>
        /// The implementation of tracing. This member is optional and may be null, in which case
        /// no tracing will occur.
        /// </summary>
        public ITrace Trace
        {
            get { return _trace; }
        }

        /// <summary>
        /// The expression text
        /// </summary>
        public string ExpressionText
        {
            get { return _expressionText; }
        }

        /// <summary>
        /// Get a context of the specified type. If the context is not present, the return value will be null.
        /// </summary>
        /// <typeparam name="T">The type of the context to retrieve.</typeparam>
        /// <returns>The context</returns>
        public T GetContext<T>() where T : IModuleEvaluateContext
        {
            Type key = typeof(T);
            IModuleEvaluateContext moduleContext;
            // Only an exact key match is found: the concrete type or an interface from the cache.
            if (_contextMap.TryGetValue(key, out moduleContext))
                return (T)moduleContext;
            else
            {
                // A missing context gives default(T), null for reference types; callers have to
                // check for it.
                return default(T);
            }

        }
    }
}
