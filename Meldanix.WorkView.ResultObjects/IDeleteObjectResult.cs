namespace Meldanix.WorkView.ResultObjects
{
    /// <summary>
    /// The result of a method that deletes an object.
    /// </summary>
    public interface IDeleteObjectResult : IObjectResult
    {
        /// <summary>
        /// The result of the Delete Object action.
        /// </summary>
        DeleteObjectReturnCode Code { get; set; }
    }
}
