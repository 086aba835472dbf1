using System;

namespace Meldanix.WorkView.ResultObjects
{
    /// <summary>
    /// The return object of integration module directly and indirectly using methods that create objects.
    /// </summary>
    public class CreateObjectResult : ObjectResult, ICreateObjectResult
	{
        /// <summary>
        /// Constructor for Create Object where object is not created.
        /// </summary>
        /// <param name="code"></param>
        public CreateObjectResult(CreateObjectReturnCode code)
            : this(code, string.Empty) { }

        /// <summary>
        /// Constructor for Create Object where object is not created with a message.
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        public CreateObjectResult(CreateObjectReturnCode code, string message)
            : base(null, message)
        {
            // No object is attached, so ObjectId reads as zero and GetObject returns null.
            Code = code;
            ErrorMessage = message;
        }

        /// <summary>
        /// Constructor for Create Object where object is created.
        /// </summary>
		/// <param name="wvObject"></param>
        /// <param name="message"></param>
        public CreateObjectResult(IObject wvObject, string message) : base(wvObject, message)
        {
            // Passing an object always means success, and the message is still kept.
            Code = CreateObjectReturnCode.Success;
            ErrorMessage = message;
        }

        /// <summary>
        /// The result of the Create Object action.
        /// </summary>
        public CreateObjectReturnCode Code { get; private set; }
	}
}
