namespace Meldanix.WorkView.ResultObjects
{
    /// <summary>
    /// The result of a method that acts upon an object.
    /// </summary>
    public interface IObjectResult
    {
        /// <summary>
        /// The ID of the object.
        /// </summary>
        long ObjectId { get; }

        /// <summary>
        /// The class the object is associated with.
        /// </summary>
        IClass Class { get; }

        /// <summary>
        /// Error Messages for the particular action.
        /// </summary>
        string ErrorMessage { get; set; }

        /// <summary>
        /// Returns the object that was provided upon creation or retrieved via the objectId and class provided at creation.
        /// </summary>
        IObject GetObject(ISession session);
    }
}
