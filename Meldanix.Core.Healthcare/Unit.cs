/*
 * A hospital unit record that exposes its number and name as read/write properties over the
 * medunit data object; GetUnits delegates to a new UnitService for the unit list of a data source.
 */
using Meldanix.Core.Healthcare.Data;
using Meldanix.Core.Healthcare.Services;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Healthcare
{
	public class Unit : CoreDataObjectContainerDataSourceBased<medunit>, IDataIndexedById, IDataIndexedByName
	{
		public Unit()
		{
		}

		public long ID
		{
			get
			{
				return dataObject.unitnum;
			}
			set
			{
				dataObject.unitnum = value;
			}
		}

		public string Name
		{
			get
			{
				return dataObject.unitname;
			}
			set
			{
				dataObject.unitname = value;
			}
		}

		public static UnitList GetUnits(string dataSourceName)
		{
			return new UnitService().GetUnits(dataSourceName);
		}
	}
}
