using System;
using System.Collections.Generic;
using System.Linq;
using DocuSignService.DocuSignWS;

namespace Meldanix.Core.HostedSigning.Models
{
    /// <summary>
    /// A generic representation of a Document object which can be used to setup a DocuSign Envelope
    /// </summary>
	public class DocumentGeneric
	{
        /// <summary>
        /// Constant Value for passing an OnBaseDocument ID into DocuSign
        /// </summary>
        public const String ONBASEDOCID = "OnBaseDocID";
        /// <summary>
        /// The ID you want to associate with this DocuSign Document
        /// </summary>
        public String ID { get; set; }
        /// <summary>
        /// The OnBase Handle of the document that you would like to send
        /// </summary>
        public String OnBaseDocHandle { get; set; }
        /// <summary>
        /// The name of the document that you would like to send
        /// </summary>
        public String Name { get; set; }
        /// <summary>
        /// The bytes array of the document you wish to send to DocuSign
        /// </summary>
        public byte[] DocumentBytes { get; set; }
        /// <summary>
        /// The file extension, EX: "pdf"
        /// </summary>
        public string FileExtension { get; set; }
        /// <summary>
        /// A boolean that states if the PDF fields should be transformed
        /// </summary>
        public bool TransformPdfFields { get; set; }


        /// <summary>
        /// A basic constructor to create a valid DocumentGeneric object
        /// </summary>
        /// <param name="id">The DocuSign Id to assign to this Document</param>
        public DocumentGeneric(string id)
        {
            // Text fields default to empty strings rather than null; DocumentBytes stays null
            // until it is set.
            ID = id;
            TransformPdfFields = false;
            Name = String.Empty;
            OnBaseDocHandle = String.Empty;
            FileExtension = String.Empty;
        }

        /// <summary>
        /// Converts a DocuSignWS Document object to a DocumentGeneric
        /// </summary>
        /// <param name="document">The DocuSignWS Document to convert to a generic</param>
        public DocumentGeneric(DocuSignService.DocuSignWS.Document document)
        {
            ID = document.ID;
            Name = document.Name;
            FileExtension = document.FileExtension;
            TransformPdfFields = document.TransformPdfFields;
            // Starts empty and is replaced only if the first document field carries the OnBase id
            // name.
            OnBaseDocHandle = String.Empty;
            DocumentBytes = document.PDFBytes;
            getDocumentFields(document);
        }

        /// <summary>
        /// Only the first field is checked, which matches the single field written when envelopes
        /// are built; a handle stored in a later field is not read.
        /// </summary>
        private void getDocumentFields(DocuSignService.DocuSignWS.Document document)
        {
            if (document.DocumentFields != null)
            {
                var _docField = document.DocumentFields[0];
                if (_docField.Name == ONBASEDOCID)
                {
                    OnBaseDocHandle = _docField.Value;
                }
            }
        }
	}

    /// <summary>
    /// Generic List of Document Generic Objects                    
    /// </summary>
	public class DocumentGenericList : List<DocumentGeneric>
	{
        /// <summary>
        /// Basic Constructor to create a new list of DocumentGenerics
        /// </summary>
		public DocumentGenericList()
		{

		}
        /// <summary>
        /// Converts a list of DocuSign return objects to a list of DocumentGenerics
        /// </summary>
        /// <param name="documents">The DocuSignWS documents array</param>
		public DocumentGenericList(DocuSignService.DocuSignWS.Document[] documents)
		{
			// Throws on a null array; an empty array gives an empty list.
			foreach(var doc in documents.ToList())
			{
				Add(new DocumentGeneric(doc));
			}
		}
	}
}
