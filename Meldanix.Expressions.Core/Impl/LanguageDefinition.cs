/*
 * Keeps a registry of constants, variables and functions for an expression language, checks each
 * new entry, and then builds a language from it. Every piece of mutable state lives in one private
 * Data object. The public constructor fills it with standard constants and any chosen standard
 * function groups. DeepClone and AsReadOnly give their results their own deep copy of that object.
 * CreateLanguage passes a read-only snapshot together with arrays taken from the registry lists
 * into a Language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Expressions.Core.StandardFunctions;
using Meldanix.Common;
using Meldanix.Localization;

namespace Meldanix.Expressions.Core.Impl
{
    /// <summary>
    /// Serves as both the editable definition and its own clone source; read-only access goes
    /// through the nested ReadOnlyImpl, which has no Add methods.
    /// </summary>
    internal class LanguageDefinition : ILanguageDefinition, IReadOnlyLanguageDefinition, IDeepCloneable<ILanguageDefinition>
    {
        /// <summary>
        /// Holds the lists and options; the private constructor stores a given Data as is, so two
        /// definitions built that way share one Data.
        /// </summary>
        private readonly Data _data;
        private readonly IExpressionUtilsInternal _expressionUtils;

        /// <summary>
        /// Options are stored before the standard entries are added. Constants are added before
        /// functions, but duplicate checks run only within one list, so a function may share a name
        /// with a constant.
        /// </summary>
        public LanguageDefinition(CreateLanguageDefinitionOptions options, IExpressionUtilsInternal expressionUtils)
        {
            Guard.VerifyArgumentNotNull(expressionUtils, nameof (expressionUtils));
            _data = new Data();
            _data._langDefOptions = options;
            _expressionUtils = expressionUtils;
            AddStandardConstants(options.IncludeNewLineConstant);
            AddStandardVariables();
            AddStandardFunctions(options.IncludeFunctionCategories);
        }

        /// <summary>
        /// Wraps existing data without copying it and without adding standard entries; DeepClone
        /// and ReadOnlyImpl.CreateLanguage use this.
        /// </summary>
        private LanguageDefinition(Data data, IExpressionUtilsInternal expressionUtils)
        {
            Guard.VerifyArgumentNotNull(expressionUtils, nameof (expressionUtils));
            _data = data;
            _expressionUtils = expressionUtils;
        }

        /// <summary>
        /// Each read returns a new array, so changing the array does not change the definition, but
        /// its elements are the registered objects themselves.
        /// </summary>
        public ILanguageConstant[] Constants => _data._constantList.ToArray();
        public ILanguageVariable[] Variables => _data._variableList.ToArray();
        public ILanguageFunctionList Functions => new LanguageFunctionList(_data._functionList);

        /// <summary>
        /// The description is not checked here, unlike in AddFunction; the standard True and False
        /// constants pass string.Empty.
        /// </summary>
        public ILanguageConstant AddConstant(string name, object value, string description)
        {
            Guard.StringIsNotNullOrWhitespace(name, nameof (name));
            // Null constant values are rejected.
            Guard.VerifyArgumentNotNull(value, nameof (value));

            foreach (ILanguageConstant constant in _data._constantList)
            {
                // Names are unique ignoring case, so "true" cannot be added beside the standard
                // "True".
                if (string.Equals(constant.Name, name, StringComparison.InvariantCultureIgnoreCase))
                    throw new ArgumentException($"Invalid constant {name}");
            }

            LanguageConstant constant1 = new LanguageConstant(name, value, description, _expressionUtils);
            _data._constantList.Add(constant1);
            return constant1;
        }

        /// <summary>
        /// Registers a variable with no UI provider.
        /// </summary>
        public ILanguageVariable AddVariable(string regex, GetVariableValueDelegate fnGetValue)
        {
            return AddVariable(regex, fnGetValue, null);
        }

        /// <summary>
        /// A variable is keyed by its regex rather than by a name; the regex must not be blank.
        /// </summary>
        public ILanguageVariable AddVariable(string regex, GetVariableValueDelegate fnGetValue,
            ILanguageVariableUIProvider uiProvider)
        {
            Guard.StringIsNotNullOrWhitespace(regex, nameof (regex));
            Guard.VerifyArgumentNotNull(fnGetValue, nameof (fnGetValue));

            foreach (ILanguageVariable variable in _data._variableList)
            {
                // Variables are told apart by regex, compared without case.
                if (string.Equals(variable.Regex, regex, StringComparison.InvariantCultureIgnoreCase))
                    throw new ArgumentException($"Invalid variable {regex}");
            }

            LanguageVariable variable1 = new LanguageVariable(regex, fnGetValue, uiProvider, _expressionUtils);
            _data._variableList.Add(variable1);
            return variable1;
        }

        /// <summary>
        /// Unlike a constant, a function needs a description that is not blank, and every parameter
        /// needs a name that is not blank.
        /// </summary>
        public ILanguageFunction AddFunction(string functionName, IEnumerable<ILanguageFunctionParameter> parameterList, string description, CallLanguageFunctionDelegate fnInvoke)
        {
            Guard.StringIsNotNullOrWhitespace(functionName, nameof (functionName));
            Guard.VerifyArgumentNotNull(parameterList, nameof (parameterList));
            Guard.StringIsNotNullOrWhitespace(description, nameof (description));
            Guard.VerifyArgumentNotNull(fnInvoke, nameof (fnInvoke));

            foreach (ILanguageFunction function in _data._functionList)
            {
                if (string.Equals(function.Name, functionName, StringComparison.InvariantCultureIgnoreCase))
                    throw new ArgumentException($"Invalid function {functionName}");
            }

            // Once one parameter is optional, every later one must be optional too: (a, b?, c?)
            // passes, (a, b?, c) throws.
            bool isAnyOptional = false;            
            // The sequence is enumerated here and again by ToArray below, so it is walked twice.
            foreach (ILanguageFunctionParameter parameter in parameterList)
            {
                if (string.IsNullOrWhiteSpace(parameter.Name))
                    throw new ArgumentException("Invalid parameter name");
                
                // Once the flag turns true it stays true; for (a, b?, c?) it flips at b, and c
                // passes because it is also optional.
                if (!isAnyOptional)
                {
                    isAnyOptional = parameter.IsOptional;
                }
                else
                {
                    if (!parameter.IsOptional)
                        throw new ArgumentException($"Parameter {parameter.Name} must be optional as it appears after another optional parameter");
                }
            }
            
            // The parameters are copied to an array, so later changes to the caller's sequence do
            // not affect the function.
            LanguageFunction function1 = new LanguageFunction(functionName, description, parameterList.ToArray(), fnInvoke, _expressionUtils);
            _data._functionList.Add(function1);
            return function1;
        }

        /// <summary>
        /// The extension is handed this editable definition itself, not a copy. Nothing here rolls
        /// back entries it added before an exception.
        /// </summary>
        public void AddLanguageExtension(ILanguageExtension extension)
        {
            Guard.VerifyArgumentNotNull(extension, nameof (extension));
            extension.AddToLanguageDefinition(this);
        }

        /// <summary>
        /// Constants are added in a fixed order: True, False, then NewLine only when the option is
        /// set, then DQuote. The Constants array follows this order.
        /// </summary>
        private void AddStandardConstants(bool inclueNewLine)
        {
            // Standard constants go through AddConstant, so a host cannot later add a constant
            // with the same name.
            AddConstant("True", true, string.Empty);
            AddConstant("False", false, string.Empty);
            if (inclueNewLine)
                AddConstant("NewLine", Environment.NewLine, Strings.GetString("STR_RE_NEWLINE_CONST_DESC"));
            AddConstant("DQuote", "\"", Strings.GetString("STR_RE_DQUOTE_CONST_DESC"));
        }

        /// <summary>
        /// Adds no standard variables, so a new definition starts with an empty variable list.
        /// </summary>
        private void AddStandardVariables()
        {
        }

        /// <summary>
        /// Categories are flags; each set flag adds its group, and a name clash between groups
        /// throws from AddFunction.
        /// </summary>
        private void AddStandardFunctions(StandardFunctionCategories includeCategories)
        {
            // Each flag is tested on its own, in a fixed order; with General and Numeric set, the
            // general group is added first and then the numeric group.
            if (FlagUtility.IsFlagSet(includeCategories, StandardFunctionCategories.General))
            {
                // Each group's object gets the shared expression utilities and is then handed,
                // along with this definition, to AddFunctions.
                GeneralFunctions impl = new GeneralFunctions(_expressionUtils);
                _expressionUtils.AddFunctions(this, impl);
            }

            if (FlagUtility.IsFlagSet(includeCategories, StandardFunctionCategories.String))
            {
                StringFunctions impl = new StringFunctions(_expressionUtils);
                _expressionUtils.AddFunctions(this, impl);
            }
            
            if (FlagUtility.IsFlagSet(includeCategories, StandardFunctionCategories.Numeric))
            {
                NumericFunctions impl = new NumericFunctions(_expressionUtils);
                _expressionUtils.AddFunctions(this, impl);
            }
            
            if (FlagUtility.IsFlagSet(includeCategories, StandardFunctionCategories.DateTime))
            {
                DateTimeFunctions impl = new DateTimeFunctions(_expressionUtils);
                _expressionUtils.AddFunctions(this, impl);
            }
            
            if (FlagUtility.IsFlagSet(includeCategories, StandardFunctionCategories.Conversion))
            {
                ConversionFunctions impl = new ConversionFunctions(_expressionUtils);
                _expressionUtils.AddFunctions(this, impl);
            }
        }

        public ILanguage CreateLanguage()
        {
            // The language gets a deep-cloned read-only definition, so later edits to this
            // definition do not reach it.
            return CreateLanguage(AsReadOnly(), _data);
        }

        /// <summary>
        /// The language receives the given read-only view plus fresh arrays built from the lists of
        /// the given data.
        /// </summary>
        private ILanguage CreateLanguage(IReadOnlyLanguageDefinition langDef, Data data)
        {
            return new Language(langDef, data._constantList.ToArray(), data._variableList.ToArray(), data._functionList.ToArray(), _expressionUtils);
        }

        /// <summary>
        /// The copy has its own lists and options, so adding to this definition later does not
        /// change a view returned earlier.
        /// </summary>
        public IReadOnlyLanguageDefinition AsReadOnly()
        {
            // Each call returns a snapshot; it does not track later edits.
            return new ReadOnlyImpl(_data.DeepClone(), _expressionUtils);
        }

        /// <summary>
        /// Returns an editable definition whose data is an independent deep copy; standard entries
        /// are not added again, because the copy already holds them.
        /// </summary>
        public ILanguageDefinition DeepClone()
        {
            return new LanguageDefinition(_data.DeepClone(), _expressionUtils);
        }

        /// <summary>
        /// Groups the options with the three registries so that one object can be cloned or shared
        /// as a whole.
        /// </summary>
        private class Data : IDeepCloneable<Data>
        {
            /// <summary>
            /// Not readonly, because the public constructor and DeepClone set it only after the
            /// Data is created.
            /// </summary>
            public CreateLanguageDefinitionOptions _langDefOptions;
            public readonly List<ILanguageConstant> _constantList = new List<ILanguageConstant>();
            public readonly List<ILanguageVariable> _variableList = new List<ILanguageVariable>();
            public readonly List<ILanguageFunction> _functionList = new List<ILanguageFunction>();

            public Data()
            {
            }

            /// <summary>
            /// Each entry is cast to its cloneable interface, so an entry that does not implement
            /// it throws InvalidCastException, and the copy is then discarded. The copies keep the
            /// source order.
            /// </summary>
            public Data DeepClone()
            {
                Data data = new Data();
                
                foreach (ILanguageConstant constant in _constantList)
                    data._constantList.Add(((IDeepCloneable<ILanguageConstant>)constant).DeepClone());
                
                foreach (ILanguageVariable variable in _variableList)
                    data._variableList.Add(((IDeepCloneable<ILanguageVariable>)variable).DeepClone());
                
                foreach (ILanguageFunction function in _functionList)
                    data._functionList.Add(((IDeepCloneable<ILanguageFunction>)function).DeepClone());

                // Options are cloned last; a Data without options would throw here.
                data._langDefOptions = _langDefOptions.DeepClone();
                return data;
            }
        }

        /// <summary>
        /// Exposes only getters and CreateLanguage over the data it is given, which AsReadOnly
        /// supplies as a private deep copy.
        /// </summary>
        private class ReadOnlyImpl : IReadOnlyLanguageDefinition
        {
            private readonly Data _data;
            private readonly IExpressionUtilsInternal _expressionUtils;

            public ReadOnlyImpl(Data data, IExpressionUtilsInternal expressionUtils)
            {
                _data = data;
                _expressionUtils = expressionUtils;
            }

            public ILanguageConstant[] Constants => _data._constantList.ToArray();

            public ILanguageVariable[] Variables => _data._variableList.ToArray();

            public ILanguageFunctionList Functions => new LanguageFunctionList(_data._functionList);

            public ILanguage CreateLanguage()
            {
                // A wrapper definition is built over the same data so the language can be created
                // without cloning again.
                var langDef = new LanguageDefinition(_data, _expressionUtils);
                // Passes itself as the read-only definition, so the language and this view refer
                // to the same Data.
                return langDef.CreateLanguage(this, _data);
            }
        }
    }
}
