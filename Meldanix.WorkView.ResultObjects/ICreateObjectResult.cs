namespace Meldanix.WorkView.ResultObjects
{
    /// <summary>
    /// The result of a method that creates an object.
    /// </summary>
    public interface ICreateObjectResult : IObjectResult
    {
        /// <summary>
        /// The result of the Create Object action.
        /// </summary>
        CreateObjectReturnCode Code { get; }
    }
}
