/*
 * Reports one registry warning for each folder among a set of submitted registry objects. The
 * constructor checks both inputs, keeps the attribute search and filters the objects once into a
 * list of those with a folder context. CreateWarnings then looks up each folder's id attribute and
 * adds a warning for it, so the warnings come out in the order the folders were supplied.
 */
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
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE
{
    internal sealed class FolderWarningGenerator
    {
        /// <summary>
        /// ToList in the constructor materializes this, so later changes to the source sequence do
        /// not change which folders are reported.
        /// </summary>
        private readonly IEnumerable<IRegistryObject> _folders;
        /// <summary>
        /// Used only to read each folder's id attribute from its XML attributes.
        /// </summary>
        private readonly IAttributeSearch _attributeSearch;

        public FolderWarningGenerator(IEnumerable<IRegistryObject> registryObjects, IAttributeSearch attributeSearch)
        {
            Guard.VerifyArgumentNotNull(registryObjects, nameof(registryObjects));
            Guard.VerifyArgumentNotNull(attributeSearch, nameof(attributeSearch));
            _attributeSearch = attributeSearch;
            // ReSharper disable once PossibleMultipleEnumeration
            _folders = registryObjects.Where(r => r.Context == AttributeContextType.Folder).ToList();
        }

        public IEnumerable<RegistryErrorModel> CreateWarnings()
        {
            var errors = new List<RegistryErrorModel>();

            foreach (var folder in _folders)
            {
                // A folder without an id attribute is still reported, with an empty UUID.
                var id = _attributeSearch.FindXmlAttribute(folder.XmlAttributes, "id");

                var uuid = string.Empty;
                if (id != null)
                {
                    uuid = id.Value;
                }

                // Every folder produces a warning, since folder content is never processed.
                errors.Add(new RegistryErrorModel()
                {
                    Severity = "urn:oasis:names:tc:ebxml-regrep:ErrorSeverityType:Warning",
                    ErrorCode = "PartialFolderContentNotProcessed",
                    CodeContext = FormattableString.Invariant($"Found Folder with EntryUUID: [{uuid}] that will not be processed.")
                });
            }
            // With no folders the list is empty. Two folders give two warnings, even when both
            // lack an id and show the same empty UUID.
            return errors;
        }


    }
}
