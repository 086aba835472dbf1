using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Factory class for creating a EFormDataAccess instance.
    /// </summary>
    public class EFormDataAccessAdapterFactory : IEFormDataAccessFactory
    {
        #region Factory Methods
        /// <summary>
        /// Create method for creating an instance of EFormDataAccess.
        /// </summary>
        /// <param name="dataSourceName">DataSource</param>
        /// <returns>An instance of EFormDataAccess</returns>
        public IEFormDataAccess Create(string dataSourceName)
        {
            // The same data source name builds the context and is kept by the adapter for
            // converting results.
            return Create(dataSourceName, EFormContext.Create(dataSourceName));
        }

        /// <summary>
        /// Create method for creating an instance of EFormDataAccess.
        /// </summary>
        /// <param name="dataSourceName">DataSource</param>
        /// <param name="context">The IEFormContext instance to used by the EFormDataAccessAdapter.</param>
        /// <returns>An instance of EFormDataAccess</returns>
        public IEFormDataAccess Create(string dataSourceName, IEFormContext context)
        {
            return new EFormDataAccessAdapter(dataSourceName, context);
        }
        #endregion

        /// <summary>
        /// Contains queries against electronic form data object.
        /// </summary>
        internal class EFormDataAccessAdapter : IEFormDataAccess
        {
            #region Fields
            private string _dataSourceName;
            private IEFormContext _context;
            #endregion

            #region Constructors

            /// <summary>
            /// Creates a new instance of EFormDataAccess.
            /// </summary>
            /// <param name="DataSourceName">DataSource</param>
            /// <param name="context">The IEFormContext instance to used by the EFormDataAccessAdapter.</param>
            internal EFormDataAccessAdapter(string DataSourceName, IEFormContext context)
            {
                _dataSourceName = DataSourceName;
                _context = context;
            }
            #endregion


            #region IEFormDataAccess interface
            /// <summary>
            /// All electronic form revisions are returned at once and bound to this adapter's data
            /// source.
            /// </summary>
            public ElectronicFormRevisionList GetAllElectronicFormRevisions()
            {
                return _context.GetAllElectronicFormRevisions().ConvertTo<dtelectronicform, ElectronicFormRevisionList>(_dataSourceName);
            }
            #endregion
        }
    }
}
