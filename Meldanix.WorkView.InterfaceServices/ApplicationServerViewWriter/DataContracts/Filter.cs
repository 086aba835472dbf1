using System;
using System.Linq;
using System.Runtime.Serialization;
using Meldanix.Common.Core.WorkView;
using Meldanix.Types;
using Meldanix.Core;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// Filter object
	/// </summary>
	[DataContract]
	public sealed class Filter 
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Filter"/> class.
		/// </summary>
		public Filter() { }

		#endregion
	}

	/// <summary>
	/// A filter constraint as passed via JSON from the client
	/// </summary>
	[DataContract]
	class JSONFilterConstraint : DataContractBase
	{
		/// <summary>
		/// Builds a JSONfilterConstraint from an APIConstraint
		/// </summary>
		/// <param name="apiConstraint"></param>
		/// <returns></returns>
		public static JSONFilterConstraint FromAPIConstraint(APIConstraintModel apiConstraint)
		{
			// Connector and Grouping are sent as the numeric enum value in string form, e.g. "1".
			return new JSONFilterConstraint
			{
				ID = apiConstraint.DottedAddress,
				connector = ((Int32)apiConstraint.Connector).ToString(),
				grouping = ((Int32)apiConstraint.Grouping).ToString(),
				constraintValue = apiConstraint.Value,
				// The "Any" operator is always written as "=="
				filterOperator =
					apiConstraint.Operator == wvOperator.Any
						? "=="
						: WorkViewUtilities.OperatorToString(apiConstraint.Operator)
			};
		}


		#region Filter Operator Mappings

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		[DataMember(Name="ID")]
		public string ID { get; set; }

		/// <summary>
		/// Gets or sets the filter operator.
		/// </summary>
		/// <value>
		/// The filter operator.
		/// </value>
		[DataMember(Name = "operator")]
		public string filterOperator { get; set; }

		/// <summary>
		/// Gets or sets the connector.
		/// </summary>
		/// <value>
		/// The connector.
		/// </value>
		[DataMember(Name = "connector")]
		public string connector { get; set; }

		/// <summary>
		/// Gets or sets the grouping.
		/// </summary>
		/// <value>
		/// The grouping.
		/// </value>
		[DataMember(Name = "grouping")]
		public string grouping { get; set; }

		/// <summary>
		/// Gets or sets the constraint value.
		/// </summary>
		/// <value>
		/// The constraint value.
		/// </value>
		[DataMember(Name = "value")]
		public string constraintValue { get; set; }
		#endregion

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		[DataMember(Name = "action")]
		public string value { get; set; }
	}

	/// <summary>
	/// Houses filter sorting information.
	/// </summary>
	[DataContract]
	class FilterSettings : DataContractBase
	{
		/// <summary>
		/// The attribute identifier.
		/// </summary>
		[DataMember(Name = "attributeId")]
		public long attributeId;

		/// <summary>
		/// The sort.
		/// </summary>
		[DataMember(Name = "sort")]
		public short sort;

		/// <summary>
		/// The group.
		/// </summary>
		[DataMember(Name = "group")]
		public short group;

		/// <summary>
		/// The width.
		/// </summary>
		[DataMember(Name = "width")]
		public short width;

		/// <summary>
		/// The visible
		/// </summary>
		[DataMember(Name = "visible")]
		public Boolean visible = true;
	}
}
