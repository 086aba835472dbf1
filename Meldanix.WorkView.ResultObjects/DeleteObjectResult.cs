using System;

namespace Meldanix.WorkView.ResultObjects
{
    /// <summary>
    /// The return object of integration module directly and indirectly using methods that delete objects.
    /// </summary>
    public class DeleteObjectResult : ObjectResult, IDeleteObjectResult
    {
        /// <summary>
        /// Constructor for Delete Object where given objectId and Class.
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="wvClass"></param>
        /// <param name="code"></param>
        public DeleteObjectResult(long objectId, IClass wvClass, DeleteObjectReturnCode code)
            : this(objectId, wvClass, code, string.Empty) { }

        /// <summary>
        /// Constructor for Delete Object where given objectId and Class with message.
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="wvClass"></param>
        /// <param name="code"></param>
        /// <param name="message"></param>
        public DeleteObjectResult(long objectId, IClass wvClass, DeleteObjectReturnCode code, string message)
            : base(objectId, wvClass, message)
        {
            // Only the id and class are kept here, and GetObject loads the object on demand.
            Code = code;
        }

        /// <summary>
        /// Constructor for Delete Object.
        /// </summary>
        /// <param name="wvObject"></param>
        /// <param name="code"></param>
        public DeleteObjectResult(IObject wvObject, DeleteObjectReturnCode code)
            : this(wvObject, code, string.Empty) { }

        /// <summary>
        /// Constructor for Delete Object with message.
        /// </summary>
        /// <param name="wvObject"></param>
        /// <param name="code"></param>
        /// <param name="message"></param>
        public DeleteObjectResult(IObject wvObject, DeleteObjectReturnCode code, string message)
            : base(wvObject, message)
        {
            Code = code;
        }

        /// <summary>
        /// The result of the Delete Object action.
        /// </summary>
        public DeleteObjectReturnCode Code { get; set; }
    }
}
