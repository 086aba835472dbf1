using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Healthcare.Gender.Data
{
	/// <summary>
	/// Data access for gender
	/// </summary>
	internal sealed class GenderDataAccess
	{
		#region static fields

		private static readonly IQuery _getGenders =
			Select.From<mrgender>().EndQuery;

		#endregion

		#region constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dataSourceName"></param>
		public GenderDataAccess(string dataSourceName)
		{
			_dataSourceName = dataSourceName;
		}
		#endregion


		#region public methods
		/// <summary>
		/// Gets the genders
		/// </summary>
		/// <returns></returns>
		public IEnumerable<IGender> GetGenders()
		{
			// Settings are fetched once per load and shared by every Gender built from this
			// result.
			var medicalSystemSettings = MedicalSystemSettings.GetMedicalSystemSettings(_dataSourceName);
			var returnVals = new DatabaseContext(_dataSourceName).Execute(_getGenders);
			// The projection is lazy, so Gender objects are built when enumerated; GenderProvider
			// enumerates it once via ToDictionary.
			return returnVals.Select(ado =>
						new Gender(
							ado.GetDataObject<mrgender>(),
							medicalSystemSettings));
		}

		#endregion

		#region fields
		/// <summary>
		/// The data source name
		/// </summary>
		private readonly string _dataSourceName;
		#endregion

	}
}
