using Meldanix.Common.Core;

namespace Meldanix.Expressions.Extensions.Workflow
{
	/// <summary>
	/// Expression extension to provide variables for work item content
	/// </summary>
	public abstract class WorkItemContentLangaugeExtension : ILanguageExtension
	{
		private readonly IExpressionUtils _expressionUtils;
		
		/// <summary>
		/// The regular expression token string 
		/// </summary>
		protected internal readonly string RegEx = string.Empty;

		/// <summary>
		/// Hidden constructor.
		/// </summary>
		protected WorkItemContentLangaugeExtension()
		{
			_expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();
			// Unlike the %V pattern, this one also admits '.', so dotted names such as %MA.B match
			// as one token.
			RegEx = @"%M(" + _expressionUtils.BuildClassesRegexString(RegexClass.Word) + @"|_|\u3040-\u30ff|\u4e00-\u9fbf|\uff10-\uff19|\.)+";
		}

		/// <summary>
		/// Adds this extension to the language definition
		/// </summary>
		/// <param name="langDef">The language definition to which this extension will be added</param>
		public abstract void AddToLanguageDefinition(ILanguageDefinition langDef);
	}
}
