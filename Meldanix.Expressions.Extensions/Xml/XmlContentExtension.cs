using System;
using Meldanix.Common.Core;
using Meldanix.Expressions.Attributes;

namespace Meldanix.Expressions.Extensions.Xml
{
	/// <summary>
	/// Adds xml content functionality to expressions.  This provides the xpath function <see cref="XPath" /> which
	/// performs xpath queries on the xml content provided by the context.
	/// </summary>
	/// <example>myList = XPath("/TheXmlPath")</example>
	public class XmlContentExtension : ILanguageExtension
	{
		/// <summary>
		/// The instance of this object
		/// </summary>
		public static XmlContentExtension Instance
		{
			get { return _instance; }
		}

		private static readonly XmlContentExtension _instance = new XmlContentExtension();

		private XmlContentExtension()
		{
		}

		/// <summary>
		/// Adds this extension to the language definition
		/// </summary>
		/// <param name="langDef">The language definition to which this extension will be added</param>
		public void AddToLanguageDefinition(ILanguageDefinition langDef)
		{
			var expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();
			expressionUtils.AddFunctions(langDef, this);
		}

		/// <summary>
		/// Creates a context that can be passed to the language to provide access to this extension
		/// </summary>
		/// <param name="xmlContent">The xml content to be accessed by expressions</param>
		/// <returns>
		/// The context
		/// </returns>
		public IModuleEvaluateContext CreateContext(IXmlContent xmlContent)
		{
			return new ContextImpl(xmlContent);
		}

		[Function("STR_EXPR_XPATH_FUNC_DESC")]
		[FunctionParameter("XPathExpression")]
		public object XPath(IEvaluateContext context, string functionName, object[] args)
		{
			// Outside normal evaluation, such as at design time, this returns null without reading
			// the context or the arguments.
			if (context.Mode != EvaluatorMode.Normal)
			{
				return null;
			}

			var ctx = context.GetContext<ContextImpl>();
			if (ctx == null)
			{
				throw new Exception("Xml content context was not specified");
			}
			var expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();

			// Only the first argument is used. A null argument becomes an empty string and is
			// traced as not specified.
			var xpath = Convert.ToString(args[0]);
			if (string.IsNullOrWhiteSpace(xpath))
			{
				expressionUtils.TraceFunctionCallWithMessage(context, functionName, "XPath was not specified", null, xpath);
				return null;
			}

			// When the query matches nothing or returns null, the result stays null and is still
			// traced.
			object functionResult = null;
			if (ctx.XmlContent == null)
			{
				expressionUtils.TraceFunctionCallWithMessage(context, functionName, "There is no xml content", null, xpath);
				return null;
			}

			var nodeList = ctx.XmlContent.XPath(xpath);
			if (nodeList != null && nodeList.Count > 0)
			{
				// A single match gives a string, and several matches give a string array. Callers
				// therefore see two different result types.
				if (nodeList.Count == 1)
				{
					functionResult = nodeList[0].InnerText;
				}
				else
				{
					var functionStringResult = new string[nodeList.Count];
					for (var i = 0; i < nodeList.Count; i++)
					{
						functionStringResult[i] = nodeList[i].InnerText;
					}
					functionResult = functionStringResult;
				}
			}
			expressionUtils.TraceFunctionCall(context, functionName, functionResult, xpath);
			return functionResult;
		}

		private class ContextImpl : IModuleEvaluateContext
		{
			private readonly IXmlContent _xmlContent;

			public ContextImpl(IXmlContent xmlContent)
			{
				_xmlContent = xmlContent;
			}

			public IXmlContent XmlContent
			{
				get { return _xmlContent; }
			}
		}
	}
}
