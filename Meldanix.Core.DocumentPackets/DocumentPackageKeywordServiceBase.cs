using System;
using System.Collections.Generic;
using System.Xml;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Meldanix.PlatformRuntimeServices;
using Meldanix.Common;
using Meldanix.Core.PlatformRuntimeServicesExtensions;
using Meldanix.Logging;
using IStateStore = Meldanix.StateStore.Abstractions.IStateStore;

namespace Meldanix.Core.DocumentPackets
{
  /// <summary>
  /// Document Package Service base abstraction class that wraps common service state and behavior
  /// </summary>
  public class DocumentPackageKeywordServiceBase
  {
    /// <summary>
    /// A constant value provided to services that require a document object for
    /// keyword retrieval/creation but none is available.
    /// </summary>
    protected const long DEFAULT_TEMP_DOC_ID = -1L;

    /// <summary>
    /// Gets the keyword data cache from the state store.
    /// </summary>
    /// <param name="session">The current session object</param>
    /// <returns>A HashedKeywordDataCache</returns>
    /// <exception cref="ArgumentNullException">
    /// A provided argument was null.
    /// </exception>
    protected HashedKeywordDataCache GetKeywordDataCache(Session session)
    {
      // A new cache wrapper is built on every call over the session's state store. The stored data
      // itself lives in the state store.
      Guard.VerifyArgumentNotNull(session, "session");
      IStateStore servicesStateStore =
        PlatformRuntimeServicesFactory.Instance.GetServices(
          session.AsAuthContext()).StateStore;
      return new HashedKeywordDataCache(session, servicesStateStore);
    }

    /// <summary>
    /// Gets a populated keyword list object given document type keyword id to retrieval
    /// pattern mappings.
    /// </summary>
    /// <param name="session">The current session</param>
    /// <param name="primaryDoc">The primary document being keyworded</param>
    /// <param name="keywordMap">The keyword type id to pattern map of keywords</param>
    /// <param name="templateName">The template name</param>
    /// <returns>The populated keyword list</returns>
    /// <exception cref="ArgumentNullException">If any params are null</exception>
    /// <exception cref="PdfiumResultException">
    /// If lib pdfium cannot extract page content due to permissions etc.
    /// </exception>
    /// <exception cref="XmlException">If populating XML</exception>
    protected KeywordList GetKeywordList(Session session,
      Document primaryDoc, List<KeyValuePair<long, string>> keywordMap, string templateName)
    {
      Guard.VerifyArgumentNotNull(session, "session");
      Guard.VerifyArgumentNotNull(primaryDoc, "primaryDoc");
      Guard.VerifyArgumentNotNull(keywordMap, "keywordMap");

      var keywordList = new KeywordList();
      // An empty map returns an empty list without building a TextFormatter.
      if (keywordMap.Count > 0)
      {
        TextFormatter textFormatter =
          new TextFormatter(session, templateName, primaryDoc);
        foreach (KeyValuePair<long, string> keywordPair in keywordMap)
        {
          // Empty patterns and unknown keyword type ids are only traced, so they drop out without
          // failing the package.
          if (string.IsNullOrEmpty(keywordPair.Value))
          {
            TraceLogWriter.Write(
              string.Format("Empty pattern for Key Type {0}", keywordPair.Key));
          }
          else
          {
            KeywordType keywordType =
              KeywordType.FromID(session.DataSourceName, keywordPair.Key);

            if (keywordType == null)
            {
              TraceLogWriter.Write(
                string.Format("Invalid Key Type {0}", keywordPair.Key));
            }
            else
            {
              IEnumerable<string> tokenValues =
                textFormatter.ExpandKeywordToken(keywordPair.Value);
              TraceLogWriter.Write(
                string.Format("Retrieving mapped values for Key Type {0} '{1}'",
                  keywordType.ID,
                  keywordType.Name));
              foreach (string value in tokenValues)
              {
                // A value that fails to convert is reported and skipped, and the remaining values
                // are still processed.
                try
                {
                  TraceLogWriter.Write("Setting keyword value from token '" + keywordPair.Value + "'");
                  Keyword newKeyword = Keyword.CreateNewKeyword(session, keywordType);
                  Utility.SetKeywordValue(newKeyword, value,
                    textFormatter.CurrencyFormats);
                  keywordList.Add(newKeyword);
                }
                catch (Exception ex)
                {
                  string msg = string.Format("Failed to set the keyword value from token " +
                    "'{0}' for Key Type {1} '{2}'",
                    keywordPair.Value,
                    keywordType.ID,
                    keywordType.Name);
                  Utility.ReportException(session, msg, ex, true, false);
                }
              }
            }
          }
        }
      }

      return keywordList;
    }
  }
}
