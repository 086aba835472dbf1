namespace Meldanix.Data
{
   /// <summary>
   /// A simple container for DataObjects.
   /// </summary>
   /// <typeparam name="T">DataObject type that will be contained.</typeparam>
   public interface IDataObjectContainer<T> where T : DataObject
   {
      /// <summary>
      /// Gets the DataObject contained. Should not be <see langword="null"/>.
      /// </summary>
      T DataObject { get; }
   }
}
