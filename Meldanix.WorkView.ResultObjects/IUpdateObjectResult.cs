namespace Meldanix.WorkView.ResultObjects
{
    /// <summary>
    /// The result of a method that updates an object.
    /// </summary>
    public interface IUpdateObjectResult : IObjectResult
    {
        /// <summary>
        /// The result of the Update Object action.
        /// </summary>
        UpdateObjectReturnCode Code { get; }

        /// <summary>
        /// The previous status of the object before the update.
        /// </summary>
        ObjectStatus PreviousStatus { get; set; }
    }
}
