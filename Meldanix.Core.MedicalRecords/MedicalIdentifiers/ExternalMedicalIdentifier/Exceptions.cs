/*
 * Defines the two exceptions the external identifier classes throw. IDTypeNotAllowedException is
 * thrown when a provider's metadata type is outside what a class accepts.
 * AssigningAuthorityException is thrown when AssigningAuthority is read on a type not configured
 * to use one. In both cases the throwing code builds the message from the type's display name.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Runtime.Serialization;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier
{
    /// <summary>
    /// Marked serializable together with the protected SerializationInfo constructor below, which
    /// hands the serialized data to the base Exception constructor.
    /// </summary>
    [Serializable]
    internal class AssigningAuthorityException : Exception
    {
        private string v;
        private string displayName;

        public AssigningAuthorityException()
        {
        }

        public AssigningAuthorityException(string message) : base(message)
        {
        }

        public AssigningAuthorityException(string v, string displayName)
        {
            this.v = v;
            this.displayName = displayName;
        }

        public AssigningAuthorityException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected AssigningAuthorityException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Thrown by each identifier constructor's type check, always through the single-string
    /// constructor with a message naming the rejected type.
    /// </summary>
    [Serializable]
    internal class IDTypeNotAllowedException : Exception
    {
        private string v;
        private string displayName;

        public IDTypeNotAllowedException()
        {
        }

        public IDTypeNotAllowedException(string message) : base(message)
        {
        }

        public IDTypeNotAllowedException(string v, string displayName)
        {
            this.v = v;
            this.displayName = displayName;
        }

        public IDTypeNotAllowedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected IDTypeNotAllowedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
