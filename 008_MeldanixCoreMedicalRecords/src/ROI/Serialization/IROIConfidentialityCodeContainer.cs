namespace Meldanix.Core.MedicalRecords.ROI.Serialization
{
    /// <summary>
    /// A wrapper object which allows access to a list of ValueList objects
    /// </summary>
    /// <remarks>
    /// This class allows us to use a class with a list of value lists to be used as
    /// the XmlSerialization mechanism provider.  The VLs are what we ought to store in 
    /// the content type settings.
    /// </remarks>
    public interface IROIConfidentialityCodeContainer
    {
        /// <summary>
        /// Gets a ValueList based upon the given ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        ValueList GetConfidentialityCodes(long id);
    }
}
