/*
 * Builds and fetches folders for services. CreateFolder turns an element list of keyword values
 * into keyword records shaped by the folder type's keyword groups and applies them. It then
 * optionally sets the modified date from an epoch value, names and stores the folder, and returns
 * its ID. GetFolder fetches a folder from the item cache or directly, optionally inside a scope
 * that suspends folder query security checks.
 */
namespace Meldanix.Canvas.Services.Common
{
  using System;
  using Meldanix.Common.Core.Keywords;
  using Keyword = Meldanix.Common.Core.Keywords.Keyword;
  using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
  using Meldanix.Core;
  using Meldanix.Core.FullText;
  using Meldanix.Public;
  using Meldanix.Types;
  using Meldanix.Keywords;

  /// <summary>
  /// Provides helper methods for creating and retrieving folders.
  /// </summary>
  public class FolderingHelper
  {
    /// <summary>
    /// Creates a folder of the given type below the given parent folder,
    /// applies the supplied keywords and stores it.
    /// </summary>
    /// <returns>The ID of the new folder.</returns>
    public static long CreateFolder(
      Session session,
      long parentFolderId,
      long folderTypeId,
      ElementList keywords,
      long dateString)
    {
      FolderType ft = null;
      // The folder type is found among the session's folder types and creates a new folder that is
      // not yet stored; the parent comes from the item cache.
      ft = FolderType.GetFolderTypes(session).Find(folderTypeId);
      Folder folderToFile = ft.CreateFolder(session);
      folderToFile.ParentFolder = Meldanix.Services.ItemCacher.GetFolder(
        session, parentFolderId);
      // Records are built from the folder type's keyword groups, so elements for keyword types
      // outside those groups are ignored.
      KeywordRecordList keywordRecordList = getKeywordRecordListFromElementList(
        session, keywords, folderToFile.FolderType);
      folderToFile.ApplyKeywordRecords(keywordRecordList);
      // A value of -1 keeps the folder's default modified date; any other value is an epoch time,
      // converted and applied only when it differs from the default.
      if (dateString != -1)
      {
        // check to make sure we didnt receive sentinel value -1
        DateTime oldModifiedDate = folderToFile.FolderModifiedDate; // default ModifiedDate
        DateTime dateTimeString = Meldanix.Public.Utility.EpochToDateTime(dateString);
        if (dateTimeString.CompareTo(oldModifiedDate) != 0)
        {
          // Dates differ, change it to the one we got.
          folderToFile.FolderModifiedDate = dateTimeString;
        }
      }
      // Naming runs after the keywords and date are applied and before storing, so the returned ID
      // is that of the stored folder.
      folderToFile.AutoName();
      folderToFile.StoreFolder();
      return folderToFile.ID;
    }

    /// <summary>
    /// Returns a folder object that can be null.
    /// </summary>
    /// <param name="session">The <see cref="Session"/> to use for the operation.</param>
    /// <param name="folderID">The ID of the folder to retrieve.</param>
    /// <param name="useCached">
    /// <c>true</c> to use the item cache, <c>false</c> to query the database
    /// directly and return a new folder object.
    /// </param>
    /// <returns>A <see cref="Folder"/> object.</returns>
    internal static Folder GetFolder(
      Session session, long folderID, bool useCached, bool overrideSecurity = false)
    {
      IDisposable disposer = null;
      Folder folder = null;
      try
      {
        // The override is a disposable scope; disposing it in finally ends the suspended checks
        // even when the lookup throws, and nothing is disposed when no override was requested.
        if (overrideSecurity)
        {
          disposer = session.Security.OverrideFolderQuerySecurityChecks();
        }
        folder = useCached
          ? Meldanix.Services.ItemCacher.GetFolder(session, folderID)
          : Folder.FromID(session, folderID);
      }
      finally
      {
        if (null != disposer)
        {
          disposer.Dispose();
        }
      }
      return folder;
    }

    internal static bool OverrideSecurityForRMAdmin(Session session)
    {
      // True only for a user with the public role admin privilege who lacks manage accounts;
      // having both, or neither, yields false.
      return User.AccessPermissions(session, ClientPrivilege.PUBLIC_ROLE_ADMIN)
        && !User.AccessPermissions(session, ClientPrivilege.MANAGE_ACCOUNTS);
    }

    private static KeywordRecordList getKeywordRecordListFromElementList(
      Session session, ElementList keywordRecordElements, IKeywordTypeContainer keywordTypeContainer)
    {
      KeywordRecordList kwrecs = new KeywordRecordList();

      // Each keyword group type yields records according to its storage type; groups of any other
      // storage type add nothing.
      foreach (KeywordRecordType krt in keywordTypeContainer.KeywordRecordTypes)
      {
        KeywordTypeList kts = krt.KeywordTypes;

        if (krt.Type == KeywordStorageType.MultiInstance)
        {
          // All elements whose ID property equals a keyword type ID become keywords on one shared
          // record; a keyword already present is skipped, so two elements with the same value add
          // it once, and the record is added even when nothing matched.
          KeywordRecord kr = krt.CreateKeywordRecord(session);

          foreach (KeywordType kt in kts)
          {
            foreach (Element e in (ElementList)keywordRecordElements.FindByProperty("ID", "" + kt.ID))
            {
              Keyword k = KeywordFromElement(session, kt, e);

              if (!kr.Keywords.IsKeywordPresent(k))
              {
                kr.AddKeyword(k);
              }
            }
          }

          kwrecs.Add(kr);
        }
        else if (krt.Type == KeywordStorageType.SingleInstance)
        {
          KeywordRecord kr = krt.CreateKeywordRecord(session);
          foreach (KeywordType kt in kts)
          {
            // A single-instance group allows at most one element per keyword type: two or more
            // throw, one sets the keyword, none leaves it unset.
            ElementList kwElements = (ElementList)keywordRecordElements.FindByProperty("ID", "" + kt.ID);
            if (kwElements.Count > 1)
            {
              throw new ApplicationException("Multiple instances of keywords on a single-instance keyword group found");
            }
            else if (kwElements.Count == 1)
            {
              Keyword k = KeywordFromElement(session, kt, (Element)kwElements[0]);
              kr.SetKeyword(k);
            }
          }

          // The record is always flagged as not new and added, even with no keywords set.
          kr.IsNew = false;
          kwrecs.Add(kr);
        }
        else if (krt.Type == KeywordStorageType.MultiGroup)
        {
          foreach (Element kw in keywordRecordElements)
          {
            // Here the elements are group instances rather than keywords: each one whose GroupID
            // equals this group's ID becomes its own record, and an element ID of 1 or more marks
            // an existing record with that ID; e.g. elements with GroupID 7 and IDs 0 and 42 give
            // one new record and existing record 42.
            if (Convert.ToInt64(kw["GroupID"]) == krt.ID)
            {
              KeywordRecord kr = krt.CreateKeywordRecord(session);
              if (Convert.ToInt64(kw["ID"]) >= 1)
              {
                kr.ID = Convert.ToInt64(kw["ID"]);
                kr.IsNew = false;
              }

              // Within the group, they should be separated by instances.
              ElementList keywords = (ElementList)kw["keywords"];
              foreach (KeywordType kt in kts)
              {
                // Keywords are looked up in the instance's nested list, with the same
                // one-element-per-type rule as single-instance groups.
                ElementList kwElements = (ElementList)keywords.FindByProperty("ID", "" + kt.ID);
                if (kwElements.Count > 1)
                {
                  throw new ApplicationException("Multiple instances of keywords on a single-instance keyword group found");
                }
                else if (kwElements.Count == 1)
                {
                  Keyword k = KeywordFromElement(session, kt, (Element)kwElements[0]);
                  kr.SetKeyword(k);
                }
              }

              kwrecs.Add(kr);
            }
          }
        }
      }

      return kwrecs;
    }

    private static Keyword KeywordFromElement(
      Session session, KeywordType keywordType, Element element)
    {
      Keyword keyword = keywordType.CreateKeyword(session);
      // A currency format is applied only when the element names one, the keyword's data type is
      // currency and the format ID is not 0.
      if (element.ContainsProperty("currencyFormat"))
      {
        long currencyFormatId = Convert.ToInt64(element["currencyFormat"]);
        if (keyword.DataType == KeywordDataType.Currency && currencyFormatId != 0)
        {
          keyword.TrySetCurrencyFormat(session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyFormatId));
        }
      }
      // The element's value is parsed as a normalized string after any currency format was set.
      keyword.SetNormalizedString(element["value"].ToString());
      return keyword;
    }
  }
}
