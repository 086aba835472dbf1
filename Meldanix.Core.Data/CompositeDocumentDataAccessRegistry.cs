using System;

namespace Meldanix.Core.Data
{
   /// <summary>
   /// Encapsulates the access creation for composite documents
   /// </summary>
   public class CompositeDocumentDataAccessRegistry
   {
      
      /// <summary>
      /// Lazy gives thread-safe creation of the single instance on first access to Instance.
      /// </summary>
      public static Lazy<CompositeDocumentDataAccessRegistry> _instance = new Lazy<CompositeDocumentDataAccessRegistry>(() => new CompositeDocumentDataAccessRegistry());

      /// <summary>
      /// A singleton object
      /// </summary>
      public static CompositeDocumentDataAccessRegistry Instance { get { return _instance.Value; } }

      private CompositeDocumentDataAccessRegistry()
      {
      }

      /// <summary>
      /// Initializes the factory value. This can only be called once per running instance.
      /// </summary>
      /// <param name="factory">the factory to use for access creation</param>
      public void InitializeFactory(ICompositeDocumentDataAccessFactory factory)
      {
          // Nothing here blocks a second call; a later call overwrites the earlier factory.
          _factory = factory;
      }

      internal ICompositeDocumentDataAccessFactory GetService()
      {
          // Until a factory is registered, each call returns a new default factory.
          return _factory ?? new CompositeDocumentDataAccessFactory();
      }

      private ICompositeDocumentDataAccessFactory _factory;
   }

   internal class CompositeDocumentDataAccessFactory : ICompositeDocumentDataAccessFactory
   {
      public ICompositeDocumentDataAccess Create(Session session)
      {
         // Each call builds a new access tied to the given session.
         return new CompositeDocumentDataAccess(session);
      }
   }
}
