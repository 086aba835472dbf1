using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.Integrations.Fax.Interfaces
{
    /// <summary>
    /// A fax received by a fax server, as the fax connector's rules and archiving see it.
    /// </summary>
    public interface IFax : IDisposable
    {
        /// <summary>The fax server's handle of the fax.</summary>
        object Handle { get; }

        /// <summary>Streams of the fax's image attachments; the caller closes them.</summary>
        List<Stream> Attachments { get; }

        /// <summary>Marks the fax as archived, so that later polls skip it.</summary>
        void Mark();

        /// <summary>The fax's meta data as XML.</summary>
        string XML { get; }

        /// <summary>When the fax was received.</summary>
        DateTime Date { get; }

        /// <summary>The fax server's status code of the fax.</summary>
        int Status { get; }

        /// <summary>The value of one of the server's fax properties (see IFaxServer.FaxPropertiesList).</summary>
        string GetPropertyValue(string propertyName);
    }
}
