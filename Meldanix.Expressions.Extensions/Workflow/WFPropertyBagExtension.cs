/*
 * Lets expressions read workflow property bag entries through variables written as %V followed by
 * the property name. AddToLanguageDefinition registers that token pattern with GetPropertyBagValue
 * as the resolver. The host supplies the bag with CreateContext, and at evaluation the resolver
 * strips the %V prefix and looks the name up in that bag. A nested test provider tells the
 * expression tester how to present and build %V tokens.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Localization;
using Meldanix.Workflow.PropertyBags;

namespace Meldanix.Expressions.Extensions.Workflow
{
	/// <summary>
	/// Provides access to workflow property bag data in expressions
	/// </summary>
	public class WFPropertyBagExtension: ILanguageExtension
	{
		/// <summary>
		/// The instance of this object
		/// </summary>
		public static WFPropertyBagExtension Instance
		{
			get { return _instance; }
		}

		private static readonly WFPropertyBagExtension _instance = new WFPropertyBagExtension();

		private static readonly ILanguageVariableUIProvider _uiProvider = new LanguageVariableUIProviderImpl();
		private readonly IExpressionUtils _expressionUtils;

		private WFPropertyBagExtension()
		{
			_expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();
		}

		private class LanguageVariableUIProviderImpl : ILanguageVariableUIProvider
		{
			private static readonly ILanguageVariableUI_TestProvider _testProvider =
				new TestProviderImpl();

			public string RegexPattern
			{
				get { return @"%V(_ | {Alpha})({Word})*"; }
			}

			public ILanguageVariableUI_TooltipProvider TooltipProvider
			{
				get { return null; }
			}

			public ILanguageVariableUI_IntelliPromptProvider IntelliPromptProvider
			{
				get { return null; }
			}

			public ILanguageVariableUI_TestProvider TestProvider
			{
				get { return _testProvider; }
			}

			private class TestProviderImpl : ILanguageVariableUI_TestProvider
			{
				/// <summary>
				/// Tester defaults: a %V variable starts as a single string, and both its type and
				/// its array flag may be changed.
				/// </summary>
				public System.TypeCode GetDefaultTypeCodeForToken(IVariableToken token)
				{
					return System.TypeCode.String;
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

				public string GetNameForToken(IVariableToken token)
				{
					// Strips the two-character %V prefix: "%VAmount" gives "Amount"; a token
					// shorter than two characters is returned unchanged.
					return token.Text.Length < 2 ? token.Text : token.Text.Substring(2);
				}

				public bool AvailableInAddVariableDlg
				{
					get { return true; }
				}

				public string VariableTypeLabel
				{
					get { return Strings.GetString("STR_RC_PROPERTY_NAME"); }
				}

				public IEnumerable<ILanguageVariableUI_TestItem> Items
				{
					get { return null; }
				}

				public string GetTokenTextForUserEnteredValue(string userEnteredValue)
				{
					// Spaces are removed, so a user entry of "Due Date" becomes the token
					// "%VDueDate"; the registered %V pattern contains no space.
					return "%V" + userEnteredValue.Replace(" ", string.Empty);
				}
			}

		}

		/// <summary>
		/// Adds this extension to the language definition
		/// </summary>
		/// <param name="langDef">The language definition to which this extension will be added</param>
		public void AddToLanguageDefinition(ILanguageDefinition langDef)
		{
			// The name part is one or more characters that are word-class characters from
			// BuildClassesRegexString, underscores, or characters from the listed Unicode ranges.
			langDef.AddVariable(@"%V(" + _expressionUtils.BuildClassesRegexString(RegexClass.Word) + @"|_|\u3040-\u30ff|\u4e00-\u9fbf|\uff10-\uff19)+",
								GetPropertyBagValue,
								_uiProvider);
		}

		/// <summary>
		/// Creates a context that can be passed to the language to provide access to this extension
		/// </summary>
		/// <param name="propertyBag">The property bag</param>
		/// <returns>
		/// The context
		/// </returns>
		public IModuleEvaluateContext CreateContext(IPropertyBag propertyBag)
		{
			return new ContextImpl(propertyBag);
		}

		private static object GetPropertyBagValue(IEvaluateContext context, string variableName)
		{
			var ctx = context.GetContext<ContextImpl>();
			if (ctx == null)
				throw new System.Exception("Workflow property bag context was not specified");

			// Every matched token starts with %V, so Substring(2) leaves the property name:
			// "%VAmount" looks up "Amount".
			return ctx.GetPropertyValue(variableName.Substring(2));
		}

		private class ContextImpl : IModuleEvaluateContext
		{
			private readonly IPropertyBag _propertyBag;

			public ContextImpl(IPropertyBag propertyBag)
			{
				_propertyBag = propertyBag;
			}

			public object GetPropertyValue(string propertyName)
			{
				object val;

				// The bag must also implement IDictionary<string, object>, or this cast throws
				// InvalidCastException; a missing key yields null rather than an exception.
				if (((IDictionary<string, object>)_propertyBag).TryGetValue(propertyName, out val))
					return val;

				return null;
			}
		}
	}
}
