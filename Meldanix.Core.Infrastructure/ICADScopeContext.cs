using System.Collections.Generic;

using FenteLor;

namespace Meldanix.Core.Infrastructure
{

    /// <summary>
    /// Provides access to the cadscope table, which stores document paths for CAD configuration.
    /// </summary>
    public interface ICADScopeContext
    {
        /// <summary>
        /// Retrieves a cadscope object from the database based on the given cacscope id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        cadscope GetCADScopeById(long id);

        /// <summary>
        /// Retrieves a cadscope object from the database based on the given cacscope name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        cadscope GetCADScopeByName(string name);


        /// <summary>
        /// Retrieves a list of document paths from the database based on the given CADScope Id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        IEnumerable<originalfilename> GetPathsByScopeId(long id);

        /// <summary>
        /// Retrieves the list of all CADScopes from the database.
        /// </summary>
        /// <returns></returns>
        IEnumerable<cadscope> GetAllCADScopes();

        /// <summary>
        /// Inserts into the data source a newly created CADScope.
        /// </summary>
        /// <param name="cadScope"></param>
        /// <returns></returns>
        bool AddCADScope(cadscope cadScope);
    }
}
