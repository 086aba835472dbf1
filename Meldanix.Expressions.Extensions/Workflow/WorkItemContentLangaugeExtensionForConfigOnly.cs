/*
 * Registers work item content variables, written as %M followed by a dotted name, for
 * configuration use only. The resolver passed to AddVariable throws NotSupportedException, so
 * these variables can be recognized in the editor but not evaluated. The nested test provider lets
 * the expression tester treat them as changeable string values while keeping them out of its
 * add-variable dialog.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Expressions.Attributes;
using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.Expressions.Extensions.Workflow
{
	/// <summary>
	/// Expression extension to provide variables for work item content
	/// </summary>
	public class WorkItemContentLangaugeExtensionForConfigOnly : ILanguageExtension
	{
		private static readonly ILanguageExtension _instance = new WorkItemContentLangaugeExtensionForConfigOnly();
		private static readonly ILanguageVariableUIProvider _uiProvider = new LanguageVariableUIProviderImpl();
		private readonly IExpressionUtils _expressionUtils;

		/// <summary>
		/// The regular expression token string 
		/// </summary>
		protected internal readonly string RegEx = string.Empty;

		/// <summary>
		/// The instance of this object
		/// </summary>
		public static ILanguageExtension Instance
		{
			get { return _instance; }
		}

		private WorkItemContentLangaugeExtensionForConfigOnly()
		{
			_expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();
			// A dot is accepted alongside the name characters, so "%MCustomer.Name" matches as one
			// token.
			RegEx = @"%M(" + _expressionUtils.BuildClassesRegexString(RegexClass.Word) + @"|_|\u3040-\u30ff|\u4e00-\u9fbf|\uff10-\uff19|\.)+";
		}

		/// <summary>
		/// Adds this extension to the language definition
		/// </summary>
		/// <param name="langDef">The language definition to which this extension will be added</param>
		public void AddToLanguageDefinition(ILanguageDefinition langDef)
		{
			langDef.AddVariable(RegEx, (ctx, varName) => 
			{ 
				throw new NotSupportedException(); 
			}, _uiProvider);
		}

		private class LanguageVariableUIProviderImpl : ILanguageVariableUIProvider
		{
			private static readonly ILanguageVariableUI_TestProvider _testProvider =
				new TestProviderImpl();

			public string RegexPattern
			{
				// Editor pattern using the {Word} class syntax: one or more name segments joined
				// by dots, e.g. %MCustomer.Name.
				get { return @"%M({Word})+((\.)({Word})+)*"; }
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
				/// Tester defaults: a single string value whose type and array flag may both be
				/// changed.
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
					// Strips the %M prefix: "%MCustomer.Name" gives "Customer.Name"; tokens under
					// two characters are returned unchanged.
					return token.Text.Length < 2 ? token.Text : token.Text.Substring(2);
				}

				public bool AvailableInAddVariableDlg
				{
					// Not offered in the tester's add-variable dialog.
					get { return false; }
				}

				public string VariableTypeLabel
				{
					get { return null; }
				}

				public System.Collections.Generic.IEnumerable<ILanguageVariableUI_TestItem> Items
				{
					get { return null; }
				}

				public string GetTokenTextForUserEnteredValue(string userEnteredValue)
				{
					// Unlike the %V property bag provider, spaces are kept: "Doc Type" becomes
					// "%MDoc Type".
					return "%M" + userEnteredValue;
				}
			}
		}
	}
}
