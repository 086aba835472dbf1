namespace Meldanix.Core.Data.Canvas
{
    /// <summary>
    /// Describes a class that can make new instances of ICanvasDataAccess.
    /// </summary>
    internal class CanvasDataAccessFactory : ICanvasDataAccessFactory
    {
        /// <summary>
        /// Makes new instances of the object type ICanvasDataAccess.
        /// </summary>
        /// <param name="dataSourceName">Name of target database.</param>
        /// <returns>Fresh new ICanvasDataAccess object.</returns>
        public ICanvasDataAccess Create(string dataSourceName)
        {
            // Each call returns a separate data access object bound to the given data source.
            return new CanvasDataAccess(dataSourceName);
        }
    }
}
