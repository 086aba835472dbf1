using System;
using Meldanix.Unity;
using Meldanix.Unity.WorkView;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Provides functionality for executing dynamic filters in WorkView Server.
	/// </summary>
	public sealed class DynamicFilterQuery : ExecutableFilterQuery
	{
		/// <summary>
		/// Columns in the order they were added. Duplicates are not filtered out, and the list is
		/// sent as-is on each Execute.
		/// </summary>
		private readonly List<string> _dottedAddresses = new List<string>();

		/// <inheritdoc/>
		public override Class Class { get; }

		/// <summary>
		/// Gets or sets whether the search constraints are grouped. Defaults to false.
		/// </summary>
		public bool WithLikeConstraintsGrouped { get; set; }

		internal DynamicFilterQuery(Meldanix.Unity.Application app, Class wvClass)
			: base(app)
		{
			this.Class = wvClass;
			// A dynamic query starts with an empty constraint list, not one inherited from a
			// stored filter.
			this.Constraints = new FilterConstraintList();
		}

		/// <summary>
		/// Adds a column to be returned by this Dynamic Filter.
		/// </summary>
		/// <param name="dottedAddress">The name of the column to add.</param>
		public void AddFilterColumn(string dottedAddress)
		{
			if (string.IsNullOrEmpty(dottedAddress))
				throw ArgumentExceptions.StringNullOrEmpty("dottedAddress", dottedAddress);

			// Only undotted names are checked locally. Dotted addresses are accepted unchecked and
			// resolved by the server at execution.
			if (dottedAddress.IndexOf(".") < 0)
			{
				// A stock attribute name is accepted without looking it up in the class.
				if (StockAttribute.FromName(dottedAddress) == null)
				{
					//check if it's an attribute
					Attribute a = this.Class.Attributes.Find(dottedAddress);
					if (a == null)
						throw ArgumentExceptions.Custom(dottedAddress, "Could not find attribute with the specified name.");
				}
			}
			_dottedAddresses.Add(dottedAddress);
		}

		/// <inheritdoc/>
		public override FilterQueryResultItemList Execute(long maximum)
		{
			string xmlResults = this.Application.CoreContext.ClassServiceAccess.ExecuteDynamicFilter(this.Class.ID, this.Constraints, this.Sorts, _dottedAddresses, maximum, this.TruncateTextFields, this.WithLikeConstraintsGrouped);
			return ConstructDataTable(xmlResults);
		}

		/// <inheritdoc/>
		public override long ExecuteCount()
		{
			// The count ignores the added columns and the like-grouping flag; it uses only the
			// constraints and sorts.
			return this.Application.CoreContext.ClassServiceAccess.ExecuteForCount(this.Class.ID, this.Constraints, this.Sorts);
		}
	}
}
