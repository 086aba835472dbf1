namespace Meldanix.Common.DataCapture
{
    public class AsyncResponse<T>
    {
        /// <summary>
        /// The result the asynchronous call hands back to its callback.
        /// </summary>
        public T ResponseObject { get; set; }

        /// <summary>
        /// How the asynchronous call ended.
        /// </summary>
        public RecognitionStatus Result { get; set; }
    }
}
