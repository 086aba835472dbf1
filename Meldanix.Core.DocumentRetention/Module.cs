using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Security;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Logging;
using Meldanix.Types;

using System;
using System.Data;
using System.Linq;
using System.Security;
using System.Text;

namespace Meldanix.Core.DocumentRetention
{
  /// <summary>
  /// The Document Retention public interface
  /// </summary>
  public class Module : Meldanix.Core.Module
  {
    #region Private Fields
    private Session _session;
    #endregion

    #region Public Properties
    public Session Session
    {
      get
      {
        return _session;
      }
      set
      {
        _session = value;
      }
    }
    #endregion // Public Properties

    #region Constructor/Disposal/Initialization

    public Module(Session session)
    {
      Initialize(session);
    }

    public void Initialize(Session session)
    {
      _session = session;
    }

    #endregion // Constructor/Disposal/Initialization

    internal string GenerateCertificateOfDestruction(Rendition rendition, long charactersPerLine)
    {
      // Allocate a string builder with an arbitrary capcicty of 1024
      StringBuilder certificateContentBuilder = new StringBuilder(1024);

      // The encoding is set before any content is built, so the whole certificate is written as
      // Unicode text.
      rendition.TextEncoding = Encoding.Unicode;

      // Append the document retention info
      ComplianceUtility.CertificateOfDestructionDocumentInfoBuilder(certificateContentBuilder, rendition, charactersPerLine);
      
      // Append the date the document was destroyed on to the certficate
      DateTime? destroyDate = rendition.Document.RetentionDestroyedDate();
      // The date line is added only when a destroyed date is recorded.
      if(destroyDate != null)  
      { 
        appendDocRetentionDestroyedDate(certificateContentBuilder, destroyDate.Value);
        certificateContentBuilder.AppendLine();
      }

      // If the user doesn't have rights to view keywords, just return the certificate
      if (!User.GetDocumentTypePrivileges(_session, DocumentPrivilege.VIEW_KEYWORD_VALUES, rendition.Document)) 
      {
        return certificateContentBuilder.ToString();
      }
      // Build the keyword records in display order for the keywords to be displayed
      KeywordRecordList parsedKeywords = KeywordDisplayUtility.GetKeywordRecordsInDisplayOrder(_session, rendition.Document, rendition.Document.DocumentType, false);

      // Append the keyword data to the string builder that had the document info
      ComplianceUtility.CertificateOfDestructionKeywordInfoBuilder(certificateContentBuilder, rendition, charactersPerLine, parsedKeywords);

      return certificateContentBuilder.ToString();
    }

    private void appendDocRetentionDestroyedDate(StringBuilder builder, System.DateTime dateDestroyed)
    {
      builder.Append(Strings.GetString("STR_RC_DOCRET_COD_DATEDESTROYED", dateDestroyed.ToShortDateString()));
      builder.AppendLine();
    }
  }
}
