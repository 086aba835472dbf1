/*
 * An ApplicationException subtype that only forwards its message to the base constructor.
 */
using System;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Exceptions
{
    class NoSignaturesException: ApplicationException
    {
        public NoSignaturesException( string message ) :
        base( message )
        {
            Guard.DoNotVerify(message);
        }
    }
}
