using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Workflow;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Configuration.ItemGenerators
{
	/// <summary>
	/// Interface used for all attribute types for the IItemGenerator
	/// </summary>
	public interface IItemGenenratorConfig
	{
		/// <summary>
		/// Gets the ConstantValue value from config that will be generated
		/// </summary>
		string ConstantValue { get; }

		/// <summary>
		/// Gets the minimum range value to generate
		/// </summary>
		long RangeStart { get; }

		/// <summary>
		/// Gets the maximum range value to generate
		/// </summary>
		long RangeEnd { get; }

		/// <summary>
		/// Gets the minimum date range value to generate
		/// </summary>
		DateTime DateRangeStart { get; }

		/// <summary>
		/// Gets the maximum date range value to generate
		/// </summary>
		DateTime DateRangeEnd { get; }

		/// <summary>
		/// Gets the prefix value to insert in front of the string
		/// </summary>
		string Prefix { get; }

		/// <summary>
		/// Gets the value type to generate for an IntegerAttribute
		/// </summary>
		GeneratorValueTypes ValueType { get; }

		/// <summary>
		/// Gets whether the prefix is set or not
		/// </summary>
		bool PrefixSet { get; }

		/// <summary>
		/// Gets whether to use time component of DateTime when Generating
		/// </summary>
		bool UseTime { get; }
	}

	/// <summary>
	/// Interface for all IItemGenerators used in the ItemGeneratorHelperManager
	/// </summary>
	public interface IItemGeneratorHelper
	{
		/// <summary>
		/// Creates the object
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="classID">The class ID to create</param>
		/// <param name="attributes">The attributes</param>
		/// <returns>The created work item</returns>
		IWorkItem CreateObject(Session session, long classID, List<Tuple<long, object>> attributes);

		/// <summary>
		/// Creates a value to be used for an attributeID
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="attributeID">The attribute ID</param>
		/// <param name="randomNumber">The random number to use</param>
		/// <returns>The value for the attribute</returns>
		object CreateDataSetValue(Session session, long attributeID, long randomNumber);
	}
}
