using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
    /// <summary>
    /// Data access for the <see cref="AdmitType"/> object.
    /// </summary>
    internal class AdmitTypeDataAccess
		: DataAccessBase
	{
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="datasourceName">The HealthcareDocumentSystem datasource.</param>
		public AdmitTypeDataAccess(string datasourceName)
			: base(datasourceName) { }

        /// <summary>
        /// Gets a list of defined admit types.
        /// </summary>
        /// <returns>A list of admit types.</returns>
		public AdmitTypeList GetAdmitTypes()
		{
			// The list comes back ordered by admit type name, ascending.
			return _getAdmitTypes.ExecuteListAs<AdmitTypeList>(NewDataOperation());
		}

        /// <summary>
        /// Built once and shared by all instances; it takes no parameters.
        /// </summary>
        private static IQuery _getAdmitTypes =
			Select.From<admittype>()
				  .OrderAscendingBy.Column(admittype.Columns.ADMITTYPENAME)
                  .EndQuery;
	}
}
