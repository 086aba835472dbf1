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
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels;

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Creator class which will create the correct <see cref="RegistryResponseModel"/> depending on whether the operation was successful or not.
    /// </summary>
    public class RegistryResponseCreator
    {
        /// <summary>
        /// The ebRIM success status URN that goes in the response.
        /// </summary>
        private const string _REG_RESPONSE_STATUS_SUCCESS = "urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Success";

        /// <summary>
        /// Creates a <see cref="RegistryResponseModel"/> when the operation was successful.
        /// </summary>
        /// <param name="warnings">The warnings.</param>
        /// <returns></returns>
        public RegistryResponseModel CreateSuccess(System.Collections.Generic.IEnumerable<Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces.IRegistryError> warnings)
        {
            // The warnings are passed through as registry errors; a success response may still
            // carry them.
            return new RegistryResponseModel()
            {
                RegistryResponseStatus = _REG_RESPONSE_STATUS_SUCCESS,
                RegistryErrors = warnings
            };
        }

        /// <summary>
        /// Creates a <see cref="RegistryResponseModel"/> when the operation was unsuccessful
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        public RegistryResponseModel CreateError(RepositoryException ex)
        {
            // The model constructor derives the failure status and errors from the exception.
            return new RegistryResponseModel(ex);
        }
    }
}
