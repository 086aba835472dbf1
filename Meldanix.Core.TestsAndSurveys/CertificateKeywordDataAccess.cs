using System.Linq;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.TestsAndSurveys
{
   /// <summary>
   /// Provides methods and queries for data access of CertificateKeyword objects.
   /// </summary>
   public class CertificateKeywordDataAccess
   {
      /// <summary>
      /// constructor
      /// </summary>
      /// <param name="dataSourceName">The data source name in which this mapping exists</param>
      public CertificateKeywordDataAccess(string dataSourceName)
      {
         _dataSourceName = dataSourceName;
      }

      #region public methods

      /// <summary>
      /// Retrieves the certificate value mapped to the given certificate doc type/keyword type pair.
      /// </summary>
      /// <param name="docTypeID">the doc type id</param>
      /// <param name="keywordTypeID">the keyword type id</param>
      /// <returns>a CertificateKeyword representing the mapping, or null if none is found.</returns>
      public CertificateKeyword GetCertificateKeyword( long docTypeID, long keywordTypeID )
      {
         DatabaseContext context = new DatabaseContext( _dataSourceName );
         // At most one mapping is expected per document type and keyword type pair; if there are
         // more, only the first row returned is used.
         AggregateDataObject returnObject = context.Execute( _getCertificateKeywordMapping, docTypeID, keywordTypeID ).FirstOrDefault();
         if( returnObject != null )
         {
            return new CertificateKeyword( returnObject.GetDataObject<tscertificatekeywords>() );
         }
         return null;
      }

      /// <summary>
      /// Deletes all mappings associated with the given certificate doc type.
      /// </summary>
      /// <param name="docTypeID">the doc type id</param>
      public void DeleteMappings( long docTypeID )
      {
         DatabaseContext context = new DatabaseContext( _dataSourceName );
         context.Execute( _deleteMappingsForDocType, docTypeID );
      }

      /// <summary>
      /// Saves or updates the given mapping.
      /// </summary>
      /// <param name="dbo">the tscertificatekeywords dbo to be saved</param>
      public void Save(tscertificatekeywords dbo)
      {
         //handle updates
         DatabaseContext context = new DatabaseContext( _dataSourceName );
         // The lookup uses the same document type and keyword type key as GetCertificateKeyword,
         // which keeps one row for each pair.
         AggregateDataObject returnObject = context.Execute( _getCertificateKeywordMapping, dbo.tscertitemtypenum, dbo.keytypenum ).FirstOrDefault();
         if( returnObject != null )
         {
            tscertificatekeywords updatedData = returnObject.GetDataObject<tscertificatekeywords>();
            // Only the value columns are copied onto the stored row; the key columns stay as they
            // are.
            updatedData.certvalue = dbo.certvalue;
            updatedData.customvalue = dbo.customvalue;

            context.Update(updatedData);

            return;
         }
         //handle new data
         context.Insert(dbo, false);
      } 
      #endregion

      #region private members

      /// <summary>
      /// Both queries are built once and shared by every instance; the values are supplied when
      /// they are executed, in document type then keyword type order.
      /// </summary>
      private static Meldanix.Data.StaticQuery.IQuery _getCertificateKeywordMapping =
      Select.From<tscertificatekeywords>()
      .Where.Column(tscertificatekeywords.Columns.TSCERTITEMTYPENUM).Equals.Value
      .And.Column(tscertificatekeywords.Columns.KEYTYPENUM).Equals.Value.EndQuery;

      private static IModifierQuery<tscertificatekeywords> _deleteMappingsForDocType =
      Delete<tscertificatekeywords>.Where.Column(tscertificatekeywords.Columns.TSCERTITEMTYPENUM).Equals.Value.EndQuery;

      private string _dataSourceName;

      #endregion
   }
}
