namespace Meldanix.Data
{
   /// <summary>
   /// Interface that defines loadable data object.
   /// </summary>
   public interface IDataLoadable
   {
      /// <summary>
      /// Using the provided loader, fills the data object with the results of a query.
      /// </summary>
      /// <param name="loader">Data Object loader</param>
      void Load(IDataObjectLoader loader);
   }
}
