/*
 * Stores and reads signature data for one data source by passing every read and write to an
 * ISignatureContext and translating between its legacy row types and the common signature model.
 * Rows are returned either as raw legacy objects or converted with ConvertTo, using the data
 * source name, while incoming model objects become rows through As. Changes that span several
 * tables run inside one transaction from ObtainDatabaseTransaction, and the row counts the context
 * reports decide success: removing a definition with its locations, relinking a location and
 * removing an orphaned definition, and deleting a signature type with its stored user signatures.
 * Store-or-update methods try an update first and insert only when no row changed. Overloads that
 * take a Session read the acting user's id, groups or institution from it and then call the
 * id-based overloads.
 */
namespace Meldanix.Core.DataAccessAdapter
{
    using Meldanix;
    using Meldanix.Common.Core.Signatures;
    using Meldanix.Core.Infrastructure;
    using Meldanix.Core.Signatures;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.Legacy.Extensions;
    using FenteLor;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Stores and reads signature definitions, page locations, instances, signature types, users'
    /// stored signatures and certificate filters for one data source.
    /// </summary>
    public class SignatureDataAccessAdapter : ISignatureDataAccess, ISignatureProvider
    {
        /// <summary>
        /// Set only by the constructor and passed to every ConvertTo call here and to
        /// GlobalSigpadSettings, so converted objects carry this data source's name.
        /// </summary>
        private string _dataSourceName;
        /// <summary>
        /// Every database read, write, count, transaction and database timestamp in this class
        /// comes from this context.
        /// </summary>
        private ISignatureContext _context;

        public SignatureDataAccessAdapter(string dataSource, ISignatureContext context)
        {
            this._dataSourceName = dataSource;
            this._context = context;
        }

        /// <summary>
        /// The four keys together pick one instance: document, revision, file type and signature
        /// definition. No match returns null without calling ConvertTo.
        /// </summary>
        public Meldanix.Common.Core.Signatures.SignatureInstance GetSignatureInstance(long docId, long docRevNum, long fileTypeNum, long sigDefNum)
        {
            signatureinstance instance = this._context.GetSignatureInstance(docId, docRevNum, fileTypeNum, sigDefNum);
            if (instance == null)
            {
                return null;
            }
            return instance.ConvertTo<signatureinstance, Meldanix.Common.Core.Signatures.SignatureInstance>(this._dataSourceName, null, null);
        }

        /// <summary>
        /// The signer is session.User.ID, so the session must carry a user. Everything else is
        /// passed unchanged to the id-based overload.
        /// </summary>
        public void StoreSignatureInstance(Session session, long docId, long docRevNum, long fileTypeNum, long signatureTypeNum, long signatureDefFlags, string hash, long hashType, string verifyConfig, long signatureDefNum)
        {
            this.StoreSignatureInstance(session.User.ID, docId, docRevNum, fileTypeNum, signatureTypeNum, signatureDefFlags, hash, hashType, verifyConfig, signatureDefNum);
        }

        /// <summary>
        /// Updates the file descriptor for this file name and document type; only when no row was
        /// updated is a new one inserted, so the pair stays unique.
        /// </summary>
        public void StoreSignatureFileDesc(Session session, long docTypeNum, string fileName, long flags)
        {
            // Only the insert uses this object, so flags are written only for new rows. The update
            // call receives just the file name and document type, not the flags.
            sigfiledesc sigfile = new sigfiledesc
            {
                itemtypenum = docTypeNum,
                assocsigfile = fileName,
                sigfileflags = flags
            };
            if (this._context.UpdateSigFileDesc(fileName, docTypeNum) == 0L)
            {
                this._context.SaveSignatureFileDesc(sigfile);
            }
        }

        /// <summary>
        /// A new definition starts with no location; the saved object is returned so the caller
        /// sees what the save filled in.
        /// </summary>
        public signaturedefinition StoreSignatureDef(Session session, long docTypeNum, long flags, long hashType, long signatureType, string name, string text)
        {
            signaturedefinition signature = new signaturedefinition
            {
                itemtypenum = docTypeNum,
                flags = flags,
                hashtype = hashType,
                signaturetypenum = signatureType,
                sigdefinitionname = name,
                sigtext = text,
                siglocationnum = 0L
            };
            // The saved object, not a fresh read, is what the caller gets back.
            this._context.SaveSignatureDefinition(signature);
            return signature;
        }

        /// <summary>
        /// Returns true whatever the context reports, so the result does not show whether a
        /// location existed.
        /// </summary>
        public bool DeleteImageSignatureLocation(Session session, long sigLocNum)
        {
            this._context.RemoveSignatureLocationImage(sigLocNum);
            return true;
        }

        /// <summary>
        /// Returns true whatever the context reports. The removal is keyed by definition number,
        /// not location number.
        /// </summary>
        public bool DeleteImageSignatureLocationByDef(Session session, long sigDefNum)
        {
            this._context.RemoveSignatureLocationImageByDef(sigDefNum);
            return true;
        }

        /// <summary>
        /// Only the definition removal is called here and the result is always true.
        /// DeleteSignatureDefinitionAndRelatedLocations also removes the locations and checks the
        /// counts.
        /// </summary>
        public bool DeleteSignatureDefinition(Session session, long sigDefNum)
        {
            this._context.RemoveSignatureDefinitionByDef(sigDefNum);
            return true;
        }

        /// <summary>
        /// Returns false for ids of zero or less without touching the database. When locations
        /// exist, they and the definition are removed together in one transaction; success needs at
        /// least one location removed and exactly one definition removed.
        /// </summary>
        public bool DeleteSignatureDefinitionAndRelatedLocations(Session session, long sigDefNum)
        {
            bool deleted = false;
            if (sigDefNum > 0L)
            {
                if (this._context.GetSignatureLocationImgCount(sigDefNum) > 0L)
                {
                    using (DatabaseTransaction transaction = this._context.ObtainDatabaseTransaction())
                    {
                        // The && short-circuits, so the definition is removed only after at least
                        // one location row was removed. Example: a count of 2 read first, location
                        // removal returns 2 and definition removal returns 1, so deleted is true.
                        // If definition removal returns 0, the rollback branch runs.
                        if ((this._context.RemoveSignatureLocationImageByDef(sigDefNum) > 0L) && (this._context.RemoveSignatureDefinitionByDef(sigDefNum) == 1L))
                        {
                            deleted = true;
                        }
                        else
                        {
                            transaction.Rollback();
                        }
                        transaction.Commit();
                    }
                }
                else
                {
                    // With no locations there is nothing to keep in step, so the definition is
                    // removed without a transaction.
                    deleted = this._context.RemoveSignatureDefinitionByDef(sigDefNum) == 1L;
                }
            }
            return deleted;
        }

        /// <summary>
        /// The location number is not set here. The same object handed to the save is returned,
        /// with whatever the save put on it.
        /// </summary>
        public signaturelocationimg StoreSignatureLocation(Session session, long sigDefNum, long sigTop, long sigLeft, long sigBottom, long sigRight, long pageNum, long regionUnits)
        {
            signaturelocationimg sigLocImgObj = new signaturelocationimg
            {
                sigdefnum = sigDefNum,
                signaturetop = sigTop,
                signatureleft = sigLeft,
                signaturebottom = sigBottom,
                signatureright = sigRight,
                itempagenum = pageNum,
                regionunits = regionUnits
            };
            this._context.SaveSignatureLocationImg(sigLocImgObj);
            return sigLocImgObj;
        }

        /// <summary>
        /// The whole location row is overwritten from the arguments, keyed by sigLocNum.
        /// </summary>
        public signaturelocationimg UpdateSignatureLocation(Session session, long sigLocNum, long sigDefNum, long sigTop, long sigLeft, long sigBottom, long sigRight, long pageNum, long regionUnits)
        {
            signaturelocationimg sigLocImgObj = new signaturelocationimg
            {
                sigimglocationnum = sigLocNum,
                sigdefnum = sigDefNum,
                signaturetop = sigTop,
                signatureleft = sigLeft,
                signatureright = sigRight,
                signaturebottom = sigBottom,
                itempagenum = pageNum,
                regionunits = regionUnits
            };
            // The key comes from the object's own sigimglocationnum, which was set from sigLocNum
            // just above.
            this._context.UpdateSignatureLocationImg(sigLocImgObj, sigLocImgObj.sigimglocationnum);
            return sigLocImgObj;
        }

        /// <summary>
        /// Moves a location to another definition. If it was the old definition's last location,
        /// that definition is deleted in the same transaction. Returns true only when the location
        /// was updated and any needed definition delete removed exactly one row.
        /// </summary>
        public bool UpdateSignatureLocationAndLinkNewDef(Session session, SignatureImageLocations sigLocImg, long sigDefNum, long sigTop, long sigLeft, long sigBottom, long sigRight, long pageNum, long regionUnits, out signaturelocationimg sli)
        {
            bool succeeded = false;
            // Compared before any update, using the definition the location had when the caller
            // read it. Example: a location on definition 7 moved to 9 gives true; moved to 7 gives
            // false, and the old definition is never checked.
            bool definitionChanged = sigLocImg.SignatureDefinitionID != sigDefNum;
            sli = null;
            using (DatabaseTransaction transaction = this._context.ObtainDatabaseTransaction())
            {
                signaturelocationimg sigLocImgObj = new signaturelocationimg
                {
                    sigimglocationnum = sigLocImg.SignatureLocationNum,
                    sigdefnum = sigDefNum,
                    signaturetop = sigTop,
                    signatureleft = sigLeft,
                    signatureright = sigRight,
                    signaturebottom = sigBottom,
                    itempagenum = pageNum,
                    regionunits = regionUnits
                };
                // When no row is updated the result stays false and nothing else is changed.
                if (this._context.UpdateSignatureLocationImg(sigLocImgObj, sigLocImg.SignatureLocationNum) > 0L)
                {
                    // The count runs after the update inside the same transaction, so the moved
                    // location no longer counts for the old definition. Example: definition 7 had
                    // this one location, the count is 0 and definition 7 is removed.
                    if (definitionChanged && (this._context.GetSignatureLocationImgCount(sigLocImg.SignatureDefinitionID) == 0L))
                    {
                        // Exactly one definition row must go. Any other count takes the rollback
                        // branch, and the result stays false.
                        if (this._context.RemoveSignatureDefinitionByDef(sigLocImg.SignatureDefinitionID) == 1L)
                        {
                            succeeded = true;
                        }
                        else
                        {
                            transaction.Rollback();
                        }
                    }
                    else
                    {
                        succeeded = true;
                    }
                }
                transaction.Commit();
            }
            // Read after the transaction, so sli reflects the database whatever the outcome.
            sli = this._context.GetSignatureLocationImg(sigLocImg.SignatureLocationNum);
            return succeeded;
        }

        /// <summary>
        /// Returns true when at least one definition row was updated. All five values overwrite the
        /// row keyed by sigDefNum.
        /// </summary>
        public bool UpdateSignatureDefinition(Session sesion, long sigDefNum, long signatureTypeNum, string sigDefName, long flags, string sigText, long hashType)
        {
            return (this._context.UpdateSignatureDefinition(sigDefNum, signatureTypeNum, sigDefName, flags, sigText, hashType) > 0L);
        }

        public storedusersignatures GetStoredSignature(Session session, long signatureType, long userNum)
        {
            return this._context.GetStoredSignatureBySignatureTypeAndUserNum(signatureType, userNum);
        }

        /// <summary>
        /// ToList runs the query now, so the caller gets a filled list rather than a deferred
        /// sequence.
        /// </summary>
        public IList<storedusersignatures> GetStoredSignatures(Session session, long userNum)
        {
            return this._context.GetStoredSignaturesByUserNum(userNum).ToList<storedusersignatures>();
        }

        /// <summary>
        /// Returned as the context gives it, without copying into a list, unlike the neighbouring
        /// readers.
        /// </summary>
        public IEnumerable<signatureinstance> GetSignatureInstancesByDocumentForSync(long docId, long docRevNum, long fileTypeNum)
        {
            return this._context.GetSignatureInstancesByDocument(docId, docRevNum, fileTypeNum);
        }

        /// <summary>
        /// Returns one entry per returned definition, so a document type can appear more than once.
        /// </summary>
        public IList<long> GetDocumentTypesUsedByUnityFormSignatures()
        {
            IList<long> list = new List<long>();
            foreach (signaturedefinition definition in this._context.GetDocumentTypesUsedByUnityFormSignatures())
            {
                list.Add(definition.itemtypenum);
            }
            return list;
        }

        /// <summary>
        /// Definitions for one document type are converted as a whole into a
        /// SignatureDefinitionList tagged with the data source.
        /// </summary>
        public SignatureDefinitionList GetSignatureDefinitionList(long docTypeNum)
        {
            return this._context.GetSignatureDefinitionsByDocument(docTypeNum).ConvertTo<signaturedefinition, SignatureDefinitionList>(this._dataSourceName, null, null);
        }

        public SignatureDefinitionList GetAllSignatureDefinitions()
        {
            return this._context.GetAllSignatureDefinitions().ConvertTo<signaturedefinition, SignatureDefinitionList>(this._dataSourceName, null, null);
        }

        public IList<signaturelocationimg> GetSignatureLocationsImage(long sigDefNum)
        {
            return this._context.GetSignatureLocationsImageBySignature(sigDefNum).ToList<signaturelocationimg>();
        }

        public SignatureImageLocationsList GetSignatureLocationsImageList(long sigDefNum)
        {
            // Reads the same rows as GetSignatureLocationsImage, but converts them to the model
            // list instead of returning raw rows.
            return this._context.GetSignatureLocationsImageBySignature(sigDefNum).ConvertTo<signaturelocationimg, SignatureImageLocationsList>(this._dataSourceName, null, null);
        }

        /// <summary>
        /// Returns null when no location has this number. Otherwise the single row is converted to
        /// the model type.
        /// </summary>
        public SignatureImageLocations GetSignatureLocationImgByID(long sigImgLocationNum)
        {
            signaturelocationimg img = this._context.GetSignatureLocationImg(sigImgLocationNum);
            if (img == null)
            {
                return null;
            }
            return img.ConvertTo<signaturelocationimg, SignatureImageLocations>(this._dataSourceName, null, null);
        }

        /// <summary>
        /// Both the relink and the delete methods above call the same count to decide whether a
        /// definition has locations left.
        /// </summary>
        public long GetLocationCountForSigDefinition(long sigDefNum)
        {
            return this._context.GetSignatureLocationImgCount(sigDefNum);
        }

        /// <summary>
        /// Returns null when no definition has this number, so ISignatureProvider callers also
        /// receive null in that case.
        /// </summary>
        public Meldanix.Common.Core.Signatures.SignatureDefinition GetSignatureDefinitionByID(long sigDefNum)
        {
            signaturedefinition def = this._context.GetSignatureDefinition(sigDefNum);
            if (def == null)
            {
                return null;
            }
            return def.ConvertTo<signaturedefinition, Meldanix.Common.Core.Signatures.SignatureDefinition>(this._dataSourceName, null, null);
        }

        /// <summary>
        /// The explicit interface member reuses the public lookup. The returned SignatureDefinition
        /// is handed out as ISignatureDefinition2.
        /// </summary>
        ISignatureDefinition2 ISignatureProvider.GetSignatureDefinitionByID(long sigDefNum)
        {
            return this.GetSignatureDefinitionByID(sigDefNum);
        }

        /// <summary>
        /// As maps the model to a legacy row, and the context's save result is returned as is.
        /// </summary>
        public bool Insert(Meldanix.Common.Core.Signatures.SignatureInstance signatureInstance)
        {
            signatureinstance instance = signatureInstance.As<Meldanix.Common.Core.Signatures.SignatureInstance, signatureinstance>();
            return this._context.SaveSignatureInstance(instance);
        }

        public void DeleteSignatureInstance(Meldanix.Common.Core.Signatures.SignatureInstance signatureInstance)
        {
            // The row is picked by document id, revision, file type cast to long, and
            // SignatureDefinition.ID, so SignatureDefinition must be set.
            this._context.RemoveSignatureInstance(signatureInstance.SignedDocumentID, signatureInstance.SignedDocumentRevisionNumber, (long) signatureInstance.SignedDocumentFileType, signatureInstance.SignatureDefinition.ID);
        }

        public SignatureImageLocationsList GetAllSignatureImageLocations()
        {
            return this._context.GetSignatureImageLocations().ConvertTo<signaturelocationimg, SignatureImageLocationsList>(this._dataSourceName, null, null);
        }

        public SignatureFileDescList GetAllSignatureFiles()
        {
            return this._context.GetSignatureFiles().ConvertTo<sigfiledesc, SignatureFileDescList>(this._dataSourceName, null, null);
        }

        public SignatureFileDesc GetSignatureFileForItemType(long itemType)
        {
            // Every descriptor for the item type is converted before only the first one is kept.
            SignatureFileDescList list = this._context.GetSignatureFilesByItemType(itemType).ConvertTo<sigfiledesc, SignatureFileDescList>(this._dataSourceName, null, null);
            // Only the first descriptor for the item type is returned; null when there are none.
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        /// <summary>
        /// Returns the id the save filled in on the definition object.
        /// </summary>
        public long StoreSignatureDefinition(long docTypeNum, string signatureName)
        {
            // Unlike StoreSignatureDef, only document type, name, hash type 0 and no location are
            // set. Signature type, flags and text keep their defaults.
            signaturedefinition signature = new signaturedefinition
            {
                itemtypenum = docTypeNum,
                hashtype = 0L,
                sigdefinitionname = signatureName,
                siglocationnum = 0L
            };
            this._context.SaveSignatureDefinition(signature);
            return signature.sigdefnum;
        }

        public IList<signaturetype> GetSignatureTypes()
        {
            return this._context.GetAllSignatureType().ToList<signaturetype>();
        }

        public signaturetype InsertSignatureType(string name, long flags)
        {
            // The object handed to the save is returned, with whatever the save put on it.
            signaturetype type = new signaturetype
            {
                sigtypename = name,
                flags = flags
            };
            this._context.SaveSignatureType(type);
            return type;
        }

        public signaturetype UpdateSignatureType(long signatureTypeNum, string name, long flags)
        {
            signaturetype type = new signaturetype
            {
                signaturetypenum = signatureTypeNum,
                sigtypename = name,
                flags = flags
            };
            // Name and flags overwrite the row keyed by signaturetypenum, and the object built
            // from the arguments is returned.
            this._context.UpdateSignatureType(type, type.signaturetypenum);
            return type;
        }

        /// <summary>
        /// Type numbers 2 and below are never deleted. Stored user signatures of the type are
        /// removed with it in one transaction, and the count removed must match the count read
        /// first.
        /// </summary>
        public bool DeleteSignatureType(long signatureTypeNum)
        {
            bool deleted = false;
            if (signatureTypeNum > 2L)
            {
                long storedSignatureCount = this._context.GetStoredUserSignatureCount(signatureTypeNum);
                if (storedSignatureCount > 0L)
                {
                    using (DatabaseTransaction transaction = this._context.ObtainDatabaseTransaction())
                    {
                        // The removed count must equal the count read before the transaction.
                        // Example: 3 read, 3 removed, and 1 type removed gives true. If only 2 are
                        // removed, because rows changed in between, the rollback branch runs.
                        if ((this._context.RemoveStoredUserSignature(signatureTypeNum) == storedSignatureCount) && (this._context.RemoveSignatureType(signatureTypeNum) == 1L))
                        {
                            deleted = true;
                        }
                        else
                        {
                            transaction.Rollback();
                        }
                        transaction.Commit();
                    }
                }
                else
                {
                    // With no stored signatures of this type, only the type row is removed.
                    // Success means exactly one row.
                    deleted = this._context.RemoveSignatureType(signatureTypeNum) == 1L;
                }
            }
            return deleted;
        }

        /// <summary>
        /// The acting user is session.User.ID. A negative userNum later resolves to that user.
        /// </summary>
        public void UpdateOrInsertUserSignature(Session session, long docId, long signatureTypeNum, long userNum)
        {
            this.UpdateOrInsertUserSignature(session.User.ID, docId, signatureTypeNum, userNum);
        }

        /// <summary>
        /// The parameters arrive type first, but the context call takes the user number first.
        /// </summary>
        public bool DeleteUserSignature(long signatureTypeNum, long userNum)
        {
            // A user number of zero or less deletes nothing and returns false.
            return ((userNum > 0L) && (this._context.RemoveStoredUserSignature(userNum, signatureTypeNum) > 0L));
        }

        public GlobalSigpadSettings GetGlobalSigpadSettings()
        {
            globalsigpadsettings setting = this._context.GetGlobalSigpadSetting();
            // With no stored settings, line weight 1 and no flags are used.
            if (setting == null)
            {
                setting = new globalsigpadsettings {
                    siglineweight = 1L,
                    flags = 0L
                };
            }
            // The stored or default setting is wrapped together with the data source name.
            return new GlobalSigpadSettings(this._dataSourceName, setting);
        }

        /// <summary>
        /// Groups and institution both come from the session's user, so the session must carry a
        /// user.
        /// </summary>
        public List<string> GetFilterThumbprintValues(Session session)
        {
            UserGroupList userGroups = session.User.GetUserGroups();
            long institutionID = session.User.InstitutionID;
            return this.GetFilterThumbprintValues(userGroups, institutionID);
        }

        public void StoreSignatureInstance(long userId, long docId, long docRevNum, long fileTypeNum, long signatureTypeNum, long signatureDefFlags, string hash, long hashType, string verifyConfig, long signatureDefNum)
        {
            // sigdate uses the database's clock, not the local one. DateTimeOffset.DateTime keeps
            // the clock reading and drops the offset.
            signatureinstance inst = new signatureinstance
            {
                itemnum = docId,
                docrevnum = docRevNum,
                filetypenum = fileTypeNum,
                signaturetypenum = signatureTypeNum,
                sigdefflags = signatureDefFlags,
                sighash = hash,
                hashtype = hashType,
                verifyconfig = verifyConfig,
                sigdefnum = signatureDefNum,
                sigdate = this._context.GetDatabaseDateTimeOffset().DateTime,
                usernum = userId
            };
            // Nothing is returned, unlike Insert, which passes back the save result.
            this._context.SaveSignatureInstance(inst);
        }

        /// <summary>
        /// A negative userNum means the signature is stored for the acting user. An existing row
        /// for this user and type is updated first; a new one is inserted only when none was
        /// updated.
        /// </summary>
        public void UpdateOrInsertUserSignature(long userId, long docId, long signatureTypeNum, long userNum)
        {
            // Only negative values are replaced. Example: userId 12 with userNum -1 stores for
            // user 12, while userNum 0 stays 0 and is stored as given.
            long effectiveUserNum = userNum;
            if (userNum < 0L)
            {
                effectiveUserNum = userId;
            }
            storedusersignatures storedusersignatures = new storedusersignatures
            {
                itemnum = docId,
                signaturetypenum = signatureTypeNum,
                usernum = effectiveUserNum
            };
            // The update is keyed by document, resolved user and type. The stored row object is
            // used only when the update changed nothing.
            if (this._context.UpdateStoredUserSignature(docId, effectiveUserNum, signatureTypeNum) == 0L)
            {
                this._context.SaveStoredUserSignature(storedusersignatures);
            }
        }

        /// <summary>
        /// Collects the thumbprint filters, type 1, from the user's groups and then from the
        /// institution; other filter types are skipped and duplicates are kept.
        /// </summary>
        public List<string> GetFilterThumbprintValues(UserGroupList userGroups, long institutionId)
        {
            List<string> list = new List<string>();
            // Group ids are gathered in the order the group list yields them. An empty group list
            // still calls the context, with an empty id list.
            List<long> gids = new List<long>();
            foreach (UserGroup grp in userGroups)
            {
                gids.Add(grp.ID);
            }
            foreach (usergroupcertfilter filter in this._context.GetUserGroupCertsFilters(gids))
            {
                if (filter.certificatefiltertype == 1L)
                {
                    list.Add(filter.certificatefilter);
                }
            }
            // Institution-wide filters are appended after the group filters, so group thumbprints
            // always come first in the result.
            foreach (systemcertificatefilter filter2 in this._context.GetSystemCertificateFilters(institutionId))
            {
                if (filter2.certificatefiltertype == 1L)
                {
                    list.Add(filter2.certificatefilter);
                }
            }
            return list;
        }

        /// <summary>
        /// The caller's definition object goes to the save unchanged, and the save's result is
        /// returned.
        /// </summary>
        public bool Insert(signaturedefinition signatureDefinition)
        {
            return this._context.SaveSignatureDefinition(signatureDefinition);
        }
    }
}
