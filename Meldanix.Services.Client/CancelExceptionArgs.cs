/*
 * Cancel event arguments that also carry an exception, so a handler can inspect it before deciding
 * whether to cancel.
 */
using System;
using System.ComponentModel;

namespace Meldanix.Services.Client
{
    public class CancelExceptionArgs : CancelEventArgs
    {
        public CancelExceptionArgs(bool cancel)
            : base(cancel)
        {
        }

        private Exception _exception;
        public Exception Exception
        {
            get
            {
                return _exception;
            }
            set
            {
                _exception = value;
            }
        }
    }
}
