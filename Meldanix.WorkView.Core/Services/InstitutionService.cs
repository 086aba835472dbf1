/*
 * Answers institution questions for WorkView sessions: whether institutions apply to a data source
 * and class, which institution a user belongs to or inserts data into, and whether an object
 * references items of another institution. Super users, including every service account, can pick
 * an effective institution. That choice is held in a static dictionary keyed by user ID and shared
 * by all instances, and setting, reading and removing it all lock that dictionary. A super user
 * must have called SetEffectiveInstitutionForSuperUser before GetInstitutionForDataInsert, or that
 * call throws.
 */
using Meldanix.Common;
using Meldanix.Providers;
using Meldanix.WorkView.Internal;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Meldanix.WorkView.Core.Services
{
    public class InstitutionService : IInstitutionService
    {
        public InstitutionService(
            IProviderAccess providerAccess,
            ISystemPropertiesProvider systemPropertiesProvider,
            ILegacyWorkView legacyWorkView)
        {
            Guard.VerifyArgumentNotNull(providerAccess, nameof(providerAccess));
            Guard.VerifyArgumentNotNull(systemPropertiesProvider, nameof(systemPropertiesProvider));
            Guard.VerifyArgumentNotNull(legacyWorkView, nameof(legacyWorkView));

            _providerAccess = providerAccess;
            _systemPropertiesProvider = systemPropertiesProvider;
            _legacyWorkView = legacyWorkView;
        }

        private Meldanix.WorkView.Providers.IClassProvider ClassProvider
        {
            get { return _providerAccess.ClassProvider; }
        }

        private Meldanix.WorkView.Providers.IObjectProvider ObjectProvider
        {
            get { return _providerAccess.ObjectProvider; }
        }

        /// <summary>
        /// Returns false at once when a class is given that does not support institutions. With no
        /// class, or a supporting one, the answer depends only on the data source's
        /// InstitutionLevel being WorkView.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsInstitutionalLevel3(string dataSourceName, IClass wvClass = null)
        {
            // Ensure Institutions are supported on the provided class, if even provided.
            if (wvClass != null && !wvClass.SupportsInstitutions)
            {
                return false;
            }

            return (_systemPropertiesProvider.GetSystemProperties(dataSourceName).InstitutionLevel == InstitutionLevel.WorkView);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsInstitutionalLevel3(ISession session, IClass wvClass = null)
        {
            return IsInstitutionalLevel3(session.DataSourceName, wvClass);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetUsersInstitutionID(ISession session)
        {
            return session.User.InstitutionID;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsInstitutionalSuperUser(ISession session)
        {
            // The service account used by Unity does not need to be used within the context of an institution.
            // Always grant Unity the super user privileges
            if (session.User.IsServiceAccount)
            {
                return true;
            }
            
            // Other users are looked up in the legacy user settings by this data source and user
            // ID.
            return _legacyWorkView.UserSettings_InstitutionalSuperUser(session.DataSourceName, session.UserID);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetInstitutionForDataInsert(ISession session)
        {
            // Example: a super user whose effective institution was set to 42 inserts into 42,
            // while an ordinary user inserts into their own InstitutionID whatever the map holds.
            if (IsInstitutionalSuperUser(session))
            {
                return GetEffectiveInstitutionForSuperUser(session, true);
            }
            else
            {
                return session.User.InstitutionID;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetEffectiveInstitutionForSuperUser(ISession session, bool throwExeptionOnNull = false)
        {
            lock (_mapUserIDToEffectiveInstitutionID)
            {
                long institutionID;
                // Keyed by user ID only, so one effective institution applies to every session of
                // that user until it is replaced or removed.
                if (_mapUserIDToEffectiveInstitutionID.TryGetValue(session.User.ID, out institutionID))
                {
                    return institutionID;
                }
                else
                {
                    if (throwExeptionOnNull)
                    {
                        throw new Exception("Super user does not have an effective institution set.");
                    }
                    // Without the throw flag, callers get the -1 sentinel and must test for it.
                    return EFFECTIVE_SUPERUSER_INSTITION_NOT_SET;
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetEffectiveInstitutionForSuperUser(ISession session, long institution)
        {
            lock (_mapUserIDToEffectiveInstitutionID)
            {
                // Overwrites any earlier choice for this user.
                _mapUserIDToEffectiveInstitutionID[session.User.ID] = institution;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RemoveEffectiveInstitutionForSuperUser(ISession session)
        {
            lock (_mapUserIDToEffectiveInstitutionID)
            {
                _mapUserIDToEffectiveInstitutionID.Remove(session.User.ID);
            }
        }

        /// <summary>
        /// Finds the first record attribute being given a value whose referenced item lies in a
        /// class at institution level 3 and belongs to a different institution than wvObject.
        /// Returns that item's institution as a string and the attribute's display name, or null
        /// when every such reference matches. Example: a parent in institution 5 referencing an
        /// item in institution 7 returns ("7", display name).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Tuple<string, string> PerformMatchingInstitutionAttributeCheck(IObject wvObject, IClass cls, IAttributeValueList attributeValues)
        {
            var parentObjectInstitutionId = wvObject.Institution;

            Tuple<string, string> rObId = null;
            foreach (IAttributeValue av in attributeValues)
            {
                if ((av.IsBlank) || (av.Value == null))
                {
                    // a new value isn't being set for this attribute, move on.
                    continue;
                }
                IAttribute attr = av.Attribute;
                if (attr.Type != AttributeType.Record)
                {
                    // this attribute is not a record, so it could not possibly be item reference.
                    continue;
                }
                IClass relatedClass = ClassProvider.FromID(wvObject.Session.DataSourceName, attr.RelatedClassID);
                if (!IsInstitutionalLevel3(wvObject.Session, relatedClass))
                {
                    // the related class is not institutional level 3, it can't be used in the check.
                    continue;
                }
                // A record attribute's value is the referenced object's ID; the object is loaded
                // with persistence disabled to read its institution.
                IObject rObject = ObjectProvider.GetObject(wvObject.Session, relatedClass, Convert.ToInt64(av.Value), GetObjectFlags.DisablePersistence);
                if (rObject.Institution != parentObjectInstitutionId)
                {
                    // this is what we're looking for... an item reference with a different institution!
                    rObId = new Tuple<string, string>(rObject.Institution.ToString() , attr.DisplayName);
                    break;
                }
            }
            return rObId;
        }

        /// <summary>
        /// Returns -1 unless the class is at institution level 3 and the user is a super user. In
        /// that case the institution comes from the context, with a Document taking precedence over
        /// an IObject; any other context still returns -1.
        /// </summary>
        public long DetermineInstitutionFromItemContextIfSuperuser(ISession session, IClass wvClass, object context)
        {
            long objectInstitution = EFFECTIVE_SUPERUSER_INSTITION_NOT_SET;
            if (IsInstitutionalLevel3(session, wvClass) && IsInstitutionalSuperUser(session))
            {
                Meldanix.Core.Document doc = context as Meldanix.Core.Document;
                IObject wvObject = context as IObject;
                if(doc != null)
                {
                    objectInstitution = doc.Institution;
                }
                else if(wvObject != null)
                {
                    objectInstitution = wvObject.Institution;
                }
            }
            return objectInstitution;
        }
        /// <summary>
        /// Sentinel meaning no effective institution. It is also returned when no institution can
        /// be taken from an item context.
        /// </summary>
        public const long EFFECTIVE_SUPERUSER_INSTITION_NOT_SET = -1;

        // Index is the User ID, the Value is the institution ID
        private static Dictionary<long, long> _mapUserIDToEffectiveInstitutionID = new Dictionary<long, long>();

        private readonly IProviderAccess _providerAccess;
        private readonly ISystemPropertiesProvider _systemPropertiesProvider;
        private readonly ILegacyWorkView _legacyWorkView;
    }
}
