using System.Linq;
using Meldanix.Data;
using Meldanix.WorkView.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Common;
using Meldanix.Common.Core;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    /// <summary>
    /// Class data access.
    /// </summary>
    internal class ClassDataAccess : DataAccessBase, IClassDataAccess
    {
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly ISecurityResolverFactory _securityResolverFactory;
        private readonly IObjectDataAccess     _objectDataAccess;

        /// <summary>
        /// Parameterized by class ID; the value is supplied at execution.
        /// </summary>
        private IQuery _getClassByIDQuery = Select.Columns(rmclass.Columns.All).From<rmclass>().Where.Column(rmclass.Columns.CLASSID).Equals.Value.EndQuery;
        private IQuery _getAllClassesQuery = Select.Columns(rmclass.Columns.All).From<rmclass>().OrderAscendingBy.Column(rmclass.Columns.CLASSNAME).EndQuery;


        #region Constructor/Destructor/Dispose

        /// <summary>
        /// Constructs a <see cref="ClassDataAccess" /> instance.
        /// </summary>
        /// <param name="dataObjectHelper">Data object helper.</param>
        /// <param name="securityResolverFactory">Security resolver factory.</param>
        /// <param name="objectDataAccess">Object data access.</param>
        public ClassDataAccess(IDataObjectHelper dataObjectHelper, ISecurityResolverFactory securityResolverFactory, IObjectDataAccess objectDataAccess)
        {
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
            Guard.VerifyArgumentNotNull(securityResolverFactory, nameof(securityResolverFactory));
            Guard.VerifyArgumentNotNull(objectDataAccess, nameof(objectDataAccess));

            _dataObjectHelper = dataObjectHelper;
            _securityResolverFactory = securityResolverFactory;
            _objectDataAccess = objectDataAccess;
        }

        #endregion

        #region IClassDataAccess Implementation

        /// <summary>
        /// Gets the class with the specified class ID.
        /// </summary>
        /// <param name="dataSourceName">The datasource name.</param>
        /// <param name="classID">The class ID.</param>
        /// <returns>The class with the specified class ID; <see langword="null" /> if no class with that ID exists.</returns>
        public IClass GetClassByID(string dataSourceName, long classID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            DatabaseContext databaseContext = GetNewDatabaseContext(dataSourceName);
            // Class ID is unique in intent, so only the first row is used; a missing class gives
            // null rather than an exception.
            AggregateDataObject ado = databaseContext.Execute(_getClassByIDQuery, classID).FirstOrDefault();
            if (ado == null)
                return null;
            // All classes are built through one factory so every class receives the same helper,
            // security resolver factory and object data access.
            return CreateClass(dataSourceName, ado.GetDataObject<rmclass>());
        }

        /// <summary>
        /// Enumerates over every class.
        /// </summary>
        /// <param name="dataSourceName">The datasource name.</param>
        /// <returns>An enumerable over every class.</returns>
        public ICoreObjectList<IClass> GetClasses(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            DatabaseContext databaseContext = GetNewDatabaseContext(dataSourceName);
            CoreObjectList<IClass> toReturn = new CoreObjectList<IClass>();
            // Classes come back sorted by class name.
            foreach (AggregateDataObject ado in databaseContext.Execute(_getAllClassesQuery))
            {
                IClass rtfHelper = CreateClass(dataSourceName, ado.GetDataObject<rmclass>());
                toReturn.Add(rtfHelper);
            }
            return toReturn;
        }

        private IClass CreateClass(string dataSourceName, rmclass dObj)
        {
            return new Class(dataSourceName, dObj, _dataObjectHelper, _securityResolverFactory, _objectDataAccess);
        }
        #endregion
    }
}
