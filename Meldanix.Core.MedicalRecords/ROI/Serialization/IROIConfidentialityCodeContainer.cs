using System;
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
namespace Meldanix.Core.MedicalRecords.ROI.Serialization
{
    /// <summary>
    /// A wrapper object which allows access to a list of ValueList objects
    /// </summary>
    /// <remarks>
    /// This class allows us to use a class with a list of value lists to be used as
    /// the XmlSerialization mechanism provider.  The VLs are what we ought to store in 
    /// the content type settings.
    /// </remarks>
    public interface IROIConfidentialityCodeContainer
    {
        /// <summary>
        /// Gets a ValueList based upon the given ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        ValueList GetConfidentialityCodes(long id);
    }
}
