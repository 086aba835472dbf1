/*
 * Builds a keyword-variable extension for an expression language, in two forms. The shared
 * EvaluationInstance registers the keyword token pattern and, through a per-document ContextImpl,
 * turns each matched token into a keyword ID whose value is read from the document.
 * CreateForConfiguration builds an instance filled with known keyword types, so its nested UI
 * providers can offer tooltips, completion items and test-variable entries. Both forms parse the
 * ID the same way, by dropping the two-character "%K" prefix and reading the rest as a 64-bit
 * integer.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Meldanix.Expressions;
using Meldanix.Expressions.Extensions;
using Meldanix.Localization;
using Meldanix.Keywords;
using Meldanix.Common;
using Meldanix.Common.Core;
using Document = Meldanix.IDocument;

namespace Meldanix.Expressions.Extensions.Core
{
    public partial class KeywordExtension : ILanguageExtension
    {
        #region [ Singleton Pattern ]

        /// <summary>
        /// Used only for the evaluation singleton, so the keyword-type map stays empty and
        /// _uiProvider stays null; a definition built from this instance registers the variable
        /// with no UI provider.
        /// </summary>
        private KeywordExtension()
        {
            IExpressionUtils expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();

            // Builds "%K" followed by five digit-class fragments, with "+" applied to the last
            // one, so a token needs at least five digits after the prefix.
            KeywordLexToken = "%K"
                + expressionUtils.BuildClassesRegexString(RegexClass.Digit)
                + expressionUtils.BuildClassesRegexString(RegexClass.Digit)
                + expressionUtils.BuildClassesRegexString(RegexClass.Digit)
                + expressionUtils.BuildClassesRegexString(RegexClass.Digit)
                + expressionUtils.BuildClassesRegexString(RegexClass.Digit)
                + "+";
        }

        /// <summary>
        /// Configuration constructor: copies the supplied keyword types into the ID map before
        /// creating the UI provider, whose nested providers read that map.
        /// </summary>
        private KeywordExtension(IEnumerable<ExpressionKeywordType> keywordTypeList)
        {
            Guard.VerifyArgumentNotNull(keywordTypeList, "keywordTypeList");

            IExpressionUtils expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();

            KeywordLexToken = "%K"
                + expressionUtils.BuildClassesRegexString(RegexClass.Digit)
                + expressionUtils.BuildClassesRegexString(RegexClass.Digit)
                + expressionUtils.BuildClassesRegexString(RegexClass.Digit)
                + expressionUtils.BuildClassesRegexString(RegexClass.Digit)
                + expressionUtils.BuildClassesRegexString(RegexClass.Digit)
                + "+";

            // Indexer assignment rather than Add means a repeated ID does not throw; the later
            // entry replaces the earlier one.
            foreach (ExpressionKeywordType keywordType in keywordTypeList)
            {
                _id2KeywordType[keywordType.ID] = keywordType;
            }

            _uiProvider = new LanguageVariableUIProviderImpl(this);
        }

        /// <summary>
        /// Created once, when the type is initialised, and shared by every caller of
        /// EvaluationInstance.
        /// </summary>
        private static readonly KeywordExtension _runtimeInstance = new KeywordExtension();

        public static KeywordExtension EvaluationInstance
        {
            get { return _runtimeInstance; }
        }

        /// <summary>
        /// Each call returns a new instance with its own map, so separate configurations do not
        /// share keyword types.
        /// </summary>
        public static KeywordExtension CreateForConfiguration(IEnumerable<ExpressionKeywordType> keywordTypeList)
        {
            return new KeywordExtension(keywordTypeList);
        }

        #endregion

        /// <summary>
        /// Maps keyword-type ID to its definition; the tooltip, completion and test providers all
        /// look names, IDs and data types up here.
        /// </summary>
        private readonly Dictionary<long, ExpressionKeywordType> _id2KeywordType = new Dictionary<long, ExpressionKeywordType>();

        #region [ Language Definition ]

        private readonly ILanguageVariableUIProvider _uiProvider;

        private readonly String KeywordLexToken = String.Empty;

        /// <summary>
        /// Ties the token regex to the static value getter and to the UI provider, which is null
        /// for the evaluation instance.
        /// </summary>
        public void AddToLanguageDefinition(ILanguageDefinition langDef)
        {
            langDef.AddVariable(KeywordLexToken, GetKeywordVariableValue, _uiProvider);
        }

        #endregion

        #region [ Language Evaluation ]

        private partial class ContextImpl : IModuleEvaluateContext
        {
            /// <summary>
            /// The document whose keyword values are read when variables are evaluated.
            /// </summary>
            private readonly Document _document;

            public ContextImpl(Document document)
            {
                _document = document;
            }
        }

        /// <summary>
        /// Gives each document its own context, which GetKeywordVariableValue later fetches back
        /// from the evaluate context.
        /// </summary>
        public IModuleEvaluateContext CreateContext(Document document)
        {
            return new ContextImpl(document);
        }

        /// <summary>
        /// Called by the language for every matched keyword token. It needs the ContextImpl that
        /// CreateContext produced for the same document, and throws when none is present.
        /// </summary>
        private static object GetKeywordVariableValue(IEvaluateContext context, String variableName)
        {
            ContextImpl keywordContext = context.GetContext<ContextImpl>();
            if (keywordContext == null)
            {
                throw new Exception("Keyword context was not specified");
            }

            // Drops the "%K" prefix and parses the digits, for example "%K00123" becomes 123.
            // Leading zeros are ignored, and a value outside the Int64 range makes Convert throw.
            long keywordTypeID = Convert.ToInt64(variableName.Substring(2));
            return keywordContext.GetKeywordValue(keywordTypeID);
        }

        /// <summary>
        /// Maps a keyword data type to the CLR type code that tests use by default. For example,
        /// Numeric9 gives Int64, Currency gives Double, Date gives DateTime, and any type not
        /// listed gives String.
        /// </summary>
        private static TypeCode GetTypeCodeForKeywordType(KeywordDataType dataType)
        {
            TypeCode defaultTypeCode = TypeCode.String;
            switch (dataType)
            {
                case KeywordDataType.Numeric20:
                case KeywordDataType.Numeric9:     defaultTypeCode = TypeCode.Int64;    break;
                case KeywordDataType.Currency:
                case KeywordDataType.FloatingPoint:
                case KeywordDataType.SpecificCurrency: defaultTypeCode = TypeCode.Double; break;
                case KeywordDataType.Date:
                case KeywordDataType.DateTime: defaultTypeCode = TypeCode.DateTime; break;
                default:                           defaultTypeCode = TypeCode.String; break;
            }
            return defaultTypeCode;
        }

        #endregion

        #region [ Language Editing ]

        /// <summary>
        /// Bundles the tooltip, completion and test providers. Each one holds the owning extension
        /// so it can read the ID map.
        /// </summary>
        private class LanguageVariableUIProviderImpl : ILanguageVariableUIProvider
        {
            public LanguageVariableUIProviderImpl(KeywordExtension langExtension)
            {
                _tooltipProvider = new TooltipProviderImpl(langExtension);
                // Passes itself in so each completion item can report the provider it belongs to.
                _intelliPromptProvider = new IntelliPromptProviderImpl(this, langExtension);
                _testProvider = new TestProviderImpl(langExtension);
            }

            #region [ ILanguageVariableUIProvider ]

            public String RegexPattern
            {
                // States the same shape as KeywordLexToken directly: "%K" and five or more digits.
                get { return @"%K\d{5,}"; }
            }

            private readonly ILanguageVariableUI_TooltipProvider _tooltipProvider;
            public ILanguageVariableUI_TooltipProvider TooltipProvider
            {
                get { return _tooltipProvider; }
            }

            private readonly ILanguageVariableUI_IntelliPromptProvider _intelliPromptProvider;
            public ILanguageVariableUI_IntelliPromptProvider IntelliPromptProvider
            {
                get { return _intelliPromptProvider; }
            }

            private readonly ILanguageVariableUI_TestProvider _testProvider;
            public ILanguageVariableUI_TestProvider TestProvider
            {
                get { return _testProvider; }
            }

            #endregion

            private class TooltipProviderImpl : ILanguageVariableUI_TooltipProvider
            {
                private readonly KeywordExtension _langExtension;

                public TooltipProviderImpl(KeywordExtension langExtension)
                {
                    _langExtension = langExtension;
                }

                /// <summary>
                /// Returns true for any text starting with "%K", even when the ID is unknown. In
                /// that case the tooltip stays null, and only text without the prefix gets false.
                /// </summary>
                public bool TryGetToolTipforTokenText(string tokenText, out string tooltip)
                {
                    tooltip = null;
                    if (!tokenText.StartsWith("%K"))
                    {
                        return false;
                    }

                    // Parses the digits after the prefix; text such as "%Kabc" makes Convert throw
                    // instead of returning false.
                    long keywordTypeID = Convert.ToInt64(tokenText.Substring(2));
                    ExpressionKeywordType keywordType;
                    if (_langExtension._id2KeywordType.TryGetValue(keywordTypeID, out keywordType))
                    {
                        tooltip = keywordType.Name;
                    }
                    return true;
                }
            }

            private class IntelliPromptProviderImpl: ILanguageVariableUI_IntelliPromptProvider
            {
                private readonly ILanguageVariableUIProvider _uiProvider;
                private readonly KeywordExtension _langExtension;

                public IntelliPromptProviderImpl(ILanguageVariableUIProvider uiProvider, KeywordExtension langExtension)
                {
                    _uiProvider = uiProvider;
                    _langExtension = langExtension;
                }

                public string TabCaption
                {
                    get { return Strings.GetString("STR_EXPR_KEYWORDS"); }
                }

                /// <summary>
                /// Built lazily, one item per configured keyword type in the dictionary's
                /// enumeration order; it is empty for the evaluation instance.
                /// </summary>
                public IEnumerable<ILanguageVariableUI_IntelliPromptItem> Items
                {
                    get
                    {
                        foreach (ExpressionKeywordType keywordType in _langExtension._id2KeywordType.Values)
                        {
                            yield return new IntelliPromptItemImpl(_uiProvider, keywordType);
                        }
                    }
                }

                private class IntelliPromptItemImpl: ILanguageVariableUI_IntelliPromptItem
                {
                    private readonly ILanguageVariableUIProvider _uiProvider;
                    private readonly ExpressionKeywordType _keywordType;

                    public IntelliPromptItemImpl(ILanguageVariableUIProvider uiProvider, ExpressionKeywordType keywordType)
                    {
                        _uiProvider = uiProvider;
                        _keywordType = keywordType;
                    }

                    #region ILanguageVariableUI_IntelliPromptItem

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
                        // Shows the name with the raw ID, for example "Invoice (42)".
                        get { return String.Format("{0} ({1})", _keywordType.Name, _keywordType.ID); }
                    }

                    public string Description
                    {
                        get { return null; }
                    }

                    public string InsertText
                    {
                        // Pads the ID to five digits so it matches the token pattern, for example
                        // 42 gives "%K00042". IDs with more digits are written in full, for
                        // example "%K123456".
                        get { return String.Format("%K{0:00000}", _keywordType.ID); }
                    }

                    #endregion
                }
            }

            private class TestProviderImpl: ILanguageVariableUI_TestProvider
            {
                private readonly KeywordExtension _langExtension;

                public TestProviderImpl(KeywordExtension langExtension)
                {
                    _langExtension = langExtension;
                }

                #region [ ILanguageVariableUI_TestProvider ]

                /// <summary>
                /// Unknown or unparsable-length tokens fall back to String, the same default
                /// GetTypeCodeForKeywordType uses for unlisted data types.
                /// </summary>
                public TypeCode GetDefaultTypeCodeForToken(IVariableToken token)
                {
                    ExpressionKeywordType keywordType;
                    if (TryGetExpressionKeywordTypeForToken(token, out keywordType))
                    {
                        return GetTypeCodeForKeywordType(keywordType.DataType);
                    }

                    return TypeCode.String;
                }

                public bool CanChangeTypeCodeForToken(IVariableToken token)
                {
                    return true;
                }

                public bool GetDefaultValueIsArrayForToken(IVariableToken token)
                {
                    return false;
                }

                public bool CanChangeValueIsArrayForToken(IVariableToken token)
                {
                    return true;
                }

                /// <summary>
                /// Adds the keyword name when the ID is known, for example "%K00042 (Invoice)".
                /// Otherwise it returns the token text unchanged.
                /// </summary>
                public string GetNameForToken(IVariableToken token)
                {
                    ExpressionKeywordType keywordType;
                    if (TryGetExpressionKeywordTypeForToken(token, out keywordType))
                    {
                        return token.Text + " (" + keywordType.Name + ")";
                    }
                    return token.Text;
                }

                public Boolean AvailableInAddVariableDlg
                {
                    get { return true; }
                }

                public String VariableTypeLabel
                {
                    get { return Strings.GetString("STR_RC_KEYWORD"); }
                }

                /// <summary>
                /// Lists every configured keyword type as an entry the user can add as a test
                /// variable.
                /// </summary>
                public System.Collections.Generic.IEnumerable<ILanguageVariableUI_TestItem> Items
                {
                    get
                    {
                        foreach (ExpressionKeywordType keywordType in _langExtension._id2KeywordType.Values)
                        {
                            yield return new TestItemImpl(keywordType);
                        }
                    }
                }

                /// <summary>
                /// Whatever the user typed is used as the token text without any reformatting or
                /// padding.
                /// </summary>
                public String GetTokenTextForUserEnteredValue(String userEnteredValue)
                {
                    return userEnteredValue;
                }

                #endregion

                /// <summary>
                /// Shared lookup for the test provider. Text shorter than two characters gives
                /// false; otherwise the characters after the prefix are parsed as an ID, as
                /// evaluation does, and looked up in the map. The first two characters are not
                /// checked to be "%K".
                /// </summary>
                private bool TryGetExpressionKeywordTypeForToken(IVariableToken token, out ExpressionKeywordType keywordType)
                {
                    keywordType = null;
                    if (token.Text.Length < 2)
                    {
                        return false;
                    }

                    long keywordTypeID = Convert.ToInt64(token.Text.Substring(2));
                    return _langExtension._id2KeywordType.TryGetValue(keywordTypeID, out keywordType);
                }

                private class TestItemImpl: ILanguageVariableUI_TestItem
                {
                    private readonly ExpressionKeywordType _keywordType;

                    public TestItemImpl(ExpressionKeywordType keywordType)
                    {
                        _keywordType = keywordType;
                    }

                    #region ILanguageVariableUI_TestItem

                    public string Caption
                    {
                        get { return String.Format("{0} ({1})", _keywordType.Name, _keywordType.ID); }
                    }

                    public string TokenText
                    {
                        // Uses the same five-digit padding as the completion InsertText, so tokens
                        // added either way have the same text.
                        get { return String.Format("%K{0:00000}", _keywordType.ID); }
                    }

                    public TypeCode DefaultTypeCode
                    {
                        // Reuses the outer data-type mapping, so a test item and
                        // GetDefaultTypeCodeForToken agree on the default type for the same
                        // keyword.
                        get { return GetTypeCodeForKeywordType(_keywordType.DataType); }
                    }

                    #endregion
                }
            }
        }
        #endregion
    }
}
