/*
 * Computes the access rights the session user has on a WorkView object by matching the security
 * attributes of one class (token name plus data address) against the user's security attributes
 * (token name plus data value). ApplyRights is the entry point: service accounts get every right;
 * otherwise getRightsFromSecurityAttributes starts from no rights when the class has any security
 * attributes. It hands "@" tokens to resolvers for the associated objects and passes other tokens
 * to GetRights, which grants or excludes rights for each user attribute that
 * testUserSecurityAttribute matches. GetDataValue turns a user data value into a literal, a list
 * of objects or a null marker, resolving macros for the user, identity objects and runtime
 * variables. Session runtime variables are shared state: rights saved for a parent object and
 * applied to a later child of the same class, and the user identity objects cached per
 * application.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// Resolves the access rights of an object by matching the security attributes of its class
    /// against the security attributes of the current user.
    /// </summary>
    internal class SecurityAttributeResolver : ISecurityAttributeResolver {
        /// <summary>
        /// Source of the service access, provider access, legacy WorkView and resolver factory that
        /// the properties below reach through.
        /// </summary>
        private readonly IDataObjectHelper _dataObjectHelper;
        /// <summary>
        /// Used only to build the placeholder Class in CreateDummyClass.
        /// </summary>
        private readonly ISecurityResolverFactory _securityResolverFactory;
        /// <summary>
        /// Used only to build the placeholder Class in CreateDummyClass.
        /// </summary>
        private readonly IObjectDataAccess _objectDataAccess;

        /// <summary>
        /// Supplies the user, the data source name and the scope for every lookup and runtime
        /// variable read or written here.
        /// </summary>
        protected readonly Meldanix.ISession _session;
        /// <summary>
        /// Class whose ClassSecurityAttributes drive resolution; its ID decides whether the tested
        /// object is treated as itself or as a parent.
        /// </summary>
        protected readonly IClass _wvClass;
        /// <summary>
        /// Obtained once per resolver; every message is passed as a lambda or guarded by Logging,
        /// so message text is built only when the log level asks for it.
        /// </summary>
        private ISessionDiagnosticsHelper LoggingHelper;

        /// <summary>
        /// Instantiates a <see cref="SecurityAttributeResolver"/> object.
        /// </summary>
        internal SecurityAttributeResolver(
            IDataObjectHelper dataObjectHelper,
            Meldanix.ISession session,
            IClass wvClass,
            ISecurityResolverFactory securityResolverFactory,
            IObjectDataAccess objectDataAccess)
        {
            _dataObjectHelper = dataObjectHelper;
            _securityResolverFactory = securityResolverFactory;
            _objectDataAccess = objectDataAccess;
            _session = session;
            _wvClass = wvClass;
            // Must come after _dataObjectHelper is assigned, because LegacyWorkView reads it
            // through DataObjectHelper; the log call needs _session as well.
            LoggingHelper = LegacyWorkView.GetSessionDiagnosticsHelper( _session, SessionLoggingType.UITreePopulationDiagnostics);
            LoggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Verbose, () => $"Security Attr Resolver Created");
        }

        /// <summary>
        /// This and the following properties are plain shortcuts that walk through
        /// _dataObjectHelper each time they are read; none of them keeps a copy.
        /// </summary>
        protected IServiceAccess ServiceAccess {
            get {
                return DataObjectHelper.ServiceAccess;
            }
        }

        private Meldanix.WorkView.Services.ISessionStateService SessionStateService {
			get {
				return this._dataObjectHelper.ServiceAccess.SessionStateService;
			}
		}

        internal IDataObjectHelper DataObjectHelper {
            get {
                return _dataObjectHelper;
            }
        }

        internal IProviderAccess ProviderAccess {
            get {
                return DataObjectHelper.ProviderAccess;
            }
        }

        protected ILegacyWorkView LegacyWorkView {
            get {
                return DataObjectHelper.LegacyWorkView;
            }
        }

        protected IObjectProvider ObjectProvider {
            get {
                return this.ProviderAccess.ObjectProvider;
            }
        }
        protected IClassProvider ClassProvider {
            get {
                return this.ProviderAccess.ClassProvider;
            }
        }

        protected IUserSecurityAttributeProvider UserSecurityAttributeProvider {
            get {
                return this.ProviderAccess.UserSecurityAttributeProvider;
            }
        }

        protected ISecurityAttributeResolverFactory SecurityAttributeResolverFactory {
            get {
                return this.DataObjectHelper.SecurityAttributeResolverFactory;
            }
        }

        protected IObjectService ObjectService {
			get {
				return this.ServiceAccess.ObjectService;
			}
		}

        /// <summary>
        /// A nonzero Count makes getRightsFromSecurityAttributes start from no rights; an empty
        /// collection leaves the incoming rights untouched.
        /// </summary>
        protected ICoreObjectList<IClassSecurityAttribute> ClassSecurityAttributes {
            get {
                return _wvClass.ClassSecurityAttributes;
            }
        }

        /// <summary>
        /// The result for a normal user is the resolved rights ANDed with currentRights, so it can
        /// only narrow what the caller passed in. Example: currentRights CanView|CanModify and
        /// resolved rights CanView|CanDelete give CanView.
        /// </summary>
        public AccessRight ApplyRights(IObject wvObject, AccessRight currentRights) {

            // Service accounts skip every attribute check and logging and receive All, whatever
            // currentRights holds.
            if (_session.User.IsServiceAccount)
            {
                return (AccessRight.All);
            }

            AccessRight saRights = getRightsFromSecurityAttributes(wvObject, currentRights);

            LoggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Minimal, () => $"Applying rights for Class/Object {wvObject.Class.Name}({wvObject.ClassID})/{wvObject.ID}: start={currentRights}, resolved={saRights}, net={saRights & currentRights}");
            // The AND keeps resolution from granting anything the caller did not already allow,
            // including rights OR-ed in from "@" tokens or saved parent rights.
            return (saRights & currentRights);
        }


    
        /// <summary>
        /// SecurityAttributeResolver is a process for resolving security where the security is based on the SecurityAttributes.
        /// In what is called "dynamic" or "template" security, all objects in a WV class behave according to the
        /// logic of its class security attributes configuration.
        /// </summary>
        /// <param name="wvObject"></param>
        /// <param name="currentRights"></param>
        /// <returns></returns>
        private AccessRight getRightsFromSecurityAttributes(IObject wvObject, AccessRight currentRights) {
            // With no class security attributes the incoming rights come back unchanged, and
            // ApplyRights then ANDs them with themselves, so the object keeps its rights.
            AccessRight rights = currentRights;

            if (ClassSecurityAttributes.Count > 0) {
                // Starting from nothing means only matching user attributes, "@" delegation or
                // saved parent rights can add a right.
                rights = AccessRight.NoRights;
                ResolveRightsType resolveType = ResolveRightsType.Object;
                // An object of this class, or of a class that extends it, keeps resolveType
                // Object; any other object is treated as a parent, with associations singled out.
                if (wvObject.ClassID != _wvClass.ID) {
                    if (wvObject.Class.CanExtend(_wvClass.ID)) {
                        // Certain security attributes were not being
                        // applied to workbins because SecurityAttributeResolver assumes that the object
                        // being tested always has a starting point of *itself*.  If the object's class
                        // extends the token class id, then this is true.

                        // In this case do nothing
                    }
                    // When looking at an association object, test against the 
                    // template objects and not the association object itself.
                    else {
                        // Both non-Object types make "@" tokens test the object itself; only
                        // ParentObject also saves its rights after the loop.
                        if (wvObject.Class.IsAssociation) {
                            resolveType = ResolveRightsType.AssociationParentObject;
                        }
                        else {
                            resolveType = ResolveRightsType.ParentObject;
                        }
                    }
                }

                LoggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.VeryDetailed, () => $"Class SAs to resolve: {ClassSecurityAttributes.Count}");

                // Process each of the class security attributes for this class to see if any
                // of them apply to the currently selected object
                foreach (ClassSecurityAttribute classSecurityAttribute in ClassSecurityAttributes) {

                    // If the token name is @, we have to grant access to all of the associated
                    // classes that the security class is related to, not just the *single* class
                    // which the security attribute exists on
                    if (string.Compare(classSecurityAttribute.TokenName, "@") == 0) {
                        // For an "@" token the rights come from other resolvers: as Object, from
                        // every object reached through the attribute's DataAddress; otherwise from
                        // the object itself, fetched again as a one-item list.
                        ICoreObjectList<IObject> securedObjects = null;
                        if (resolveType == ResolveRightsType.Object) {
                            securedObjects = GetAssociatedObjects(wvObject, classSecurityAttribute.DataAddress);
                        } else {
                            securedObjects = new CoreObjectList<IObject>() { ObjectProvider.GetObject(_session, wvObject.Class, wvObject.ID, GetObjectFlags.None) };
                        }

                        foreach (IObject securedObject in securedObjects) {
                            // Each secured object is fetched again with FillMinimalCache and
                            // checked by a resolver built for its own class, so its class's
                            // attributes apply and the resolution can nest.
                            IObject retrievedSecuredObject = ObjectProvider.GetObject(_session, securedObject.Class, securedObject.ID, GetObjectFlags.FillMinimalCache);
                            ISecurityAttributeResolver resolver = SecurityAttributeResolverFactory.CreateSecurityAttributeResolver(_session, retrievedSecuredObject.Class);
                            // Kept only to log the change in rights for this secured object.
                            AccessRight origRights = rights;
                            // The incoming currentRights is passed as the nested currentRights, and
                            // the nested ApplyRights ANDs with it, so anything granted here stays
                            // within the incoming rights.
                            rights |= resolver.ApplyRights(retrievedSecuredObject, currentRights);
                            LoggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.VeryDetailed, () => $"Associated object ID {wvObject.ID} of class {wvObject.ClassID} rights applied. Delta: {rightsToString((long)origRights)} -> {rightsToString((long)rights)}");
                        }
                        // since this instance of class securityAttribute data conatined a wildcard data value, continue to the next one. 
                        continue;
                    }
                    LoggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.VeryDetailed, () => $"Calling GetRights for {classSecurityAttribute.TokenName}");
                    // Rights are threaded through every non-"@" attribute in turn, so the order of
                    // ClassSecurityAttributes matters: if the first grants CanView|CanModify and a
                    // later one matches an exclusion of CanModify, the result is CanView.
                    rights = GetRights(wvObject, classSecurityAttribute, rights);
                    LoggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Detailed, () => $"{classSecurityAttribute.TokenName}: rights resolved from object ID {wvObject.ID} of class {wvObject.ClassID}: {rightsToString((long)rights)}");


                }

                // Rights resolved for a parent object are saved in the session with this class's
                // ID; the value read back later is whatever was last set under these two names.
                if (resolveType == ResolveRightsType.ParentObject) {
                    SessionStateService.SetRuntimeVariable(this._session, "_$rmTokenSecClassID", _wvClass.ID);
                    SessionStateService.SetRuntimeVariable(this._session, "_$rmTokenSecObjRights", rights);
                    LoggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.VeryDetailed, () => $"Saved parent object rights for class {_wvClass.ID}: {rightsToString((long)rights)}");
                } else if (wvObject.ActiveStatus == ObjectStatus.NotVoided) {
                    object classSec = null;
                    bool classSecExists = SessionStateService.TryGetRuntimeVariable(this._session, "_$rmTokenSecClassID", out classSec);
                    // The saved class ID comes back as an object, so Convert.ToInt64 is used
                    // before comparing it with ClassID.
                    if ((classSecExists) && (Convert.ToInt64(classSec) == wvObject.ClassID)) {
                        object objRights = null;
                        if (SessionStateService.TryGetRuntimeVariable(this._session, "_$rmTokenSecObjRights", out objRights)) {
                            LoggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.VeryDetailed, () => $"Applying parent rights to child: {rightsToString((long)rights)} -> {rightsToString((long)(rights | (AccessRight)objRights))}");
                            // Parent rights are OR-ed in, and ApplyRights still ANDs the result
                            // with the caller's rights.
                            rights |= (AccessRight)objRights;
                        }
                    }
                }
                // Guarded because this overload formats its arguments eagerly instead of through a
                // lambda.
                if (LoggingHelper.Logging) {
                    LoggingHelper.WriteToLog("Final rights resolved for object ID {0} of class {1} -> {2}", wvObject.ID, wvObject.ClassID, rightsToString((long)rights));
                }
            }
            return rights;
        }

        /// <summary>
        /// Walks the association address from one object via the ObjectService, scoped to this
        /// resolver's session.
        /// </summary>
        protected ICoreObjectList<IObject> GetAssociatedObjects(IObject wvObject, string address) {
            return ObjectService.GetAssociatedObjects(_session, wvObject, address);
        }

		/// <summary>
		/// Flattens the associated objects of every object in the list into one list; duplicates
		/// are kept and an empty input gives an empty list.
		/// </summary>
		protected List<IObject> GetAssociatedObjects(IEnumerable<IObject> list, string address) {
			List<IObject> retVal = new List<IObject>();
			foreach (IObject obj in list) {
				retVal.AddRange(this.GetAssociatedObjects(obj, address));
			}

			return retVal;
		}

		/// <summary>
		/// Finds the object whose ID is securityValue in the class an address leads to. The address
		/// must start with ':'; otherwise an ApplicationException is thrown. After the colon is
		/// stripped, the first segment names the association class.
		/// </summary>
		protected IObject GetObjectBySecurityValue(long rootClassID, long securityValue, string address) {
			if (address.StartsWith(":")) {
				address = address.Substring(1);
			}
			else {
				StringBuilder msg = new StringBuilder(192);
				msg.AppendFormat("The address ({0}) for the Class security attribute is configured incorrectly. ", address);
				msg.AppendFormat("The address must contain an association Class prefixed with a colon (':')");
				throw new ApplicationException(msg.ToString());
			}

			// Example: ":A:B" becomes ["A","B"] and the target class is B's associated class for
			// A; ":A" becomes ["A"] and the target class is A's associated class for rootClassID.
			string[] associations = address.Split(new Char[] { ':' });
			// FindClass(string) throws when the name resolves nowhere, so a bad segment ends
			// resolution with that message.
			IClass associationClass = FindClass(associations[0]);
			if (associationClass == null) {
				StringBuilder msg = new StringBuilder();
				msg.AppendFormat("Unable to find an association Class ({0}) while resolving security attributes for Class: {1} and DataAddress: {2}", associations[0], rootClassID, address);
				throw new ApplicationException(msg.ToString());
			}

			long associatedClassId = -1;
			if (associations.Length > 1) {
				IClass nextClass = FindClass(associations[1]);
				if (nextClass != null) {
					associatedClassId = nextClass.GetAssociatedClassId(associationClass.ID);
				}
			} else {
				associatedClassId = associationClass.GetAssociatedClassId(rootClassID);
			}

			// FindClass(long) throws if the computed class ID has no class in this data source.
			IClass objectClass = FindClass(associatedClassId);
			return ObjectProvider.GetObject(this._session, objectClass, securityValue, GetObjectFlags.None);
		}

        /// <summary>
        /// Applies every user security attribute whose token name matches this class attribute and
        /// whose data value matches the object. Exclusions clear their bits and other matches set
        /// them, so the order of user attributes matters: an exclusion of CanView followed by a
        /// grant of CanView leaves CanView set.
        /// </summary>
        private AccessRight GetRights(IObject wvObject, ClassSecurityAttribute classSecurityAttribute,
            AccessRight currentRights) {
            LoggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.VeryDetailed, () => $"GetRights: object ID {wvObject.ID} of class {wvObject.ClassID}.  Current rights: {rightsToString((long)currentRights)}");
            AccessRight rights = currentRights;

			// The user's attributes are fetched again for each class attribute processed.
			ICoreObjectList<IUserSecurityAttribute> userSecurityAttributes = UserSecurityAttributeProvider.GetUserSecurityAttributes(this._session);
                Boolean useInheritance = true;
            // The object is tested directly only when it belongs to the attribute's class or
            // extends it; otherwise testUserSecurityAttribute receives true for its isParentObject
            // parameter and reads the address relative to a parent.
            if (wvObject.ClassID == classSecurityAttribute.ClassID || wvObject.Class.CanExtend(classSecurityAttribute.ClassID)) {
                useInheritance = false;
            }

            foreach (UserSecurityAttribute userSecurityAttribute in userSecurityAttributes) {
                // Token names are compared with ==, an ordinal and case-sensitive match.
                if ((userSecurityAttribute.TokenName == classSecurityAttribute.TokenName)
                    && (testUserSecurityAttribute(wvObject, useInheritance, userSecurityAttribute, classSecurityAttribute))) {
                        AccessRight origRights = rights;

                        if (userSecurityAttribute.IsExclusion) {
                        // The complement is taken on the int value. Example: rights
                        // CanView|CanModify with an excluded CanModify leaves CanView.
                        AccessRight opposite = (AccessRight)~((int)userSecurityAttribute.Rights);
                        rights &= opposite;
                    } else {
                        rights |= userSecurityAttribute.Rights;
                    }
                    LoggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Verbose, () => $"Rights for USER SA {userSecurityAttribute.TokenName}[{userSecurityAttribute.DataValue}], UG {UserSecurityAttributeProvider.GetUserGroupName(_session, userSecurityAttribute)} (#{userSecurityAttribute.UserGroupNum}) applied. Delta: {rightsToString((long)origRights)} -> {rightsToString((long)rights)}");

                }
            }
            if(LoggingHelper.Logging)
            {
                LoggingHelper.WriteToLog("GetRights: Final rights for object ID {0}: {1}", wvObject.ID, rightsToString((long)rights));
            }
            return rights;
        }

        /// <summary>
        /// Decides whether one user attribute's data value matches the object at the class
        /// attribute's data address. Addresses with ':' walk associations and compare object IDs;
        /// plain addresses read an attribute value from the object. GetDataValue runs first, so a
        /// malformed macro throws before any address is read.
        /// </summary>
        private Boolean testUserSecurityAttribute(IObject wvObject, bool isParentObject, UserSecurityAttribute userSecurityAttribute, ClassSecurityAttribute classSecurityAttribute) {
            IAttributeValue fieldValue;

            // The userSA for the object being tested has a dataValue.  In the cfg window its what we plug into the Search Value field.
            // Special case:
            //  "*" = wildcard.  Matches every object.
            SecurityAttributeDataValue resolvedDataValue = GetDataValue(userSecurityAttribute);
            if (string.Compare(resolvedDataValue.Value, "*") == 0) {
                return true;
            }


            // The above if block is a special case.  After that the dataAddress for the ClassSecAT being tested is processed.

            String dataAddress = classSecurityAttribute.DataAddress;
            // How a ':' address is walked: a direct object uses it whole. For a parent,
            // "Rel.:Assoc" becomes ":Assoc" and "Rel:Assoc" becomes ":Assoc"; ":A:B" keeps only
            // ":B", and ":A" tests the object alone.
            if (dataAddress.Contains(":")) {
                ICoreObjectList<IObject> wvObjects = null;

                if (!isParentObject) {
                    wvObjects = GetAssociatedObjects(wvObject, dataAddress);
                } else if (dataAddress.Contains(".")) {
                    dataAddress = dataAddress.Substring(dataAddress.IndexOf('.') + 1);
                    wvObjects = GetAssociatedObjects(wvObject, dataAddress);

                } else if (!dataAddress.StartsWith(":")) {
                    dataAddress = dataAddress.Substring(dataAddress.IndexOf(':'));
                    wvObjects = GetAssociatedObjects(wvObject, dataAddress);
                } else {
                    int lastSeperatorChar = dataAddress.LastIndexOf(':');
                    if (lastSeperatorChar == 0) {
                        // address like ":Dispatch" so test only the object itself
                        wvObjects = new CoreObjectList<IObject>() { wvObject };
                    } else {
                        dataAddress = dataAddress.Substring(lastSeperatorChar);
                        wvObjects = GetAssociatedObjects(wvObject, dataAddress);
                    }
                }

                // A single value must parse as an Int64 object ID. If no walked object has that
                // ID, control falls through to the final return false.
                if (resolvedDataValue.Type == SecurityAttributeDataValue.DataValueType.Value) {
                    Int64 objectIDToMatch = Convert.ToInt64(resolvedDataValue.Value);
                    // Check and see if any of the retrieved objects match the objectID we are looking for
                    if (wvObjects.FirstOrDefault(obj => obj.ID == objectIDToMatch) != null) {
                        return true;
                    }
                } else {
                    // For an ID list the match succeeds as soon as any listed ID appears among the
                    // walked objects; an empty list never matches.
                    foreach (IObject obj in resolvedDataValue.List) {
                        if (wvObjects.FirstOrDefault(listobj => listobj.ID == obj.ID) != null) {
                            return true;
                        }
                    }
                    return false;
                }
                
            } else {
                // Check to make sure we are using a valid attribute of @. To do this, we can make sure the match field exists
                // on the parent object.

                // This case is for class securities only, which will happen whenever isParentObject == true
                if (isParentObject) {
                    // For a parent, the part before '.' must name an object association attribute
                    // on the class attribute's class that relates to the object's class or a class
                    // it extends. Example: "Owner.Status" checks "Owner" and then reads "Status";
                    // "Owner" alone reads the object ID column.
                    String attributeRelatedClassName = String.Empty;
                    if (dataAddress.Contains(".")) {
                        attributeRelatedClassName = dataAddress.Substring(0, dataAddress.IndexOf('.'));
                        dataAddress = dataAddress.Substring(dataAddress.IndexOf('.') + 1);
                    } else {
                        attributeRelatedClassName = dataAddress;
                        dataAddress = (string)rmobject.Columns.OBJECTID;
                    }

                    IAttribute relatedAttribute = ClassProvider.FromID(_session.DataSourceName, classSecurityAttribute.ClassID).Attributes.Find(attributeRelatedClassName);
                    if (relatedAttribute == null) {
                        return false;
                    }

                    // Only an object association attribute can relate the class to the object being tested.
                    if (relatedAttribute.Type != AttributeType.ObjectAssociation) {
                        return false;
                    }

                    if (relatedAttribute.RelatedClassID != wvObject.ClassID) {
                        // The related class must be the object's class or one it extends
                        if (!wvObject.Class.CanExtend(relatedAttribute.RelatedClassID)) {
                            return false;
                        }
                    }
                }

                // dataAddress now holds only the attribute name to read from the object being
                // tested.
                fieldValue = wvObject.GetAttributeValue(dataAddress);
                // Field value is null if the security attribute data address doesn't exist anymore
                if (fieldValue == null) {
                    // If the search value is set to $NULL for this user attribute sa, match it
                    if (resolvedDataValue.Type == SecurityAttributeDataValue.DataValueType.NullValue) {
                        return true;
                    }
                    // Otherwise, no worries, return no match
                    return false;
                }

                // Each list object's ID is turned into its decimal string and compared exactly
                // with the field's string value.
                if (resolvedDataValue.Type == SecurityAttributeDataValue.DataValueType.IdList) {
                    // check if the value of this field is equal to any of the list values
                    foreach (IObject listObj in resolvedDataValue.List) {
                        if (string.Compare(listObj.ID.ToString(), fieldValue.Value) == 0) {
                            return true;
                        }
                    }
                }
                else {
                    // A Value or NullValue data value reaches here with a non-null field.
                    // NullValue carries an empty Value, so it then matches only a field whose
                    // value is an empty string.
                    String fieldValueStr = fieldValue.Value;
                    // See if its a wildcard which means for this sa, test all objects by transferring the user right.
                    if (string.Compare(fieldValueStr, "*") == 0) {
                        return true;
                    }
                    // Boolean fields compare the typed value against the user value normalised by
                    // StandardizeBooleanLiteral, not the raw text.
                    if (fieldValue.Attribute.Type == AttributeType.Boolean) {
                        var attributeBool = fieldValue as AttributeValueBoolean;
                        if (attributeBool.ActualValue == WorkViewUtility.StandardizeBooleanLiteral(resolvedDataValue.Value)) {
                            return (true);
                        }
                    } else {
                        // Other types compare as text, ignoring case, so "open" matches "OPEN".
                        if (string.Compare(fieldValueStr, resolvedDataValue.Value, true) == 0) {
                            LoggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Verbose, () => $"Comparing values: {fieldValue.Value} = {getLoggableValue(resolvedDataValue)}: MATCH");
                            return true;
                        } else {
                            LoggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Verbose, () => $"Comparing values: {fieldValue.Value} = {getLoggableValue(resolvedDataValue)}: NO MATCH!");
                        }
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// Lets the null marker show as NULL in log lines; an ID list shows its Value, which stays
        /// an empty string.
        /// </summary>
        private String getLoggableValue(SecurityAttributeDataValue dataValue) {
            if (dataValue.Type == SecurityAttributeDataValue.DataValueType.NullValue) {
                return "NULL";
            } else {
                return dataValue.Value;
            }
        }


        /// <summary>
        /// Parses a user data value. Only a first character '~', or the prefix "%#" that is
        /// rewritten to '~' with '#', starts a macro; shorter or other strings are literal Values.
        /// The second character is uppercased, so "~u" works like "~U".
        /// </summary>
        protected SecurityAttributeDataValue GetDataValue(IUserSecurityAttribute userSecurityAttribute)
        {
            SecurityAttributeDataValue dataValue = new SecurityAttributeDataValue();
            string dataValueSA = userSecurityAttribute.DataValue;
            char ch1 = ' ';
            char ch2 = ' ';
            if (dataValueSA.Length >= 2) {
                ch1 = dataValueSA[0];
                ch2 = Char.ToUpperInvariant(dataValueSA[1]);
                if ((ch1 == '%') && (ch2 == '#')) {
                    ch1 = '~';
                }
            }

            if (ch1 == '~') {
                switch (ch2) {
                    // "~U" yields the user name. Any '#' in the string yields the numeric user ID
                    // instead, and any '-' as well negates it, so for user ID 42 the value "~U#-"
                    // gives "-42".
                    case 'U':
                        // A '#' in the token resolves to the user's ID, otherwise to the user name.
                        if (dataValueSA.IndexOf("#") != -1) {
                            Int64 userID = _session.User.ID;
                            if (dataValueSA.IndexOf('-') != -1) {
                                userID = 0 - userID;
                            }
                            dataValue.Value = userID.ToString();
                            dataValue.Type = SecurityAttributeDataValue.DataValueType.Value;
                        } else {
                            dataValue.Value = this._session.User.Name;
                            dataValue.Type = SecurityAttributeDataValue.DataValueType.Value;
                        }
                        break;
                    case '#':     //obj
                    case 'I':
                        // '#' (from "~#" or "%#") uses the identity base object; 'I' uses the
                        // identity objects, which may already be reached through the identity
                        // association.
                        bool isBaseObjOp = (dataValueSA[1] == '#');
                        int found = dataValueSA.IndexOf(":");
                        // With a ':' the text from the first colon is an association address
                        // walked from each identity object, fetched again with FillMinimalCache,
                        // and the combined results form the ID list.
                        if (found >= 0) {
                            string dataAddress = dataValueSA.Substring(found);
                            ICoreObjectList<IObject> objectIdentityParents = isBaseObjOp ? GetUserIdentityBaseObject() : GetUserIdentityObjects();

                            // get the related object type.
                            CoreObjectList<IObject> objectIdentityAssoc = new CoreObjectList<IObject>();
                            foreach (IObject objParent in objectIdentityParents) {
                                IObject retrievedObjRelationships = ObjectProvider.GetObject(_session, objParent.Class, objParent.ID, GetObjectFlags.FillMinimalCache);
                                objectIdentityAssoc.AddRange(GetAssociatedObjects(retrievedObjRelationships, dataAddress));
                            }
                            dataValue.Type = SecurityAttributeDataValue.DataValueType.IdList;
                            dataValue.List = objectIdentityAssoc;
                        } else {
                            ICoreObjectList<IObject> userIdentityObjects = isBaseObjOp ? GetUserIdentityBaseObject() : GetUserIdentityObjects();

                            int attributeNamePos = dataValueSA.IndexOf('.');
                            // A '.' after the first character means an attribute name follows;
                            // this needs exactly one identity object and yields that attribute's
                            // value as a single Value. Otherwise the identity objects themselves
                            // become the ID list.
                            if (attributeNamePos > 0)
                            {
                                if (userIdentityObjects.Count != 1)
                                {
                                    StringBuilder identityError = new StringBuilder();
                                    identityError.Append("Unable to resolve the 'Identity' string to a single Object.");
                                    throw new ApplicationException(identityError.ToString());
                                }
                                IObject userIdentityObject = userIdentityObjects[0];
                                IObject retrievedObject = ObjectProvider.GetObject(_session, userIdentityObject.Class, userIdentityObject.ID, GetObjectFlags.FillMinimalCache);
                                // the identity was configured as an attribute expression, so use the value of that attribute
                                string attributeName = dataValueSA.Substring(attributeNamePos + 1);
                                IAttributeValue identityValue = retrievedObject.GetAttributeValue(attributeName);
                                dataValue.Value = identityValue.Value;
                                dataValue.Type = SecurityAttributeDataValue.DataValueType.Value;
                            }
                            else
                            {
                                dataValue.List = userIdentityObjects;
                                dataValue.Type = SecurityAttributeDataValue.DataValueType.IdList;
                            }
                        }
                        break;
                    
                    // "~{Name}" reads the session runtime variable Name, taken from index 2 up to
                    // the first '}'. A missing '}' or a missing variable throws.
                    case '{':       //runtime variable
                        int variablenameEndsAt = dataValueSA.IndexOf("}");
                        if (variablenameEndsAt < 0) {
                            throw new Exception("Security Attribute not configured properly.");
                        }
                        string variableName = dataValueSA.Substring(2, variablenameEndsAt - 2);
                        object value = null;
                        
                        
                        bool variableExists = SessionStateService.TryGetRuntimeVariable(this._session, variableName, out value);
                        if (!variableExists)
                        {
                            throw new Exception(string.Format("Failed to find specified Sec Attr runtime variable ({0}).", variableName));
                        }

                            // If the string is in the format: "value:x" then we
                            // strip off the "value:" and we have the value.  This allows
                            // runtime variables to contain more expressions than just a value
                        string TokenValue = Convert.ToString(value);
                        if (!String.IsNullOrEmpty(TokenValue)) {
                            if (TokenValue.StartsWith("value:")) {
                                dataValue.Value = TokenValue.Substring(TokenValue.IndexOf(":") + 1);
                                dataValue.Type = SecurityAttributeDataValue.DataValueType.Value;
                            } else if (TokenValue.StartsWith("objectIDs:")) {
                                string objectIDs = TokenValue.Substring(TokenValue.IndexOf(":") + 1);
                                // handle multiple values
                                if (objectIDs.Contains(",")) {
                                    CoreObjectList<IObject> objs = new CoreObjectList<IObject>();
                                    String[] allIds = objectIDs.Split(',');
                                    // Every comma-separated piece must parse as an Int64 or the
                                    // whole value fails. Each object is fetched with a placeholder
                                    // class of ID 0 because only its ID is known.
                                    foreach (var idstr in allIds) {
                                        long objectID = 0;
                                        if (Int64.TryParse(idstr, out objectID)) {
                                            objs.Add(ObjectProvider.GetObject(_session, CreateDummyClass(0), objectID, GetObjectFlags.None));
                                        } else {
                                            throw new ApplicationException($"Error resolving security attributes; the list of identity objects could not be resolved. ({TokenValue})");
                                        }
                                    }
                                    dataValue.List = objs;
                                    dataValue.Type = SecurityAttributeDataValue.DataValueType.IdList;
                                } else {
                                    dataValue.Value = TokenValue.Substring(TokenValue.IndexOf(":") + 1);
                                    dataValue.Type = SecurityAttributeDataValue.DataValueType.Value;
                                }
                            } else {
                                dataValue.Value = TokenValue;
                                dataValue.Type = SecurityAttributeDataValue.DataValueType.Value;
                            }
                        } else {
                            // If value is null or empty just assign the value and do not throw an exception
                            dataValue.Value = TokenValue;
                            dataValue.Type = SecurityAttributeDataValue.DataValueType.Value;
                        }

                        break;

                    // Only the first two characters are checked, so any string starting "~N" or
                    // "~n" becomes the null marker with an empty Value.
                    case 'N':   // $NULL
                        dataValue.Value = "";
                        dataValue.Type = SecurityAttributeDataValue.DataValueType.NullValue;
                        break;

                    default:
                        // Any other character after '~' is rejected, so a literal value cannot
                        // begin with '~' followed by an unknown letter.
                        throw new ApplicationException("Unknown security attribute macro: " + dataValueSA);
                }
            }
            else {
                dataValue.Value = dataValueSA;
                dataValue.Type = SecurityAttributeDataValue.DataValueType.Value;
            }
            return (dataValue);
        }

        /// <summary>
        /// Looks the name up in the WorkView context first and then in the application of this
        /// resolver's class. It never returns null; the error names both the missing class and this
        /// class.
        /// </summary>
        private IClass FindClass(string className) {
            IClass wv_class = _dataObjectHelper.WorkViewContext.GetClass(this._session, className);
            if (wv_class == null) {
                IApplication wv_app = _dataObjectHelper.WorkViewContext.GetApplication(this._session, this._wvClass, false);
                if (wv_app != null) {
                    wv_class = wv_app.Classes.Find(className);
                }
            }

            if (wv_class == null) {
                StringBuilder msgStr = new StringBuilder(128);
                msgStr.AppendFormat("Error resolving security attributes; could not find Class: '{0}' ", className);
                msgStr.AppendFormat("in configured address for Class: '{0} ({1})'", this._wvClass.Name, this._wvClass.ID);
                throw new ApplicationException(msgStr.ToString());
            }
            return wv_class;
        }

        /// <summary>
        /// Resolves a class ID in the session's data source and throws instead of returning null.
        /// </summary>
        private IClass FindClass(long id) {
            IClass wv_class = ClassProvider.FromID(this._session.DataSourceName, id);
            if (wv_class == null) {
                StringBuilder msgStr = new StringBuilder(128);
                msgStr.AppendFormat("Error resolving security attributes; could not find Class ID: '{0}' ", id);
                msgStr.AppendFormat("in configured address for Class: '{0} ({1})'", this._wvClass.Name, this._wvClass.ID);
                throw new ApplicationException(msgStr.ToString());
            }
            return wv_class;
        }



        /// <summary>
        /// Formats rights as pipe-separated names. Example: CanView|CanModify gives
        /// "CanView|CanModify"; Exclude|CanView gives "Exclude(CanView)"; Exclude alone gives
        /// "Exclude()"; zero or only unnamed bits give "None".
        /// </summary>
        private string rightsToString(long rights) {
            StringBuilder retStr = new StringBuilder(50);
            if ((rights & (long)AccessRight.CanView) != 0) {
                retStr.Append("CanView|");
            } if ((rights & (long)AccessRight.CanCreate) != 0) {
                retStr.Append("CanCreate|");
            } if ((rights & (long)AccessRight.CanModify) != 0) {
                retStr.Append("CanModify|");
            } if ((rights & (long)AccessRight.CanDelete) != 0) {
                retStr.Append("CanDelete|");
            } 
            if ((rights & (long)AccessRight.CanViewHistory) != 0) {
                retStr.Append("CanViewHistory|");
            }
            if ((rights & (long)AccessRight.Exclude) != 0) {
                // Drops the trailing '|' so the wrapped names close cleanly inside the
                // parentheses.
                if (retStr.Length > 0) {
                    retStr.Length -= 1;
                }
                retStr.Insert(0, "Exclude(");
                retStr.Append(")|");
            }
            // Removes the last separator, or marks an empty result as None.
            if (retStr.Length > 0) {
                retStr.Length -= 1;
            } else {
                retStr.Append("None");
            }

            return retStr.ToString();
        }

        /// <summary>
        /// Builds an in-memory Class from a minimal rmclass record holding only the ID and a fixed
        /// name, so objects can be requested by ID when their real class is unknown.
        /// </summary>
        private IClass CreateDummyClass(long classID) {
            rmclass classProps = new rmclass() {
                classid = classID
                ,
                classname = "dummy class"
            };
            return new Class(_session.DataSourceName, classProps, this._dataObjectHelper, this._securityResolverFactory, this._objectDataAccess);
        }

        #region Nested Classes

        /// <summary>
        /// Result of GetDataValue: Type decides whether Value (Value and NullValue) or List
        /// (IdList) is meaningful. Value starts as an empty string.
        /// </summary>
        protected class SecurityAttributeDataValue {
            private ICoreObjectList<IObject> _list;
            private string _value = string.Empty;

            public enum DataValueType {
                Value,
                IdList,
                NullValue
            }

            public SecurityAttributeDataValue() : base() {
            }

            public SecurityAttributeDataValue(DataValueType type, string value) {
                this.Type = type;
                this.Value = value;
            }

            public DataValueType Type { get; set; }

            public string Value {
                get {
                    return _value;
                }
                set {
                    _value = value;
                }
            }

            /// <summary>
            /// Reading List throws unless Type is IdList and creates an empty list when none was
            /// set. The setter does not check Type, which is why GetDataValue can assign List
            /// before Type.
            /// </summary>
            public ICoreObjectList<IObject> List {
                get {
                    if (this.Type != DataValueType.IdList) {
                        throw new ApplicationException("The security attribute data value is a list of Objects, NOT a single value. Use the property 'Value' instead.");
                    }
                    if (_list == null) {
                        _list = new CoreObjectList<IObject>();
                    }
                    return _list;
                }
                set {
                    _list = value;
                }
            }


        }

        /// <summary>
        /// AssociationParentObject acts like ParentObject for "@" tokens and like Object after the
        /// loop, because only ParentObject saves its rights.
        /// </summary>
        private enum ResolveRightsType {
            Object,
            ParentObject,
            AssociationParentObject
        }

        #endregion


		/// <summary>
		/// Application that owns this resolver's class; it supplies the identity string, its
		/// classes and the ID used in the identity cache names.
		/// </summary>
		protected IApplication GetApplication() {
			return this._dataObjectHelper.WorkViewContext.GetApplication(this._session, this._wvClass, false);
		}

		/// <summary>
		/// Resolves the objects identifying the current user from the application's
		/// "ClassName.AttributeName[:association]" identity string. An empty string gives an empty
		/// list. Otherwise the result is cached per application in a session runtime variable, so
		/// later calls in the session skip every lookup.
		/// </summary>
		protected ICoreObjectList<IObject> GetUserIdentityObjects() {

            CoreObjectList<IObject> coreObjects = new CoreObjectList<IObject>();
            ICoreObjectList<IObject> coreObjectIdentity = coreObjects;
            IApplication wvApp = this.GetApplication();

            string identityString = wvApp.UserIdentity;
            if (String.IsNullOrEmpty(identityString)) {
                return coreObjectIdentity;
            }

            object objectValue = null;
            if (SessionStateService.TryGetRuntimeVariable(this._session, string.Format("UserIdentity_{0}", this.GetApplication().ID), out objectValue)) {
				coreObjectIdentity = objectValue as CoreObjectList<IObject>;
            } else {
                // First case lets verify that the string contains a '.' because it might not
                int attNamePos = identityString.IndexOf('.');
                // The '.' must exist and not be the first character; "Employee" or ".Login"
                // throws, while "Employee.Login" parses.
                if (attNamePos <= 0) {
                    StringBuilder identityError = new StringBuilder(192);
                    identityError.AppendFormat("The configured 'Identity' string [{0}] is in an incorrect format. ", identityString);
                    identityError.AppendFormat("The correct format should be: ClassName.AttributeName");
                    throw new ApplicationException(identityError.ToString());
                }

                string identityClassName = identityString.Substring(0, attNamePos);
                string identityAttributeName = identityString.Substring(attNamePos + 1);

                // Remove the association to be walked later
                string addressToAssociatedClass = string.Empty;
                int associationSplitPos = identityAttributeName.IndexOf(':');
                // The ':' stays in the address. Example: "Login:Manager" leaves attribute "Login"
                // and address ":Manager".
                if (associationSplitPos > 0) {
                    addressToAssociatedClass = identityAttributeName.Substring(associationSplitPos);
                    identityAttributeName = identityAttributeName.Remove(associationSplitPos);
                }

                //Get the Class and the Attribute that we are looking for
                IClass identityClass = wvApp.Classes.Find( identityClassName );
                if( identityClass == null) {
                    throw new ApplicationException(string.Format("Unable to find a Class with name: '{0}', in the Application: '{1}'", identityClassName, wvApp.Name));
                }
                IAttribute identityAttribute = identityClass.Attributes.Find(identityAttributeName);
                if (identityAttribute == null) {
                    throw new ApplicationException(string.Format("Unable to find an Attribute with name: '{0}', in the Class: '{1}'", identityAttributeName, identityClassName));
                }

                // A setting in WorkView/Identity String did not match the user object,
                // however would have been a case-insensitive match in an underlying SimpleSearch query execution.
                List<Int64> identityObjectIds = LegacyWorkView.Module_GetObjectIDsByValue(this._session, identityAttribute, this._session.User.Name, 2);
                // Exactly one object may hold the user's name in the identity attribute; none or
                // several throws.
                if (identityObjectIds.Count == 0) {
                    StringBuilder identityError = new StringBuilder(192);
                    identityError.AppendFormat("Unable to find an Object with an Attribute value set to: '{0}'. ", this._session.User.Name);
                    identityError.AppendFormat("Verify that your 'Identity' string is correct and that one Object is configured with the current Users username.");
                    throw new ApplicationException(identityError.ToString());
                }
                if (identityObjectIds.Count > 1) {
                    StringBuilder identityError = new StringBuilder(256);
                    identityError.AppendFormat("Unable to determine the 'Identity' Object because multiple Objects were found with Attribute value set to: '{0}'. ", this._session.User.Name);
                    identityError.AppendFormat("Verify that your 'Identity' string is correct and that one Object is configured with the current Users username.");
                    throw new ApplicationException(identityError.ToString());
                }
                CoreObjectList<IObject> iListOjb = new CoreObjectList<IObject>();
                iListOjb.Add(ObjectProvider.GetObject(this._session, identityAttribute.Class, identityObjectIds[0], GetObjectFlags.None));

                // Retrieve the PRE-association object
                // Essentially, this is the base object in the Identity string
                IObject retrievedObject = iListOjb.First();

				// The base object is cached before any association is walked, so
				// GetUserIdentityBaseObject can read it even when the identity result is an
				// associated list.
				this.SessionStateService.SetRuntimeVariable(this._session, string.Format("UserIdentityBase_{0}", this.GetApplication().ID), iListOjb);

                // If the address is empty then return the single Object without associations
                if (String.IsNullOrEmpty(addressToAssociatedClass)) {
                    coreObjects.Add(retrievedObject);

                } else {
                    // Get the Object
                    IObject userIdentityObject = ObjectProvider.GetObject(this._session, identityClass, retrievedObject.ID, GetObjectFlags.FillMinimalCache);

                    coreObjectIdentity = GetAssociatedObjects(userIdentityObject, addressToAssociatedClass);

                }

				// Caches either the base object or the associated objects under the
				// application-specific name read at the top of this method.
				this.SessionStateService.SetRuntimeVariable(this._session, string.Format("UserIdentity_{0}", this.GetApplication().ID), coreObjectIdentity);

            }

            return coreObjectIdentity;
		}

		/// <summary>
		/// Returns the cached identity base object for this application. If it is missing,
		/// GetUserIdentityObjects runs once to fill the cache; if it is still missing, an empty
		/// list is returned, as it is for an empty identity string.
		/// </summary>
		protected ICoreObjectList<IObject> GetUserIdentityBaseObject() {
            if (string.IsNullOrEmpty(GetApplication().UserIdentity)) {
                return new CoreObjectList<IObject>();

            }

            ICoreObjectList<IObject> identityBaseObject = null;
            object objectValue = null;
            if (!this.SessionStateService.TryGetRuntimeVariable(this._session, string.Format("UserIdentityBase_{0}", this.GetApplication().ID), out objectValue)) {
                this.GetUserIdentityObjects();
                if (!this.SessionStateService.TryGetRuntimeVariable(this._session, string.Format("UserIdentityBase_{0}", this.GetApplication().ID), out objectValue)) {
                    identityBaseObject = new CoreObjectList<IObject>();
                }
            }

            if (objectValue != null) {
                identityBaseObject = objectValue as ICoreObjectList<IObject>;
            }

            return identityBaseObject;
		}

	}
}
