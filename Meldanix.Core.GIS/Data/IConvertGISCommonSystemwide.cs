namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// Like the per-session converter, but an empty datasource name is the default, so callers may
    /// omit it.
    /// </summary>
    internal interface IConvertGISCommonSystemwide<T>
    {
        // The result of a data access layer query are specific object(s) (ie: user, roles, systemconfig).  In order
        // to provide an object that can be utilized by any context, the data access layer methods will call this
        // method via the appropriate interfaces to convert its query results to a common context. 

        T ConvertCommon(Session session, string datasourceName = "");
    }
}
