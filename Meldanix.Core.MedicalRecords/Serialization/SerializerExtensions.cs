/*
 * Extends the element-serializer builder with helpers that add values computed from each
 * serialized item. Most of them read a named property by reflection and return null when it is
 * null. The lookup helpers then convert the property to an Int64 ID and resolve it against a
 * data-source-scoped catalog or through Physician.FromID. The Session they need comes from
 * getSessionState, which looks first at the item and then at the state object passed to
 * serialization. The ROI helpers instead need an ROIRequest item and an
 * ROIRequestListSerializerState, whose precomputed lists are matched by request ID and rendered
 * with the two static serializers at the end.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Linq;
using System.Text;
using System.Reflection;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.ROI;
using DocumentType = Meldanix.Core.DocumentType;
using Meldanix.Core.MedicalRecords.Search;
using UserInfo = Meldanix.Core.UserInfo;

namespace Meldanix.Core.MedicalRecords.Serialization
{
    /// <summary>
    /// Every AddXxx method only registers a delegate through ap.AddValue and returns the builder
    /// for chaining, so the reflection and lookups run per item at serialization time, not when the
    /// serializer is built.
    /// </summary>
    public static class SerializerExtensions
    {
        /// <summary>
        /// A null Nullable&lt;T&gt; has a ToString of the empty string, so the key is still
        /// written, with "" as its value, rather than left unset.
        /// </summary>
        public static void SetNullableValue<T>(this Element element, string key, T? value)
            where T : struct
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(element, "Element");
            Meldanix.Common.Guard.VerifyArgumentNotNull(key, "Key");

            element.SetProperty(key, value.ToString());
        }

        /// <summary>
        /// The field name is both the output name and the property read, for example
        /// AddNullableValue("AdmitDate") emits the AdmitDate property under "AdmitDate".
        /// </summary>
        public static IPostAddValue<T> AddNullableValue<T>(this IAddValue<T> ap, string field)
        {
            return ap.AddValue(field, (t) =>
                {
                    PropertyInfo property = t.GetType().GetProperty(field);
                    object value = property.GetValue(t, null);
                    if (value == null)
                        return null;
                    // Nullable.GetUnderlyingType returns null for a non-nullable type, so only a
                    // DateTime? property is converted to epoch here. Every other type, plain
                    // DateTime included, goes through ToString.
                    if (Nullable.GetUnderlyingType(property.PropertyType) == typeof(DateTime))
                        value = Meldanix.Public.Utility.DateTimeToEpoch((DateTime)value);
                    return value.ToString();
                });
        }

        /// <summary>
        /// Passes a null key, which the full overload replaces with string.Empty when it looks up
        /// the localized text for an unknown user.
        /// </summary>
        public static IPostAddValue<T> AddDisplayName<T>(this IAddValue<T> ap, string name, string field)
        {
            return ap.AddDisplayName<T>(name, field, null);
        }

        /// <summary>
        /// Here name is the output key and field is the property holding the user ID. A null ID
        /// yields null, an ID not in the cached user list yields the localized ifNullUserKey text,
        /// and otherwise the user's DisplayName is returned.
        /// </summary>
        public static IPostAddValue<T> AddDisplayName<T>(this IAddValue<T> ap, string name, string field, string ifNullUserKey)
        {
            return ap.AddValue(name, (t, o) =>
            {
                Session session = getSessionState(t, o);

                PropertyInfo idProp = t.GetType().GetProperty(field);

                object value = idProp.GetValue(t, null);

                if (value == null)
                    return null;

                // Convert.ToInt64 accepts int, long or numeric-string IDs alike, so ID properties
                // of different integral types share this path.
                Int64 id = Convert.ToInt64(value);
                UserInfo user = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(id);

                if (user == null)
                    return Meldanix.Localization.Strings.GetString(ifNullUserKey ?? string.Empty);

                return user.DisplayName;
            });

        }

        /// <summary>
        /// A facility ID not found in the data source's facility list yields null, the same as a
        /// null property.
        /// </summary>
        public static IPostAddValue<T> AddFacilityName<T>(this IAddValue<T> ap, string name, string field)
        {
            return ap.AddValue(name, (t, o) =>
            {
                Session session = getSessionState(t, o);

                PropertyInfo idProp = t.GetType().GetProperty(field);

                object value = idProp.GetValue(t, null);

                if (value == null)
                    return null;

                Int64 id = Convert.ToInt64(value);
                var facility = MedicalFacility.GetMedicalFacilities(session.DataSourceName).Find(id);

                if (facility == null)
                    return null;

                return facility.Name;
            });

        }

        /// <summary>
        /// The localized STR_RC_NO_PHYSICIAN text is fetched once, when the serializer is
        /// configured, and that same string is captured for every item.
        /// </summary>
        public static IPostAddValue<T> AddPhysicianFullName<T>(this IAddValue<T> ap, string name, string field)
        {
            return ap.AddPhysicianFullName(name, field, Meldanix.Localization.Strings.GetString("STR_RC_NO_PHYSICIAN"));
        }

        public static IPostAddValue<T> AddPhysicianFullName<T>(this IAddValue<T> ap, string name, string field, string defaultValue)
        {
            return ap.AddValue(name, (t, o) =>
            {
                Session session = getSessionState(t, o);

                PropertyInfo idProp = t.GetType().GetProperty(field);
                object value = idProp.GetValue(t, null);

                if (value == null)
                    return null;

                Int64 id = Convert.ToInt64(value);

                Physician p = Physician.FromID(session, id, true);
                if (p == null)
                    return defaultValue;

                return p.FullName;
            });
        }

        /// <summary>
        /// The ID comes from the delegate rather than reflection, so there is no null check.
        /// getPhysicianID has to produce an ID for every item, and an unknown ID falls back to
        /// defaultValue.
        /// </summary>
        public static IPostAddValue<T> AddPhysicianFullName<T>(this IAddValue<T> ap, string name, string defaultValue, Func<T, Int64> getPhysicianID)
        {
            return ap.AddValue(name, (t, o) =>
            {
                Session session = getSessionState(t, o);

                Int64 id = getPhysicianID(t);
                Physician p = Physician.FromID(session, id, true);
                if (p == null)
                    return defaultValue;

                return p.FullName;
            });
        }

        /// <summary>
        /// A null property gives null but an unknown admit type ID gives an empty string, so the
        /// output still separates "no value" from "unresolved value".
        /// </summary>
        public static IPostAddValue<T> AddAdmitTypeName<T>(this IAddValue<T> ap, string name, string field)
        {
            return ap.AddValue(name, (t, o) =>
            {
                Session session = getSessionState(t, o);

                PropertyInfo idProp = t.GetType().GetProperty(field);

                object value = idProp.GetValue(t, null);

                if (value == null)
                    return null;

                Int64 id = Convert.ToInt64(value);
                var admit = AdmitType.GetAdmitTypes(session.DataSourceName).Find(id);

                if (admit == null)
                    return string.Empty;

                return admit.Name;
            });
        }

        public static IPostAddValue<T> AddDepartmentName<T>(this IAddValue<T> ap, string name, string field)
        {
            return ap.AddValue(name, (t, o) =>
            {
                Session session = getSessionState(t, o);

                PropertyInfo idProp = t.GetType().GetProperty(field);

                object value = idProp.GetValue(t, null);

                if (value == null)
                    return null;

                Int64 id = Convert.ToInt64(value);
                // Only non-system departments are searched, so the ID of a system department
                // resolves to an empty string.
                var dept = MedicalDepartment.GetNonSystemMedicalDepartments(session.DataSourceName).Find(id);

                if (dept == null)
                    return string.Empty;

                return dept.Name;
            });
        }

        /// <summary>
        /// Emits the enum member's declared name rather than its number, for example a property
        /// holding the value of Status.Closed emits "Closed".
        /// </summary>
        public static IPostAddValue<T> AddEnumName<T>(this IAddValue<T> ap, string name, string field)
        {
            return ap.AddValue(name, (t) =>
                {
                    PropertyInfo idProp = t.GetType().GetProperty(field);

                    object value = idProp.GetValue(t, null);

                    if (value == null)
                        return null;

                    return Enum.GetName(idProp.PropertyType, value);
                });
        }

        /// <summary>
        /// Always produces a long: 0 when the property is null or no DocumentTypeProperties is
        /// found for the document type, and otherwise its IconID.
        /// </summary>
        public static IPostAddValue<T> AddDocTypeIcon<T>(this IAddValue<T> ap, string name, string field)
        {
            return ap.AddValue(name, (t, o) =>
            {
                Session session = getSessionState(t, o);

                PropertyInfo idProp = t.GetType().GetProperty(field);

                object value = idProp.GetValue(t, null);

                if (value == null)
                    return 0L;

                Int64 id = Convert.ToInt64(value);

                var docType = DocumentTypeProperties.GetDocumentTypeProperties(DocumentType.FromID(session.DataSourceName, id));

                if (docType != null)
                    return docType.IconID;

                return 0L;
            });
        }

        /// <summary>
        /// Returns the localized document type name, or null when the property is null or no
        /// document type matches the ID.
        /// </summary>
        public static IPostAddValue<T> AddDocTypeName<T>(this IAddValue<T> ap, string name, string field)
        {
            return ap.AddValue(name, (t, o) =>
            {
                Session session = getSessionState(t, o);

                PropertyInfo idProp = t.GetType().GetProperty(field);

                object value = idProp.GetValue(t, null);

                if (value == null)
                    return null;

                Int64 id = Convert.ToInt64(value);

                var docType = DocumentType.FromID(session.DataSourceName, id);

                if (docType != null)
                    return docType.NameLocalized;

                return null;
            });
        }

        /// <summary>
        /// Unlike the other lookups, this one never returns null. Both a null property and an
        /// unknown request type produce the empty string it starts with.
        /// </summary>
        public static IPostAddValue<T> AddRequestTypeName<T>(this IAddValue<T> ap, string name, string field)
        {
            return ap.AddValue(name, (t, o) =>
            {
                string changeTypeDescription = string.Empty;
                Session session = getSessionState(t, o);

                PropertyInfo idProp = t.GetType().GetProperty(field);

                object value = idProp.GetValue(t, null);

                if (value != null)
                {
                    var RqstType = RequestType.FromID(session.DataSourceName, Convert.ToInt64(value));

                    if (RqstType != null)
                    {
                        changeTypeDescription = RqstType.DisplayName;
                    }
                }

                return changeTypeDescription;
            });
        }

        /// <summary>
        /// The item must be an ROIRequest and the state an ROIRequestListSerializerState. Otherwise
        /// the as-casts give null and the member access below throws NullReferenceException.
        /// </summary>
        public static IPostAddValue<T> AddRequestBatchStatus<T>(this IAddValue<T> ap, string name)
        {
            return ap.AddValue(name, (t, o) =>
                {
                    var req = t as ROIRequest;
                    var serializerState = o as ROIRequestListSerializerState;
                    var ret = ROIRequest.GetBatchStatus(req.Session, req.ID, serializerState.BatchList);

                    // The enum is cast to its int value and then widened to long, the same numeric
                    // form as AddDocTypeIcon, for example a status whose value is 2 is emitted as
                    // 2L.
                    return (long)(int)ret;
                });
        }

        /// <summary>
        /// The status stays NotStarted when the item is not an ROIRequest, the state has no
        /// PacketBatchList, or no batch carries this request's ID. If several batches match, the
        /// first one in list order decides.
        /// </summary>
        public static IPostAddValue<T> AddRequestPacketStatus<T>(this IAddValue<T> ap, string name)
        {
            return ap.AddValue(name, (t, o) =>
                {
                    var status = Meldanix.Common.MedicalRecords.ROI.ROIPacketStatus.NotStarted;
                    var req = t as ROIRequest;
                    var serializerState = o as ROIRequestListSerializerState;
                    var batchList = serializerState.PacketBatchList;
                    if (req != null && batchList != null)
                    {
                        var batch = batchList.FirstOrDefault(b => b.RequestID == req.ID);
                        if (batch != null)
                            status = batch.Status;
                    }

                    return (long)(int)status;
                });
        }

        /// <summary>
        /// Each request lists only its own master patient indices, picked from the state's shared
        /// ROIRequestXMPIList by request ID and rendered as a nested element list through
        /// _masterPtIndexSerializer.
        /// </summary>
        public static IPostAddValue<T> AddPatientMPIList<T>(this IAddValue<T> ap, string name)
        {
            return ap.AddValue(name, (t, o) =>
            {
                ROIRequest roiReq = t as ROIRequest;
                ROIRequestListSerializerState serializerState = o as ROIRequestListSerializerState;

                // The check turns a missing or wrong state into a clear InvalidOperationException
                // before the lists are read.
                if (roiReq == null || serializerState == null)
                    throw new InvalidOperationException("Must user ROIRequestListSerializerState serialization state for AddPatientMPIList");

                var masterPtIndices = serializerState.ROIRequestXMPIList
                    .Where(p => p.RequestID == roiReq.ID)
                    .Select(p => p.MasterPatientIndex);

                return _masterPtIndexSerializer.CreateElementList(masterPtIndices);
            });
        }

        /// <summary>
        /// Works like AddPatientMPIList, but over ROIRequestXMRNList and its medical records,
        /// rendered with _medicalRecordSerializer.
        /// </summary>
        public static IPostAddValue<T> AddPatientMRNList<T>(this IAddValue<T> ap, string name)
        {
            return ap.AddValue(name, (t, o) =>
            {
                ROIRequest roiReq = t as ROIRequest;
                ROIRequestListSerializerState serializerState = o as ROIRequestListSerializerState;

                if (roiReq == null || serializerState == null)
                    throw new InvalidOperationException("Must user ROIRequestListSerializerState serialization state for AddPatientMRNList");

                var medicalRecords = serializerState.ROIRequestXMRNList
                    .Where(p => p.RequestID == roiReq.ID)
                    .Select(p => p.MedicalRecord);

                return _medicalRecordSerializer.CreateElementList(medicalRecords);
            });
        }

        /// <summary>
        /// The order is: the item as ISessionState, then the state object as ISessionState, then
        /// the state object as a Session itself. The first ISessionState found wins, even when its
        /// SessionObject is not a Session, in which case null is returned.
        /// </summary>
        private static Session getSessionState<T>(T t, object stateObject)
        {
            var sessionState = t as ISessionState;
            if (sessionState != null)
                return sessionState.SessionObject as Session;

            sessionState = stateObject as ISessionState;
            if (sessionState != null)
                return sessionState.SessionObject as Session;

            var s = stateObject as Session;
            // Only when none of the three sources applies does this throw ArgumentException,
            // naming T so the caller can see which serializer lacked a Session.
            if (s == null)
                throw new ArgumentException(string.Format("A Session must be passed as the state object when serializing type '{0}'. [example: CreateElement(item,Session)]", typeof(T).ToString()));

            return s;
        }

        /// <summary>
        /// Fixes which MedicalRecord properties appear in each request's nested MRN list. A
        /// property added or removed here changes that output for every request AddPatientMRNList
        /// serializes.
        /// </summary>
        public static ElementSerializer<MedicalRecord> _medicalRecordSerializer = ElementSerializerFactory.BuildSerializer<MedicalRecord>()
            .AddProperty("ID")
            .AddProperty("PatientLastName")
            .AddProperty("PatientFirstName")
            .AddProperty("PatientDOB")
            .AddProperty("MedicalRecordNumber")
            .AddProperty("MasterPatientIndexID")
            .AddProperty("MasterPatientIndexNumber")
            .AddProperty("MedicalRecordNumberWithAssigningAuthorityDescription")
            .CreateSerializer();

        /// <summary>
        /// Fixes which MasterPatientIndex properties AddPatientMPIList emits for each nested index.
        /// Unlike the MRN serializer, it leaves out the medical record number fields.
        /// </summary>
        public static ElementSerializer<MasterPatientIndex> _masterPtIndexSerializer = ElementSerializerFactory.BuildSerializer<MasterPatientIndex>()
            .AddProperty("ID")
            .AddProperty("PatientLastName")
            .AddProperty("PatientFirstName")
            .AddProperty("PatientDOB")
            .AddProperty("MasterPatientIndexNumber")
            .CreateSerializer();
    }
}
