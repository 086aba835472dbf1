/*
 * Supplies the fixed set of built-in attributes; FromID and FromName search a list that
 * GetStockAttributes builds afresh on every call, so each lookup returns a new StockAttribute
 * instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Represents an attribute that comes with all classes.
	/// </summary>
	public class StockAttribute : AttributeBase
	{
		/// <summary>
		/// Passes null to the base because these attributes are built here from fixed values rather
		/// than from an application.
		/// </summary>
		internal StockAttribute(long id, string name, AttributeType type)
			: base(null)
		{
			this.ID = id;
			this.Name = name;
			this.AttributeType = type;
		}

		/// <summary>
		/// IDs 2 and 5 each belong to two entries (objectname/rmobjectname and
		/// createdby/rmcreatedby), so an ID lookup cannot tell those pairs apart the way a name
		/// lookup can.
		/// </summary>
		internal static StockAttribute FromID(long id)
		{
			return GetStockAttributes().Find(id);
		}

		/// <exclude/>
		internal static StockAttribute FromName(string name)
		{
			return GetStockAttributes().Find(name);
		}

		private static StockAttributeList GetStockAttributes()
		{
			return new StockAttributeList
			{
				new StockAttribute(1, "objectid", AttributeType.Integer),

				new StockAttribute(2, "objectname", AttributeType.Alphanumeric),
				new StockAttribute(2, "rmobjectname", AttributeType.Alphanumeric),

				new StockAttribute(5, "createdby", AttributeType.Alphanumeric),
				new StockAttribute(5, "rmcreatedby", AttributeType.Alphanumeric),

				new StockAttribute(6, "createddate", AttributeType.DateTime),

				new StockAttribute(53, "revisiondate", AttributeType.DateTime),
				new StockAttribute(54, "revisionby", AttributeType.Alphanumeric),

				// Class Mapping attributes
				new StockAttribute(97, "classinternalname", AttributeType.Alphanumeric),
				new StockAttribute(98, "classdisplayname", AttributeType.Alphanumeric),
				new StockAttribute(99, "classname", AttributeType.Alphanumeric) 
			};
		}
	}

	[SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
	internal sealed class StockAttributeList : NameOnlySearchableIndexedList<StockAttribute>
	{ }
}
