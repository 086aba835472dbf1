/*
 * Shared machinery for resolvers that turn a rule into values. GetValueFromRule finds a resolver
 * type for the rule and attribute, builds it with the resolver properties, attribute and rule, and
 * calls the method its DefinedMethodAttribute names. GetSingleValue reduces that result to one
 * string, and the log helpers write debug output.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Extensions;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing;
using Meldanix.Types;
using Meldanix.Common.MedicalRecords.IHE;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
	internal abstract class ValueResolutionBase
	{
		protected void logValue(IRule rule, string value)
		{
			IHEWriter.WriteDebug(() => FormattableString.Invariant($"Found {rule.ToLongString()} with value: {value}"));
		}

		protected void logNoValuesFound(IRule rule)
		{
			IHEWriter.WriteDebug(() => FormattableString.Invariant($"No value found for {rule.ToLongString()}"));
		}

		private void logValues(IRule rule, IEnumerable<string> values)
		{
			foreach (string value in values)
			{
				logValue(rule, value);
			}
		}

		public string GetSingleValue(IResolverProperties properties, IAttribute attribute, IRule rule)
		{
			dynamic? values = GetValueFromRule(properties, attribute, rule);
			if (values == null)
			{
				logNoValuesFound(rule);
				return null;
			}

			// The runtime type picks GetValueInternal. A string is returned as is, and a sequence
			// yields its first item: for example, ["a", "b"] logs both and returns "a". An empty
			// sequence logs no value and returns null.
			return GetValueInternal(values, rule);
		}

		protected dynamic? GetValueFromRule(IResolverProperties properties, IAttribute attribute, IRule rule)
		{
			Type ruleType = LocateService(rule, attribute);
			// The located type needs a constructor that takes these three arguments in this order,
			// like ResolverBase's.
			object? instance = Activator.CreateInstance(ruleType, properties, attribute, rule);
			string methodName = GetDefinedMethodName(ruleType);
			// The method is invoked with no arguments, so the named method must be a public
			// parameterless instance method. Its result is returned as dynamic.
			return ruleType.GetMethod(methodName).Invoke(instance, null);
		}

		private Type LocateService(IRuleData rule, IAttribute attribute)
		{
			return RuleLoader.Find(rule, attribute);
		}

		private string GetDefinedMethodName(Type t)
		{
			return ((DefinedMethodAttribute)Attribute.GetCustomAttribute(t, typeof(DefinedMethodAttribute))).MethodName;
		}

		private string GetValueInternal(IEnumerable<string> values, IRule rule)
		{
			if (values.Any())
			{
				logValues(rule, values);
				return values.First();
			}
			logNoValuesFound(rule);
			return null;
		}

		private string GetValueInternal(string value, IRule rule)
		{
			logValue(rule, value);
			return value;
		}
	}
}
