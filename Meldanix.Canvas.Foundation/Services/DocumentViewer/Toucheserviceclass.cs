/*
 * Serves a request for the keyword values a document should show automatically. It validates the
 * document id and the list of wanted keyword type ids. It then keeps those of the document type's
 * keyword types whose ids are listed and reads the document's keywords of those types. Their
 * localized names and values are returned as output parameter adk, together with a display
 * location taken from the document type's UI flags.
 */
#region Usings

using System;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using Meldanix.Common.Core.Model;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Services;
using Meldanix.Types;
using Element = Meldanix.Types.Element;
#endregion

namespace Meldanix.Canvas.Foundation.Services.DocumentViewer
{
    /// <summary>
    /// Handles methods for Touche
    /// </summary>
    [ServiceClass(typeof(CanvasFoundationProvider), "Core\\Touche")]
    internal class ToucheServiceClass : ServiceClassBase
    {
        #region Methods

        [ServiceMethod("GetDisplayKeywords")]
        [ServiceParameter("dID", true)]
        [ServiceParameter("displayKeywords", true)]
        [ServiceParameter("adk", true, ServiceParameterDirection.Output)]
        private void GetDisplayKeywords()
        {
            // Get the documentId
            var documentId = this.GetRequestProperty("dID", -1L);
            // A missing or unparsable dID falls back to -1 and is rejected here, as is 0.
            if (documentId < 1)
            { throw new ArgumentException("Required parameter \"dID\" could not be parsed"); }

            // Get the keyword ids if any are sent in
            var dataKeywordIDs = this.GetRequestElementList("displayKeywords");

            // An empty list is treated as an error, not as a request for an empty result.
            if (dataKeywordIDs.Count < 1)
            {
                throw new InvalidOperationException("No Display Keywords defined");
            }

            // Get the document
            var document = Document.FromID(this.Session, documentId);

            var keywordIds = new List<long>();
            foreach (Element item in dataKeywordIDs)
            {
                // Each element's id value is converted to a long keyword type id.
                keywordIds.Add(Convert.ToInt64(item["id"]));
            }

            var keywordList = new ModelListBase<AutoDisplayKeywordModel>();
            foreach (var k in this.DisplayKeywords(document, keywordIds))
            {
                keywordList.Add(new AutoDisplayKeywordModel()
                {
                    KeywordName = k.KeywordType.GetLocalizedName(),
                    KeywordValue = k.GetLocalizedString(),
                });
            }

            // The UI flags value is cast straight to the location enum, so the two share numeric
            // values.
            var autoDisplayLocation = (AutoDisplayKeywordLocation)document.DocumentType.UIFlags;

            ModelBase autoDisplayKeywordsModel = new AutoDisplayKeywordsModel(keywordList, autoDisplayLocation);

            Guard.VerifyArgumentNotNull(autoDisplayKeywordsModel, nameof(autoDisplayKeywordsModel));
            this.SoaResponse.AddParameter("adk", autoDisplayKeywordsModel.BackingElement);
        }
        #endregion

        /// <summary>
        /// Keyword types are matched by id across every keyword record type of the document's type.
        /// Requested ids that the type lacks are ignored, and List.Contains scans the list once per
        /// keyword type.
        /// </summary>
        private IEnumerable<Keyword> DisplayKeywords(Document doc, List<long> dispKeywords)
        {
            var displayKeywordTypes = new KeywordTypeList();

            foreach (KeywordRecordType krt in doc.DocumentType.KeywordRecordTypes)
            {
                foreach (KeywordType kt in krt.KeywordTypes)
                {
                    if (dispKeywords.Contains(kt.ID))
                    {
                        displayKeywordTypes.Add(kt);
                    }
                }
            }

            return doc.GetKeywordsOfType(displayKeywordTypes);
        }
    }
}
