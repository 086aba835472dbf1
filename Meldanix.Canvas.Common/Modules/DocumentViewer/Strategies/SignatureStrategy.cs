/*
 * Collects a document's signature definitions and where each one is placed on its pages. Execute
 * asks the signature provider for the definitions. For each one it then asks for the locations,
 * the expanded signature text and, when the ConvertNum option is set, an item number.
 * CreateSignatureLocationModel turns each location into a model. The result keeps the definitions
 * in the order the provider returned them, and is empty when there are none.
 */
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.Document;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
    /// <summary>
    /// Determines if document has sig definitions and their locations.
    /// </summary>
    public class SignatureStrategy : IInitializerStrategy
    {
        private readonly ISignatureProvider _signatureProvider;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="signatureProvider">Signature Provider.</param>
        public SignatureStrategy(
            ISignatureProvider signatureProvider)
        {
            Guard.VerifyArgumentNotNull(signatureProvider, nameof(signatureProvider));

            this._signatureProvider = signatureProvider;
        }
        /// <summary>
        /// Execute the signature strategy.
        /// </summary>
        /// <param name="dataProvider">strategy data provider.</param>
        /// <returns>A model of document signature and location information.</returns>
        public ModelBase Execute(InitializationStrategyDataProvider dataProvider)
        {
            // Each definition returned here leads to at least two more provider calls in the loop:
            // one for its locations and one for its expanded text.
            var sigDefinitions = this._signatureProvider.GetSignatureDefintitions(dataProvider.Rendition.Document);

            var document = dataProvider.Rendition.Document;
            var definitionModels = new ModelListBase<SignatureDefinitionModel>();
            foreach (var sigDef in sigDefinitions)
            {
                var locations = this._signatureProvider.GetSignatureLocationsForSignatureDefinition(document, sigDef);

                // DocumentTypeID comes from the document, so it is the same for every definition
                // model in one result.
                var definitionModel = new SignatureDefinitionModel
                {
                    DocumentTypeID = document.DocumentType.ID,                  
                    HashType = sigDef.HashType,
                    SignatureDefinitionFlags = sigDef.SignatureDefinitionFlags,
                    SignatureDefinitionName = sigDef.SignatureDefinitionName,
                    SignatureText = this._signatureProvider.GetExpandedString(document, sigDef),
                    SignatureType = sigDef.SignatureType,
                    SignatureDefinitionID = sigDef.SignatureDefinitionID,
                    Locations = new ModelListBase<SignatureLocationModel>(locations.Select(CreateSignatureLocationModel))
                };

                // The flag is read from the model's SignatureDefinitionFlags, copied from sigDef
                // just above. Without ConvertNum, SignatureItemNum keeps the model's default
                // value.
                if (Meldanix.Common.OnBaseUtility.IsFlagSet(definitionModel.SignatureDefinitionFlags, Meldanix.Common.Core.SignatureOptions.ConvertNum))
                {
                    definitionModel.SignatureItemNum = this._signatureProvider.GetSignatureItemNum(document, sigDef);
                }

                definitionModels.Add(definitionModel);
            }
            return new DocumentSignaturesModel(definitionModels);
        }

        private static SignatureLocationModel CreateSignatureLocationModel(ISignatureImageLocation location)
        {
            // Maps one location field by field. The provider's PageNumber becomes PageID, and the
            // four edges stay in the given RegionUnits, so readers must interpret them in those
            // units.
            return new SignatureLocationModel
            {
                PageID = location.PageNumber,
                SignatureTop = location.SignatureLocationTop,
                SignatureBottom = location.SignatureLocationBotton,
                SignatureLeft = location.SignatureLocationLeft,
                SignatureRight = location.SignatureLocationRight,
                RegionUnits = location.RegionUnits
            };
        }

        /// <summary>
        /// Name of the strategy.
        /// </summary>
        public string Name => "ss";
    }
}
