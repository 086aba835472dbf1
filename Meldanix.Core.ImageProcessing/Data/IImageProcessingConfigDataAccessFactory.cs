namespace Meldanix.Core.ImageProcessing.Data
{
    /// <summary>
    /// A factory constructor for a Image Processing Data Access Object
    /// </summary>
    /// <see cref="IImageProcessingConfigDataAccess"/>
    public interface IImageProcessingConfigDataAccessFactory
    {
        /// <summary>
        /// Creates a Image Processing Data Access Service
        /// </summary>
        /// <param name="session">The session</param>
        /// <returns>The Image Processing Data Access Service</returns>
        IImageProcessingConfigDataAccess Create(Session session);
    }
}
