/*
 * Builds a test certificate as a small indented XML document and stores it as a new document in
 * the session's data source. StoreCertificateData calls GenerateXML, which writes the user, test,
 * date, score, result and associated document ID into a MemoryStream that it also keeps in _ms.
 * That stream is then wrapped as XML page data. The document type and its keywords come from one
 * of two places: a configured certificate document type, whose keyword mappings are read through
 * CertificateKeywordDataAccess, or the system certificate document type, whose keywords are
 * matched by name.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Logging;
using System.IO;
using System.Xml;

namespace Meldanix.Core.TestsAndSurveys
{
   /// <summary>
   /// The Certificate class allows access to and interaction
   /// with test certificates.
   /// </summary>
   public class Certificate : IDisposable
   {
      /// <summary>
      /// These are the element names that GenerateXML writes. The Passed name maps to a PassFail
      /// element that holds "Pass" or "Fail".
      /// </summary>
      private struct XMLElementNames
      {
         public const string UserName = "UserName";
         public const string UserID = "UserID";
         public const string TestName = "TestName";
         public const string TestID = "TestID";
         public const string TestDate = "TestDate";
         public const string Score = "Score";
         public const string Passed = "PassFail";
         public const string DocumentID = "DocumentID";
      }

      /// <summary>
      /// Create an object and point to an instance.
      /// </summary>
      /// <param name="Session">ISession object.</param>	
      public Certificate(Session Session)
      {
         // Only the session is set here. All other properties keep their defaults until they are
         // assigned, and a CertificateDocumentTypeID of 0 leads to the system document type.
         _session = Session;
      }

      /// <summary>
      /// Create an object and point to an instance.
      /// </summary>
      /// <param name="props">CertificateProperties</param>
      /// <param name="testName">Name of the test</param>
      /// <param name="userName">User Name.</param>
      /// <param name="docTypeID">Document Type ID</param>	
      public Certificate( CertificateProperties props, string testName, string userName, long docTypeID )
      {
         // The session is also taken from props, so props.session must be set before
         // StoreCertificateData is called.
         _session = props.session;
         this.Passed = props.Passed;
         this.DocumentID = props.DocumentID;
         this.Score = props.Score;
         this.TestDate = props.TestDate;
         this.TestID = props.TestID;
         this.UserID = props.UserID;
         this.TestName = testName;
         this.UserName = userName;
         // A value greater than zero selects the custom document type path in
         // StoreCertificateData. Zero or less selects the system certificate document type.
         this.CertificateDocumentTypeID = docTypeID;
      }

      #region IDisposable Members

      /// <summary>
      /// IDisposable Implementation.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         System.GC.SuppressFinalize(this);
      }

      protected virtual void Dispose(bool disposing)
      {
         // This disposes the stream kept from the last GenerateXML call. StoreCertificateData has
         // already disposed that same stream through its using block, and a second Dispose on a
         // MemoryStream does not throw.
         if (disposing)
            if (_ms != null)
               _ms.Dispose();
      }

      #endregion

      /// <summary>
      /// A method to store a certificate.
      /// </summary>
      /// <returns>The document that is generated.</returns>
      public Document StoreCertificateData()
      {
         // GenerateXML returns the _ms field itself, so this using block and Dispose act on the
         // same stream.
         using (MemoryStream ms = GenerateXML())
		   {
            // The else branch throws only when no stream came back. Write errors inside
            // GenerateXML are logged there and do not lead to this branch.
            if (ms != null)
            {
               // The writer leaves the position at the end of the XML. Rewinding lets the page
               // data read the content from its start.
               ms.Seek(0, SeekOrigin.Begin);
               PageData pd = PageData.CreatePageDataOnStream(ms, ExtensionString.xml);
               DocumentStorageProperties props = new DocumentStorageProperties();
               // The file type is always XML, whichever document type is chosen below.
               props.SystemProperties.FileType = FileType.FromID(_session.DataSourceName, Meldanix.FileTypes.XML);

               // For example, CertificateDocumentTypeID 5 loads document type 5 and fills its
               // keywords from the stored mappings for type 5, while 0 falls back to the system
               // certificate type.
               if (CertificateDocumentTypeID > 0)
               {
                   props.DocumentProperties.DocumentType = DocumentType.FromID(_session.DataSourceName, this.CertificateDocumentTypeID);
                   KeywordTypeList keyTypes = props.DocumentProperties.DocumentType.KeywordTypes;
                   props.KeywordProperties.Keywords = PopulateCustomKeywordValues(keyTypes);
               }
               else
               {
                   props.DocumentProperties.DocumentType =
                         DocumentType.GetSystemDocumentType(_session.DataSourceName, Meldanix.Common.Core.SystemDocumentTypes.TestAndSurveyCertificate);
               
                   KeywordTypeList keyTypes = props.DocumentProperties.DocumentType.KeywordTypes;
                   props.KeywordProperties.Keywords = PopulateDefaultKeywordValues(keyTypes);
               }

			      StorageProvider sp = new StorageProvider(_session);

               Document d = null;
               // The store runs inside the scope returned by OverrideClientPrivilegeChecks(0).
               // That scope is disposed as soon as StoreNewDocument returns or throws.
               using (_session.Security.OverrideClientPrivilegeChecks(0))
               {
            	  d = sp.StoreNewDocument(pd, props);
               }
               return d;

            }
            else
            {
               // The message carries the test and user IDs so the failing certificate can be
               // identified.
               throw new Exception( string.Format( "An error occured while generating the Compliance Testing certificate for test id: {0}, user id: {1}.", this.TestID, this.UserID ) );
            }
         }
      }

      /// <summary>
      /// Writes one TestsAndSurveysCertificate root element with eight child elements into a new
      /// MemoryStream, which replaces _ms on each call. Any exception is logged and swallowed, and
      /// _ms is returned anyway, possibly only partly written.
      /// </summary>
      private MemoryStream GenerateXML()
      {
         try
         {
            _ms = new MemoryStream();
            // With a null encoding, XmlTextWriter writes UTF-8 and leaves the encoding attribute
            // out of the declaration.
            XmlTextWriter xtw = new XmlTextWriter(_ms, null);
            xtw.Formatting = Formatting.Indented;
            xtw.WriteStartDocument();
            xtw.WriteStartElement("TestsAndSurveysCertificate");

            xtw.WriteElementString(XMLElementNames.UserName, this.UserName);
            xtw.WriteElementString(XMLElementNames.UserID, this.UserID.ToString());
            xtw.WriteElementString(XMLElementNames.TestName, this.TestName);
            xtw.WriteElementString(XMLElementNames.TestID, this.TestID.ToString());
            // TestDate.ToString() formats with the current thread culture, so the date text in the
            // XML depends on that culture.
            xtw.WriteElementString(XMLElementNames.TestDate, this.TestDate.ToString());
            xtw.WriteElementString(XMLElementNames.Score, this.Score.ToString());
            xtw.WriteElementString(XMLElementNames.Passed, this.Passed ? "Pass" : "Fail");
            xtw.WriteElementString(XMLElementNames.DocumentID, this.DocumentID.ToString());

            xtw.WriteEndElement();
            xtw.WriteEndDocument();
            // Flush pushes the buffered output into _ms. The writer is not closed, because closing
            // it would also close the stream that the caller still needs to read.
            xtw.Flush();
         }

         catch (Exception e)
         {
            // Only the message is logged. The stack trace is dropped, and execution continues to
            // return _ms.
            DiagnosticsLogger.WriteErrorMessage(e.Message);

         }

         return _ms;
      }

      #region properties
      /// <summary>
      /// The name of who took the certificate.
      /// </summary>
      public string UserName { get; set; }
		
      /// <summary>
      /// The user ID of who took the certificate.
      /// </summary>
      public long UserID { get; set; }
		
      /// <summary>
      /// The test name of the test given.
      /// </summary>
      public string TestName { get; set; }
		
      /// <summary>
      /// The test ID of the test given.
      /// </summary>
      public long TestID { get; set; }
		
      /// <summary>
      /// The date the test was taken.
      /// </summary>
      public DateTime TestDate { get; set; }
		
      /// <summary>
      /// The score of the test.
      /// </summary>
      public long Score { get; set; }
		
      /// <summary>
      /// Flag indicating whether the test was passed or failed.
      /// </summary>
      public bool Passed { get; set; }

      /// <summary>
      /// The document ID of the associated document.
      /// </summary>
      public long DocumentID { get; set; }

      /// <summary>
      /// The document type of the certificate.
      /// </summary>
      public long CertificateDocumentTypeID { get; set; }
      #endregion

      #region private members
      /// <summary>
      /// Supplies the data source name, keyword value creation, storage and the privilege override
      /// used by StoreCertificateData.
      /// </summary>
      private Session _session;
      private System.IO.MemoryStream _ms;
      #endregion

      /// <summary>
      /// Populates the values for the certificate "system" document type's keywords using
      /// default behavior.
      /// </summary>
      private KeywordList PopulateDefaultKeywordValues( KeywordTypeList keywordTypes )
      {
         // Builds one keyword for each keyword type of the system certificate document type,
         // matching types by their exact names. A type whose name matches none of the seven cases
         // still gets a keyword, with no value assigned by this method. Failed value conversions
         // are logged, not thrown.
         KeywordList keywords = new KeywordList();
         foreach( KeywordType keyType in keywordTypes )
         {
            IKeywordValue keyValue = KeywordValueUtility.CreateKeywordValue(_session, keyType );
            switch( keyType.Name )
            {
               case "TS - Test Name":
                  keyValue.TrySetNormalizedValue(TestName, FailureOptions.Log);
                  break;
               case "TS - Test ID":
                  keyValue.TrySetNormalizedValue(TestID.ToString(), FailureOptions.Log);
                  break;
               case "TS - Associated Doc ID":
                  keyValue.TrySetNormalizedValue(DocumentID.ToString(), FailureOptions.Log);
                  break;
               case "TS - User Name":
                  keyValue.TrySetNormalizedValue(UserName, FailureOptions.Log);
                  break;
               case "TS - User ID":
                  keyValue.TrySetNormalizedValue(UserID.ToString(), FailureOptions.Log);
                  break;
               case "TS - Score":
                  keyValue.TrySetNormalizedValue(Score.ToString(), FailureOptions.Log);
                  break;
               case "TS - Result":
                  // Keywords get "Passed" or "Failed", while the XML in GenerateXML gets "Pass" or
                  // "Fail".
                  keyValue.TrySetNormalizedValue((Passed ? "Passed" : "Failed"), FailureOptions.Log);
                  break;
            }
            keywords.Add(keyType.CreateKeyword(_session, keyValue));
         }
         return keywords;
      }

      /// <summary>
      /// Populates the values for the certificate "custom" document type's keywords using
      /// admin-defined behavior.
      /// </summary>
      private KeywordList PopulateCustomKeywordValues( KeywordTypeList keywordTypes )
      {
         // This has the same shape as PopulateDefaultKeywordValues. The difference is that each
         // keyword type's source value comes from the mapping stored for this document type and
         // keyword type, with one database query per keyword type. A keyword type with no mapping
         // still gets a keyword without a value.
         KeywordList keywords = new KeywordList();
         CertificateKeywordDataAccess dataAccess = new CertificateKeywordDataAccess( _session.DataSourceName );
         foreach( KeywordType keyType in keywordTypes )
         {
            IKeywordValue keyValue = KeywordValueUtility.CreateKeywordValue( _session, keyType );
            
            //get associated Certificate value for this Certificate docType/KeyType mapping.
            CertificateKeyword certificateKeywordValue = dataAccess.GetCertificateKeyword( CertificateDocumentTypeID, keyType.ID );
            //set the keyword value
            if( certificateKeywordValue != null )
            {
               // CertificateValue is stored as a long, so it is turned into text and parsed back
               // into the enum. A number with no matching member still parses to that numeric
               // value and falls through the switch without setting a value.
               switch( (CertificateKeywordValue)Enum.Parse(typeof(CertificateKeywordValue), certificateKeywordValue.CertificateValue.ToString() ) )
               {
                  case CertificateKeywordValue.TestName:
                     keyValue.TrySetNormalizedValue( TestName, FailureOptions.Log );
                     break;
                  case CertificateKeywordValue.TestID:
                     keyValue.TrySetNormalizedValue( TestID.ToString(), FailureOptions.Log );
                     break;
                  case CertificateKeywordValue.AssociatedDocID:
                     keyValue.TrySetNormalizedValue( DocumentID.ToString(), FailureOptions.Log );
                     break;
                  case CertificateKeywordValue.UserName:
                     keyValue.TrySetNormalizedValue( UserName, FailureOptions.Log );
                     break;
                  case CertificateKeywordValue.UserID:
                     keyValue.TrySetNormalizedValue( UserID.ToString(), FailureOptions.Log );
                     break;
                  case CertificateKeywordValue.Score:
                     keyValue.TrySetNormalizedValue( Score.ToString(), FailureOptions.Log );
                     break;
                  case CertificateKeywordValue.Result:
                     keyValue.TrySetNormalizedValue( (Passed ? "Passed" : "Failed"), FailureOptions.Log );
                     break;
                  case CertificateKeywordValue.Custom:
                     // A Custom mapping with an empty custom value leaves the keyword without a
                     // value from this method.
                     if( certificateKeywordValue.CustomValue.Length > 0 )
                     { 
                        keyValue.TrySetNormalizedValue( certificateKeywordValue.CustomValue, FailureOptions.Log );
                     }
                     break;
               }
            }
            // Every keyword type yields a keyword, whether it is mapped or not.
            keywords.Add( keyType.CreateKeyword( _session, keyValue ) );
         }
         return keywords;
      }
   }
}
