namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The data capture server's answer to a call that returns an object.
    /// </summary>
    public class Response<T> : EmptyResponse
    {
        public T ResponseObject { get; set; }
    }
}
