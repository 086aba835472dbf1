using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Expressions.Core.Impl
{
    /// <summary>
    /// This is an implementation of the IEvaluateContext interface that is needed by the base
    /// classes of any IModule implementation we don't create (such as our ExpressionsService module
    /// server). Since we don't create all the stuff we might be tested to those items requiring a
    /// non-null context, I'm creating this class and doing the little bit of work to make at least some
    /// things work, which would be better implementations than returning null or throwing a
    /// NotImplementedException.
    /// </summary>
    class EvaluateContextForExternalComponent : IEvaluateContext
    {
        /// <summary>
        /// The empty arrays and function list are static and handed out by every fake, so callers
        /// must not write into the arrays.
        /// </summary>
        private static readonly ILanguageConstant[] _emptyConstantList = new ILanguageConstant[0];
        /// <summary>
        /// One shared empty function list backs both the fake language and the fake definition.
        /// </summary>
        private static readonly ILanguageFunctionList _emptyFunctionList = new FakeLanguageFunctionList();
        private static readonly ILanguageVariable[] _emptyVariableList = new ILanguageVariable[0];

        //
        // provide NotImplementedException versions of the interfaces we can get away with doing this for
        //
        private static readonly IReadOnlyLanguageDefinition _fakeReadOnlyLanguageDef = new FakeReadOnlyLanguageDefinition();
        /// <summary>
        /// These fakes are statics shared by all instances; any state added to them would be seen
        /// by every context.
        /// </summary>
        private static readonly ILanguage _fakeLanguage = new FakeLanguage();
        /// <summary>
        /// Built once per AppDomain, so the fake evaluator's constructor cost is paid only on first
        /// use of this class.
        /// </summary>
        private static readonly IEvaluator _fakeEvaluator = new FakeEvaluator();

        /// <summary>
        /// Construct a new execution context
        /// </summary>
        /// <param name="mode">Optional evaluation mode to use for the execution</param>
        /// <param name="trace">optional logger to receive trace information.</param>
        public EvaluateContextForExternalComponent(EvaluatorMode mode,
                                                   ITrace trace)
            : this(mode,
                   Enumerable.Empty<IModuleEvaluateContext>(),
                   trace)
        {
        }

        /// <summary>
        /// Maps each module context's concrete type and each interface from
        /// ModuleEvaluateContextInterfaceCache to the same context, so GetContext can look it up by
        /// either key.
        /// </summary>
        private readonly Dictionary<Type, IModuleEvaluateContext> _contextMap = new Dictionary<Type, IModuleEvaluateContext>();

        /// <summary>
        /// Construct a new execution context
        /// </summary>
        /// <param name="mode">Optional evaluation mode to use for the execution</param>
        /// <param name="moduleContextList">additional evaluation contexts to supply for the expression.</param>
        /// <param name="trace">optional logger to receive trace information.</param>
        public EvaluateContextForExternalComponent(EvaluatorMode mode,
                                                   IEnumerable<IModuleEvaluateContext> moduleContextList,
                                                   ITrace trace)
        {
            // Mode and Trace are stored as given; unlike EvaluatorContext, a null trace is not
            // replaced here, so Trace may be null.
            this.Mode = mode;
            this.Trace = trace;
            // moduleContextList must not be null; it is enumerated with no guard.
            foreach (IModuleEvaluateContext moduleContext in moduleContextList)
            {
                Type type = moduleContext.GetType();
                // Dictionary.Add throws ArgumentException on a duplicate key, so two contexts of
                // the same type, or two sharing an interface from the cache, fail construction.
                _contextMap.Add(type, moduleContext);

                foreach (Type iType in ModuleEvaluateContextInterfaceCache.GetInterfaces(type))
                    _contextMap.Add(iType, moduleContext);
            }
        }

        /// <summary>
        /// The Evaluator that are we associated with.
        /// </summary>
        public IEvaluator Evaluator
        {
            // Always the shared fake evaluator; its language members work, but its Evaluate, Test,
            // Validate and CreateTestContext members throw NotImplementedException.
            get { return _fakeEvaluator; }
        }

        public string ExpressionText
        {
            // There is no real expression behind this context, so the text is always empty.
            get { return string.Empty; }
        }

        /// <summary>
        /// The language that defines the expression.
        /// </summary>
        public ILanguage Language
        {
            get { return _fakeLanguage; }
        }

        /// <summary>
        /// The language definition that defines the expression.
        /// </summary>
        public IReadOnlyLanguageDefinition LanguageDefinition
        {
            get { return _fakeReadOnlyLanguageDef; }
        }

        /// <summary>
        /// The evaluator mode being used.
        /// </summary>
        public EvaluatorMode Mode { get; }

        /// <summary>
        /// Get all additional module contexts that were passed in.
        /// </summary>
        public IModuleEvaluateContext[] ModuleContexts
        {
            get
            {
                // Distinct is needed because one context is stored once under its concrete type
                // and again under each interface.
                return _contextMap.Values.Distinct().ToArray();
            }
        }


        /// <summary>
        /// The implementation of tracing. This member is optional and may be null, in which case
        /// no tracing will occur.
        /// </summary>
        public ITrace Trace { get; }

        /// <summary>
        /// Get a context of the specified type. If the context is not present, the return value will be null.
        /// </summary>
        /// <typeparam name="T">The type of the context to retrieve.</typeparam>
        /// <returns>The context</returns>
        public T GetContext<T>() where T : IModuleEvaluateContext
        {
            // The lookup is by exact key, so T must be the concrete type or one of the interfaces
            // the cache returned; a base class not in that list finds nothing.
            Type key = typeof(T);
            IModuleEvaluateContext moduleContext;
            if (_contextMap.TryGetValue(key, out moduleContext))
                return (T)moduleContext;
            else
            {
                // A missing context gives default(T), which is null for the interface and class
                // types used here.
                return default(T);
            }

        }
        /// <summary>
        /// Only Options, VariantAPI and the language members work; every evaluating member throws
        /// NotImplementedException.
        /// </summary>
        private class FakeEvaluator : IEvaluator
        {
            public FakeEvaluator()
            {
                // The variant API and default options are built from one provider instance, so
                // Options and VariantAPI match.
                IVariantAPIProvider variantAPIProvider = new VariantAPIProvider();
                VariantAPI = variantAPIProvider.GetVariantAPI();

                IEvaluatorOptionsProvider evaluatorOptionsProvider = new EvaluatorOptionsProvider(variantAPIProvider);
                Options = evaluatorOptionsProvider.GetDefaultEvaluatorOptions();
            }

            public ILanguage Language
            {
                get { return _fakeLanguage; }
            }

            public IReadOnlyLanguageDefinition LanguageDefinition
            {
                get { return _fakeReadOnlyLanguageDef; }
            }

            public EvaluatorOptions Options { get; }

            public ITestContext CreateTestContext(string expression)
            {
                throw new NotImplementedException();
            }

            public ITestContext CreateTestContext(IEnumerable<ITestVariable> variables)
            {
                throw new NotImplementedException();
            }

            public ITestContext CreateTestContext(string expression, ITestContext inheritVariableValuesFromContext)
            {
                throw new NotImplementedException();
            }

            public IVariantAPI VariantAPI { get; }

            public object Evaluate(string expression)
            {
                throw new NotImplementedException();
            }

            public object Evaluate(string expression, IEnumerable<IModuleEvaluateContext> contextList)
            {
                throw new NotImplementedException();
            }

            public object Evaluate(string expression, IModuleEvaluateContext context)
            {
                throw new NotImplementedException();
            }

            public object Test(string expression, ITestContext testContext)
            {
                throw new NotImplementedException();
            }

            public object Test(string expression, ITestContext testContext, IEnumerable<IModuleEvaluateContext> contextList)
            {
                throw new NotImplementedException();
            }

            public object Test(string expression, ITrace trace, ITestContext testContext, IEnumerable<IModuleEvaluateContext> contextList)
            {
                throw new NotImplementedException();
            }

            public bool Validate(string expression, out IValidateResults results)
            {
                throw new NotImplementedException();
            }

            public IVariableToken[] GetVariablesUsedInExpression(string expression)
            {
                throw new NotImplementedException();
            }
        }


        /// <summary>
        /// Reports no constants, functions or variables, and throws when asked to create an
        /// evaluator.
        /// </summary>
        private class FakeLanguage : ILanguage
        {
            public FakeLanguage()
            {
            }

            public ILanguageConstant[] Constants
            {
                get { return _emptyConstantList; }
            }

            public IReadOnlyLanguageDefinition Definition
            {
                get { return _fakeReadOnlyLanguageDef; }
            }

            public ILanguageFunctionList Functions
            {
                get { return _emptyFunctionList; }
            }

            public ILanguageVariable[] Variables
            {
                get { return _emptyVariableList; }
            }

            public IEvaluator CreateEvaluator()
            {
                throw new NotImplementedException();
            }

            public IEvaluator CreateEvaluator(EvaluatorOptions options)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// An empty language definition that throws when asked to create a language.
        /// </summary>
        private class FakeReadOnlyLanguageDefinition : IReadOnlyLanguageDefinition
        {
            public FakeReadOnlyLanguageDefinition()
            {
            }

            public ILanguageConstant[] Constants
            {
                get { return _emptyConstantList; }
            }

            public ILanguageFunctionList Functions
            {
                get { return _emptyFunctionList; }
            }

            public ILanguageVariable[] Variables
            {
                get { return _emptyVariableList; }
            }

            public ILanguage CreateLanguage()
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// An always-empty function list: Length is 0, lookups return false with a null result, and
        /// any index is out of range.
        /// </summary>
        private class FakeLanguageFunctionList : ILanguageFunctionList
        {
            public FakeLanguageFunctionList()
            {
            }

            public ILanguageFunction this[int index]
            {
                get
                {
                    // With no entries, every index, 0 included, is out of range.
                    throw new ArgumentOutOfRangeException("index");
                }
            }

            public int Length
            {
                get { return 0; }
            }

            public IEnumerator<ILanguageFunction> GetEnumerator()
            {
                return Enumerable.Empty<ILanguageFunction>().GetEnumerator();
            }

            public bool TryFindByFunctionName(string functionName, out ILanguageFunction function)
            {
                function = null;
                return false;
            }

            public bool TryFindByTokenName(string tokenName, out ILanguageFunction function)
            {
                function = null;
                return false;
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return Enumerable.Empty<ILanguageFunction>().GetEnumerator();
            }
        }
    }
}
