/*
 * Converts expression-tester data between live objects and Element trees: test contexts, their
 * variables and evaluation results. Every value passes through ConvertValueToElement and
 * ConvertElementToValue, which record a null flag, an array flag, a TypeCode and invariant-culture
 * strings, so a value written by one side is rebuilt with the same type by the other.
 * CreateTestContext reads the "Vars" list produced by ToElement(ITestContext), builds a
 * TestVariableImpl for each entry by resolving its token name against the language, and hands the
 * list to the evaluator. The nested name classes fix the element keys that both directions rely
 * on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Public.Generic;
using Meldanix.Common.Core;
using Meldanix.Types;

namespace Meldanix.Expressions.Extensions
{
	/// <summary>
	/// Helper class with methods for dealing with expression tester related data
	/// </summary>
	public static class TestExpressionHelper
	{
		/// <summary>
		/// Creates a test context from the specified method parameters element
		/// </summary>
		/// <param name="evaluator">The evaluator</param>
		/// <param name="language">The language</param>
		/// <param name="element">The element, typically from a method parameters object</param>
		/// <returns></returns>
		public static ITestContext CreateTestContext(this IEvaluator evaluator, ILanguage language, Element element)
		{
			var vars = new List<ITestVariable>();

			// Expects the list written under "Vars" by ToElement(ITestContext); each entry must
			// name a token the language defines, or the TestVariableImpl constructor throws.
			foreach (Element varElem in (ElementList)element[TestContextElementNames.Variables])
			{
				var testVar = new TestVariableImpl(language, varElem);
				vars.Add(testVar);
			}

			return evaluator.CreateTestContext(vars);
		}

		/// <summary>
		/// Converts an <see cref="ITestContext" /> to a non-serialized element
		/// </summary>
		/// <param name="testContext">The test context</param>
		/// <returns>An element representing the object</returns>
		public static Element ToElement(this ITestContext testContext)
		{
			var elem = new Element("TestContext");
			// Items are named "Var" but the list is stored under "Vars", the key CreateTestContext
			// reads.
			var varsElem = new ElementList(TestContextElementNames.Variable);
			foreach (var testVar in testContext.Variables.Values)
			{
				varsElem.AddFast(ToElement(testVar));

			}
			elem[TestContextElementNames.Variables] = varsElem;
			return elem;
		}

		/// <summary>
		/// Converts an <see cref="ITestVariable" /> to a non-serialized element
		/// </summary>
		/// <param name="testVariable">The test variable</param>
		/// <returns>An element representing the object</returns>
		public static Element ToElement(this ITestVariable testVariable)
		{
			// Source is stored as a long so TestVariableImpl can turn it back with Convert.ToInt64
			// and a cast; the value goes in as a nested element built by ConvertValueToElement.
			var elem = new Element("TestVariable")
				{
					[VariableElementNames.Name] = testVariable.Name,
					[VariableElementNames.VarTokenName] = testVariable.TokenName,
					[VariableElementNames.TestVariableSource] = (long)testVariable.Source
				};

			var expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();
			elem[VariableElementNames.Value] = ConvertValueToElement(expressionUtils, testVariable.Value);
			return elem;
		}

		/// <summary>
		/// Creates an <see cref="TestExpressionResult" /> from an element
		/// with the result of an expression evaluation.
		/// </summary>
		/// <param name="element">The element</param>
		/// <returns>An <see cref="TestExpressionResult" /></returns>
		public static TestExpressionResult CreateTestExpressionResultFromElement(Element element)
		{
			// Value is read only on success, mirroring ToElement(TestExpressionResult), which
			// writes it only then; a failure result carries just the trace.
			var success = Convert.ToBoolean(element[TestResultElementNames.Success]);
			var trace = Convert.ToString(element[TestResultElementNames.Trace]);
			if (success)
			{
				var expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();
				return TestExpressionResult.CreateSuccess(ConvertElementToValue(expressionUtils, (Element)element[TestResultElementNames.Value]), trace);
			}
			return TestExpressionResult.CreateFailure(trace);
		}

		/// <summary>
		/// Converts an <see cref="TestExpressionResult" /> to a non-serialized element
		/// </summary>
		/// <param name="testResult">The evaluation result</param>
		/// <returns>An element representing the object</returns>
		public static Element ToElement(this TestExpressionResult testResult)
		{
			// A null trace is written as an empty string, so it reads back as "" rather than null.
			var elem = new Element("Result")
				{
					[TestResultElementNames.Success] = testResult.Success,
					[TestResultElementNames.Trace] = testResult.Trace ?? string.Empty
				};
			if (testResult.Success)
			{
				var expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();
				elem[TestResultElementNames.Value] = ConvertValueToElement(expressionUtils, testResult.Value);
			}

			return elem;
		}

		/// <summary>
		/// Converts an element to a value
		/// </summary>
		/// <param name="expressionUtils">The expression utilities</param>
		/// <param name="element">The element</param>
		/// <returns>The resulting value</returns>
		public static object ConvertElementToValue(this IExpressionUtils expressionUtils, Element element)
		{
		    Guard.VerifyArgumentNotNull(element, "element");

			object value = null;
			// Convert.ToBoolean(null) is false, so a missing IsNull entry counts as non-null and
			// the TypeCode and Value keys are then required.
			if (!Convert.ToBoolean(element[UtilsElementNames.IsNull]))
			{
				// Rebuilds the type from its TypeCode name: 9 is TypeCode.Int32, giving
				// "System.Int32" and typeof(int). This relies on the TypeCode name matching a
				// System type name, as it does for the primitive codes and String.
				var typeCode = (TypeCode) Convert.ToInt64(element[UtilsElementNames.ValueTypeCode]);
				var type = Type.GetType("System." + typeCode);
				if (Convert.ToBoolean(element[UtilsElementNames.IsArray]))
				{
					var elemArray = (ElementList)element[UtilsElementNames.Value];
				    var array = Array.CreateInstance(type, elemArray.Count);
					for (var i = 0; i < elemArray.Count; i++)
					{
						var elemArrayItem = (Element)elemArray[i];
						// Each item is parsed from its invariant string, e.g. "1.5" with type
						// Double gives 1.5, so the result does not depend on the current culture's
						// decimal separator.
						var arrayItem =
							Convert.ChangeType(Convert.ToString(elemArrayItem[UtilsElementNames.ArrayItem]), type,
							                   CultureInfo.InvariantCulture);
						array.SetValue(arrayItem, i);
					}
					value = array;
				}
				else
				{
					value = Convert.ChangeType(Convert.ToString(element[UtilsElementNames.Value]), type, CultureInfo.InvariantCulture);
				}
			}

			return value;
		}

		/// <summary>
		/// Converts a value to an element
		/// </summary>
		/// <param name="expressionUtils">The expression utilities</param>
		/// <param name="value">The value</param>
		/// <returns>An element representing the value</returns>
		public static Element ConvertValueToElement(this IExpressionUtils expressionUtils, object value)
		{
			// IsNull is always written; IsArray, TypeCode and Value are written only for non-null
			// values, which is the only case in which ConvertElementToValue reads them.
			var elem = new Element("Value")
				{
					[UtilsElementNames.IsNull] = value == null
				};
			if (value != null)
			{
				var array = value as Array;
				elem[UtilsElementNames.IsArray] = array != null;
				if (array != null)
				{
					// For arrays the element type's code is stored, not the array's: new[] { 1.5,
					// 2.0 } gives TypeCode.Double (14) and the items "1.5" and "2".
					elem[UtilsElementNames.ValueTypeCode] = (int)Type.GetTypeCode(value.GetType().GetElementType());
					var elemList = new ElementList("Array");
					for (var i = 0; i < array.GetLength(0); i++)
					{
						var item = array.GetValue(i);
						var elemArrayItem = new Element();
						elemArrayItem[UtilsElementNames.ArrayItem] = Convert.ToString(item, CultureInfo.InvariantCulture);
						elemList.AddFast(elemArrayItem);
					}
					elem[UtilsElementNames.Value] = elemList;
				}
				else
				{
					elem[UtilsElementNames.ValueTypeCode] = (int)Type.GetTypeCode(value.GetType());
					elem[UtilsElementNames.Value] = Convert.ToString(value, CultureInfo.InvariantCulture);
				}
			}
			return elem;
		}

		/// <summary>
		/// Tester variable rebuilt from an Element; it keeps the resolved language variable, so
		/// TokenName reports the language's own token.
		/// </summary>
		private class TestVariableImpl : ITestVariable
		{
			private string _name;
			private ILanguageVariable _langVariable;
			private object _value;
			private TestVariableSource _source;
			private readonly IExpressionUtils _expressionUtils;

			private TestVariableImpl()
			{
			}

			public TestVariableImpl(ILanguage language, Element elem)
			{
				_name = Convert.ToString(elem[VariableElementNames.Name]);
				var tokenName = Convert.ToString(elem[VariableElementNames.VarTokenName]);
				// Token names are compared with string.Equals, so the match is ordinal and
				// case-sensitive; if names repeat, the first match wins.
				_langVariable = language.Variables.FirstOrDefault(o => string.Equals(o.TokenName, tokenName));
				if (_langVariable == null)
				{
					throw new Exception("Unable to find language variable for token name " + tokenName);
				}

				_source = (TestVariableSource)Convert.ToInt64(elem[VariableElementNames.TestVariableSource]);
				_expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();
				_value = ConvertElementToValue(_expressionUtils, (Element)elem[VariableElementNames.Value]);
			}

			public string Name
			{
				get { return _name; }
			}

			public object Value
			{
				get { return _value; }
			}

			public TestVariableSource Source
			{
				get { return _source; }
			}

			public string TokenName
			{
				get { return _langVariable?.TokenName ?? string.Empty; }
			}

			public void SetValue(object value)
			{
				_value = value;
			}

			/// <summary>
			/// A Resource source always takes the new value; Unknown is upgraded only to Client;
			/// any other current source is kept. For example, Unknown with Resource stays Unknown,
			/// while Unknown with Client becomes Client.
			/// </summary>
			internal void UpdateSource(TestVariableSource source)
			{
				if (_source == TestVariableSource.Resource)
				{
					_source = source;
				}
				else if (_source == TestVariableSource.Unknown && source == TestVariableSource.Client)
				{
					_source = source;
				}
			}

			internal void SetLanguageVariable(ILanguageVariable variable)
			{
				Guard.VerifyArgumentNotNull(variable, "variable");
				_langVariable = variable;
			}

			/// <summary>
			/// Copies the name, language variable and value but takes the given source; the value
			/// reference is shared, so a cloned array is the same array instance.
			/// </summary>
			public ITestVariable Clone(TestVariableSource source)
			{
				return new TestVariableImpl
					{
						_name = _name,
						_langVariable = _langVariable,
						_value = _value,
						_source = source
					};
			}

			/// <summary>
			/// Formats as "name = value", e.g. "Count = 5", or as "name = null" when the value is
			/// null.
			/// </summary>
			public override string ToString()
			{
				if (_value == null)
				{
					return _name + " = null";
				}
				return string.Format("{0} = {1}", _name, _value);
			}
		}

		private static class TestContextElementNames
		{
			public const string Variables = "Vars";
			public const string Variable = "Var";
		}

		private static class TestResultElementNames
		{
			public const string Success = "Success";
			public const string Trace = "Trace";
			public const string Value = "Value";
		}

		private static class VariableElementNames
		{
			public const string Name = "Name";
			public const string VarTokenName = "TokenName";
			public const string TestVariableSource = "Source";
			public const string Value = "Value";
		}

		/// <summary>
		/// Value appears here and in the other name sets: the outer "Value" key holds the nested
		/// element from ConvertValueToElement, whose own "Value" holds the string or the item list.
		/// </summary>
		private static class UtilsElementNames
		{
			public const string Value = "Value";
			public const string ValueTypeCode = "TypeCode";
			public const string ArrayItem = "ArrayItem";
			public const string IsNull = "IsNull";
			public const string IsArray = "IsArray";
		}
	}
}
