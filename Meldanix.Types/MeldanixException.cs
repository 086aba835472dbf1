using System;
using System.Runtime.Serialization;

namespace Meldanix.Types
{
    /// <summary>
    /// Defines the root type for all Meldanix WCF exceptions. 
    /// Base it on Exception.
    /// </summary>
    [Serializable]
    public class MeldanixException : Exception
    {
        #region Private fields
        private string _errorCode;
        #endregion

		#region Constructors And Destructors
        public MeldanixException()
        {
		}

        /// <summary>
        /// An HResult of 0 means "not given", so the base default is kept. Values are narrowed to
        /// int, so only the low 32 bits are kept.
        /// </summary>
        public MeldanixException(string msg, string errorCode, long HResult = 0)
            : base(msg)
        {
			ErrorCode = errorCode;
            if (HResult != 0)
            {
                base.HResult = (int)HResult;
            }
        }

		public MeldanixException(string msg, string errorCode, Exception innerException, long HResult=0)
            : base(msg, innerException)
        {
			ErrorCode = errorCode;
            if (HResult != 0)
            {
                base.HResult = (int)HResult;
            }
        }

        /// <summary>
        /// ErrorCode is not read from the serialization info. It comes only from the errorCode
        /// argument.
        /// </summary>
        public MeldanixException(SerializationInfo info, string errorCode, StreamingContext context, long HResult = 0)
            : base(info, context)
        {
        	ErrorCode = errorCode;
            if (HResult != 0)
            {
                base.HResult = (int)HResult;
            }
        }

        /// <summary>
        /// Creates a new exception with provided HResult. Refrain from using this constructor in code as the HResult will NOT be passed across web service boundaries. Rather, use the constructor that accepts errorcode, so the client can translate it into an HResult
        /// </summary>
        public MeldanixException(long HResult)
        {
            base.HResult = (int)HResult;
        }

        /// <summary>
        /// Creates a new exception with provided HResult. Refrain from using this constructor in code as the HResult will NOT be passed across web service boundaries. Rather, use the constructor that accepts errorcode, so the client can translate it into an HResult
        /// </summary>
        public MeldanixException(string msg, long HResult)
            : base(msg)
        {
            base.HResult = (int)HResult;
        }
        #endregion

		#region Public Properties
        public string ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// This hides Exception.HResult, so the value can be read and set publicly; it still stores
        /// into the base field.
        /// </summary>
        public new int HResult
        {
            get { return base.HResult; }
            set { base.HResult = value; }
        }

        #endregion
	}
}
