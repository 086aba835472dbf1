/*
 * Describes a MIME type string held per community, with its own ID, a file type ID and the file
 * extensions that go with it. IFileExtension.IsRepositoryDefault can mark one of those extensions.
 */
using System;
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
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    public interface IMimeType
    {
        long ID { get; }
        long CommunityID { get; }
        long FileTypeID { get; }
        string MimeType { get; }
        IEnumerable<IFileExtension> FileExtensions { get; }
    }
}
