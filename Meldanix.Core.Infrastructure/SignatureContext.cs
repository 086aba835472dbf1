/*
 * Reads and writes signature-related rows through one DatabaseContext: signature definitions,
 * location images, signature instances, signature file descriptions, signature types, stored user
 * signatures, sigpad settings and certificate filters. Most operations use queries built once into
 * static fields. Each `.Value` in those queries is a placeholder that the matching method fills
 * with the arguments it passes to Execute, in the order the placeholders appear. Single-row
 * lookups take the first mapped row or the default, list lookups project every row to its data
 * object, and inserts, updates and deletes return the context's result directly. Two updates and
 * the user-group certificate filter lookup build their query on each call, because that query
 * carries call-specific values.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using static Meldanix.Data.StaticQuery.Select;

namespace Meldanix.Core.Infrastructure
{
  /// <summary>
  /// Every method is a thin wrapper over the shared context, and the instance holds no other state,
  /// so one instance can serve any sequence of calls.
  /// </summary>
  public class SignatureContext : ISignatureContext
  {
    #region variables

    /// <summary>
    /// Set only by the constructor and used by every method. Nothing checks it for null, so a null
    /// context fails at the first call rather than at construction.
    /// </summary>
    private DatabaseContext _context;

    // signature queries

    private static readonly IQuery _signatureInstanceQuery = From<signatureinstance>()
      .Where.Column(signatureinstance.Columns.ITEMNUM).Equals.Value
        .And.Column(signatureinstance.Columns.DOCREVNUM).Equals.Value
        .And.Column(signatureinstance.Columns.FILETYPENUM).Equals.Value
        .And.Column(signatureinstance.Columns.SIGDEFNUM).Equals.Value
      .EndQuery;

    /// <summary>
    /// Deletes the location images matching one SIGIMGLOCATIONNUM.
    /// _removeSignatureLocationImageByDef instead deletes all images of a definition.
    /// </summary>
    private static IModifierQuery _removeSignatureLocationImage = Delete<signaturelocationimg>.Where
      .Column(signaturelocationimg.Columns.SIGIMGLOCATIONNUM).Equals.Value
      .EndQuery;

    /// <summary>
    /// The Set placeholder comes before the Where placeholder, so UpdateSigFileDesc passes
    /// assocSigFile first and itemTypeNum second. Every sigfiledesc row of that item type gets the
    /// new ASSOCSIGFILE.
    /// </summary>
    private static IModifierQuery _updateSigfiledesc = Update<sigfiledesc>.Set
      .Column(sigfiledesc.Columns.ASSOCSIGFILE).Equals.Value
      .Where.Column(sigfiledesc.Columns.ITEMTYPENUM).Equals.Value
      .EndQuery;

    private static IModifierQuery _removeSignatureLocationImageByDef = Delete<signaturelocationimg>.Where
      .Column(signaturelocationimg.Columns.SIGDEFNUM).Equals.Value
      .EndQuery;

    private static IModifierQuery _removeSignatureDefinition = Delete<signaturedefinition>.Where
      .Column(signaturedefinition.Columns.SIGDEFNUM).Equals.Value
      .EndQuery;

    /// <summary>
    /// Used only for counting: GetSignatureLocationImgCount hands it to ExecuteCount to get the
    /// number of location images for one definition.
    /// </summary>
    private static readonly IQuery _getSignatureLocationImgCount = Select.From<signaturelocationimg>()
      .Where.Column(signaturelocationimg.Columns.SIGDEFNUM).Equals.Value
      .EndQuery;

    private static readonly IQuery _getSignatureLocationImg = From<signaturelocationimg>()
      .Where.Column(signaturelocationimg.Columns.SIGIMGLOCATIONNUM).Equals.Value
      .EndQuery;

    /// <summary>
    /// Five Set placeholders come before the SIGDEFNUM Where placeholder, so
    /// UpdateSignatureDefinition moves sigDefNum from its first parameter to its last argument. For
    /// example, (9, 2, "Approval", 0, "text", 1) binds 2, "Approval", 0, "text" and 1 to the Set
    /// columns and 9 to the key.
    /// </summary>
    private static IModifierQuery _updateSignatureDefinition = Update<signaturedefinition>.Set
      .Column(signaturedefinition.Columns.SIGNATURETYPENUM).Equals.Value
      .Column(signaturedefinition.Columns.SIGDEFINITIONNAME).Equals.Value
      .Column(signaturedefinition.Columns.FLAGS).Equals.Value
      .Column(signaturedefinition.Columns.SIGTEXT).Equals.Value
      .Column(signaturedefinition.Columns.HASHTYPE).Equals.Value
      .Where.Column(signaturedefinition.Columns.SIGDEFNUM).Equals.Value
      .EndQuery;

    private static IQuery _getSignatureDefinitionByIDQuery = From<signaturedefinition>()
      .Where.Column(signaturedefinition.Columns.SIGDEFNUM).Equals.Value
      .EndQuery;

    /// <summary>
    /// Matches on both signature type and user, and GetStoredSignatureBySignatureTypeAndUserNum
    /// keeps the first hit. _getstoredsignatures drops the type filter.
    /// </summary>
    private static IQuery _getstoredsignature = From<storedusersignatures>()
      .Where.Column(storedusersignatures.Columns.SIGNATURETYPENUM).Equals.Value
        .And.Column(storedusersignatures.Columns.USERNUM).Equals.Value
      .EndQuery;

    private static IQuery _getstoredsignatures = From<storedusersignatures>()
      .Where.Column(storedusersignatures.Columns.USERNUM).Equals.Value
      .EndQuery;

    // document signing queries

    private static readonly IQuery _signatureInstancesByDocumentQuery = From<signatureinstance>()
      .Where.Column(signatureinstance.Columns.ITEMNUM).Equals.Value
        .And.Column(signatureinstance.Columns.DOCREVNUM).Equals.Value
        .And.Column(signatureinstance.Columns.FILETYPENUM).Equals.Value
      .EndQuery;

    // document types linked uffields

    private static readonly IQuery _documentTypesUsedByUnityFormSignaturesQuery = Select.Distinct
      .Columns(signaturedefinition.Columns.ITEMTYPENUM).From<signaturedefinition>()
      .LeftOuterJoin<uffield>().On.Column(signaturedefinition.Columns.SIGDEFNUM).Equals.Column(uffield.Columns.SIGDEFNUM)
      .Where.Column(uffield.Columns.UFFORMNUM).IsNot.Null
      .EndQuery;

    /// <summary>
    /// Returns the definitions of one item type ordered by name. GetSignatureDefinitionsByDocument
    /// fills the placeholder with a document type number.
    /// </summary>
    private static IQuery _getSignatureDefinition = From<signaturedefinition>()
      .Where.Column(signaturedefinition.Columns.ITEMTYPENUM).Equals.Value
      .OrderAscendingBy.Column(signaturedefinition.Columns.SIGDEFINITIONNAME)
      .EndQuery;

    private static IQuery _getSignatureDefinitions = From<signaturedefinition>()
      .OrderAscendingBy.Column(signaturedefinition.Columns.ITEMTYPENUM)
      .EndQuery;

    /// <summary>
    /// Orders by ITEMPAGENUM and then by SIGNATURETOP, so a definition's locations come back page
    /// by page and, within a page, by top position.
    /// </summary>
    private static IQuery _getSignatureLocationImage = From<signaturelocationimg>()
      .Where.Column(signaturelocationimg.Columns.SIGDEFNUM).Equals.Value
      .OrderAscendingBy.Column(signaturelocationimg.Columns.ITEMPAGENUM)
      .OrderAscendingBy.Column(signaturelocationimg.Columns.SIGNATURETOP)
      .EndQuery;

    /// <summary>
    /// Uses the same four-column key as the single-instance lookup, so RemoveSignatureInstance
    /// deletes exactly the rows GetSignatureInstance finds with the same arguments.
    /// </summary>
    private static IModifierQuery _removeSignatureInstance = Delete<signatureinstance>.Where
      .Column(signatureinstance.Columns.ITEMNUM).Equals.Value.And
      .Column(signatureinstance.Columns.DOCREVNUM).Equals.Value.And
      .Column(signatureinstance.Columns.FILETYPENUM).Equals.Value.And
      .Column(signatureinstance.Columns.SIGDEFNUM).Equals.Value
      .EndQuery;

    /// <summary>
    /// Uses the same page-then-top ordering as _getSignatureLocationImage, but across all
    /// definitions.
    /// </summary>
    private static IQuery _getSignatureLocations = From<signaturelocationimg>()
      .OrderAscendingBy.Column(signaturelocationimg.Columns.ITEMPAGENUM)
      .OrderAscendingBy.Column(signaturelocationimg.Columns.SIGNATURETOP)
      .EndQuery;

    private static IQuery _getSignatureFiles = From<sigfiledesc>()
      .OrderAscendingBy.Column(sigfiledesc.Columns.ITEMTYPENUM)
      .EndQuery;

    private static IQuery _getSignatureFilesForItemType = From<sigfiledesc>()
      .Where.Column(sigfiledesc.Columns.ITEMTYPENUM).Equals.Value
      .OrderAscendingBy.Column(sigfiledesc.Columns.ITEMTYPENUM)
      .EndQuery;

    private static IQuery _getSignaturetypes = From<signaturetype>()
      .OrderAscendingBy.Column(signaturetype.Columns.SIGTYPENAME)
      .EndQuery;

    /// <summary>
    /// GetStoredUserSignatureCount uses this to count how many stored user signatures reference a
    /// signature type.
    /// </summary>
    private static readonly IQuery _getStoredUserSignatureCount = Select.From<storedusersignatures>()
      .Where.Column(storedusersignatures.Columns.SIGNATURETYPENUM).Equals.Value
      .EndQuery;

    private static IModifierQuery _delStoredSignatures = Delete<storedusersignatures>.Where
      .Column(storedusersignatures.Columns.SIGNATURETYPENUM).Equals.Value
      .EndQuery;

    private static IModifierQuery _delSignatureType = Delete<signaturetype>.Where
      .Column(signaturetype.Columns.SIGNATURETYPENUM).Equals.Value
      .EndQuery;

    /// <summary>
    /// ITEMNUM is the only Set column, and the USERNUM and SIGNATURETYPENUM Where placeholders
    /// follow it. This order fixes the argument order in UpdateStoredUserSignature.
    /// </summary>
    private static IModifierQuery _updateStoredUserSignature = Update<storedusersignatures>.Set
      .Column(storedusersignatures.Columns.ITEMNUM).Equals.Value
      .Where.Column(storedusersignatures.Columns.USERNUM).Equals.Value.And
      .Column(storedusersignatures.Columns.SIGNATURETYPENUM).Equals.Value
      .EndQuery;

    /// <summary>
    /// The two conditions are joined by And, so only the stored signature of that user and type is
    /// deleted. _delStoredSignatures, by contrast, clears a type for every user.
    /// </summary>
    private static IModifierQuery _delStoredSignatureByUserOrSignatureTypeNum = Delete<storedusersignatures>.Where
      .Column(storedusersignatures.Columns.USERNUM).Equals.Value.And
      .Column(storedusersignatures.Columns.SIGNATURETYPENUM).Equals.Value
      .EndQuery;

    /// <summary>
    /// Has no filter. GetGlobalSigpadSetting keeps only the first row returned.
    /// </summary>
    private static IQuery _getGlobalSigpadSetting = Select.From<globalsigpadsettings>()
      .EndQuery;

    private static IQuery _getsystemfilters = From<systemcertificatefilter>()
      .Where.Column(systemcertificatefilter.Columns.INSTITUTION).Equals.Value
      .EndQuery;

    #endregion variables

    #region NewMethods constructor

    /// <summary>
    /// The constructor is internal, so outside callers get instances through the static Create
    /// overloads.
    /// </summary>
    internal SignatureContext(DatabaseContext context)
    {
      _context = context;
    }

    #endregion NewMethods constructor

    #region Obsolete methods

    /// <summary>
    /// Opens a new DatabaseContext for the named data source and delegates to the context overload.
    /// Only the returned instance holds that context.
    /// </summary>
    public static ISignatureContext Create(string dataSourceName)
    {
      return Create(new DatabaseContext(dataSourceName));
    }

    public static ISignatureContext Create(DatabaseContext context)
    {
      return new SignatureContext(context);
    }

    /// <summary>
    /// All four key parts must match. When no row does, FirstOrDefault yields the default value
    /// instead of throwing.
    /// </summary>
    public signatureinstance GetSignatureInstance(long itemNum, long docRevNum, long fileTypeNum, long sigDefNum)
    {
      return _context.Execute(_signatureInstanceQuery, itemNum, docRevNum, fileTypeNum, sigDefNum)
        .Select(x => x.GetDataObject<signatureinstance>())
        .FirstOrDefault();
    }

    public bool SaveSignatureInstance(signatureinstance signatureInstance)
    {
      return _context.Insert(signatureInstance);
    }

    public DateTimeOffset GetDatabaseDateTimeOffset()
    {
      return _context.GetDatabaseDateTimeOffset();
    }

    public long UpdateSigFileDesc(string assocSigFile, long itemTypeNum)
    {
      return _context.Execute(_updateSigfiledesc, assocSigFile, itemTypeNum);
    }

    public bool SaveSignatureFileDesc(sigfiledesc sigFileDesc)
    {
      return _context.Insert(sigFileDesc);
    }

    public bool SaveSignatureDefinition(signaturedefinition sigDef)
    {
      return _context.Insert(sigDef);
    }

    public long RemoveSignatureLocationImage(long sigLocNum)
    {
      return _context.Execute(_removeSignatureLocationImage, sigLocNum);
    }

    public long RemoveSignatureDefinitionByDef(long sigDefNum)
    {
      return _context.Execute(_removeSignatureDefinition, sigDefNum);
    }

    public long RemoveSignatureLocationImageByDef(long sigDefNum)
    {
      return _context.Execute(_removeSignatureLocationImageByDef, sigDefNum);
    }

    /// <summary>
    /// Begins a transaction on the same context these methods use. The caller holds the returned
    /// DatabaseTransaction.
    /// </summary>
    public DatabaseTransaction ObtainDatabaseTransaction()
    {
      return _context.BeginTransaction();
    }

    public bool SaveSignatureLocationImg(signaturelocationimg sigLocImg)
    {
      return _context.Insert(sigLocImg, false);
    }

    /// <summary>
    /// The query is built on each call because DataObject puts the values of sigLocImg into the Set
    /// part. Only sigImgLocationNum stays a placeholder, so that argument, not a key inside
    /// sigLocImg, picks the row.
    /// </summary>
    public long UpdateSignatureLocationImg(signaturelocationimg sigLocImg, long sigImgLocationNum)
    {
      IModifierQuery query = Update<signaturelocationimg>.Set
        .DataObject(sigLocImg)
        .Where.Column(signaturelocationimg.Columns.SIGIMGLOCATIONNUM).Equals.Value
        .EndQuery;

      return _context.Execute(query, sigImgLocationNum);
    }

    /// <summary>
    /// Returns the ExecuteCount result for rows with the given definition number. Zero means the
    /// definition has no location images.
    /// </summary>
    public long GetSignatureLocationImgCount(long sigDefNum)
    {
      return _context.ExecuteCount(_getSignatureLocationImgCount, sigDefNum);
    }

    public signaturelocationimg GetSignatureLocationImg(long sigLocImg)
    {
      return _context.Execute(_getSignatureLocationImg, sigLocImg)
        .Select(x => x.GetDataObject<signaturelocationimg>())
        .FirstOrDefault();
    }

    public long UpdateSignatureDefinition(long sigDefNum, long signatureTypeNum, string sigDefName, long flags, string sigText, long hashType)
    {
      return _context.Execute(_updateSignatureDefinition, signatureTypeNum, sigDefName, flags, sigText, hashType, sigDefNum);
    }

    public storedusersignatures GetStoredSignatureBySignatureTypeAndUserNum(long signaturetype, long userNum)
    {
      return _context.Execute(_getstoredsignature, signaturetype, userNum)
        .Select(x => x.GetDataObject<storedusersignatures>())
        .FirstOrDefault();
    }

    /// <summary>
    /// The LINQ Select is deferred, so rows are mapped to storedusersignatures objects only as the
    /// result is enumerated.
    /// </summary>
    public IEnumerable<storedusersignatures> GetStoredSignaturesByUserNum(long userNum)
    {
      return _context.Execute(_getstoredsignatures, userNum)
        .Select(x => x.GetDataObject<storedusersignatures>());
    }

    /// <summary>
    /// Returns every instance for the document revision and file type across all definitions,
    /// because _signatureInstancesByDocumentQuery has no SIGDEFNUM condition.
    /// </summary>
    public IEnumerable<signatureinstance> GetSignatureInstancesByDocument(long itemNum, long docRevNum, long fileTypeNum)
    {
      return _context.Execute(_signatureInstancesByDocumentQuery, itemNum, docRevNum, fileTypeNum)
        .Select(x => x.GetDataObject<signatureinstance>());
    }

    /// <summary>
    /// The join keeps only definitions whose SIGDEFNUM matches a uffield with a non-null UFFORMNUM.
    /// Distinct on ITEMTYPENUM returns each item type once, and the mapped objects come from rows
    /// that select only that column.
    /// </summary>
    public IEnumerable<signaturedefinition> GetDocumentTypesUsedByUnityFormSignatures()
    {
      return _context.Execute(_documentTypesUsedByUnityFormSignaturesQuery)
        .Select(x => x.GetDataObject<signaturedefinition>());
    }

    public IEnumerable<signaturedefinition> GetSignatureDefinitionsByDocument(long docTypeNum)
    {
      return _context.Execute(_getSignatureDefinition, docTypeNum)
        .Select(x => x.GetDataObject<signaturedefinition>());
    }

    public IEnumerable<signaturedefinition> GetAllSignatureDefinitions()
    {
      return _context.Execute(_getSignatureDefinitions)
        .Select(x => x.GetDataObject<signaturedefinition>());
    }

    public IEnumerable<signaturelocationimg> GetSignatureLocationsImageBySignature(long sigDefNum)
    {
      return _context.Execute(_getSignatureLocationImage, sigDefNum)
        .Select(x => x.GetDataObject<signaturelocationimg>());
    }

    public signaturedefinition GetSignatureDefinition(long sigDefNum)
    {
      return _context.Execute(_getSignatureDefinitionByIDQuery, sigDefNum)
        .Select(x => x.GetDataObject<signaturedefinition>())
        .FirstOrDefault();
    }

    public long RemoveSignatureInstance(long itemNum, long docRevNum, long fileTypeNum, long sigDefNum)
    {
      return _context.Execute(_removeSignatureInstance, itemNum, docRevNum, fileTypeNum, sigDefNum);
    }

    public IEnumerable<signaturelocationimg> GetSignatureImageLocations()
    {
      return _context.Execute(_getSignatureLocations)
        .Select(x => x.GetDataObject<signaturelocationimg>());
    }

    public IEnumerable<sigfiledesc> GetSignatureFiles()
    {
      return _context.Execute(_getSignatureFiles)
        .Select(x => x.GetDataObject<sigfiledesc>());
    }

    /// <summary>
    /// The itemNum parameter fills the ITEMTYPENUM condition.
    /// </summary>
    public IEnumerable<sigfiledesc> GetSignatureFilesByItemType(long itemNum)
    {
      return _context.Execute(_getSignatureFilesForItemType, itemNum)
        .Select(x => x.GetDataObject<sigfiledesc>());
    }

    public IEnumerable<signaturetype> GetAllSignatureType()
    {
      return _context.Execute(_getSignaturetypes)
        .Select(x => x.GetDataObject<signaturetype>());
    }

    public bool SaveSignatureType(signaturetype signatureType)
    {
      return _context.Insert(signatureType);
    }

    /// <summary>
    /// Like UpdateSignatureLocationImg, this rebuilds the query on each call to carry the
    /// signatureType values. The row is chosen by signatureTypeNum.
    /// </summary>
    public long UpdateSignatureType(signaturetype signatureType, long signatureTypeNum)
    {
      IModifierQuery query = Update<signaturetype>.Set
        .DataObject(signatureType)
        .Where.Column(signaturetype.Columns.SIGNATURETYPENUM).Equals.Value
        .EndQuery;

      return _context.Execute(query, signatureTypeNum);
    }

    public long GetStoredUserSignatureCount(long signatureTypeNum)
    {
      return _context.ExecuteCount(_getStoredUserSignatureCount, signatureTypeNum);
    }

    /// <summary>
    /// Deletes the stored signatures of every user for the given type.
    /// </summary>
    public long RemoveStoredUserSignature(long signatureTypeNum)
    {
      return _context.Execute(_delStoredSignatures, signatureTypeNum);
    }

    public long RemoveSignatureType(long signatureTypeNum)
    {
      return _context.Execute(_delSignatureType, signatureTypeNum);
    }

    /// <summary>
    /// Arguments follow placeholder order: the new ITEMNUM first, then the user and type that pick
    /// the row.
    /// </summary>
    public long UpdateStoredUserSignature(long itemNum, long userUum, long signatureTypeNum)
    {
      return _context.Execute(_updateStoredUserSignature, itemNum, userUum, signatureTypeNum);
    }

    public bool SaveStoredUserSignature(storedusersignatures storedUserSignature)
    {
      return _context.Insert(storedUserSignature);
    }

    /// <summary>
    /// userType fills the USERNUM condition, and signatureTypeNum fills SIGNATURETYPENUM.
    /// </summary>
    public long RemoveStoredUserSignature(long userType, long signatureTypeNum)
    {
      return _context.Execute(_delStoredSignatureByUserOrSignatureTypeNum, userType, signatureTypeNum);
    }

    public globalsigpadsettings GetGlobalSigpadSetting()
    {
      return _context.Execute(_getGlobalSigpadSetting)
        .Select(x => x.GetDataObject<globalsigpadsettings>())
        .FirstOrDefault();
    }

    /// <summary>
    /// Each group id becomes its own Where condition joined with Or. For example, ids 3 and 7 give
    /// USERGROUPNUM equal to 3 Or equal to 7. userGroupIds is enumerated twice, once by Any and
    /// once by the loop.
    /// </summary>
    public IEnumerable<usergroupcertfilter> GetUserGroupCertsFilters(IEnumerable<long> userGroupIds)
    {
      // An empty sequence returns early, so a query with a From but no user-group condition is
      // never compiled or run.
      if (!userGroupIds.Any())
      {
        return Enumerable.Empty<usergroupcertfilter>();
      }

      Meldanix.Data.DynamicQuery.DynamicQuery query = new Meldanix.Data.DynamicQuery.DynamicQuery();
      query.Add(Meldanix.Data.DynamicQuery.Select.From<usergroupcertfilter>().End);

      foreach (long userGroupId in userGroupIds)
      {
        query.Add(Meldanix.Data.DynamicQuery.Where.Column(usergroupcertfilter.Columns.USERGROUPNUM).Equals.ConstantValue(userGroupId).End, Connector.Or);
      }

      // The ids were added as constants rather than placeholders, so the compiled query is
      // executed without arguments.
      IQuery staticQuery = query.Compile();

      return _context.Execute(staticQuery)
          .Select(x => x.GetDataObject<usergroupcertfilter>());
    }

    /// <summary>
    /// Returns every system certificate filter whose INSTITUTION equals the given value.
    /// </summary>
    public IEnumerable<systemcertificatefilter> GetSystemCertificateFilters(long institution)
    {
      return _context.Execute(_getsystemfilters, institution)
        .Select(x => x.GetDataObject<systemcertificatefilter>());
    }

    #endregion Obsolete methods
  }
}
