using System;

namespace Meldanix.WorkView.ResultObjects
{
    /// <summary>
    /// The return object of integration module directly and indirectly using methods that update objects.
    /// </summary>
    public class UpdateObjectResult : ObjectResult, IUpdateObjectResult
	{
        /// <summary>
        /// Constructor for Update Object where code and Class are known.
        /// </summary>
        /// <param name="wvObject"></param>
        /// <param name="code"></param>
        public UpdateObjectResult(IObject wvObject, UpdateObjectReturnCode code)
            : base(wvObject, String.Empty)
        {
            Code = code;
            // PreviousStatus starts as Active, and callers overwrite it when the object had
            // another status.
            PreviousStatus = ObjectStatus.Active;
        }

        /// <summary>
        /// Constructor for Update Object where code and Class are known and message is provided.
        /// </summary>
        /// <param name="wvObject"></param>
        /// <param name="code"></param>
        /// <param name="message"></param>
        public UpdateObjectResult(IObject wvObject, UpdateObjectReturnCode code, string message)
            : base(wvObject, message)
        {
            Code = code;
            PreviousStatus = ObjectStatus.Active;
        }

        /// <summary>
        /// The result of the Update Object action.
        /// </summary>
        public UpdateObjectReturnCode Code { get; private set; }

        /// <summary>
        /// The previous status of the object before the update.
        /// </summary>
        public ObjectStatus PreviousStatus { get; set; }
	}
}
