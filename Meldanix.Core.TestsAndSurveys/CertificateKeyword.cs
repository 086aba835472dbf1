using System;
using Meldanix.Data;
using FenteLor;
using Meldanix.Types;
using Meldanix.Types.Emit;

namespace Meldanix.Core.TestsAndSurveys
{
   /// <summary>
   /// This class is used as a representation of a mapping between a keyword
   /// and a certificate value.
   /// </summary>
   [ElementClass(ElementSerialization.Element)]
   public class CertificateKeyword
   {
      #region public members

      /// <summary>
      /// constructor
      /// </summary>
      /// <param name="dbo">tscertificatekeywords dbo</param>
      public CertificateKeyword(tscertificatekeywords dbo)
      {
         this.dataObject = dbo;
      }

      /// <summary>
      /// constructor
      /// </summary>
      /// <param name="element">Element</param>
      /// <param name="docTypeId">Cert. DocType ID</param>
      public CertificateKeyword(Element element, long docTypeId)
      {
         this.dataObject = new FenteLor.tscertificatekeywords();
         // Missing properties convert to 0 or to an empty string, because Convert treats null that
         // way.
         this.KeywordTypeID = (long)Convert.ToInt64(element.Properties["KeywordTypeID"]);
         this.CertificateValue = (long)Convert.ToInt64(element.Properties["CertificateValue"]);
         this.CustomValue = (string)Convert.ToString(element.Properties["CustomValue"]);
         // The document type comes from the caller and not from the element, so one element set
         // can be mapped onto any certificate document type.
         this.CertificateDocType = docTypeId;
      }

      /// <summary>
      /// Saves or updates this certificate keyword mapping.
      /// </summary>
      /// <param name="dataSourceName">The data source name containing this mapping.</param>
      public void Save(string dataSourceName)
      {
         // Save works as an upsert: it updates the mapping if one exists for this document type
         // and keyword type pair, otherwise it inserts.
         CertificateKeywordDataAccess dataAccess = new CertificateKeywordDataAccess(dataSourceName);
         dataAccess.Save( this.dataObject );
      }
      #endregion

      #region properties

      /// <summary>
      /// The id of the keyword being mapped.
      /// </summary>
      public long KeywordTypeID
      {
         get { return this.dataObject.keytypenum; }
         set { this.dataObject.keytypenum = value; }
      }

      /// <summary>
      /// the value that this keyword is mapped to.
      /// </summary>
      public long CertificateValue
      {
         get { return this.dataObject.certvalue; }
         set { this.dataObject.certvalue = value; }
      }

      /// <summary>
      /// if this keyword is mapped to a custom value, the value will be stored here.
      /// </summary>
      public string CustomValue
      {
         get { return this.dataObject.customvalue; }
         set { this.dataObject.customvalue = value; }
      }

      /// <summary>
      /// the docType to which this certificate keyword value pertains.
      /// </summary>
      public long CertificateDocType
      {
         get { return this.dataObject.tscertitemtypenum; }
         set { this.dataObject.tscertitemtypenum = value; }
      }

      #endregion

      #region private members

      private tscertificatekeywords dataObject;

      #endregion
   }
}
