namespace Meldanix.Core.Data
{
   /// <summary>
   /// Class definition for the registry which stores the ICICDataAccess factory.
   /// </summary>
   public class CICDataAccessRegistry 
   {
      private ICICDataAccessFactory _factory;

      /// <summary>
      /// Provides access to the singleton instance of the registry.
      /// </summary>
      public static CICDataAccessRegistry Instance
      {
         // Lazy<T> with the default mode creates the single instance on first access in a
         // thread-safe way.
         get { return _instance.Value; }
      }

      private CICDataAccessRegistry ()
      {

      }

      /// <summary>
      /// Sets the ICICDatAccess factory instance.
      /// </summary>
      /// <param name="factory">The factory instance to set for creating ICICDataAccess objects.</param>
      public void InitializeFactory ( ICICDataAccessFactory factory )
      {
         // Overrides the factory that GetService returns. Passing null restores the built-in
         // default.
         _factory = factory;
      }

      /// <summary>
      /// Gets the factory used for creating ICICDataAccess objects.
      /// </summary>
      /// <returns>The factory instance used for creating ICICDataAccess objects.</returns>
      public ICICDataAccessFactory GetService()
      {
         // When no factory has been set, a new default factory is created on every call, so each
         // call gets a different instance.
         return _factory ?? new CICDataAccessFactory();
      }

      static private System.Lazy<CICDataAccessRegistry> _instance = new System.Lazy<CICDataAccessRegistry>(() => new CICDataAccessRegistry());
   }

   internal class CICDataAccessFactory : ICICDataAccessFactory
   {
      /// <summary>
      /// Creates an ICICDataAccess object based on the specified session.
      /// </summary>
      /// <param name="session">Session object to use to create the ICICDataAccess object.</param>
      /// <returns>An ICICDataAccess object created from the specified session.</returns>
      public ICICDataAccess Create(Session session)
      {
         return new CICDataAccess(session);
      }

      /// <summary>
      /// Creates an ICICDataAccess object based on the specified session or data source.
      /// </summary>
      /// <param name="dataSourceName">The data source to use to create the ICICDataAccess object.</param>
      /// <param name="session">Session object to use to create the ICICDataAccess object.</param>
      /// <returns>An ICICDataAccess object created from the specified session or data source.</returns>
      public ICICDataAccess Create(string dataSourceName, Session session)
      {
         // The session argument is ignored, and the object is built from the data source name
         // alone.
         return new CICDataAccess(dataSourceName);
      }
   }
}
