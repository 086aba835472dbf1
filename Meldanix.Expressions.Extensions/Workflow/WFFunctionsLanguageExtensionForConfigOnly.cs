using System;
using Meldanix.Common.Core;
using Meldanix.Expressions.Attributes;

namespace Meldanix.Expressions.Extensions.Workflow
{
	/// <summary>
	/// Defines the base WF Functions for the languages used for Workflow configuration
	/// </summary>
	public class WFFunctionsLanguageExtensionForConfigOnly : ILanguageExtension
	{
		/// <summary>
		/// The instance of this object
		/// </summary>
		public static readonly WFFunctionsLanguageExtensionForConfigOnly Instance = new WFFunctionsLanguageExtensionForConfigOnly();

		private readonly IExpressionUtils _expressionUtils ;

		/// <summary>
		/// Hidden constructor.  Use the <see cref="Instance" /> to access the singleton.
		/// </summary>
		protected WFFunctionsLanguageExtensionForConfigOnly()
		{
			_expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();
		}

		/// <summary>
		/// Adds this extension to the language definition
		/// </summary>
		/// <param name="langDef">The language definition to which this extension will be added</param>
		public virtual void AddToLanguageDefinition(ILanguageDefinition langDef)
		{
			// The function registration is given this instance, so the methods marked Function
			// below become language functions.
			_expressionUtils.AddFunctions(langDef, this);
		}

		// ReSharper disable UnusedMember.Global
		[Function("STR_EXPR_ADDBUSINESSDAYS_FUNC_DESC")]
		[FunctionParameter("Date")]
		[FunctionParameter("Days")]
		// ReSharper restore UnusedMember.Global
		public object AddBusinessDays(IEvaluateContext context, string functionName, object[] args)
		{
			// These functions only supply a placeholder in design-time tooltip or IntelliPrompt
			// modes. Any other mode throws, so real evaluation must be provided elsewhere.
			if (context.Mode == EvaluatorMode.DesignTimeTooltip || context.Mode == EvaluatorMode.DesignTimeIntelliprompt)
			{
				return DateTime.Now;
			}
			throw new InvalidOperationException();
		}

		// ReSharper disable UnusedMember.Global
		[Function("STR_EXPR_BUSINESSDAYSDIFF_FUNC_DESC")]
		[FunctionParameter("StartDate")]
		[FunctionParameter("EndDate")]
		// ReSharper restore UnusedMember.Global
		public object BusinessDaysDiff(IEvaluateContext context, string functionName, object[] args)
		{
			// The placeholder here is a day count, unlike AddBusinessDays.
			if (context.Mode == EvaluatorMode.DesignTimeTooltip || context.Mode == EvaluatorMode.DesignTimeIntelliprompt)
			{
				return 0;
			}
			throw new InvalidOperationException();
		}

		// ReSharper disable UnusedMember.Global
		[Function("STR_EXPR_ISBUSINESSDAY_FUNC_DESC")]
		[FunctionParameter("Date")]
		// ReSharper restore UnusedMember.Global
		public object IsBusinessDay(IEvaluateContext context, string functionName, object[] args)
		{
			// The design-time placeholder is false, and any other mode throws.
			if (context.Mode == EvaluatorMode.DesignTimeIntelliprompt || context.Mode == EvaluatorMode.DesignTimeTooltip)
			{
				return false;
			}
			throw new InvalidOperationException();
		}

		// ReSharper disable UnusedMember.Global
		[Function("STR_EXPR_ISUSERLOGGEDIN_FUNC_DESC")]
		[FunctionParameter("UserName")]
		// ReSharper restore UnusedMember.Global
		public object IsUserLoggedIn(IEvaluateContext context, string functionName, object[] args)
		{
			if (context.Mode == EvaluatorMode.DesignTimeTooltip || context.Mode == EvaluatorMode.DesignTimeIntelliprompt)
			{
				return false;
			}
			throw new InvalidOperationException();
		}

		// ReSharper disable UnusedMember.Global
		[Function("STR_EXPR_ISGROUPLOGGEDIN_FUNC_DESC")]
		[FunctionParameter("UserGroupName")]
		// ReSharper restore UnusedMember.Global
		public object IsGroupLoggedIn(IEvaluateContext context, string functionName, object[] args)
		{
			if (context.Mode == EvaluatorMode.DesignTimeTooltip || context.Mode == EvaluatorMode.DesignTimeIntelliprompt)
			{
				return false;
			}
			throw new InvalidOperationException();
		}

		// ReSharper disable UnusedMember.Global
		[Function("STR_EXPR_ISINDATASET_FUNC_DESC")]
		[FunctionParameter("KeywordName")]
		[FunctionParameter("Value")]
		// ReSharper restore UnusedMember.Global
		public object IsInDataSet(IEvaluateContext context, string functionName, object[] args)
		{
			if (context.Mode == EvaluatorMode.DesignTimeTooltip || context.Mode == EvaluatorMode.DesignTimeIntelliprompt)
			{
				return false;
			}
			throw new InvalidOperationException();
		}

		// ReSharper disable UnusedMember.Global
		[Function("STR_EXPR_ISINDATASETEX_FUNC_DESC")]
		[FunctionParameter("KeywordName")]
		[FunctionParameter("Value")]
		[FunctionParameter("IgnoreCase")]
		// ReSharper restore UnusedMember.Global
		public object IsInDataSetEx(IEvaluateContext context, string functionName, object[] args)
		{
			if (context.Mode == EvaluatorMode.DesignTimeTooltip || context.Mode == EvaluatorMode.DesignTimeIntelliprompt)
			{
				return false;
			}
			throw new InvalidOperationException();
		}
	}
}
