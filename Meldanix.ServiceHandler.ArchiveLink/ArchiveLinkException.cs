/*
 * Exception that pairs an ArchiveLinkStatus code with a message, exposing both through read-only
 * properties.
 */
using System;
using Meldanix.Services;
using Meldanix.Core;

namespace Meldanix.ServiceHandler.ArchiveLink
{
  //AJ Used to throw exceptions to ArchiveLink
  public class ArchiveLinkException : Exception  
  {

    private ArchiveLinkStatus _status;
    private string _message = "";
        public ArchiveLinkException(ArchiveLinkStatus status, string message)
        {
            _status = status;
            _message = message;
        }

    public override string ToString()
    {
      return this.Message;
    }

        /// <summary>
        /// The base constructor gets no message, so this override supplies the stored text, which
        /// ToString also returns.
        /// </summary>
        public override string Message
        {
            get { return _message; }
        }

        public ArchiveLinkStatus Status
        {
            get { return _status; }
        }
    }
}
