/*
 * Holds a shared, lazily built table of the request methods this service accepts and validates
 * incoming requests against it. Each definition lists its parameters: name, default value, which
 * HTTP verbs must sign it, and whether it is always required or required only when the request is
 * signed. Each definition also has a security class. GetMethod builds the table on first use and
 * looks up a definition by name. ValidateRequestParameters checks expiration, then decides whether
 * the request must carry a valid signature, checks required parameters while collecting the signed
 * ones, and finally verifies the signature over their raw values. ValidateAgainstDefinedParameters
 * separately rejects any parameter the method does not define.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Globalization;
using System.Text;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.SAPIntegration.Common;
using Meldanix.SAPIntegration.Common.Data;
using static Meldanix.SAPIntegration.Common.ALUtils;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.ServiceHandler.ArchiveLink 
{
    /// <summary>
    /// One instance describes one method. The static members hold the shared table and convert
    /// between access-mode strings and AccessMode flags.
    /// </summary>
    public class ArchiveLinkMethodDefinition
    {
        /// <summary>
        /// Shared by all instances and filled once by loadDefinitions through GetMethod. Lookups go
        /// through its name indexer, and the list also serves as the lock object while it is
        /// filled.
        /// </summary>
        private static ArchiveLinkMethodDefinitionList _definitions = new ArchiveLinkMethodDefinitionList();

        private string _methodName;
        private ArchiveLinkParameterList _parameters;
        /// <summary>
        /// Undefined lets validateSecurityClass accept any access mode. Each other value maps to
        /// exactly one of the letters c, r, u or d.
        /// </summary>
        private SecurityClassType _securityClass;

        /// <summary>
        /// The numeric values matter only to callers. Inside this class each value is compared
        /// directly or mapped to its lowercase letter.
        /// </summary>
        public enum SecurityClassType{
            Undefined = 0,
            Create    = 1,
            Read      = 2,
            Update    = 3,
            Delete    = 4
        }

        /// <summary>
        /// Leaves the name and parameter list null and the security class Undefined. Every
        /// definition in the shared table is built with the private constructor instead.
        /// </summary>
        public ArchiveLinkMethodDefinition() { }

        /// <summary>
        /// Constructs a new method object.
        /// </summary>
        /// <param name="methodName"></param>
        private ArchiveLinkMethodDefinition(string methodName)
        {
            _methodName = methodName;
            // The list starts empty so that loadDefinitions can call Parameters.Add at once. The
            // security class stays Undefined unless a block sets it, as happens for the custom
            // methods near the end of the table.
            _parameters = new ArchiveLinkParameterList();
            _securityClass = SecurityClassType.Undefined;
        }


        /// <summary>
        /// Runs only from GetMethod, under the lock, while the table is empty. Each region builds
        /// one definition, adds its parameters and usually sets a security class before adding it.
        /// Parameter order is kept, and GetDefinedParameterNames and VerifyMandatoryParms walk the
        /// parameters in this order. VerifyMandatoryParms reports only the first missing one it
        /// reaches. Names within one definition must be distinct, because AddToSignedParametersIf
        /// puts signed names into a Hashtable with Add, which throws on a repeated key.
        /// </summary>
        private static void loadDefinitions()
        {
            ArchiveLinkMethodDefinition add;

            #region INFO
            add = new ArchiveLinkMethodDefinition("info");
            // The arguments are name, default value, signing requirement and required type.
            // Mandatory means the parameter must always be present. S_Mandatory means it must be
            // present only when the request is signed. With SignedRequirement.All, contRep and
            // docId join the signed message for every HTTP verb whenever signing applies.
            add.Parameters.Add(new ArchiveLinkParameter("contRep", "",       ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("docId", "",         ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("compId", "",        ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            // SignedRequirement.None keeps pVersion out of the signed message even though every
            // request to this method must carry it.
            add.Parameters.Add(new ArchiveLinkParameter("pVersion", "",      ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            // Carries "ascii" as its default value, unlike most parameters here, which default to
            // an empty string.
            add.Parameters.Add(new ArchiveLinkParameter("resultAs", "ascii", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            // accessMode, authId and expiration are signed but required only after
            // ValidateRequestSecurity has seen a non-empty secKey. An unsigned request may omit
            // all three.
            add.Parameters.Add(new ArchiveLinkParameter("accessMode", "",    ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("authId", "",        ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("expiration", "",    ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            // secKey is never signed itself. PerformValidate compares it against the message built
            // from the other signed parameters.
            add.Parameters.Add(new ArchiveLinkParameter("secKey", "",        ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("form", "",          ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body", "",          ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("dataArchive", "",   ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));

            // When a request to this method is signed, its accessMode must contain a lowercase 'r'
            // for validateSecurityClass to pass.
            add.SecurityClass = SecurityClassType.Read;

            _definitions.Add(add);
            #endregion
            
            #region GET
            // Same layout as info, plus byte-range parameters. resultAs is not defined here, so
            // ValidateAgainstDefinedParameters rejects it on this method.
            add = new ArchiveLinkMethodDefinition("get");
            add.Parameters.Add(new ArchiveLinkParameter("contRep", "",       ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("docId", "",         ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("compId", "",        ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("pVersion", "",      ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            // fromOffset defaults to "0" and toOffset to "-1". Both stay out of the signed
            // message.
            add.Parameters.Add(new ArchiveLinkParameter("fromOffset", "0",   ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("toOffset", "-1",    ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("accessMode", "",    ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("authId", "",        ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("expiration", "",    ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("secKey", "",        ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("dataArchive", "",   ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("form", "",          ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body", "",          ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.SecurityClass = SecurityClassType.Read;

            _definitions.Add(add);
            #endregion
            
            #region DOCGET
            // A reduced variant of get without compId or offsets. A request to this method that
            // sends compId fails ValidateAgainstDefinedParameters.
            add = new ArchiveLinkMethodDefinition("docGet");
            add.Parameters.Add(new ArchiveLinkParameter("contRep", "",       ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("docId", "",         ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("pVersion", "",      ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("accessMode", "",    ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("authId", "",        ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("expiration", "",    ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("secKey", "",        ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("dataArchive", "",   ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("form", "",          ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body", "",          ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.SecurityClass = SecurityClassType.Read;

            _definitions.Add(add);
            #endregion
            
            #region CREATE
            // For create and mCreate, doASecurityCheck takes the protection string from docProt or
            // the configured default instead of looking up stored documents.
            add = new ArchiveLinkMethodDefinition("create");
            add.Parameters.Add(new ArchiveLinkParameter("contRep", "",              ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Mandatory));
            // SignedRequirement.Put means compId is signed only when the HTTP method is exactly
            // "PUT". For a POST or GET, AddToSignedParametersIf leaves it out, so its value does
            // not enter the signed message.
            add.Parameters.Add(new ArchiveLinkParameter("compId", "",               ArchiveLinkParameter.SignedRequirement.Put, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("xcompId", "",              ArchiveLinkParameter.SignedRequirement.Put, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("docId", "",                ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("pVersion", "",             ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            // Optional but signed for every verb. doASecurityCheck also reads its value as the
            // protection string when it is present.
            add.Parameters.Add(new ArchiveLinkParameter("docProt", "",              ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("accessMode", "",           ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("scanPerformed", "",        ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("authId", "",               ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("expiration", "",           ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("secKey", "",               ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            // Names are matched by exact string equality in ValidateAgainstDefinedParameters. A
            // request sending "filePath" or "contentType" is therefore rejected for this method,
            // even though "FilePath" and "ContentType" are accepted.
            add.Parameters.Add(new ArchiveLinkParameter("FilePath", "",             ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("ContentType", "",          ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("charset", "",              ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("version", "",              ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("dataArchive", "",          ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("form", "",                 ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body", "",                 ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            // A signed create request must include 'c' in accessMode.
            add.SecurityClass = SecurityClassType.Create;

            _definitions.Add(add);
            #endregion
            
            #region MCREATE
            // Like create but without compId, xcompId or the content-related parameters. It adds
            // an optional status parameter.
            add = new ArchiveLinkMethodDefinition("mCreate");
            add.Parameters.Add(new ArchiveLinkParameter("contRep","" ,    ArchiveLinkParameter.SignedRequirement.All   , ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("docId", "",      ArchiveLinkParameter.SignedRequirement.All   , ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("pVersion", "",   ArchiveLinkParameter.SignedRequirement.None  , ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("docProt", "",    ArchiveLinkParameter.SignedRequirement.All   , ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("accessMode", "", ArchiveLinkParameter.SignedRequirement.All   , ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("scanPerformed","",ArchiveLinkParameter.SignedRequirement.All   , ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("authId", "",     ArchiveLinkParameter.SignedRequirement.All   , ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("expiration", "", ArchiveLinkParameter.SignedRequirement.All   , ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("secKey", "",     ArchiveLinkParameter.SignedRequirement.None  , ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("dataArchive", "",ArchiveLinkParameter.SignedRequirement.None  , ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("form", "",       ArchiveLinkParameter.SignedRequirement.None  , ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body", "",       ArchiveLinkParameter.SignedRequirement.None  , ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("status", "",     ArchiveLinkParameter.SignedRequirement.None  , ArchiveLinkParameter.RequiredType.Optional));
            add.SecurityClass = SecurityClassType.Create;

            _definitions.Add(add);
            #endregion
            
            #region APPEND
            add = new ArchiveLinkMethodDefinition("append");
            add.Parameters.Add(new ArchiveLinkParameter("contRep","" ,    ArchiveLinkParameter.SignedRequirement.All   , ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("docId", "",      ArchiveLinkParameter.SignedRequirement.All   , ArchiveLinkParameter.RequiredType.Mandatory));
            // Unlike create and update, append requires compId and signs it for every verb.
            add.Parameters.Add(new ArchiveLinkParameter("compId", "",     ArchiveLinkParameter.SignedRequirement.All   , ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("pVersion", "",   ArchiveLinkParameter.SignedRequirement.None  , ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("accessMode", "", ArchiveLinkParameter.SignedRequirement.All   , ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("scanPerformed","",ArchiveLinkParameter.SignedRequirement.All   , ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("authId", "",     ArchiveLinkParameter.SignedRequirement.All   , ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("expiration", "", ArchiveLinkParameter.SignedRequirement.All   , ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("secKey", "",     ArchiveLinkParameter.SignedRequirement.None  , ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("dataArchive", "",ArchiveLinkParameter.SignedRequirement.None  , ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("form", "",       ArchiveLinkParameter.SignedRequirement.None  , ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body", "",       ArchiveLinkParameter.SignedRequirement.None  , ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("status", "",     ArchiveLinkParameter.SignedRequirement.None  , ArchiveLinkParameter.RequiredType.Optional));
            // Both append and update use the Update class, so a signed request needs 'u' in
            // accessMode.
            add.SecurityClass = SecurityClassType.Update;

            _definitions.Add(add);
            #endregion
            
            #region UPDATE
            add = new ArchiveLinkMethodDefinition("update");
            add.Parameters.Add(new ArchiveLinkParameter("contRep", "",      ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Mandatory));
            // Signed only for PUT, exactly as in create.
            add.Parameters.Add(new ArchiveLinkParameter("compId", "",       ArchiveLinkParameter.SignedRequirement.Put, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("docId", "",        ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("pVersion", "",     ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("accessMode", "",   ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("scanPerformed","", ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("authId", "",       ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("expiration", "",   ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("secKey", "",       ArchiveLinkParameter.SignedRequirement.None , ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("dataArchive", "",  ArchiveLinkParameter.SignedRequirement.None , ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("form", "",         ArchiveLinkParameter.SignedRequirement.None , ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body", "",         ArchiveLinkParameter.SignedRequirement.None , ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("status", "",       ArchiveLinkParameter.SignedRequirement.None , ArchiveLinkParameter.RequiredType.Optional));
            add.SecurityClass = SecurityClassType.Update;

            _definitions.Add(add);
            #endregion
            
            #region DELETE
            add = new ArchiveLinkMethodDefinition("delete");
            add.Parameters.Add(new ArchiveLinkParameter("contRep",      "",  ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("docId",        "",  ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Mandatory));
            // Optional but signed for all verbs. If a signed request omits it, AddSignedURLParam
            // finds no matching request parameter, so it adds nothing to the message rather than
            // failing.
            add.Parameters.Add(new ArchiveLinkParameter("compId",       "",  ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("pVersion",     "",  ArchiveLinkParameter.SignedRequirement.None , ArchiveLinkParameter.RequiredType.Mandatory)); 
            add.Parameters.Add(new ArchiveLinkParameter("accessMode",   "",  ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory)); 
            add.Parameters.Add(new ArchiveLinkParameter("authId",       "",  ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory)); 
            add.Parameters.Add(new ArchiveLinkParameter("expiration",   "",  ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("secKey",       "",  ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional)); 
            add.Parameters.Add(new ArchiveLinkParameter("dataArchive",  "",  ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("form",         "",  ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body",         "",  ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("sapilm",       "",  ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            // A signed delete request must include 'd' in accessMode.
            add.SecurityClass = SecurityClassType.Delete;

            _definitions.Add(add);
            #endregion
            
            #region SEARCH
            add = new ArchiveLinkMethodDefinition("search");
            add.Parameters.Add(new ArchiveLinkParameter("contRep", "", ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("docId", "", ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Mandatory));
            // Both pattern and compId are mandatory for search but not signed, so their values can
            // change without affecting the signature check.
            add.Parameters.Add(new ArchiveLinkParameter("pattern", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("compId", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("pVersion", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            // caseSensitive defaults to "n" and numResults to "1". The offsets have the same
            // defaults as in get.
            add.Parameters.Add(new ArchiveLinkParameter("caseSensitive", "n", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("fromOffset", "0", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("toOffset", "-1", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("numResults", "1", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("accessMode", "", ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("authId", "", ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("expiration", "", ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("secKey", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("dataArchive", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("form", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            // Spelled with a hyphen and in lowercase, unlike "ContentType" on create. Each method
            // accepts only its own spelling.
            add.Parameters.Add(new ArchiveLinkParameter("content-type", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.SecurityClass = SecurityClassType.Read;

            _definitions.Add(add);
            #endregion
            
            #region ATTRSEARCH

            // Same parameters as search minus compId. Its docId is still required and signed.
            add = new ArchiveLinkMethodDefinition("attrSearch");
            add.Parameters.Add(new ArchiveLinkParameter("contRep", "", ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("docId", "", ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("pattern", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("pVersion", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("caseSensitive", "n", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("fromOffset", "0", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("toOffset", "-1", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("numResults", "1", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("accessMode", "", ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("authId", "", ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("expiration", "", ArchiveLinkParameter.SignedRequirement.All, ArchiveLinkParameter.RequiredType.S_Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("secKey", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("dataArchive", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("form", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("content-type", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.SecurityClass = SecurityClassType.Read;

            _definitions.Add(add);
            #endregion

            #region PUTCERT
            add = new ArchiveLinkMethodDefinition("putCert");
            // No parameter of putCert is signed and its class is Undefined. doASecurityCheck also
            // returns false for putCert, so its requests never reach the signature check.
            add.Parameters.Add(new ArchiveLinkParameter("authId", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("pVersion", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("contRep", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("dataArchive", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("form", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("status", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            // Undefined makes validateSecurityClass accept any access mode. The early return in
            // doASecurityCheck skips that check here anyway.
            add.SecurityClass = SecurityClassType.Undefined;

            _definitions.Add(add);
            #endregion
            
            #region serverInfo
            add = new ArchiveLinkMethodDefinition("serverInfo");
            // contRep is optional here with default "*". docId is not defined for serverInfo,
            // which is why doASecurityCheck must return false for it rather than fall into the
            // branch that requires docId.
            add.Parameters.Add(new ArchiveLinkParameter("contRep", "*", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("pVersion", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("resultAs", "ascii", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("dataArchive", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("form", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("content-type", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            
            add.SecurityClass = SecurityClassType.Undefined;

            _definitions.Add(add);
            #endregion

            #region getOnBaseDocumentType
            // No security class is set, so it stays Undefined from the constructor. The same holds
            // for every definition from here to the end of the table.
            add = new ArchiveLinkMethodDefinition("getOnBaseDocumentType");
            // Mandatory with a default of "*". VerifyMandatoryParms checks only that the key is
            // present in the request, so the default does not satisfy it.
            add.Parameters.Add(new ArchiveLinkParameter("contRep", "*", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("form", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("documentTypeId", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("status", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
       
            _definitions.Add(add);
            #endregion
            
            #region storeOnBaseDoc
            add = new ArchiveLinkMethodDefinition("storeOnBaseDoc");
            // The custom methods below sign nothing and are all listed in doASecurityCheck's early
            // return, so only Mandatory parameters are enforced for them.
            add.Parameters.Add(new ArchiveLinkParameter("docId", "*", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("contentRepository", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("form", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("status", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));

            _definitions.Add(add);
            #endregion
            
            #region storeOnBaseDocWithBarcode
            add = new ArchiveLinkMethodDefinition("storeOnBaseDocWithBarcode");
            add.Parameters.Add(new ArchiveLinkParameter("docId", "*", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("barcode", "*", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("form", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("status", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));

            _definitions.Add(add);
            #endregion

            #region getOnBaseDocId
            add = new ArchiveLinkMethodDefinition("getOnBaseDocId");
            add.Parameters.Add(new ArchiveLinkParameter("docId", "*", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("compId", "*", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("contRep", "*", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("form", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("status", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));

            _definitions.Add(add);
            #endregion

            #region GetDocumentsPendingTransfer
            add = new ArchiveLinkMethodDefinition("GetDocumentsPendingTransfer");
            // batchnum is the only required input. The other parameters are optional.
            add.Parameters.Add(new ArchiveLinkParameter("batchnum", "*", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("form", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("status", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));

            _definitions.Add(add);
            #endregion
            
            #region BapiRegister
            add = new ArchiveLinkMethodDefinition("bapiRegister");
            // Every parameter is optional, so a request with no parameters passes
            // VerifyMandatoryParms.
            add.Parameters.Add(new ArchiveLinkParameter("errorMessage", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("form", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("status", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));

            _definitions.Add(add);
            #endregion
            
            #region CreateWorkItem
            add = new ArchiveLinkMethodDefinition("CreateWorkItem");
            // Four mandatory parameters. ProcessingOptions has an empty default and is spelled
            // with a capital P, which requests must match exactly.
            add.Parameters.Add(new ArchiveLinkParameter("docId", "*", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("objectType", "*", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("sapDocType", "*", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("ProcessingOptions", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("container", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("form", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("status", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));

            _definitions.Add(add);
            #endregion
            
            #region RegisterBarcodeInternal
            add = new ArchiveLinkMethodDefinition("registerBarcodeInternal");
            // Note the lowercase "sapdocumentType" and mixed-case "docTypeID". A request must use
            // these spellings exactly.
            add.Parameters.Add(new ArchiveLinkParameter("sapdocumentType", "*", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("objectKey", "*", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("objectType", "*", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("barcode", "*", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("docTypeID", "*", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Mandatory));
            add.Parameters.Add(new ArchiveLinkParameter("form", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));
            add.Parameters.Add(new ArchiveLinkParameter("body", "", ArchiveLinkParameter.SignedRequirement.None, ArchiveLinkParameter.RequiredType.Optional));

            _definitions.Add(add);
            #endregion
            
            #region IsLicensedForFIORI
            // No parameters are defined. Any parameter on a request fails
            // ValidateAgainstDefinedParameters, and VerifyMandatoryParms has nothing to require.
            add = new ArchiveLinkMethodDefinition("IsLicensedForFIORI");
            _definitions.Add(add);
            #endregion
        }

        #region Private Methods
        /// <summary>
        /// Gets the stored certificate data for the given auth id.
        /// </summary>
        /// <param name="authID"></param>
        /// <returns></returns>
        private byte[] getCertificate(string authID)
        {
            ArchiveLinkAbstractCertificateInfo info;

            info = (ArchiveLinkAbstractCertificateInfo)new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]).GetCertificate(authID);

            return info.CertificateData;
        }

        /// <summary>
        /// Determines access to method based on parameters and method security class.
        /// </summary>
        /// <param name="accessMode"></param>
        /// <returns></returns>
        private bool validateSecurityClass(string accessMode)
        {
            // Starts false. It is only ever set to true, so one matching letter anywhere in
            // accessMode is enough.
            bool bResult = false;

            // Methods with no security class accept any access mode, including an empty one.
            if (_securityClass == SecurityClassType.Undefined)
            {
                // if accessing a 'wide open' method, bypass any other checks.
                bResult = true;
            }
            else
            {
                // Scans every character without stopping early. Letters are compared
                // case-sensitively, so "rc" passes for a Read method but "R" does not. An empty
                // accessMode fails for any defined class.
                for (int i=0; i<accessMode.Length; i++)
                {
                    switch (accessMode[i])
                    {
                        case 'c':
                            if (_securityClass == SecurityClassType.Create)
                                bResult = true;
                            break;

                        case 'r':
                            if (_securityClass == SecurityClassType.Read)
                                bResult = true;
                            break;

                        case 'u':
                            if (_securityClass == SecurityClassType.Update)
                                bResult = true;
                            break;

                        case 'd':
                            if (_securityClass == SecurityClassType.Delete)
                                bResult = true;
                            break;
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// Returns the access mode character that corresponds to the method security class.
        /// </summary>
        /// <returns></returns>
        private string securityClassMode()
        {
            // Gives the lowercase letter for the class. doASecurityCheck appends it to the
            // requested mode. Undefined returns "", so it adds nothing there.
            switch (_securityClass)
            {
                case SecurityClassType.Create:
                    return "c";
                case SecurityClassType.Read:
                    return "r";
                case SecurityClassType.Update:
                    return "u";
                case SecurityClassType.Delete:
                    return "d";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Decides whether the request must go through ValidateRequestSecurity. True means a secKey
        /// and signature are required. False means signing is skipped and S_Mandatory parameters
        /// become optional. It returns true when the requested access mode is empty for a document
        /// method, or when any letter of the requested mode plus the class letter appears in the
        /// applicable protection string.
        /// </summary>
        private bool doASecurityCheck(string requestedProt, ParameterList parameters)
        {
            bool result = false;
            string docProtection = "";
            // Starts empty, so the stored-protection loop at the end runs only when the default
            // branch filled it.
            string[] storedprotections = new string[0];

            // Matches the method name case-insensitively by upper-casing it, so "putCert" and
            // "PUTCERT" both hit the first group.
            switch (this.Name.ToUpper())
            {
                case "PUTCERT":
                case "SERVERINFO":
                case "GETONBASEDOCUMENTTYPE":
                case "GETONBASEDOCID":
                case "STOREONBASEDOC":
                case "STOREONBASEDOCWITHBARCODE":
                case "BAPIREGISTER":
                case "GETDOCUMENTSPENDINGTRANSFER":
                case "ISLICENSEDFORFIORI":
                case "CREATEWORKITEM":
                    // These custom methods never take part in signing, whatever parameters the
                    // request carries.
                    return false;
                case "CREATE":
                case "MCREATE":
                    if(parameters.Values.ContainsKey("docProt"))
                    {
                        // On create the document does not exist yet, so the protection comes from
                        // the request's docProt, or from the configured "DefaultProtection" when
                        // docProt is absent.
                        docProtection = Convert.ToString(parameters.Values["docProt"]);
                    }
                    else
                    {
                        docProtection = DataAccess.ConfigInfo["DefaultProtection"];
                    }
                    break;
                default:
                    // All remaining methods work on stored documents. Their protection strings are
                    // read from the data source, one per document id.
                    string docID = "";

                    if (!parameters.Values.ContainsKey("docId"))
                    {
                        // Thrown before any lookup, so a request without docId never reaches the
                        // data source.
                        throw new ArchiveLinkException(ArchiveLinkStatus.BadRequest, "Required parameter 'docId' not found.");
                    }

                    docID = (string)parameters.Values["docId"];
                    char[] delims = ",".ToCharArray();
                    // A comma-separated docId checks each document. For example, "A,B" does two
                    // lookups and fills two protection strings. Any id without a stored document
                    // throws DocumentNotFound.
                    string[] docIDArray = docID.Split(delims);
                    storedprotections = new string[docIDArray.Length];
                    for (int i = 0; i < docIDArray.Length; i++)
                    {
                        SAPDocumentInfo info = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]).GetDocument(docIDArray[i]);
                        if (info == null)
                            throw new ArchiveLinkException(ArchiveLinkStatus.DocumentNotFound, "Document not found.");

                        storedprotections[i] = info.AccessString;
                    }
                    // An empty requested access mode forces a signed request for document methods.
                    // The loops below can only set result to true, so they cannot undo this.
                    if (requestedProt.Length == 0)
                        result = true;
                    break;

            }

            // Combines the requested letters with the class letter. A Read method called with
            // accessMode "c" gives "cr", so either letter can match.
            string checkedModes = requestedProt + securityClassMode();

            // In the default branch docProtection is still empty, so this loop has work only for
            // create and mCreate. There, with docProt "rc" and checkedModes "cc", 'c' matches and
            // the result is true.
            foreach (char c in checkedModes)
            {
                foreach (char c2 in docProtection)
                {
                    if (c.CompareTo(c2) == 0)
                    {
                        result = true;
                        break;
                    }
                }
                if (result)
                    break;
            }
            // Filled only by the default branch. Example: a get request with accessMode "r" on a
            // document stored with "rd" finds 'r' and returns true. With a stored "d", nothing
            // matches and the result stays false.
            if (storedprotections.Length > 0)
            {
                for (int i = 0; i < storedprotections.Length; i++)
                {
                    foreach (char c in checkedModes)
                    {
                        foreach (char c2 in storedprotections[i])
                        {
                            if (c.CompareTo(c2) == 0)
                            {
                                result = true;
                                break;
                            }
                        }
                        if (result)
                            break;
                    }
                    if (result)
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the method definition for the named method.
        /// </summary>
        /// <param name="methodName"></param>
        /// <returns></returns>
        public static ArchiveLinkMethodDefinition GetMethod(string methodName)
        {
            // Double-checked locking. The outer test avoids taking the lock once the table is
            // filled. The inner test stops a second thread that waited on the lock from loading
            // the definitions again.
            if (_definitions.Count == 0)
            {
                lock (_definitions)
                {
                    if (_definitions.Count == 0)
                    {
                        loadDefinitions();
                    }
                }

            }

            // Looks up by method name through the list's indexer. What happens for an unknown name
            // depends on that indexer.
            return _definitions[methodName];
        }

        #endregion

        #region Public Properties
        public string Name
        {
            get { return _methodName; }
            set { _methodName = value; }
        }


        public SecurityClassType SecurityClass
        {
            get { return _securityClass; }
            set { _securityClass = value; }
        }

        public ArchiveLinkParameterList Parameters
        {
            get { return _parameters; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds a new list on each call, in definition order. ValidateAgainstDefinedParameters
        /// uses it for membership tests.
        /// </summary>
        public ArrayList GetDefinedParameterNames()
        {
            ArrayList result = new ArrayList();

            foreach (ArchiveLinkParameter param in Parameters)
            {
                result.Add(param.Name);
            }

            return result;
        }

        /// <summary>
        /// Case-insensitive. Characters other than c, r, u and d are ignored, and repeated letters
        /// are harmless because the flags are ORed. For example, "rR x" gives Read, "cd" gives
        /// Create|Delete, and an empty string gives 0.
        /// </summary>
        public static AccessMode AcquireAccessMode(string strAccessMode)
        {
            AccessMode result = 0;

            foreach (char c in strAccessMode)
            {
                switch (c)
                {
                    case 'C':
                    case 'c':
                        result |= AccessMode.Create;
                        break;
                    case 'R':
                    case 'r':
                        result |= AccessMode.Read;
                        break;
                    case 'U':
                    case 'u':
                        result |= AccessMode.Update;
                        break;
                    case 'D':
                    case 'd':
                        result |= AccessMode.Delete;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Always writes letters in the fixed order c, r, u, d. A round trip normalizes the order:
        /// "dc" becomes Create|Delete and then "cd". A mode of 0 gives an empty string.
        /// </summary>
        public static string AcquireAccessMode(AccessMode mode)
        {
            StringBuilder builder = new StringBuilder();

            if (0 != (mode & AccessMode.Create))
            {
                builder.Append("c");
            }
            if (0 != (mode & AccessMode.Read))
            {
                builder.Append("r");
            }
            if (0 != (mode & AccessMode.Update))
            {
                builder.Append("u");
            }
            if (0 != (mode & AccessMode.Delete))
            {
                builder.Append("d");
            }

            return builder.ToString();
        }

        /// <summary>
        /// The checks run in a fixed order: expiration, then the decision about signing, then
        /// secKey and security class when signing applies, then required parameters, and last the
        /// signature. Each failing check throws an ArchiveLinkException, so later checks do not
        /// run.
        /// </summary>
        public void ValidateRequestParameters(Request r)
        {
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Validating Request Parameters");
            ArchiveLinkRequest archiveRequest = r as ArchiveLinkRequest;
            if (null == archiveRequest)
            {
                // A plain Request is wrapped so that its parameters, HTTP method and raw values
                // can be read the same way.
                archiveRequest = new ArchiveLinkRequest(r);
            }

            ParameterList parameters = archiveRequest.Parameters as ParameterList;
            string methodType = archiveRequest.HTTPMethod;

            // Runs before the signing decision, so an expired request is rejected even when the
            // method needs no signature.
            ValidateExpiration(parameters);

            string accessMode = "";
            if (parameters.Values.Contains("accessMode"))
            {
                accessMode = (string)parameters.Values["accessMode"];
                Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Access Mode: " + accessMode);
            }
            else
            {
                // Without an accessMode parameter, the configured default protection stands in as
                // the requested mode for doASecurityCheck and validateSecurityClass.
                accessMode = DataAccess.ConfigInfo["DefaultProtection"];
            }

            // Stays false unless ValidateRequestSecurity accepts a non-empty secKey. While false,
            // S_Mandatory parameters are optional and no signed parameters are collected.
            bool bSecurityParamsAreMandatory = false;
            string securityKey = "";
            if (doASecurityCheck(accessMode, parameters))
                ValidateRequestSecurity(parameters, accessMode, ref bSecurityParamsAreMandatory, ref securityKey);

            Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Validating all mandatory parameters for signed URL.");
            Hashtable signatureParams = new Hashtable();
            // Requires every Mandatory parameter, plus S_Mandatory ones when signing applies. It
            // returns the names that must be signed for this HTTP method.
            signatureParams = VerifyMandatoryParms(parameters, methodType, bSecurityParamsAreMandatory);
            // The signature is verified only when at least one signed parameter was collected.
            // Mirror requests skip the verification.
            if (signatureParams.Count > 0 && !archiveRequest.MirrorRequest)
            {
                PerformValidate(archiveRequest, signatureParams);
            }
        }

        /// <summary>
        /// Collects every request parameter name that the definition lacks, using exact,
        /// case-sensitive matching, and reports them all in one BadRequest. Unknown names "foo" and
        /// "bar" give "(foo, bar)" in the message.
        /// </summary>
        public void ValidateAgainstDefinedParameters(Request r)
        {
            ArrayList definedNames = GetDefinedParameterNames();

            string unknownParms = "";
            ArchiveLinkRequest archiveRequest = r as ArchiveLinkRequest;
            if (null == archiveRequest)
            {
                archiveRequest = new ArchiveLinkRequest(r);
            }

            ParameterList parameters = archiveRequest.Parameters as ParameterList;

            int unknownCount = 0;

            Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Validating Parameters");
            foreach (Parameter param in parameters)
            {
                if (!definedNames.Contains(param.Name))
                {
                    // The first unknown name starts the list without a leading separator. Later
                    // names are appended after ", ".
                    if (unknownCount == 0)
                    {
                        unknownParms = param.Name;
                    }
                    else
                    {
                        unknownParms = unknownParms + ", " + param.Name;
                    }
                    unknownCount++;
                }
            }

            // The exception is triggered by the collected names, not by unknownCount.
            if (!String.IsNullOrEmpty(unknownParms))
            {
                throw new ArchiveLinkException(ArchiveLinkStatus.BadRequest, String.Format("One or more parameters ({0}) not defined for Archive Link Method '{1}'", unknownParms, this.Name));
            }
        }

        /// <summary>
        /// Walks the definition's parameters in order and throws BadRequest at the first required
        /// one missing from the request. When signing applies, it also adds each parameter that
        /// must be signed for the given HTTP method, whether or not the request carries it.
        /// </summary>
        private Hashtable VerifyMandatoryParms(ParameterList parameters, string strHTTPRequestMethod, bool bSecurityParamsAreMandatory)
        {
            Hashtable result = new Hashtable();

            foreach (ArchiveLinkParameter param in Parameters)
            {
                // A Mandatory parameter is always required. An S_Mandatory one, such as authId, is
                // required only for a signed request.
                if ((param.Required == ArchiveLinkParameter.RequiredType.Mandatory) ||
                    (bSecurityParamsAreMandatory && (param.Required == ArchiveLinkParameter.RequiredType.S_Mandatory)))
                {
                    if (!parameters.Values.ContainsKey(param.Name))
                    {
                        throw new ArchiveLinkException(ArchiveLinkStatus.BadRequest, String.Format("Required parameter '{0}' is missing.", param.Name));
                    }
                }

                if (bSecurityParamsAreMandatory)
                {
                    // Optional parameters can enter the signed set too. If the request omits one,
                    // PerformValidate simply finds no value to append for it.
                    AddToSignedParametersIf(strHTTPRequestMethod, param, result);
                }
            }
            return result;
        }

        /// <summary>
        /// The caller's flag is set to true only when secKey is present and non-empty. A missing
        /// secKey and an empty secKey both throw Unauthenticated before the access mode is checked.
        /// </summary>
        private void ValidateRequestSecurity(ParameterList parameters, string accessMode, ref bool bSecurityParamsAreMandatory, ref string securityKey)
        {
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Security Check required. URL is signed");

            if (parameters.Values.Contains("secKey"))
            {
                securityKey = (string)parameters.Values["secKey"];
            }
            else
            {
                Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Request does not contain security key. Reject request");
                throw new ArchiveLinkException(ArchiveLinkStatus.Unauthenticated, "Security parameter is required.");
            }

            // A secKey that is present but null or empty is rejected the same way as a missing
            // one.
            if ((null != securityKey) && (securityKey.Length > 0))
            {
                bSecurityParamsAreMandatory = true;
            }
            else
            {
                Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Request contains an empty security key. Reject request");
                throw new ArchiveLinkException(ArchiveLinkStatus.Unauthenticated, "Security parameter is required.");
            }

            // Validate the methods security class and definition
            if (!validateSecurityClass(accessMode))
            {
                Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Access Mode on method excluded by server access mode");
                throw new ArchiveLinkException(ArchiveLinkStatus.Unauthenticated, "Access mode does not match security class for function.");
            }

        }

        /// <summary>
        /// Active only when the "ValidateRequestExpiration" setting equals "true", ignoring case. A
        /// missing setting or any other value turns the check off.
        /// </summary>
        private static void ValidateExpiration(ParameterList parameters)
        {
            if (String.Equals(ConfigurationManager.AppSettings["ValidateRequestExpiration"], "true", StringComparison.OrdinalIgnoreCase))
            {
                Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Validating Request Expiration");
                string strExpDate = "";
                try
                {
                    // Any failure reading or casting the value is treated as an absent expiration,
                    // and the request then passes this check.
                    strExpDate = (string) parameters.Values["expiration"];
                }
                catch { strExpDate = ""; }

                if ((null != strExpDate) && (strExpDate.Length > 0))
                {
                    // The parsed value is compared as UTC against DateTime.UtcNow below.
                    DateTime utcExpirationDate = ArchiveLinkUtility.DateTimeFromSAPDateString(strExpDate);

                    // Both times are logged in the invariant "u" pattern with a fixed en-US
                    // culture, so log lines look the same on every server.
                    string strNow = DateTime.UtcNow.ToString("u", System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                    Logger.ILogger.LogTraceProfile(LogLevel.Trace, String.Format("Current time (utc) : {0}", strNow));

                    string strExpDateUniversal = utcExpirationDate.ToString("u", System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                    Logger.ILogger.LogTraceProfile(LogLevel.Trace, String.Format("Request expiration time (utc) : {0}", strExpDateUniversal));

                    // A request expires only when its time is strictly earlier than now. An
                    // expiration equal to the current instant still passes.
                    if (DateTime.Compare(utcExpirationDate, DateTime.UtcNow) < 0) // t1 is earlier than t2
                    {
                        throw new ArchiveLinkException(ArchiveLinkStatus.Unauthenticated, "The request packet has expired.");
                    }
                    else
                    {
                        Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Expiration passed.");
                    }
                }
                else
                {
                    Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Expiration not present in request.");
                }
            }
            else
            {
                Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Request Expiration Validation disabled.");
            }
        }

        /// <summary>
        /// Builds the signed message by concatenating, with no separators, the raw values of the
        /// signed parameters in the order the request lists them. It then checks that message
        /// against secKey with the certificate named by authId.
        /// </summary>
        private void PerformValidate(ArchiveLinkRequest Request, Hashtable signParams)
        {
            ParameterList parameters = Request.Parameters as ParameterList;

            // Eight characters per raw parameter is only an initial capacity. The builder grows as
            // needed.
            StringBuilder builder = new StringBuilder(Request.RawParameters.Count * 8);
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Building Message.");
            // Request order sets the message order. With signed contRep and docId sent as
            // docId=X&contRep=A, the message starts "XA".
            foreach (Parameter p in parameters)
            {
                AddSignedURLParam(Request, signParams, p, builder);
            }
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Message Built.");

            string secKey = (string)parameters.Values["secKey"];
            string authID = (string)parameters.Values["authId"];
            string message = builder.ToString();

            // authId is reformatted with FormatAuthID before it is passed to the validation call,
            // so the lookup uses the spaced form rather than the raw value.
            authID = FormatAuthID(authID);

            // Convert.ToBoolean returns false when the setting is missing and throws
            // FormatException for text other than "true" or "false". When the setting is true,
            // every "+" in the whole message becomes "%20".
            if (Convert.ToBoolean(ConfigurationManager.AppSettings["UseModifiedSpaceEncoding"]))
            {
                message = message.Replace("+", "%20");
            }

            ALCertificateUtil.Validate(authID, message, secKey);
        }

        /// <summary>
        /// Appends a value only when the request parameter is in the signed set. Undecoded raw
        /// values are used so the message matches what was signed. Convert.ToString turns a null
        /// raw value into an empty string.
        /// </summary>
        private static void AddSignedURLParam(ArchiveLinkRequest Request, Hashtable signParams, Parameter requestParam, StringBuilder builder)
        {
            if (signParams.ContainsKey(requestParam.Name))
            {
                string value = Convert.ToString(Request.RawParameters[requestParam.Name]);
                builder.Append(value);
                Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Added message segment with value: " + value);
            }
        }

        /// <summary>
        /// The verb is compared case-sensitively with "PUT" and "POST". Any other value, including
        /// "GET" or lowercase "put", signs only parameters marked All. Hashtable.Add throws on a
        /// repeated name.
        /// </summary>
        private static void AddToSignedParametersIf(string strHTTPRequestMethod, ArchiveLinkParameter param, Hashtable signParams)
        {
            if (strHTTPRequestMethod == "PUT")
            {
                if ((param.Sign == ArchiveLinkParameter.SignedRequirement.All) ||
                    (param.Sign == ArchiveLinkParameter.SignedRequirement.Put))
                {
                    signParams.Add(param.Name, param);
                    Logger.ILogger.LogTraceProfile(LogLevel.Trace, String.Format("Added Signed Parameter '{0}'", param.Name));
                }
            }
            else if (strHTTPRequestMethod == "POST")
            {
                if ((param.Sign == ArchiveLinkParameter.SignedRequirement.All) ||
                    (param.Sign == ArchiveLinkParameter.SignedRequirement.Post))
                {
                    signParams.Add(param.Name, param);
                    Logger.ILogger.LogTraceProfile(LogLevel.Trace, String.Format("Added Signed Parameter '{0}'", param.Name));
                }
            }
            else
            {
                if (param.Sign == ArchiveLinkParameter.SignedRequirement.All)
                {
                    signParams.Add(param.Name, param);
                    Logger.ILogger.LogTraceProfile(LogLevel.Trace, String.Format("Added Signed Parameter '{0}'", param.Name));
                }
            }
        }

        /// <summary>
        /// Walks from the second character to the one before last, so strings shorter than three
        /// characters come back unchanged. Each split appends the finished segment plus a space,
        /// and the tail after startIndex is appended at the end.
        /// </summary>
        private string FormatAuthID(string authID)
        {
            // format the authID.  Put a space between case changes and between commas and the next letter
            int startIndex = 0;
            StringBuilder sb = new StringBuilder(authID.Length);
            // Example: for "AbCd", i=1 finds lowercase 'b' before uppercase 'C', appends "Ab " and
            // skips ahead. The tail "Cd" gives "Ab Cd".
            for (int i = 1; i < (authID.Length - 1); i++)
            {
                // An uppercase letter that starts a lowercase run splits before itself when a
                // letter or digit precedes it. For example, "ABc" becomes "A Bc".
                if (Char.IsUpper(authID[i]) && Char.IsLower(authID[i + 1]) && Char.IsLetterOrDigit(authID[i - 1]))
                {
                    sb.Append(authID.Substring(startIndex, i - startIndex) + " ");
                    startIndex = i;
                }
                else if (Char.IsLower(authID[i]) && Char.IsUpper(authID[i + 1]))
                {
                    sb.Append(authID.Substring(startIndex, (i - startIndex) + 1) + " ");
                    startIndex = i + 1;
                    i++;
                }
                else if (authID[i + 1] == ',')
                {
                    sb.Append(authID.Substring(startIndex, (i - startIndex) + 2) + " ");
                    startIndex = i + 2;
                    i++;
                }
            }
            // Appends everything after the last split. For an empty authID this appends an empty
            // string and returns it.
            sb.Append(authID.Substring(startIndex, (authID.Length - startIndex)));
            return sb.ToString();
        }
        #endregion
    }
}
