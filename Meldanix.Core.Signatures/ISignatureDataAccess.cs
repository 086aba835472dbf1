using Meldanix.Common.Core.Signatures;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Signatures
{
    /// <summary>
    /// Data access for signature definitions, their image locations, file descriptions, signature
    /// types, stored user signatures and signature instances, on top of ISignatureProvider. Members
    /// without a Session argument get no per-call session, only what the factory's data source
    /// gives them.
    /// </summary>
    public interface ISignatureDataAccess : ISignatureProvider
    {
        /// <summary>
        /// Gets the signature instance based on the document id (and revision number) and signature def number
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="docRevNum">document revision number</param>
        /// <param name="fileTypeNum">file type number for the file in which the signature lives</param>
        /// <param name="sigDefNum">signature def number</param>
        /// <returns>signature instance object</returns>
        SignatureInstance GetSignatureInstance(long docId, long docRevNum, long fileTypeNum, long sigDefNum);
        /// <summary>
        /// Stores the signature instance into the signatureinstance table
        /// </summary>
        /// <param name="session">current OnBase session</param>
        /// <param name="docId">Document id where the signature lives</param>
        /// <param name="docRevNum">Document revision number where the signature lives</param>
        /// <param name="fileTypeNum">File type number where the signature lives</param>
        /// <param name="signatureTypeNum">Signature type number</param>
        /// <param name="signatureDefFlags">Signature definition flags</param>
        /// <param name="hash">Hash to be stored</param>
        /// <param name="hashType">Type of hash to store</param>
        /// <param name="verifyConfig">verify config to be stored</param>
        /// <param name="signatureDefNum">Signature definition number</param>
        void StoreSignatureInstance(Session session, long docId, long docRevNum, long fileTypeNum, long signatureTypeNum, long signatureDefFlags, string hash, long hashType, string verifyConfig, long signatureDefNum);
        /// <summary>
        /// Stores the signature filetype, docType mapping into the database to be consumed by the server.
        /// </summary>
        /// <param name="session">current OnBase session</param>
        /// <param name="docTypeNum">document type number to create the mapping for</param>
        /// <param name="fileName">filename to be stored</param>
        /// <param name="flags">flags to be stored with the filename</param>
        void StoreSignatureFileDesc(Session session, long docTypeNum, string fileName, long flags);
        /// <summary>
        /// Stores the signature definition to be consumed by the server, when the server goes to store the signature instance
        /// </summary>
        /// <param name="session">current running OnBase session</param>
        /// <param name="docTypeNum">Document type num, NULL for internal use only</param>
        /// <param name="flags">flags value to be stored with the signature definition</param>
        /// <param name="hashType">Type of hash to be stored</param>
        /// <param name="signatureType">Signature type to be stored</param>
        /// <param name="name">name text of the signature definition (user displayable)</param>
        /// <param name="text">signature text of the signature definition (user displayable)</param>
        signaturedefinition StoreSignatureDef(Session session, long docTypeNum, long flags, long hashType, long signatureType, string name, string text);
        /// <summary>
        /// Delete a signature location (imgage) from the database by its number
        /// </summary>
        /// <param name="session">Currently running OnBaseSession</param>
        /// <param name="sigLocNum">signature location number to delete</param>
        /// <returns>True if row is deleted, false if not</returns>
        bool DeleteImageSignatureLocation(Session session, long sigLocNum);
        /// <summary>
        /// Delete a signature location based on the signature def, typically for unity
        /// </summary>
        /// <param name="session">Currently running OnBaseSession</param>
        /// <param name="sigDefNum">Signature definition number</param>
        /// <returns>True if rows deleted, otherwise false</returns>
        bool DeleteImageSignatureLocationByDef(Session session, long sigDefNum);
        /// <summary>
        /// Deletes a signature definition based on the number given (signaturedefinition_num)
        /// </summary>
        /// <param name="session">Currently running OnBaseSession</param>
        /// <param name="sigDefNum">signature definition number to delete from signaturedefinition table</param>
        /// <returns>True if rows are deleted, otherwise false</returns>
        bool DeleteSignatureDefinition(Session session, long sigDefNum);
        /// <summary>
        /// deletes the signaturedefinition and any signaturelocation_img records related
        /// </summary>
        /// <param name="session">Currently running OnBaseSession</param>
        /// <param name="sigDefNum">Signature definition number to be deleted</param>
        bool DeleteSignatureDefinitionAndRelatedLocations(Session session, long sigDefNum);
        /// <summary>
        /// Stores the signature location from the image based into the database to be consumed by the server
        /// </summary>
        /// <param name="session">Currently running OnBaseSession</param>
        /// <param name="sigDefNum">Signature definition number to store for signature location</param>
        /// <param name="sigTop">Top pixel location of the defined signature</param>
        /// <param name="sigLeft">Left pixel location of the defined signature</param>
        /// <param name="sigBottom">Bottom pixel location of the defined signature</param>
        /// <param name="sigRight">Right pixel location of the defined signature</param>
        /// <param name="pageNum">Page number where the defined signature should live</param>
        /// <param name="regionUnits">Units for the regions outlined in this definition (PDF vs. Image)</param>
        signaturelocationimg StoreSignatureLocation(Session session, long sigDefNum, long sigTop, long sigLeft, long sigBottom, long sigRight, long pageNum, long regionUnits);
        /// <summary>
        /// Replaces the coordinates, page and units of the location numbered sigLocNum and returns
        /// the updated row. Edges go top, left, bottom, right, as in StoreSignatureLocation. All
        /// eight arguments are long, so the compiler can't catch a swapped pair.
        /// UpdateSignatureLocationAndLinkNewDef reports failure as false with a null out row.
        /// </summary>
        signaturelocationimg UpdateSignatureLocation(Session session, long sigLocNum, long sigDefNum, long sigTop, long sigLeft, long sigBottom, long sigRight, long pageNum, long regionUnits);
        /// <summary>
        /// Update a Signature Image Location with all new coordinates.
        /// </summary>
        /// <param name="session">Currently logged in session.</param>
        /// <param name="sigLocImg">SignatureImageLocations object we will be updating the coordinates for.</param>
        /// <param name="sigDefNum">The new SigDefNum to link to this Signature Image Location.</param>
        /// <param name="sigTop">The new top coordinates.</param>
        /// <param name="sigLeft">The new left coordinates.</param>
        /// <param name="sigBottom">The new bottom coordinates.</param>
        /// <param name="sigRight">The new right coordinates.</param>
        /// <param name="pageNum">The new page for this signature location to exist on.</param>
        /// <param name="regionUnits">The new region units the coordinates are in.</param>
        /// <param name="sli">The updated signature location that was just updated within the method. Will be null if the operation failed</param>
        /// <returns>True if the operation was successful, false otherwise.</returns>
        bool UpdateSignatureLocationAndLinkNewDef(Session session, SignatureImageLocations sigLocImg, long sigDefNum, long sigTop, long sigLeft, long sigBottom, long sigRight, long pageNum, long regionUnits, out signaturelocationimg sli);
        /// <summary>
        /// Updates the given signature def with new data
        /// </summary>
        /// <param name="session">active OnBaseSession</param>
        /// <param name="sigDefNum">signature def number for the def to update</param>
        /// <param name="signatureTypenum">signature type number to update</param>
        /// <param name="sigDefName">signature def name to update</param>
        /// <param name="flags">signature def flags to update</param>
        /// <param name="sigText">signature definition "text" to update</param>
        /// <param name="hashType">hash type to update</param>
        /// <returns>True if the updates is successful, otherwises false</returns>
        bool UpdateSignatureDefinition(Session sesion, long sigDefNum, long signatureTypenum, string sigDefName, long flags, string sigText, long hashType);

        /// <summary>
        /// Returns storedusersignatures object that has the given userNum and signatureTypeNum
        /// of the same given type.
        /// </summary>
        /// <param name="session">currently running OnBaseSession</param>
        /// <param name="signatureType">signatureType_Num to match with the object.</param>
        /// <param name="userNum">UserNum to match with the object.</param>
        /// <returns>storedusersignatures object with the UserNum and SignatureTypeNum matching the vars given.</returns>
        storedusersignatures GetStoredSignature(Session session, long signatureType, long userNum);

        /// <summary>
        /// Returns list of storedusersignatures for the given userNum.
        /// </summary>
        /// <param name="session">currently running OnBaseSession</param>
        /// <param name="userNum">UserNum to pull list of storedusersignatures for.</param>
        /// <returns>List of storedusersignatures for the given UserNum.</returns>
        IList<storedusersignatures> GetStoredSignatures(Session session, long userNum);

        /// <summary>
        /// Gets the signatureinstance, joined to storedusersignatures, based on the document number, revision number (if passed), and fileType.
        /// </summary>
        /// <param name="docId">document id for the document where the signature resides</param>
        /// <param name="docRevNum">Document revision number for the document where the signature resides (NULL allowed)</param>
        /// <param name="fileTypeNum">The file type number where this signature resides</param>
        /// <returns>List of SignatureInstance objects that include the needed data for the sync to process</returns>
        IEnumerable<signatureinstance> GetSignatureInstancesByDocumentForSync(long docId, long docRevNum, long fileTypeNum);

        /// <summary>
        /// Returns plain document type numbers, not definition objects. Pass one to
        /// GetSignatureDefinitionList when the definitions for that type are needed.
        /// </summary>
        IList<long> GetDocumentTypesUsedByUnityFormSignatures();

        /// <summary>
        /// gets the signature definition list by document type number
        /// </summary>
        /// <param name="docTypeNum">document type number</param>
        /// <returns>signature definition list object</returns>
        SignatureDefinitionList GetSignatureDefinitionList(long docTypeNum);
        /// <summary>
        /// Gets all the signature definitions in the signaturedefinition
        /// </summary>
        /// <returns>SignatureDefinitoinList object with all the signature definitions</returns>
        SignatureDefinitionList GetAllSignatureDefinitions();

        /// <summary>
        /// Returns raw signaturelocationimg rows for one definition. GetSignatureLocationsImageList
        /// below takes the same number and returns a SignatureImageLocationsList instead.
        /// </summary>
        IList<signaturelocationimg> GetSignatureLocationsImage(long sigDefNum);

        /// <summary>
        /// Gets the signature locations image by def number (show all entities for a definition)
        /// </summary>
        /// <param name="sigDefNum">signature definition number to search for</param>
        /// <returns>SignatureImageLocationList object with all the locations for a specific def</returns>
        SignatureImageLocationsList GetSignatureLocationsImageList(long sigDefNum);
        /// <summary>
        /// Gets a signature location based on the passed in identifier
        /// </summary>
        /// <param name="sigImgLocationNum">signature image location identifier to pull based off of</param>
        /// <returns>SignatureImageLocation based on the identifier given</returns>
        SignatureImageLocations GetSignatureLocationImgByID(long sigImgLocationNum);

        /// <summary>
        /// Get the count of locations (images) for a given signature id
        /// </summary>
        /// <param name="sigDefNum">signature definition number</param>
        /// <returns>number of locations for a signature</returns>
        long GetLocationCountForSigDefinition(long sigDefNum);
        /// <summary>
        /// gets the signature definition by identifier
        /// </summary>
        /// <param name="sigDefNum">signature definition number</param>
        /// <returns>Definition for the given ID, null if not found</returns>
        SignatureDefinition GetSignatureDefinitionByID(long sigDefNum);

        /// <summary>
        /// Inserts the given signature instance
        /// </summary>
        /// <param name="signatureInstance">The signature being inserted into the database.</param>
        /// <returns>Returns if the insert was successful</returns>
        bool Insert(SignatureInstance signatureInstance);

        // internal methods -- NOT for extension use
        void DeleteSignatureInstance(SignatureInstance signatureInstance);
        /// <summary>
        /// Every image location across all definitions, with no filter. For one definition use
        /// GetSignatureLocationsImageList.
        /// </summary>
        SignatureImageLocationsList GetAllSignatureImageLocations();
        /// <summary>
        /// Every signature file description. StoreSignatureFileDesc writes them per document type.
        /// </summary>
        SignatureFileDescList GetAllSignatureFiles();
        /// <summary>
        /// Takes an item type number, not the document type number that StoreSignatureFileDesc
        /// takes.
        /// </summary>
        SignatureFileDesc GetSignatureFileForItemType(long itemType);
        /// <summary>
        /// Shorter form of StoreSignatureDef with no session, flags, hash or signature type,
        /// returning a long rather than the schema row.
        /// </summary>
        long StoreSignatureDefinition(long docTypeNum, string signatureName);

        // signature type data access

        IList<signaturetype> GetSignatureTypes();
        /// <summary>
        /// Returns the inserted row rather than just its number.
        /// </summary>
        signaturetype InsertSignatureType(string name, long flags);
        /// <summary>
        /// Takes both name and flags, and no overload changes only one. Pass the current value of
        /// the field being kept.
        /// </summary>
        signaturetype UpdateSignatureType(long signatureTypeNum, string name, long flags);
        /// <summary>
        /// Reports the outcome as a bool, like the other Delete methods here.
        /// </summary>
        bool DeleteSignatureType(long signatureTypeNum);

        // XML data
        void UpdateOrInsertUserSignature(Session session, long docId, long signatureTypeNum, long userNum);
        /// <summary>
        /// Type comes before user, as in GetStoredSignature. Both are long, so a swapped pair still
        /// compiles. Unlike UpdateOrInsertUserSignature, it takes no Session.
        /// </summary>
        bool DeleteUserSignature(long signatureTypeNum, long userNum);

        /// <summary>
        /// Takes no user, session or document argument, so every caller gets the same global
        /// settings.
        /// </summary>
        GlobalSigpadSettings GetGlobalSigpadSettings();

        /// <summary>
        /// Retrives a list of Filter Thumbprints for the current user after filtering the Session list.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        List<string> GetFilterThumbprintValues(Session session);

        /// <summary>
        /// Overloads Insert(SignatureInstance) above. Both parameters are reference types, so
        /// Insert(null) is ambiguous and won't compile without a cast. Both return bool.
        /// </summary>
        bool Insert(signaturedefinition signatureDefinition);
    }
}
