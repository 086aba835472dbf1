/*
 * Declares data access for signatures: signature types and definitions, their location images,
 * per-document signature instances, stored user signatures, signature files, signature pad
 * settings and certificate filters. Reads return typed records or sequences. Save methods return
 * bool, while Update, Remove and count methods return long. ObtainDatabaseTransaction hands out a
 * DatabaseTransaction.
 */
using Meldanix.Data;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface ISignatureContext
    {
        /// <summary>
        /// An instance is addressed by four keys: item, document revision, file type and signature
        /// definition. RemoveSignatureInstance takes the same four keys in the same order.
        /// </summary>
        signatureinstance GetSignatureInstance(long itemNum, long docRevNum, long fileTypeNum, long sigDefNum);

        bool SaveSignatureInstance(signatureinstance signatureInstance);

        DateTimeOffset GetDatabaseDateTimeOffset();

        long UpdateSigFileDesc(string assocSigFile, long itemTypeNum);

        bool SaveSignatureFileDesc(sigfiledesc sigFileDesc);

        bool SaveSignatureDefinition(signaturedefinition sigDef);

        long RemoveSignatureLocationImage(long sigLocNum);

        long RemoveSignatureDefinitionByDef(long sigDefNum);

        long RemoveSignatureLocationImageByDef(long sigDefNum);

        DatabaseTransaction ObtainDatabaseTransaction();

        bool SaveSignatureLocationImg(signaturelocationimg sigLocImg);

        /// <summary>
        /// Takes the record plus a separate location number, unlike SaveSignatureLocationImg, which
        /// takes the record alone.
        /// </summary>
        long UpdateSignatureLocationImg(signaturelocationimg sigLocImg, long sigImgLocationNum);

        long GetSignatureLocationImgCount(long sigDefNum);

        signaturelocationimg GetSignatureLocationImg(long sigLocImg);

        /// <summary>
        /// Passes each definition field as its own argument rather than as a signaturedefinition
        /// object. Four of the six arguments are long, so their order must be kept.
        /// </summary>
        long UpdateSignatureDefinition(long sigDefNum, long signatureTypeNum, string sigDefName, long flags, string sigText, long hashType);

        storedusersignatures GetStoredSignatureBySignatureTypeAndUserNum(long signatureType, long userNum);

        IEnumerable<storedusersignatures> GetStoredSignaturesByUserNum(long userNum);

        IEnumerable<signatureinstance> GetSignatureInstancesByDocument(long itemNum, long docRevNum, long fileTypeNum);

        IEnumerable<signaturedefinition> GetDocumentTypesUsedByUnityFormSignatures();

        IEnumerable<signaturedefinition> GetSignatureDefinitionsByDocument(long docTypeNum);

        IEnumerable<signaturedefinition> GetAllSignatureDefinitions();

        IEnumerable<signaturelocationimg> GetSignatureLocationsImageBySignature(long sigDefNum);

        signaturedefinition GetSignatureDefinition(long sigDefNum);

        long RemoveSignatureInstance(long itemNum, long docRevNum, long fileTypeNum, long sigDefNum);

        IEnumerable<signaturelocationimg> GetSignatureImageLocations();

        IEnumerable<sigfiledesc> GetSignatureFiles();

        IEnumerable<sigfiledesc> GetSignatureFilesByItemType(long itemTypeNum);

        IEnumerable<signaturetype> GetAllSignatureType();

        bool SaveSignatureType(signaturetype signatureType);

        long UpdateSignatureType(signaturetype signatureType, long signatureTypeNum);

        long GetStoredUserSignatureCount(long signatureTypeNum);

        long RemoveStoredUserSignature(long signatureTypeNum);

        long RemoveSignatureType(long signatureTypeNum);

        long UpdateStoredUserSignature(long itemNum, long userNum, long signatureTypeNum);

        bool SaveStoredUserSignature(storedusersignatures storedUserSignature);

        /// <summary>
        /// Overloads the single-argument RemoveStoredUserSignature. With two longs, the first is
        /// userType and the second is the signature type number.
        /// </summary>
        long RemoveStoredUserSignature(long userType, long signatureTypeNum);

        globalsigpadsettings GetGlobalSigpadSetting();

        IEnumerable<usergroupcertfilter> GetUserGroupCertsFilters(IEnumerable<long> userGroupIds);

        IEnumerable<systemcertificatefilter> GetSystemCertificateFilters(long institution);
    }
}
