namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// Gets classes and resolves class names.
    /// </summary>
    public interface IClassProvider : IProviderBase
    {
        ICoreObjectList<IClass> GetClasses(string dataSourceName);
        /// <summary>
        /// Callers must handle a null result.
        /// </summary>
        ICoreObjectList<IClass> GetComponentClasses(string dataSourceName, long classID); // may return null

        /// <summary>
        /// Gets all classes which extend the classWithID from the data source
        /// </summary>
        /// <param name="dataSourceName">Datasource to use</param>
        /// <param name="classID">Class you want the siblings for</param>
        ICoreObjectList<IClass> GetSiblingClasses(string dataSourceName, long classID, long extendsClassID); // may return null

        //------------------------ From Session-----------------------------//
        ICoreObjectList<IClass> GetClasses(ISession session); //returns null if the cache is not initialized
        /// <summary>
        /// Both overloads of FromID take the class id. The session form uses session-scoped data.
        /// </summary>
        IClass FromID(string dataSourceName, long classID);
        IClass FromID(ISession session, long classID);

        /// <summary>
        /// The session overload below reads through the caller's session rather than naming the
        /// data source.
        /// </summary>
        ICoreObjectList<IClass> GetClassesForApplication(string dataSourceName, long applicationID);
        ICoreObjectList<IClass> GetClassesForApplication(ISession session, long applicationID);

        // Gets all classes which extend the provided class as long as the class is not external.
        ICoreObjectList<IClass> GetExtendedBy(string dataSourceName, long classID, long externalExtensionClassID);

        // Find a root source class with a given name or return null if the class is not found.
        IClass FindClassByNameWithinSameApplication(string dataSourceName, IClass sourceClass, string className);

        // Figures out if a class name is actually an ID and returns it.  If that's not the case
        // then it returns the class off the root
        IClass ResolveClassFromContextAndClassName(ISession session, string className, object objectContext = null, IApplication applicationContext = null);
        /// <summary>
        /// Reads every class from the store and bypasses the cache. Unlike the session GetClasses,
        /// it does not return null when the cache is uninitialised.
        /// </summary>
        ICoreObjectList<IClass> GetClassesNonCache(string dataSourceName);
    }
}
