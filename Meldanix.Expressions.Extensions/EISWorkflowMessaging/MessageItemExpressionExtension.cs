/*
 * Exposes one string value to expressions under the variable names InParam, XPathResult and
 * ParamStr. AddToLanguageDefinition registers those names with GetStringValue as the resolver and
 * adds any attributed functions via IExpressionUtils. The host then wraps a parameter value with
 * CreateContext and passes that context to evaluation, where GetStringValue reads it back. A
 * nested UI provider offers a single IntelliPrompt entry, $InParam, for the editor. Only the
 * shared singleton Instance exists, since the constructor is private.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Localization;

namespace Meldanix.Expressions.Extensions.EISWorkflowMessaging
{
    /// <summary>
    /// Adds Message Item functionality to expressions.  
    /// </summary>
    /// <example>myList = $InParam</example>
    public class MessageItemExpressionExtension : ILanguageExtension
    {
        /// <summary>
        /// The instance of this object
        /// </summary>
        public static MessageItemExpressionExtension Instance
        {
            get { return _instance; }
        }
        /// <summary>
        /// Declared above _uiProvider on purpose: static initializers run in textual order, so
        /// Instance is already set when _uiProvider's constructor receives it, and swapping the two
        /// lines would pass null.
        /// </summary>
        private static readonly MessageItemExpressionExtension _instance = new MessageItemExpressionExtension();

        private static readonly ILanguageVariableUIProvider _uiProvider = new LanguageVariableUIProviderImpl(Instance);

        private MessageItemExpressionExtension()
        {
            _expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();
        }

        /// <summary>
        /// Adds this extension to the language definition
        /// </summary>
        /// <param name="langDef">The language definition to which this extension will be added</param>
        public void AddToLanguageDefinition(ILanguageDefinition langDef)
        {
            // Every name in the pattern maps to GetStringValue, which ignores the name, so
            // InParam, XPathResult and ParamStr all yield the same stored string.
            langDef.AddVariable(XPathResultExpressionTag, GetStringValue, _uiProvider);
            // add all Functions to the langDef
            _expressionUtils.AddFunctions(langDef, this);
        }

        /// <summary>
        /// Creates a context that can be passed to the language to provide access to this extension.
        /// </summary>
        /// <param name="parameterValue">string containing the Input parameter value</param>
        /// <returns>
        /// The context
        /// </returns>
        public IModuleEvaluateContext CreateContext(object parameterValue)
        {
            // The value is stored as its ToString() result, so a number 42 is later read back as
            // the string "42"; parameterValue must not be null, or ToString() throws
            // NullReferenceException here.
            return new ContextImpl(parameterValue.ToString());
        }

        private class LanguageVariableUIProviderImpl : ILanguageVariableUIProvider
        {
            private readonly ILanguageVariableUI_IntelliPromptProvider _intelliPromptProvider;

            public LanguageVariableUIProviderImpl(MessageItemExpressionExtension langExtension)
            {
                // Passes itself so each IntelliPrompt item can point back to this provider through
                // UserInterfaceProvider.
                _intelliPromptProvider = new IntelliPromptProviderImpl(this, langExtension);
            }

            public string RegexPattern
            {
                get { return @"\b(InParam)\b|"; }
            }

            public ILanguageVariableUI_TooltipProvider TooltipProvider
            {
                get { return null; }
            }

            public ILanguageVariableUI_IntelliPromptProvider IntelliPromptProvider
            {
                get { return _intelliPromptProvider; }
            }

            public ILanguageVariableUI_TestProvider TestProvider
            {
                get { return null; }
            }

            private class IntelliPromptProviderImpl : ILanguageVariableUI_IntelliPromptProvider
            {
                private readonly ILanguageVariableUIProvider _uiProvider;
                private readonly MessageItemExpressionExtension _langExtension;

                public IntelliPromptProviderImpl(ILanguageVariableUIProvider uiProvider,
                    MessageItemExpressionExtension langExtension)
                {
                    _uiProvider = uiProvider;
                    _langExtension = langExtension;
                }

                public string TabCaption
                {
                    get { return string.Empty; }
                }

                public IEnumerable<ILanguageVariableUI_IntelliPromptItem> Items
                {
                    get
                    {
                        // Builds a fresh item on each enumeration; the list always holds exactly
                        // this one entry.
                        yield return new IntelliPromptItemImpl(_uiProvider);
                    }
                }

                private class IntelliPromptItemImpl : ILanguageVariableUI_IntelliPromptItem
                {
                    private readonly ILanguageVariableUIProvider _uiProvider;

                    public IntelliPromptItemImpl(ILanguageVariableUIProvider uiProvider)
                    {
                        _uiProvider = uiProvider;
                    }

                    public ILanguageVariableUIProvider UserInterfaceProvider
                    {
                        get { return _uiProvider; }
                    }

                    public Uri ImageUri
                    {
                        get { return null; }
                    }

                    public string Caption
                    {
                        get { return "$InParam"; }
                    }

                    public string Description
                    {
                        get { return Strings.GetString("STR_RC_RESULT_OF_ABOVE_SELECTION"); }
                    }

                    /// <summary>
                    /// The caption carries a $ while the inserted text does not; InParam is the
                    /// name contained in the pattern registered by AddToLanguageDefinition.
                    /// </summary>
                    public string InsertText
                    {
                        get { return "InParam"; }
                    }
                }
            }
        }

        private const string XPathResultExpressionTag = "InParam|XPathResult|ParamStr";

        /// <summary>
        /// Resolver for all three variable names; variableName is not consulted. The evaluation
        /// context must include a ContextImpl made by CreateContext, otherwise this throws.
        /// </summary>
        private static object GetStringValue(IEvaluateContext context, string variableName)
        {
            var ctx = context.GetContext<ContextImpl>();
            if (ctx == null)
            {
                throw new Exception("Expression Message Item context was not specified");
            }

            return ctx.GetStringValue();
        }

        /// <summary>
        /// Holds the parameter string for one evaluation; the field is readonly, so the value
        /// cannot change after construction.
        /// </summary>
        private class ContextImpl : IModuleEvaluateContext
        {
            private readonly string _stringParam;

            public ContextImpl(string parameterValue)
            {
                _stringParam = parameterValue;
            }

            public object GetStringValue()
            {
                return _stringParam;
            }
        }

        #region Service Provider objects

        private readonly IExpressionUtils _expressionUtils;

        #endregion
    }
}
