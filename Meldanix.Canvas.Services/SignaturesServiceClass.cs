/*
 * Exposes the signature pad operations as service methods. Administration calls read and change
 * signature definitions, image locations, signature types, stored user signatures and
 * per-document-type sample files. Signing calls return a document's configured signatures and page
 * data, record a signature, apply uploaded stamps and issue tokens. Each method reads its request
 * parameters, works through a signature data-access object created for the session's data source,
 * turns the results into elements with the static serializers and adds them to the response. Most
 * write methods finish by evicting the same three server cache items. Signature text is expanded
 * by a regex-driven token replacer before it is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Meldanix.Core;
using System.Web;
using Meldanix.Canvas.Common;
using Meldanix.Core.Compatibility;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Public;
using FenteLor;
using Meldanix.Common;
using Meldanix.Public.Generic;
using Meldanix.Core.Canvas;
using Meldanix.Types.Serialization;
using Meldanix.Common.Core.Signatures;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Common.Core;
using Meldanix.Core.Signatures;
using Meldanix.Logging;
using Meldanix.Core.Audit;
using Meldanix.Core.PlatformRuntimeServicesExtensions;
using System.Diagnostics.CodeAnalysis;
using SignatureHashType = Meldanix.Core.DigitalSignatureUtility.SigningMethod;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Signature Pad Service (SPS) service class
    /// </summary>
    [ServiceClass(typeof(CanvasProvider), @"Core\Signatures")]
    [RequiredLicense(ServerProductCode.ASPxCanvasRelease)]
    public class SignaturesServiceClass : ServiceClassBase
    {
        /// <summary>
        /// Writes a SignatureDefinitions into the element keys the client reads for a definition.
        /// The signaturedefinition serializer below writes the very same keys. A definition
        /// therefore has the same shape whether it came from the definition lists or straight back
        /// from the data-access store call.
        /// </summary>
        private static readonly ElementSerializer<SignatureDefinitions> signatureDefinitionSerializer =
            ElementSerializerFactory.BuildSerializer<SignatureDefinitions>()
            .AddValue(@"signatureDefinitionID", def => def.SignatureDefinitionID)
            .AddValue(@"itemTypeNum", def => def.DocumentTypeID)
            .AddValue(@"flags", def => def.SignatureDefinitionFlags)
            .AddValue(@"hashType", def => def.HashType)
            .AddValue(@"signatureTypeNum", def => def.SignatureType)
            .AddValue(@"signatureDefinitionName", def => def.SignatureDefinitionName)
            .AddValue(@"signatureText", def => def.SignatureText)
            .CreateSerializer();

        /// <summary>
        /// Counterpart for the record that StoreSignatureDef returns. Its key names match the
        /// SignatureDefinitions serializer one for one, so the insert response and the read
        /// responses have the same shape.
        /// </summary>
        private static readonly ElementSerializer<signaturedefinition> signaturedefinitionSerializer =
            ElementSerializerFactory.BuildSerializer<signaturedefinition>()
            .AddValue(@"signatureDefinitionID", def => def.sigdefnum)
            .AddValue(@"itemTypeNum", def => def.itemtypenum)
            .AddValue(@"flags", def => def.flags)
            .AddValue(@"hashType", def => def.hashtype)
            .AddValue(@"signatureTypeNum", def => def.signaturetypenum)
            .AddValue(@"signatureDefinitionName", def => def.sigdefinitionname)
            .AddValue(@"signatureText", def => def.sigtext)
            .CreateSerializer();

        /// <summary>
        /// Serializes the SignatureImageLocations lists read for each definition. Its eight keys
        /// are shared with the signaturelocationimg serializer, so listed, inserted and updated
        /// locations all reach the client in one shape. That shape includes the page number and the
        /// region units the coordinates are given in.
        /// </summary>
        private static readonly ElementSerializer<SignatureImageLocations> signatureLocationSerializer =
            ElementSerializerFactory.BuildSerializer<SignatureImageLocations>()
            .AddValue(@"signatureLocationNum", loc => loc.SignatureLocationNum)
            .AddValue(@"signatureDefinitionID", loc => loc.SignatureDefinitionID)
            .AddValue(@"signatureTop", loc => loc.SignatureLocationTop)
            .AddValue(@"signatureLeft", loc => loc.SignatureLocationLeft)
            .AddValue(@"signatureBottom", loc => loc.SignatureLocationBotton)
            .AddValue(@"signatureRight", loc => loc.SignatureLocationRight)
            .AddValue(@"itemPageNum", loc => loc.PageNumber)
            .AddValue(@"regionUnits", loc => loc.RegionUnits)
            .CreateSerializer();

        /// <summary>
        /// Used for every location returned by a store or update call on the data-access object. It
        /// is also used for the echo element that UpdateSignatureLocation builds from raw request
        /// values.
        /// </summary>
        private static readonly ElementSerializer<signaturelocationimg> signatureLocationImgSerializer =
            ElementSerializerFactory.BuildSerializer<signaturelocationimg>()
            .AddValue(@"signatureLocationNum", loc => loc.sigimglocationnum)
            .AddValue(@"signatureDefinitionID", loc => loc.sigdefnum)
            .AddValue(@"signatureTop", loc => loc.signaturetop)
            .AddValue(@"signatureLeft", loc => loc.signatureleft)
            .AddValue(@"signatureBottom", loc => loc.signaturebottom)
            .AddValue(@"signatureRight", loc => loc.signatureright)
            .AddValue(@"itemPageNum", loc => loc.itempagenum)
            .AddValue(@"regionUnits", loc => loc.regionunits)
            .CreateSerializer();

        /// <summary>
        /// Describes the sample file attached to a document type; only the item type number and the
        /// file name are sent.
        /// </summary>
        private static readonly ElementSerializer<SignatureFileDesc> signatureFileSerializer =
            ElementSerializerFactory.BuildSerializer<SignatureFileDesc>()
            .AddValue(@"itemTypeNum", file => file.ItemTypeNum)
            .AddValue(@"fileName", file => file.AssociatedSigFile)
            .CreateSerializer();

        /// <summary>
        /// Signature types go out with the keys signatureTypeNum, Name and flags.
        /// InsertOrUpdateSignatureType reads the same three keys from its request element, so a
        /// type element can go back and forth through the client unchanged.
        /// </summary>
        private static readonly ElementSerializer<signaturetype> signatureTypeSerializer =
            ElementSerializerFactory.BuildSerializer<signaturetype>()
            .AddValue(@"signatureTypeNum", type => type.signaturetypenum)
            .AddValue("Name", type => type.sigtypename)
            .AddValue(@"flags", type => type.flags)
            .CreateSerializer();

        /// <summary>
        /// Sends the user's ID and login name under Name. It is chosen when the data source's
        /// system properties do not ask for real names.
        /// </summary>
        private static readonly ElementSerializer<UserInfo> _userInfoSerializer =
            ElementSerializerFactory.BuildSerializer<UserInfo>()
            .AddProperty("ID")
            .AddProperty("Name")
            .CreateSerializer();

        /// <summary>
        /// Keeps the Name key but fills it from RealName, so client code that reads Name works
        /// whichever setting is active.
        /// </summary>
        private static readonly ElementSerializer<UserInfo> _userInfoSerializerByRealName =
            ElementSerializerFactory.BuildSerializer<UserInfo>()
            .AddProperty("ID")
            .AddValue("Name", info => info.RealName)
            .CreateSerializer();

        /// <summary>
        /// User groups always go out by ID and Name; the real-name setting does not apply to them.
        /// </summary>
        private static readonly ElementSerializer<UserGroup> _userGroupSerializer =
            ElementSerializerFactory.BuildSerializer<UserGroup>()
            .AddProperty("ID")
            .AddProperty("Name")
            .CreateSerializer();

        /// <summary>
        /// Registered as the serializer for GetPageData's pageData output, and serializing has a
        /// side effect. The page stream is wrapped in a StreamedFile and put into the stream pool,
        /// and only the new file's ID goes into the element, so the page bytes travel apart from
        /// this response. Each serialization adds a new pool entry. The commandLine value comes
        /// from the state argument given to CreateElement; when that state is null or not a string
        /// the key is empty.
        /// </summary>
        [ServiceParameterSerializer("GetPageData", "pageData")]
        private static ElementSerializer<PageData> _pageDataSerializer =
            ElementSerializerFactory.BuildSerializer<PageData>()
            .AddValue("fileId", pageData =>
            {
                // The streamed file covers the page stream's full length.
                var file = new StreamedFile(pageData.Stream, pageData.Stream.Length);
                StreamService.AddStreamedFileToPool(file);
                return file.Id.ToString();
            })
            .AddValue("contentType", pageData => pageData.GeneralProperties.ContentType)
            .AddValue("commandLine", (pageData, state) => state as string ?? string.Empty)
            .AddValue("extension", pageData => pageData.GeneralProperties.Extension)
            .CreateSerializer();

        /// <summary>
        /// Returns a list of users & user groups
        /// </summary>
        [ServiceMethod("GetUsersAndUserGroups")]
        [ServiceParameter("users", true, ServiceParameterDirection.OUT)]
        [ServiceParameter("usergroups", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void GetUsersAndUserGroups()
        {
            var users = new ElementList("users");
            // Both the group list and the user list come from SignaturePadAdminUsers for this
            // session rather than from a general directory lookup.
            var signaturePadAdminUsers = new SignaturePadAdminUsers(this.Session);
            var usergroups = signaturePadAdminUsers.GetUserGroupsForSignatureAdmin();
            var userList = signaturePadAdminUsers.GetUsersForSignatureAdmin();

            // The UseRealName system property picks which serializer fills Name. For example, a
            // user with login 'user1' and real name 'First User' is sent as Name 'First User' when
            // the property is on, and as 'user1' when it is off.
            if (SystemProperties.GetSystemProperties(this.Session.DataSourceName).UseRealName)
            {
                users = _userInfoSerializerByRealName.CreateElementList(userList);   
            }
            else
            {
                users = _userInfoSerializer.CreateElementList(userList);
            }

            // Groups are serialized the same way whatever the real-name setting is.
            var groups = _userGroupSerializer.CreateElementList(usergroups);
            base.SoaResponse.AddParameter("usergroups", groups);
            base.SoaResponse.AddParameter("users", users);
        }

        /// <summary>
        /// Returns all users in a user group
        /// </summary>
        [ServiceMethod("GetUsersInGroup")]
        [ServiceParameter("usergroupID", true, ServiceParameterDirection.IN)]
        [ServiceParameter("users", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void GetUsersInGroup()
        {
			// A missing usergroupID becomes 0. The group is looked up inside the list visible to
			// signature administration rather than loaded directly. A group that list does not
			// contain is therefore treated the same as one that does not exist.
			long userGroupID = base.GetRequestProperty("usergroupID", (long)0);
            UserGroup userInfo = (new SignaturePadAdminUsers(this.Session).GetUserGroupsForSignatureAdmin()).Find(userGroupID);

			// An unknown or unlisted group gets an empty users list in reply instead of an error.
			if (userInfo == null) 
            {
                var emptyUserElementList = new ElementList("users");
                base.SoaResponse.AddParameter("users", emptyUserElementList);
                return;
			}

            // Members come from the group object itself, then get the same real-name choice as
            // GetUsersAndUserGroups.
            UserInfoList usersInGroup = userInfo.GetUsersInfo(this.Session);
            var users = new ElementList("User");
            if (SystemProperties.GetSystemProperties(this.Session.DataSourceName).UseRealName)
            {
                users = _userInfoSerializerByRealName.CreateElementList(usersInGroup);
            }
            else
            {
                users = _userInfoSerializer.CreateElementList(usersInGroup);
            }

            base.SoaResponse.AddParameter("users", users);
        }

        /// <summary>
        /// Gets the stored signature(s) for the given user 
        /// of the given signature type
        /// </summary>
        [ServiceMethod("GetStoredSignature")]
        [ServiceParameter("user", true, ServiceParameterDirection.IN)]
        [ServiceParameter("type", true, ServiceParameterDirection.IN)]
        [ServiceParameter("sig", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void GetStoredSignatureGetUsers()
        {
            // Both the user ID and the signature type number become -1 when absent.
            long user = base.GetRequestProperty("user", (long)-1);
            long type = base.GetRequestProperty("type", (long)-1);

            //Get the signatures for the given user
            IList<storedusersignatures> signatures = SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName).GetStoredSignatures(this.Session, user);

            //Loop through the signatures to see if any match the given
            //signature type
            Element storedSig = new Element("s");
            // The reply element starts empty. When no stored signature has the requested type
            // number, it goes back with no sigtype or storeditemnum keys, and that is the
            // not-found reply.
            foreach (var item in signatures)
            {
                if (type == item.signaturetypenum)
                {
                    //This will return the first one (physical signature)
                    //of the given type that it finds.
                    storedSig["sigtype"] = item.signaturetypenum;
                    storedSig["storeditemnum"] = item.itemnum;
                    break;
                }
            }

            base.SoaResponse.AddParameter("sig", storedSig);
        }


        /// <summary>
        /// Gets the configured signatures for the given document.
        /// </summary>
        [ServiceMethod("GetConfiguredSignaturesForDocument")]
        [ServiceParameter("documentID", true, ServiceParameterDirection.IN)]
        [ServiceParameter("signatures", true, ServiceParameterDirection.OUT)]
        [ServiceParameter("pageCount", true, ServiceParameterDirection.OUT)]
        private void GetConfiguredSignaturesForDocument()
        {
            // Any exception below, including the one thrown by the privilege check, is caught and
            // written to the error viewer. Because pageCount and signatures are added only at the
            // very end, an exception before that point leaves both out of the response.
            try
            {
                long docID = base.GetRequestProperty("documentID", (long)0);
                
                // This method carries no RequiredClientPrivilege attribute. Its gate is the check
                // that the user has SignWithSignaturePad on this document's type.
                Document doc = DocumentHelper.GetDocument(this.Session, docID, false, true);
                if (!User.GetDocumentTypePrivileges(Session, DocumentPrivilege.SignWithSignaturePad, doc.DocumentTypeID))
                {
                    throw new InvalidOperationException(@"Cannot execute service method without 'SignWithSignaturePad' client privilege.");
                }

                // The definitions are those for the document's type, read through the plain list
                // call; the administration methods read the Updated variants instead.
                SignatureDefinitionList defs = SignatureDefinitions.GetSignatureDefinitionsForDocumentType(
                    base.Session.DataSourceName,
                    doc.DocumentTypeID);

                ElementList elList = new ElementList("Signatures");
                foreach (SignatureDefinitions item in defs)
                {
                    // The serialized text still holds raw tokens. It is read back out of the
                    // element and replaced by its expanded form, so the client receives, for
                    // example, the signer's real name where the definition says %N.
                    Element el = signatureDefinitionSerializer.CreateElement(item);
                    string xsigText = Convert.ToString(el["signatureText"]);
                    el["signatureText"] = FormatSignatureText(doc, xsigText);

                    // For auto-sign definitions, the current user's stored signature of the
                    // definition's signature type is looked up. When one exists, its item number
                    // goes out as storeditemnum; otherwise the key is absent.
                    if (OnBaseUtility.IsFlagSet(item.SignatureDefinitionFlags, SignatureOptions.AutoSign))
                    {
                        ISignatureDataAccess dataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName);
                        var storedSignature = dataAccess.GetStoredSignature(this.Session, item.SignatureType, this.Session.User.ID);

                        if (storedSignature != null)
                        {
                            el["storeditemnum"] = storedSignature.itemnum;
                        }
                    }


                    //Serialize the locations
                    SignatureImageLocationsList locs = SignatureImageLocations.GetSignatureLocationsForSignatureDef(
                        this.Session.DataSourceName, item.SignatureDefinitionID);
                    // Each definition element carries its own list of locations under the
                    // locations key.
                    ElementList locsel = signatureLocationSerializer.CreateElementList(locs);
                   
                    el["locations"] = locsel;
                    elList.Add(el);
                }

                // The page count comes from the default rendition of the latest revision. The
                // lookup runs with the document-type Print checks overridden while revisions and
                // renditions are read.
                Revision revision = null;
                Rendition rendition = null;
                var revisionID = doc.LatestRevisionID;
                using(this.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Print))
                {
                    // A LatestRevisionID of -1 or lower skips the Find. When Find also yields
                    // nothing, the document's LatestRevision is used instead.
                    if (revisionID > -1)
                    {
                        revision = doc.Revisions.Find(revisionID);
                    }
                    if (revision == null)
                    {
                        using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Print))
                        {
                            revision = doc.LatestRevision;
                        }
                    }

                    // The default rendition is taken from the chosen revision, indexed by that
                    // revision's ID.
                    var defaultRenditionID = doc.Revisions[revision.ID].DefaultRendition.ID;
                    rendition = doc.Revisions[revision.ID].Renditions[defaultRenditionID];
                }
                // Page counting for OLE documents is asked for only when that product is licensed
                // for the data source.
                var queryParams = new Meldanix.Core.DocumentProperties.QueryParameters();
                if (Meldanix.Core.License.LicenseManager.GetLicenseManager(this.Session.DataSourceName).IsProductLicensed(Meldanix.ProductType.OLEDocumentType))
                {
                    queryParams.GetPageCountForOLE = true;
                }
                // All property groups are requested, and RenderingInfo.PageCount is what goes into
                // the reply.
                var docProps = Meldanix.Core.DocumentProperties.GetDocumentProperties(
                    this.Session,
                    rendition,
                    Meldanix.Core.DocumentProperties.QueryFlags.All,
                    queryParams);
                base.SoaResponse.AddParameter("pageCount", docProps.RenderingInfo.PageCount);
                base.SoaResponse.AddParameter("signatures", elList);
            }
            catch (Exception x)
            {
                ErrorViewerWriter.Write(x);
            }
        }

        /// <summary>
        /// Gets the configured signatures for the given document type.
        /// </summary>
        [ServiceMethod("GetConfiguredSignaturesForDocumentType")]
        [ServiceParameter("documentType", true, ServiceParameterDirection.IN)]
        [ServiceParameter("signatures", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void GetConfiguredSignaturesForDocumentType()
        {
            // A missing documentType becomes 0. When DocumentType.FromID returns null, the call
            // ends with an empty signatures list and a logged error, and the log message puts this
            // down to missing privileges.
            long dt = base.GetRequestProperty("documentType", (long)0);
            if(DocumentType.FromID(Session, dt) == null)
            {
                DiagnosticsLogger.WriteErrorMessage("Failed to get configured signatures for document type '{0}'. User does not have Signature Pad Administration or document type privileges.", dt);
                base.SoaResponse.AddParameter("signatures", new ElementList());
                return;
            }
            // Reads the Updated definition list for the type, then the Updated location list of
            // each definition.
            SignatureDefinitionList defs = SignatureDefinitions.GetUpdatedSignatureDefinitionsForDocumentType(
                    base.Session.DataSourceName,
                    dt);

            ElementList elList = new ElementList("Signatures");
            foreach (SignatureDefinitions item in defs)
            {
                Element el = signatureDefinitionSerializer.CreateElement(item);

                //Serialize the locations
                SignatureImageLocationsList locs = SignatureImageLocations.GetUpdatedSignatureLocationsForSignatureDef(
                    this.Session.DataSourceName, item.SignatureDefinitionID);
                ElementList locsel = signatureLocationSerializer.CreateElementList(locs);

                el["locations"] = locsel;
                
                // The sample file is looked up by the document type, not by the definition. When
                // one exists, every definition element in the reply carries the same samplefile;
                // otherwise the key is absent on all of them.
                ISignatureDataAccess signatureDataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName);
                SignatureFileDesc descriptor = signatureDataAccess.GetSignatureFileForItemType(dt);                
                if (descriptor != null)
                {
                    el["samplefile"] = signatureFileSerializer.CreateElement(descriptor);
                }
                elList.Add(el);
            }
            base.SoaResponse.AddParameter("signatures", elList);
        }

        /// <summary>
        /// Gets the configured document types for signature pad
        /// </summary>
        [ServiceMethod("GetConfiguredDTs")]
        [ServiceParameter("docTypes", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void GetConfiguredDTs()
        {
            // The dictionary maps document type IDs to their definition lists.
            // GetAllImageSignatures turns its keys into one DocType element each.
            Dictionary<long, SignatureDefinitionList> dict = SignatureDefinitions.GetUpdatedSignatureDefinitions(this.Session);
            ElementList infoList = new ElementList("Signatures");

            infoList = GetAllImageSignatures(this.Session, dict);
            

            base.SoaResponse.AddParameter("docTypes", infoList);
        }

        /// <summary>
        /// Builds the list of all document types having image signatures
        /// </summary>
        /// <param name="s">active session</param>
        /// <param name="dict">dictionary list of signature definitions ordered per document type ID</param>
        /// <returns>a list of document types having one or more image signatures</returns>
        public static ElementList GetAllImageSignatures(Session s, Dictionary<long, SignatureDefinitionList> dict)
        {
            // Builds one DocType element per dictionary key whose document type resolves and is
            // neither an e-mail nor an e-mail attachment type. Keys that do not resolve are
            // dropped without any error.
            ElementList infoList = new ElementList("Signatures");
            foreach (var pair in dict)
            {
                Element curdtel = new Element("DocType");
                DocumentType dt = DocumentType.FromID(s, pair.Key);

                //add check to determine if document type is valid
                //there was an exception during conversion indicating that no explicit value is there
                if (dt != null && dt.FileTypeID != FileTypeConstants.Email && dt.FileTypeID != FileTypeConstants.EmailAttachment)
                {
                    curdtel["ID"] = dt.ID;
                    curdtel["Name"] = dt.NameLocalized;
                    // The icon ID and the document type group ID are sent alongside the type's ID
                    // and localized name.
                    curdtel["IconID"] = DocumentTypeProperties.GetDocumentTypeProperties(dt).IconID;
                    curdtel["DocumentTypeGroupID"] = dt.DocumentTypeGroupID;
                    
                    // A data-access object is created for each document type. The sample file
                    // descriptor, when there is one, is nested under samplefile.
                    ISignatureDataAccess signatureDataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(s.DataSourceName);
                    SignatureFileDesc descriptor = signatureDataAccess.GetSignatureFileForItemType(dt.ID);
                    
                    if (descriptor != null)
                    {
                        curdtel["samplefile"] = signatureFileSerializer.CreateElement(descriptor);
                    }
                    infoList.Add(curdtel);
                }
            }

            return infoList;
        }

        [ServiceMethod("StoreSigFile")]
        [ServiceParameter("doctypeID", true, ServiceParameterDirection.IN)]
        [ServiceParameter("filename", true, ServiceParameterDirection.IN)]
        [ServiceParameter("flags", false, ServiceParameterDirection.IN)]
        [ServiceParameter("status", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void StoreSigFile()
        {
            // doctypeID and flags default to 0, and filename defaults to empty.
            long dtID = base.GetRequestProperty("doctypeID", (long)0);
            long flags = base.GetRequestProperty("flags", (long)0);
            string filename = base.GetRequestProperty("filename", string.Empty);

            // Nothing is stored when the file name is empty; status is reported as true either
            // way.
            if (filename.IsNotNullOrEmpty())
            {
                ISignatureDataAccess signatureDataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName);
                signatureDataAccess.StoreSignatureFileDesc(this.Session, dtID, filename, flags);
            }

            base.SoaResponse.AddParameter("status", true);
        }

        /// <summary>
        /// Adds a new signature definition/location to OnBase
        /// </summary>
        [ServiceMethod("InsertSignatureLocation")]
        [ServiceParameter("sigdefnum", false, ServiceParameterDirection.IN)]
        [ServiceParameter("itemtypenum", false, ServiceParameterDirection.IN)]
        [ServiceParameter("flags", false, ServiceParameterDirection.IN)]
        [ServiceParameter("hashtype", false, ServiceParameterDirection.IN)]
        [ServiceParameter("signaturetype", false, ServiceParameterDirection.IN)]
        [ServiceParameter("signame", false, ServiceParameterDirection.IN)]
        [ServiceParameter("sigtext", false, ServiceParameterDirection.IN)]
        [ServiceParameter("sigtop", true, ServiceParameterDirection.IN)]
        [ServiceParameter("sigleft", true, ServiceParameterDirection.IN)]
        [ServiceParameter("sigbottom", true, ServiceParameterDirection.IN)]
        [ServiceParameter("sigright", true, ServiceParameterDirection.IN)]
        [ServiceParameter("itempagenum", true, ServiceParameterDirection.IN)]
        [ServiceParameter("regionunits", true, ServiceParameterDirection.IN)]
        [ServiceParameter("location", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void InsertSignatureLocation()
        {
            // A negative sigdefnum, which is also the default when it is absent, means a new
            // definition must be created. Zero or a positive number means a location is added to
            // that existing definition. Definition defaults are flags 0, hash type SHA256 and
            // signature type Physical.
            long sigdefnum = base.GetRequestProperty("sigdefnum", (long)-1);
            long itemtypenum = base.GetRequestProperty("itemtypenum", (long)-1);
            long flags = base.GetRequestProperty("flags", (long)0);
            long hashtype = base.GetRequestProperty("hashtype", (long)SignatureHashType.SHA256);
            long signaturetype = base.GetRequestProperty("signaturetype", (long)SignatureType.Physical);
            string signame = base.GetRequestProperty("signame", string.Empty);
            string sigtext = base.GetRequestProperty("sigtext", string.Empty);
            long sigleft = base.GetRequestProperty("sigleft", (long)0);
            long sigtop = base.GetRequestProperty("sigtop", (long)0);
            long sigbottom = base.GetRequestProperty("sigbottom", (long)0);
            long sigright = base.GetRequestProperty("sigright", (long)0);
            long itempagenum = base.GetRequestProperty("itempagenum", (long)0);
            // Coordinates default to 0 and the units default to page units when the client omits
            // them.
            long regionunits = base.GetRequestProperty("regionunits", (long)SignatureRegionUnits.PageUnits);

            var el = new Element("location");

            if(sigdefnum >= 0)     //An existing sig def was passed in, so just add the location
            {
                // In this branch the reply is a bare location element.
                signaturelocationimg location = SignatureDataAccessRegistry.Instance.GetService().Create(
                    this.Session.DataSourceName).StoreSignatureLocation(
                    this.Session, sigdefnum, sigtop, sigleft, sigbottom, sigright, itempagenum, regionunits);
                el = signatureLocationImgSerializer.CreateElement(location);
                base.SoaResponse.AddParameter("location", el);
            }
            else
            {
                //Add the def and location
                ISignatureDataAccess dataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName);
                // The definition is stored first because the location needs the number it returns.
                // For example, a new definition numbered 42 gets its location stored with
                // sigdefnum 42.
                signaturedefinition definition = dataAccess.StoreSignatureDef(
                    this.Session, itemtypenum, flags, hashtype, signaturetype, signame, sigtext);
                Element defElement = signaturedefinitionSerializer.CreateElement(definition);
                signaturelocationimg locImg = dataAccess.StoreSignatureLocation(
                    this.Session, definition.sigdefnum, sigtop, sigleft, sigbottom, sigright, itempagenum, regionunits);
                el = signatureLocationImgSerializer.CreateElement(locImg);
                // In this branch the reply is the definition element with the location nested
                // under its location key, so both new numbers come back together.
                defElement["location"] = el;
                base.SoaResponse.AddParameter("location", defElement);
            }

            // Both branches end by dropping the document types with signatures, the definitions
            // and the image locations from the data source's cache, so the cached copies no longer
            // hold the state from before the insert.
            var serverCache = DataSource.GetCache(this.Session.DataSourceName);
            serverCache.RemoveItem(ItemCache.DocumentTypesWithSignatures, true);
            serverCache.RemoveItem(ItemCache.SignatureDefinitions, true);
            serverCache.RemoveItem(ItemCache.SignatureImageLocations, true);
        }

        /// <summary>
        /// Updates an existing signature location
        /// Added regionUnits
        /// </summary>
        [ServiceMethod("UpdateSignatureLocation")]
        [ServiceParameter("siglocationnum", true, ServiceParameterDirection.IN)]
        [ServiceParameter("sigdefnum", true, ServiceParameterDirection.IN)]
        [ServiceParameter("sigtop", true, ServiceParameterDirection.IN)]
        [ServiceParameter("sigleft", true, ServiceParameterDirection.IN)]
        [ServiceParameter("sigbottom", true, ServiceParameterDirection.IN)]
        [ServiceParameter("sigright", true, ServiceParameterDirection.IN)]
        [ServiceParameter("itempagenum", true, ServiceParameterDirection.IN)]
        [ServiceParameter("regionunits", true, ServiceParameterDirection.IN)]
        [ServiceParameter("location", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void UpdateSignatureLocation()
        {
            // Missing location and definition numbers become -1.
            Element el = new Element("location");
            long sigloc = base.GetRequestProperty("siglocationnum", (long)-1);
            long sigdefnum = base.GetRequestProperty("sigdefnum", (long)-1);
            long sigleft = base.GetRequestProperty("sigleft", (long)0);
            long sigtop = base.GetRequestProperty("sigtop", (long)0);
            long sigbottom = base.GetRequestProperty("sigbottom", (long)0);
            long sigright = base.GetRequestProperty("sigright", (long)0);
            long itempagenum = base.GetRequestProperty("itempagenum", (long)0);
            long regionunits = base.GetRequestProperty("regionunits", (long)SignatureRegionUnits.PageUnits);

            ISignatureDataAccess dataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName);
            // The location's current definition is read from storage. A location that is not found
            // gives -1 as the previous definition ID.
            SignatureImageLocations loc = dataAccess.GetSignatureLocationImgByID(sigloc);
            long sigDefID = loc?.SignatureDefinitionID ?? -1;

            //Default response to original location
            signaturelocationimg locImg = new signaturelocationimg
            {
                sigimglocationnum = sigloc,
                sigdefnum = sigdefnum,
                signaturetop = sigtop,
                signatureleft = sigleft,
                signatureright = sigright,
                signaturebottom = sigbottom,
                itempagenum = itempagenum,
                regionunits = regionunits
            };
            // Until an update succeeds, the reply echoes the request's own values. A refused or
            // failed update therefore returns what the client sent rather than stored data.
            el = signatureLocationImgSerializer.CreateElement(locImg);

            // The requested definition and the location's current one must both exist and share an
            // item type. Example: a location linked to definition 4 of type 100 can move to
            // definition 7 of type 100. Asking for definition 9 of type 200 leaves storage
            // untouched, and the echo goes back instead.
            var newNumberforDocType = dataAccess.GetSignatureDefinitionByID(sigdefnum);
            var previousDef = dataAccess.GetSignatureDefinitionByID(sigDefID);
            if(newNumberforDocType != null && previousDef != null && newNumberforDocType.ItemTypeNum == previousDef.ItemTypeNum)//Check to make sure the doc type IDs match so someone doesn't just start modifying random other locations
            {
                // Even when the types match, the user must be able to resolve that document type.
                // Otherwise only an error is logged, and the echo is returned.
                if (DocumentType.FromID(base.Session, newNumberforDocType.ItemTypeNum) == null)
                {
                    DiagnosticsLogger.WriteErrorMessage("Failed to update signature location. User does not have privileges to Document Type '{0}'.", newNumberforDocType.ItemTypeNum);
                }
                else
                {
                    //Reset the locationImg that the update fills in
                    locImg = null;

                    //Only do the update if it succeeds
                    if (dataAccess.UpdateSignatureLocationAndLinkNewDef(this.Session, loc, sigdefnum, sigtop, sigleft, sigbottom, sigright, itempagenum, regionunits, out locImg))
                    {
                        //Should never be null here
                        el = signatureLocationImgSerializer.CreateElement(locImg);

                        //invalidate cache 
                        var serverCache = DataSource.GetCache(this.Session.DataSourceName);
                        serverCache.RemoveItem(ItemCache.DocumentTypesWithSignatures, true);
                        serverCache.RemoveItem(ItemCache.SignatureDefinitions, true);
                        serverCache.RemoveItem(ItemCache.SignatureImageLocations, true);
                    }
                }
            }

            // Exactly one location parameter is added on every path.
            base.SoaResponse.AddParameter("location", el);
        }

        [ServiceMethod("UpdateSignatureLocations")]
        [ServiceParameter("siglocations", true, ServiceParameterDirection.IN)]
        [ServiceParameter("regionunits", true, ServiceParameterDirection.IN)]
        [ServiceParameter("locations", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void UpdateSignatureLocations()
        {
            // Each element of siglocations is read by the same keys the location serializers
            // write, so a list the client received can be edited and sent back.
            ElementList elist = new ElementList("locations");
            ElementList locs = base.GetRequestElementList("siglocations");
            // A single regionunits value from the request is applied to every location in the
            // list; it defaults to page units.
            long regionUnits = base.GetRequestProperty("regionunits", (long)SignatureRegionUnits.PageUnits);
            
            ISignatureDataAccess dataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName);
            foreach (Element el in locs)
            {
                // Values go through Convert.ToInt64, so numeric strings and boxed numbers are both
                // accepted. A value that does not convert throws out of the method.
                long sigLocationNum = Convert.ToInt64(el["signatureLocationNum"]);
                long sigDefID = Convert.ToInt64(el["signatureDefinitionID"]);
                long sigTop = Convert.ToInt64(el["signatureTop"]);
                long sigLeft = Convert.ToInt64(el["signatureLeft"]);
                long sigBottom = Convert.ToInt64(el["signatureBottom"]);
                long sigRight = Convert.ToInt64(el["signatureRight"]);
                long itemPageNum = Convert.ToInt64(el["itemPageNum"]);

                // Each stored result is serialized back, so the reply lists the locations as
                // stored rather than as sent.
                signaturelocationimg locImg = dataAccess.UpdateSignatureLocation(
                    this.Session, sigLocationNum, sigDefID, sigTop, sigLeft, sigBottom, sigRight, itemPageNum, regionUnits);
                Element locationElement = signatureLocationImgSerializer.CreateElement(locImg);                
                elist.Add(locationElement);
            }

            base.SoaResponse.AddParameter("locations", elist);

            //invalidate cache 
            var serverCache = DataSource.GetCache(this.Session.DataSourceName);
            // Eviction happens once after the loop for the whole batch, even when the list was
            // empty.
            serverCache.RemoveItem(ItemCache.DocumentTypesWithSignatures, true);
            serverCache.RemoveItem(ItemCache.SignatureDefinitions, true);
            serverCache.RemoveItem(ItemCache.SignatureImageLocations, true);
        }

        [ServiceMethod("UpdateSignatureDefinition")]
        [ServiceParameter("sigdefnum", true, ServiceParameterDirection.IN)]
        [ServiceParameter("flags", true, ServiceParameterDirection.IN)]
        [ServiceParameter("hashtype", true, ServiceParameterDirection.IN)]
        [ServiceParameter("signaturetype", true, ServiceParameterDirection.IN)]
        [ServiceParameter("signame", true, ServiceParameterDirection.IN)]
        [ServiceParameter("sigtext", true, ServiceParameterDirection.IN)]
        [ServiceParameter("success", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void UpdateSignatureDefinition()
        {
            // The definition is loaded and its document type checked before any other parameter is
            // read. An unknown definition or an unresolved type returns success false without any
            // update call.
            long sigdefnum = base.GetRequestProperty("sigdefnum", (long)0);
            ISignatureDataAccess dataAccess =
                SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName);

            //Get and verify definition
            SignatureDefinition previousDef = dataAccess.GetSignatureDefinitionByID(sigdefnum);
            if (previousDef == null)
            {
                base.SoaResponse.AddParameter("success", false);
                return;
            }

            if (DocumentType.FromID(base.Session, previousDef.ItemTypeNum) == null)
            {
                base.SoaResponse.AddParameter("success", false);
                DiagnosticsLogger.WriteErrorMessage("Failed to update signature definition. User does not have privileges to Document Type '{0}'.", previousDef.ItemTypeNum);
                return;
            }

            // Fields the client leaves out are passed to the update as flags 0, SHA256, Physical,
            // and an empty name and text.
            long flags = base.GetRequestProperty("flags", (long)0);
            long hashtype = base.GetRequestProperty("hashtype", (long)SignatureHashType.SHA256);
            long signaturetype = base.GetRequestProperty("signaturetype", (long)SignatureType.Physical);
            string signame = base.GetRequestProperty("signame", string.Empty);
            string sigtext = base.GetRequestProperty("sigtext", string.Empty);

            //Attempt the update, report success into the out parameter
            var retVal = dataAccess.UpdateSignatureDefinition(this.Session, sigdefnum, signaturetype, signame, flags, sigtext, hashtype);
            base.SoaResponse.AddParameter("success", retVal);

            //invalidate cache
            var serverCache = DataSource.GetCache(this.Session.DataSourceName);
            // The cache is evicted whether or not the update reported success.
            serverCache.RemoveItem(ItemCache.DocumentTypesWithSignatures, true);
            serverCache.RemoveItem(ItemCache.SignatureDefinitions, true);
            serverCache.RemoveItem(ItemCache.SignatureImageLocations, true);
        }        

        /// <summary>
        /// Removes a signature location from a document type
        /// </summary>
        [ServiceMethod("RemoveSignatureLocation")]
        [ServiceParameter("siglocnum", true, ServiceParameterDirection.IN)]
        [ServiceParameter("success", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void RemoveSignatureLocation()
        {
            // success stays false unless a delete runs and reports true.
            bool success = false;
            long siglocationnum = base.GetRequestProperty("siglocnum", (long)-1);
            ISignatureDataAccess dataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName);

            // The location is mapped to its definition; an unknown location yields -1, and the
            // definition lookup for that ID decides the outcome.
            SignatureImageLocations loc = dataAccess.GetSignatureLocationImgByID(siglocationnum);
            long sigDefID = loc?.SignatureDefinitionID ?? -1;

            var definition = dataAccess.GetSignatureDefinitionByID(sigDefID);
            if (definition != null)
            {
                if (DocumentType.FromID(base.Session, definition.ItemTypeNum) == null)
                {
                    base.SoaResponse.AddParameter("success", success);
                    DiagnosticsLogger.WriteErrorMessage("Failed to delete signature location. User does not have privileges to Document Type '{0}'.", definition.ItemTypeNum);
                    return;
                }

                // Example: a definition with three locations loses only the requested one, while a
                // definition with a single location is deleted together with that location.
                if (dataAccess.GetLocationCountForSigDefinition(sigDefID) > 1)
                {
                    success = dataAccess.DeleteImageSignatureLocation(this.Session, siglocationnum);
                }
                else
                {
                    //We delete the definition and also the location because without a definition we don't have a
                    //way to match up the signed docs with the remaining location entry
                    success = dataAccess.DeleteSignatureDefinitionAndRelatedLocations(
                        this.Session, sigDefID);
                }

                // The caches are dropped only after a successful delete.
                if (success)
                {
                    var serverCache = DataSource.GetCache(this.Session.DataSourceName);
                    serverCache.RemoveItem(ItemCache.DocumentTypesWithSignatures, true);
                    serverCache.RemoveItem(ItemCache.SignatureDefinitions, true);
                    serverCache.RemoveItem(ItemCache.SignatureImageLocations, true);
                }

                base.SoaResponse.AddParameter("success", success);
                return;
            }

            base.SoaResponse.AddParameter("success", success);
        }

        /// <summary>
        /// Removes the given signature definition and all associated signature locations
        /// </summary>
        [ServiceMethod("RemoveSignatureDefinition")]
        [ServiceParameter("sigdef", true, ServiceParameterDirection.IN)]
        [ServiceParameter("success", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void RemoveSignatureDefinition()
        {
            bool success = false;
            // A missing sigdef becomes 0.
            long sigdef = base.GetRequestProperty("sigdef", (long)0);
            ISignatureDataAccess dataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName);
            var definition = dataAccess.GetSignatureDefinitionByID(sigdef);
            // An unknown definition replies false. A known one must pass the document type check
            // before the definition and all its locations are removed.
            if(definition != null)
            {
                if (DocumentType.FromID(base.Session, definition.ItemTypeNum) == null)
                {
                    base.SoaResponse.AddParameter("success", false);
                    DiagnosticsLogger.WriteErrorMessage("Failed to delete signature definition. User does not have privileges to Document Type '{0}'.", definition.ItemTypeNum);
                    return;
                }
                if (dataAccess.DeleteSignatureDefinitionAndRelatedLocations(this.Session, sigdef))
                {
                    success = true;

                    var serverCache = DataSource.GetCache(this.Session.DataSourceName);
                    serverCache.RemoveItem(ItemCache.DocumentTypesWithSignatures, true);
                    serverCache.RemoveItem(ItemCache.SignatureDefinitions, true);
                    serverCache.RemoveItem(ItemCache.SignatureImageLocations, true);
                }

                base.SoaResponse.AddParameter("success", success);
                return;
            }

            base.SoaResponse.AddParameter("success", false);
        }

        [ServiceMethod("GetDocumentTypesUsedByUnityFormSignatures")]
        [ServiceParameter("docTypes", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void GetDocumentTypesUsedByUnityFormSignatures()
        {
            // Returns bare document type IDs, one element each under the ID key with no names.
            // RemoveDocumentType reads the same list to decide which types it must leave alone.
            ISignatureDataAccess dataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName);
            ElementList doctypevals = new ElementList("docTypes");
            var docTypes = dataAccess.GetDocumentTypesUsedByUnityFormSignatures();
            foreach (var dt in docTypes)
            {
                Element el = new Element();
                el["ID"] = dt;
                doctypevals.Add(el);
            }

            base.SoaResponse.AddParameter("docTypes", doctypevals);
        }

        /// <summary>
        /// Deletes a document type from signature image locations
        /// </summary>
        [ServiceMethod("RemoveDocumentType")]
        [ServiceParameter("documenttype", true, ServiceParameterDirection.IN)]
        [ServiceParameter("success", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void RemoveDocumentType()
        {
            // Only positive document type IDs are acted on; a missing value becomes -1 and skips
            // all deletion.
            long docType = base.GetRequestProperty("documentType", (long)-1);
            if (docType > 0)
            {
                ISignatureDataAccess dataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName);
                
                // Types returned by GetDocumentTypesUsedByUnityFormSignatures keep their
                // definitions and locations; nothing is deleted for them.
                var docTypes = dataAccess.GetDocumentTypesUsedByUnityFormSignatures();
                if (!docTypes.Contains(docType))
                {
                    // For each definition of the type, its image locations are removed first, then
                    // the definition itself.
                    var defUseSummary = dataAccess.GetSignatureDefinitionList(docType);
                    foreach (SignatureDefinitions def in defUseSummary)
                    {
                        dataAccess.DeleteImageSignatureLocationByDef(this.Session, def.SignatureDefinitionID);
                        dataAccess.DeleteSignatureDefinition(this.Session, def.SignatureDefinitionID);
                    }
                }
            }

            // Eviction and a true success value happen on every path, including when nothing was
            // deleted.
            var serverCache = DataSource.GetCache(this.Session.DataSourceName);
            serverCache.RemoveItem(ItemCache.DocumentTypesWithSignatures, true);
            serverCache.RemoveItem(ItemCache.SignatureDefinitions, true);
            serverCache.RemoveItem(ItemCache.SignatureImageLocations, true);

            base.SoaResponse.AddParameter("success", true);
        }

        /// <summary>
        /// Stores a signature instance in the database
        /// </summary>
        [ServiceMethod("SignDocument")]
        [ServiceParameter("documentID", true, ServiceParameterDirection.IN)]
        [ServiceParameter("docrevnum", true, ServiceParameterDirection.IN)]
        [ServiceParameter("fileTypeNum", true, ServiceParameterDirection.IN)]
        [ServiceParameter("signatureTypeNum", true, ServiceParameterDirection.IN)]
        [ServiceParameter("signatureDefFlags", true, ServiceParameterDirection.IN)]
        [ServiceParameter("hash", true, ServiceParameterDirection.IN)]
        [ServiceParameter("hashType", true, ServiceParameterDirection.IN)]
        [ServiceParameter("verifyconfig", true, ServiceParameterDirection.IN)]
        [ServiceParameter("signatureDefNum", true, ServiceParameterDirection.IN)]
        [ServiceParameter("status", true, ServiceParameterDirection.OUT)]
        private void SignDocument()
        {            
            // The try block covers the privilege check, the store and the audit save. Any
            // exception is written to the error viewer, and status is then never added to the
            // response.
            try
            {
                // Numeric inputs default to 0 and the hash and verify configuration default to
                // empty. All of them are handed to the data-access store as received.
                long documentID = base.GetRequestProperty("documentID", (long)0);
                long docrevnum = base.GetRequestProperty("docrevnum", (long)0);
                long fileTypeNum = base.GetRequestProperty("fileTypeNum", (long)0);
                long signatureTypeNum = base.GetRequestProperty("signatureTypeNum", (long)0);
                long signatureDefFlags = base.GetRequestProperty("signatureDefFlags", (long)0);
                string hash = base.GetRequestProperty("hash", string.Empty);
                long hashType = base.GetRequestProperty("hashType", (long)0);
                string verifyconfig = base.GetRequestProperty("verifyconfig", string.Empty);
                long signatureDefNum = base.GetRequestProperty("signatureDefNum", (long)0);

                // The document comes from ItemCacher and is checked for SignWithSignaturePad on
                // its type; this method has no client-privilege attribute.
                var doc = ItemCacher.GetDocument(this.Session, documentID);
                if (!User.GetDocumentTypePrivileges(Session, DocumentPrivilege.SignWithSignaturePad, doc.DocumentTypeID))
                {
                    throw new InvalidOperationException(@"Cannot execute service method without 'SignWithSignaturePad' client privilege.");
                }

                // Audit entries are collected in a list and saved after the signature is stored.
                // If storing throws, no audit entry is written.
                TransactionLogAuditEntryList auditLogs = new TransactionLogAuditEntryList();
                SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName).StoreSignatureInstance(
                    this.Session,
                    documentID,
                    docrevnum,
                    fileTypeNum,
                    signatureTypeNum,
                    signatureDefFlags,
                    hash,
                    hashType,
                    verifyconfig,
                    signatureDefNum);

                auditLogs.Add(new DocModAddedSignature { SourceDocument = doc, Session = base.Session });
                // Every StandardDocumentLogItem in the list gets its Document set to the signed
                // document before saving.
                auditLogs.OfType<StandardDocumentLogItem>().Action(tlog =>
                {
                    tlog.Document = doc;
                });
                auditLogs.Save(Session.DataSourceName);
                // The cached document is evicted after the audit save, and only then is status
                // reported true.
                ItemCacher.RemoveDocument(this.Session, documentID);
                base.SoaResponse.AddParameter("status", true);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
        }

        /// <summary>
        /// Returns a list of all keyword types for a given document type
        /// </summary>
        [ServiceMethod("GetKeywordTypes")]
        [ServiceParameter("doctypeid", false, ServiceParameterDirection.IN)]
        [ServiceParameter("keywordtypes", true, ServiceParameterDirection.OUT)]
        private void GetKeywordTypes()
        {
            // doctypeid is converted straight from the raw request. The reply has one element per
            // keyword type, holding its ID, localized name and data type as a number.
            long docTypeID = Convert.ToInt64(base.SoaRequest["doctypeid"]);
            var kwtypes = DocumentType.FromID(this.Session, docTypeID).KeywordTypes;
            ElementList elList = new ElementList("keytypes");
            foreach (KeywordType item in kwtypes)
            {
                Element el = new Element();
                el["ID"] = item.ID;
                el["Name"] = item.NameLocalized;
                el["DataType"] = (long)item.DataType;
                elList.Add(el);
            }

            base.SoaResponse.AddParameter("keywordtypes", elList);
        }

        /// <summary>
        /// Returns the list of signature types in the database
        /// </summary>
        [ServiceMethod("GetSignatureTypes")]
        [ServiceParameter("types", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void GetSignatureTypes()
        {
            ISignatureDataAccess dataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName);
            // Every type the store returns is sent, including the system types that
            // DeleteSignatureType refuses to delete.
            IList<signaturetype> types = dataAccess.GetSignatureTypes();
            ElementList elList = new ElementList("types");
            foreach (var item in types)
            {
                Element el = signatureTypeSerializer.CreateElement(item);
                elList.Add(el);
            }

            base.SoaResponse.AddParameter("types", elList);
        }

        /// <summary>
        /// Inserts or updates a signature type in the database
        /// </summary>
        [ServiceMethod("InsertOrUpdateSignatureType")]
        [ServiceParameter("type", true, ServiceParameterDirection.IN)]
        [ServiceParameter("newtype", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void InsertOrUpdateSignatureType()
        {
            // The request element is read by the same three keys the type serializer writes.
            Element el = base.SoaRequest.Parameters.AccessElement("type") as Element;
            string name = Convert.ToString(el["Name"]);
            long signatureTypeNum = Convert.ToInt64(el["signatureTypeNum"]);
            long flags = Convert.ToInt64(el["flags"]);
            ISignatureDataAccess dataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName);

            if (signatureTypeNum > 0)   //type exists, update
            {
                signaturetype type = dataAccess.UpdateSignatureType(signatureTypeNum, name, flags);
                Element retEl = signatureTypeSerializer.CreateElement(type);
                base.SoaResponse.AddParameter("newtype", retEl);
            }
            else //type is new, insert
            {
                // The insert call takes only the name and flags. The number stored for the new
                // type comes back in the reply, and any incoming number of 0 or below is not used.
                signaturetype type = dataAccess.InsertSignatureType(name, flags);
                Element retEl = signatureTypeSerializer.CreateElement(type);
                base.SoaResponse.AddParameter("newtype", retEl);
            }

            // The caches are evicted after either path.
            var serverCache = DataSource.GetCache(this.Session.DataSourceName);
            serverCache.RemoveItem(ItemCache.DocumentTypesWithSignatures, true);
            serverCache.RemoveItem(ItemCache.SignatureDefinitions, true);
            serverCache.RemoveItem(ItemCache.SignatureImageLocations, true);
        }

        /// <summary>
        /// Deletes a signature type from the database
        /// </summary>
        [ServiceMethod("DeleteSignatureType")]
        [ServiceParameter("signatureTypeNum", true, ServiceParameterDirection.IN)]
        [ServiceParameter("success", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void DeleteSignatureType()
        {
            // A missing number becomes 0, which falls into the refused branch.
            long sigTypeNum = base.SoaRequest.GetParameter<long>("signatureTypeNum", (long)0);
            if (sigTypeNum > 2) //first two valid types are system types
            {
                // Only numbers of 3 and above get here; 0, 1, 2 and negative values are refused
                // before any delete.
                bool success = SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName).DeleteSignatureType(
                    sigTypeNum);
                if(success)
                {
                    var serverCache = DataSource.GetCache(this.Session.DataSourceName);
                    serverCache.RemoveItem(ItemCache.DocumentTypesWithSignatures, true);
                    serverCache.RemoveItem(ItemCache.SignatureDefinitions, true);
                    serverCache.RemoveItem(ItemCache.SignatureImageLocations, true);
                }
                else
                {
                    DiagnosticsLogger.WriteErrorMessage("Failed to delete signature type '{0}'.", sigTypeNum);
                }
                
                base.SoaResponse.AddParameter("success", success);
            }
            else
            {
                DiagnosticsLogger.WriteErrorMessage("Failed to delete signature type '{0}'. System signature types cannot be deleted.", sigTypeNum);
                base.SoaResponse.AddParameter("success", false);
            }


        }

        /// <summary>
        /// Manually adds a stored user signature
        /// </summary>
        [ServiceMethod("StoreUserSignature")]
        [ServiceParameter("documentID", true, ServiceParameterDirection.IN)]
        [ServiceParameter("sigtype", true, ServiceParameterDirection.IN)]
        [ServiceParameter("usernum", true, ServiceParameterDirection.IN)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void StoreUserSignature()
        {
            // A documentID of 0, the default, skips the store. usernum defaults to -1 and is
            // passed through as received.
            long documentID = base.SoaRequest.GetParameter<long>("documentID", (long)0);
            long sigType = base.SoaRequest.GetParameter<long>("sigtype", (long)0);
            long userNum = base.SoaRequest.GetParameter<long>("usernum", (long)-1);
            ISignatureDataAccess dataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName);
            if (documentID > 0)
            {
                dataAccess.UpdateOrInsertUserSignature(this.Session, documentID, sigType, userNum);
            }

            // The caches are evicted even when no store happened, and this method adds no output
            // parameter.
            var serverCache = DataSource.GetCache(this.Session.DataSourceName);
            serverCache.RemoveItem(ItemCache.DocumentTypesWithSignatures, true);
            serverCache.RemoveItem(ItemCache.SignatureDefinitions, true);
            serverCache.RemoveItem(ItemCache.SignatureImageLocations, true);
        }

        /// <summary>
        /// Deletes a stored user signature from the database
        /// </summary>
        [ServiceMethod("DeleteUserSignature")]
        [ServiceParameter("sigtype", true, ServiceParameterDirection.IN)]
        [ServiceParameter("usernum", true, ServiceParameterDirection.IN)]
        [ServiceParameter("success", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void DeleteUserSignature()
        {
            // Both numbers must be positive. Otherwise success stays false and nothing is logged.
            long sigTypeNum = base.SoaRequest.GetParameter<long>("sigtype", (long)0);
            long userNum = base.SoaRequest.GetParameter<long>("usernum", (long)0);
            bool success = false;
            if (sigTypeNum > 0 && userNum > 0)
            {
                success = SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName).DeleteUserSignature(sigTypeNum, userNum);

                if (success)
                {
                    var serverCache = DataSource.GetCache(this.Session.DataSourceName);
                    serverCache.RemoveItem(ItemCache.DocumentTypesWithSignatures, true);
                    serverCache.RemoveItem(ItemCache.SignatureDefinitions, true);
                    serverCache.RemoveItem(ItemCache.SignatureImageLocations, true);
                }
                else
                {
                    DiagnosticsLogger.WriteErrorMessage("Failed to delete user signature.");
                }
            }

            base.SoaResponse.AddParameter("success", success);
        }

        /// <summary>
        /// Gets the global settings for SPS
        /// </summary>
        [ServiceMethod("GetGlobalSigpadSettings")]
        [ServiceParameter("globalsigpadsettings", true, ServiceParameterDirection.OUT)]
		private void GetGlobalSigpadSettings()
		{
			// Copies the line weight and flags from the data source's global settings into a model
			// and sends the model's backing element. No client-privilege attribute is set on this
			// call.
			var globalsigpadsettings = GlobalSigpadSettings.GetGlobalSigpadSettings(base.Session.DataSourceName);
			var gssElement = new GlobalSigpadSettingsModel
			{
				SigLineWeight = globalsigpadsettings.SigLineWeight,
				Flags = globalsigpadsettings.Flags
			};
			base.SoaResponse.AddParameter("globalsigpadsettings", gssElement.BackingElement);
		}
        
        [ServiceMethod("GetPageData")]
        [ServiceParameter("documentId", true, ServiceParameterDirection.IN)]
        [ServiceParameter("pageId", true, ServiceParameterDirection.IN)]
        [ServiceParameter("revisionId", false, ServiceParameterDirection.IN)]
        [ServiceParameter("renditionId", false, ServiceParameterDirection.IN)]
        [ServiceParameter("lockdocument", false, ServiceParameterDirection.IN)]
        [ServiceParameter("overrideModifyRights", false, ServiceParameterDirection.IN)]   
        [ServiceParameter("pageData", true, ServiceParameterDirection.OUT)]
        [ServiceParameter("lockacquired", true, ServiceParameterDirection.OUT)]
        [ServiceParameter("userwithlock", true, ServiceParameterDirection.OUT)]
        [ServiceParameter("documentId", false, ServiceParameterDirection.OUT)]
        [ServiceParameter("pageId", false, ServiceParameterDirection.OUT)]
        [ServiceParameter("revisionId", false, ServiceParameterDirection.OUT)]
        [ServiceParameter("renditionId", false, ServiceParameterDirection.OUT)]
        [ServiceParameter("isLatestRendition", false, ServiceParameterDirection.OUT)]
        [ServiceParameter("isLatestRevision", false, ServiceParameterDirection.OUT)]
        [ServiceParameter("hasModifyRights", false, ServiceParameterDirection.OUT)]
        private void GetPageData()
        {
            // All three IDs default to -1. The revision and rendition IDs are echoed back as
            // received, not as resolved.
            long documentId = GetRequestProperty("documentId", (long)-1);
            long revisionId = GetRequestProperty("revisionId", (long)-1);
            long renditionId = GetRequestProperty("renditionId", (long)-1);
            
            //remove document cache, revision may become obsolete during editing,
            //and it is needed later in this method.
           
            ItemCacher.RemoveDocument(base.Session, documentId);
            //need to check whether user can view overlays/burned-ins
            IList<storedusersignatures> storedSignatures = SignatureDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName).GetStoredSignatures(this.Session, this.Session.User.ID);
            // isUser becomes true when the requested document is the item of one of the current
            // user's stored signatures. The flag is passed on to the rendition lookup.
            bool isUser = false;
            foreach (var sig in storedSignatures)
            {
                if (sig.itemnum == documentId)
                {
                    isUser = true;
                    break;
                }
            }

            // A null rendition sends the client the default values built in the else branch.
            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId, isUser, false);

            if (rendition != null && rendition.Document.DocumentTypeID == 72)//Hard-coded equivalent of ItemType.Email
            {
                rendition = null;
            }

            if (rendition != null)
            {
                // pageId is read as a long and narrowed to int to index the rendition's pages.
                int pageNumber = Convert.ToInt32(GetRequestProperty("pageId", (long)0));
                DocumentPage docPage = rendition.Pages[pageNumber];

                var docProv = new DocumentDataProvider(Session);
                var props = new GetPageProperties();
                // The page is requested with added overlays only and as binary content. The
                // command line of the rendition's file type is passed as serializer state and ends
                // up under commandLine.
                props.OverlayProperties.OverlaySettings = OverlaySetting.AddedOnly;
                props.GeneralProperties.ContentType = ContentType.Binary;
                PageData pageData = docProv.GetPage(docPage.Rendition, docPage, props);

                GetRequestProperty("lockdocument", true);
                
                // hasModifyRights is true when the client asks for the override or when the user
                // has DocumentModification on the document's type.
                bool overrideModifyRights = GetRequestProperty("overrideModifyRights", false) || User.GetDocumentTypePrivileges(Session, DocumentPrivilege.DocumentModification, rendition.Document.DocumentTypeID);

                SoaResponse.AddParameter("hasModifyRights", overrideModifyRights);
                
                // This branch reports the lock as acquired, with an empty lock holder.
                bool lockAcquired = true;
                string userWithLock = string.Empty;
                SoaResponse.AddParameter("lockacquired", lockAcquired);
                SoaResponse.AddParameter("userwithlock", userWithLock);

                // Serializing here also registers the page stream in the stream pool and puts its
                // pool ID in the element.
                SoaResponse.AddParameter("pageData", _pageDataSerializer.CreateElement(pageData, docPage.Rendition.FileType.CommandLine));
                SoaResponse.AddParameter("documentId", rendition.Document.ID);
                SoaResponse.AddParameter("pageId", (long)pageNumber);
                SoaResponse.AddParameter("revisionId", revisionId);
                SoaResponse.AddParameter("renditionId", renditionId);
                // isLatestRevision is a plain ID comparison. isLatestRendition needs the latest
                // revision's default rendition, which is read with Print checks overridden.
                SoaResponse.AddParameter("isLatestRevision", rendition.Revision.ID == rendition.Document.LatestRevisionID);
                var isLatestRendition = false;
                using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Print))
                {
                    if (rendition.Document.LatestRevision != null &&
                        rendition.Document.LatestRevision.DefaultRendition.ID == rendition.ID)
                    {
                        isLatestRendition = true;
                    }
                }

                SoaResponse.AddParameter("isLatestRendition", isLatestRendition);
            }
            else //send default page values to client.
            {
                // This is the fallback when no rendition is available, including the e-mail case
                // above. It sends no modify rights and no lock, an empty pageData element, -1 for
                // the page, revision and rendition IDs, and the requested documentId.
                SoaResponse.AddParameter("hasModifyRights", false);
                SoaResponse.AddParameter("lockacquired", false);
                SoaResponse.AddParameter("userwithlock", string.Empty);
                SoaResponse.AddParameter("pageData", new Element("pageData"));
                SoaResponse.AddParameter("documentId", documentId);
                SoaResponse.AddParameter("pageId", (long)-1);
                SoaResponse.AddParameter("revisionId", (long)-1);
                SoaResponse.AddParameter("renditionId", (long)-1);
                SoaResponse.AddParameter("isLatestRevision", false);
            }

            return;
        }

        [ServiceMethod("PrepareUploadStreams")]
        [ServiceParameter("StreamedFileList", true, ServiceParameterDirection.IN)]
        private void PrepareUploadStreams()
        {
            // Requires a session, then registers the request's streamed file list in the stream
            // pool. Failures are only written to the error viewer; the caller gets no error
            // parameter.
            try
            {
                Meldanix.Common.Guard.VerifyArgumentNotNull(base.Session, "session");
                StreamService.AddStreamedFileListToPool(StreamedFileList.FromRequest(base.SoaRequest, @"StreamedFileList"));
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
        }

        [ServiceMethod("EndUploadStreamsForStamps")]
        [ServiceParameter("StreamedFileList", true, ServiceParameterDirection.IN)] 
        [ServiceParameter("DocID", true, ServiceParameterDirection.IN)]
        [ServiceParameter("RevisionID", true, ServiceParameterDirection.IN)]
        [ServiceParameter("RenditionID", true, ServiceParameterDirection.IN)]
        [ServiceParameter("Stamps", true, ServiceParameterDirection.IN)]
        [ServiceParameter("RevisionComment", false, ServiceParameterDirection.IN)]
        [ServiceParameter("DocID", true, ServiceParameterDirection.OUT)]
        private void EndUploadStreamsForStamps()
        {
            try
            {
                // The uploaded file list, the target IDs, the optional revision comment and the
                // stamp descriptions are all read before the document is loaded.
                StreamedFileList uploadFiles = StreamedFileList.FromRequest(base.SoaRequest, @"StreamedFileList");
                long docID = GetRequestProperty("DocID", (long)-1);
                long revisionID = GetRequestProperty("RevisionID", (long)0);
                long renditionID = GetRequestProperty("RenditionID", (long)0);
                string revisionComment = GetRequestProperty("RevisionComment", string.Empty);
                ElementList stampVals = base.GetRequestElementList("Stamps");
                var doc = DocumentHelper.GetDocument(this.Session, docID, false, false);
                // The user needs SignWithSignaturePad on the document's type. A failure here lands
                // in the catch below, and the DocID output is then not added.
                if (!User.GetDocumentTypePrivileges(Session, DocumentPrivilege.SignWithSignaturePad, doc.DocumentTypeID))
                {
                    throw new InvalidOperationException(@"Cannot execute service method without 'SignWithSignaturePad' client privilege.");
                }
                // The stamps are rebuilt from the Stamps elements by the markup deserializer, one
                // MarkupImageFileAndInfo per element.
                MarkupImageFileAndInfoList stamps = _markupInfoDeserializer.CreateFromElementList<MarkupImageFileAndInfoList>(stampVals);
                // The cached document is evicted before the rendition is resolved and again after
                // stamping, so both the lookup and later reads go past the cache.
                ItemCacher.RemoveDocument(base.Session, docID);

                Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, docID, revisionID, renditionID, false, false);
                if (rendition == null)
                {
                    throw new NotSupportedException("Unable to get rendition from provided IDs.");
                }

                var sigMgr = new SignatureManager(Session);
                long newRevisionNum = sigMgr.StampPDFRendition(uploadFiles, rendition, stamps, revisionComment);
                ItemCacher.RemoveDocument(base.Session, docID);

                // DocID carries the value StampPDFRendition returns, held as newRevisionNum,
                // rather than the incoming document ID.
                base.SoaResponse.AddParameter("DocID", newRevisionNum);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
        }

        [ServiceMethod("GetSignatureSecurityToken")]
        [ServiceParameter("token", true, ServiceParameterDirection.OUT)]
        [ServiceParameter("keywordGuid", true, ServiceParameterDirection.OUT)]
        [RequiredClientPrivilege(ClientPrivilege.SignaturePadAdministration)]
        private void GetSignatureSecurityToken()
        {
            // The override token is issued for the current user and data source. It carries
            // document privileges to create, revise and add, a collection Manage override, and no
            // session overrides.
            var tokenString = Meldanix.Core.Security.CoreAccessTokenManager.CreateSecurityOverrideToken(
                this.Session.User.ID,
                this.Session.DataSourceName,
                new Meldanix.Core.Security.SecurityOverrideContextData
                {
                    DocumentPrivileges = DocumentPrivilege.CreateDocumentsAndRevise | DocumentPrivilege.Add,
                    CollectionOverrides = Meldanix.Common.Core.CollectionSecurityOverride.Manage,
                    SessionOverrides = Meldanix.Common.Core.SessionSecurityOverride.None
                });

            // A validation bypass GUID is created through a hashed keyword cache backed by the
            // platform state store for this session, and it goes back alongside the token.
            var stateStoreProvider = Meldanix.PlatformRuntimeServices.PlatformRuntimeServicesFactory.Instance.GetServices(this.Session.AsAuthContext()).StateStore;
            var cache = new HashedKeywordDataCache(this.Session, stateStoreProvider);
            var guid = cache.CreateValidationBypassToken();

            base.SoaResponse.AddParameter("keywordGuid", guid);
            base.SoaResponse.AddParameter("token", tokenString);
        }

        #region Private Methods

        /// <summary>
        /// Delegates to getExpandedString. Within this class its only caller is
        /// GetConfiguredSignaturesForDocument.
        /// </summary>
        private string FormatSignatureText(Document document, string signaturetext)
        {
            return getExpandedString(document, signaturetext);
        }

        private string getExpandedString(Document document, string tokenString)
        {
            // Each regex match is replaced by whatever expandAutoNameTokens returns, and text
            // between matches is kept. Example: 'Signed by %N on %D' becomes the user's real name
            // and today's short date, with 'Signed by ' and ' on ' unchanged.
            return _signatureTextRegEx.Replace(tokenString, (match) =>
            {
                return expandAutoNameTokens(match, document, false);
            });    
        }

        private string expandAutoNameTokens(Match match, Document document, bool localized)
        {
            try
            {
                // Only the token's first character, uppercased, chooses the case. So %D, %D1, %d2
                // and <D1> all give the short date, while BN, I1, I2, R, # and C reach default and
                // expand to an empty string.
                string sToken = match.Groups[@"token"].Value;
                if (sToken.IsNotNullOrEmpty())
                {
                    switch (sToken[0].ToString().ToUpperInvariant())
                    {
                        case @"N": //real user name
                            return document.Session.User.RealName;
                        case @"U": //user login name
                            return document.Session.User.Name;
                        case @"D": //current date (example: 04/26/2011)
                            return DateTimeFormatUtility.ToString(DateTime.Today, DateTimeFormat.ShortDate);
                        case @"T": //current time
                            // %T is returned as the literal text %T.
                            return @"%T";
                        case @"K": //keyword value; keyword type specified after K
                            // keyid can be empty, because the regex allows %K with no digits.
                            // Convert.ToInt64 then throws on the empty string, and the catch below
                            // turns the token into an empty string.
                            long kwTypeId = Convert.ToInt64(match.Groups[@"keyid"].Value);
                            if (kwTypeId > 0)
                            {
                                int maximumoccurrences = 1;
                                int occurrences = 0;
                                IEnumerable<Meldanix.Common.Core.Keywords.Keyword> keywords;

                                // When the document has no keywords of that type, the token
                                // expands to an empty string.
                                if (!document.TryGetKeywords(KeywordType.FromID(base.Session.DataSourceName, kwTypeId), out keywords))
                                {
                                    return string.Empty;
                                }

                                // start and min come from the optional suffix %S<start>.<min>,
                                // which matches only when the dot is present; without it both stay
                                // 0. Example: %K12%S3.5 reads keyword type 12 with start 3 and
                                // minimum length 5.
                                string startChars = match.Groups[@"start"].Value;
                                int startPos = 0;
                                if (startChars.Length > 0)
                                {
                                    startPos = Convert.ToInt32(startChars);
                                }

                                string minChars = match.Groups[@"min"].Value;
                                int minLength = 0;
                                if (minChars.Length > 0)
                                {
                                    minLength = Convert.ToInt32(minChars);
                                }

                                StringBuilder sbKwVal = new StringBuilder(128);
                                // With an occurrence limit of 1, only the first non-empty value is
                                // used. Blank or empty values are skipped without counting toward
                                // the limit.
                                foreach (var keyval in keywords)
                                {
                                    string realVal = null;
                                    if (occurrences >= maximumoccurrences)
                                    {
                                        break;
                                    }

                                    if (keyval.IsBlank)
                                    {
                                        realVal = string.Empty;
                                    }
                                    else
                                    {
                                        realVal = keyval.GetLocalizedString(Meldanix.Keywords.ForceSecurityMask.Read);
                                    }

                                    if (!string.IsNullOrEmpty(realVal))
                                    {
                                        occurrences++;

                                        // start is 1-based. For example, 'ABCDEFG' with start 3
                                        // becomes 'CDEFG', 'AB' with start 3 becomes empty, and a
                                        // start of 0 or 1 keeps the whole value.
                                        if (realVal.Length < startPos)
                                        {
                                            realVal = string.Empty;
                                        }
                                        else if (startPos > 0)
                                        {
                                            realVal = realVal.Substring((int)(startPos - 1));
                                        }

                                        // Padding applies after the cut. 'CDEFG' with min 8
                                        // becomes 'CDEFG' plus three spaces, and an emptied value
                                        // becomes min spaces.
                                        if (realVal.Length < minLength)
                                        {
                                            realVal = realVal.PadRight((int)minLength);
                                        }

                                        if (sbKwVal.Length > 0)
                                        {
                                            sbKwVal.Append(@" - ");
                                        }

                                        sbKwVal.Append(realVal);
                                    }
                                }

                                return sbKwVal.ToString();
                            }
                            // A keyword type ID of 0 or below leaves the switch and reaches the
                            // empty return at the end.
                            break;
                        default:
                            return string.Empty;
                    }
                }

            }
            catch (Exception x)
            {
                // Any exception during expansion is logged, and the token becomes an empty string
                // rather than failing the whole request.
                ErrorViewerWriter.Write(0, "Error expanding document name: " + x.Message);
            }

            return string.Empty;
        }
        #endregion

        // Configuration for the parameter
        public static readonly ElementDeserializer<MarkupImageFileAndInfo> _markupInfoDeserializer =
           ElementSerializerFactory.BuildDeserializer<MarkupImageFileAndInfo>()
            .SetProperty("ImageWidth")
            .SetProperty("ImageHeight")
            .SetProperty("MarkupLeft")
            .SetProperty("MarkupTop")
            .SetProperty("MarkupWidth")
            .SetProperty("MarkupHeight")
            .SetProperty("Page")
            .SetProperty("DPI")
            .SetProperty("FileID")
            .SetProperty("Transparent")
           .CreateDeserializer();

        /// <summary>
        /// Matches %-prefixed tokens (N, D1, D2, D, BN, I1, I2, U, R, #, C, or K with an optional
        /// type number and %S suffix) and the bracket forms &lt;D1&gt; and &lt;D2&gt;, ignoring
        /// case. D1 and D2 are listed before D, so %D1 is taken as a whole. Every alternative fills
        /// the named token group that the switch reads.
        /// </summary>
        private static Regex _signatureTextRegEx = new Regex(
                    @"%((?<token>N|D1|D2|D|BN|I1|I2|U|R|#|C)|(?<token>K)(?<keyid>\d*)(\%S(?<start>\d*)(\.(?<min>\d*)))?)|\<(?<token>D1|d1|D2|d2)\>",
                    RegexOptions.Compiled | RegexOptions.IgnoreCase);

        
    }
}
