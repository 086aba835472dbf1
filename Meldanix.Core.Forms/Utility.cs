/*
 * Static helpers for the forms layer: they turn document, work item and current-user properties
 * into strings, check product licensing and configure rights, lock and unlock form templates, copy
 * keyword values from a document into DocumentStorageProperties, and check new attachments against
 * the session's cached uploads. CopyCommonKeywords resets the destination records and copies
 * multiple-value, single-value and MIKG groups in that order. Each copied keyword finds or creates
 * its record through GetKeywordRecordForKeywordCopy and gets its value through TryToCopyValueTo,
 * and a failed conversion or placement throws UnityFormKeywordMappingException. The nested User
 * class presents the session's user as IUser, reading each member live.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Linq;

using Meldanix.Core;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Forms
{
    public static class Utility
    {
        /// <summary>
        /// Wraps the session rather than copying the user's data, so every property of the returned
        /// object is read from session.User at the moment it is accessed.
        /// </summary>
        public static IUser GetIUser(Session session)
        {
            return new User(session);
        }

        /// <summary>
        /// The session's user, for a caller that holds the session by its interface.
        /// </summary>
        public static IUser GetIUser(this ISession session)
        {
            // Casts to the concrete Session, so an ISession implemented by any other class fails
            // here with InvalidCastException.
            return GetIUser((Session)session);
        }

        /// <summary>
        /// Gets the value of document property.
        /// </summary>
        /// <param name="prop">The document property.</param>
        /// <param name="session">The session used to lookup the user and document type objects; should be the session that the document, unity form, or work item (whichever is passed in) is in.  Cannot be null.</param>
        /// <param name="document">The document containing the property; may be null.</param>
        /// <param name="unityForm">The unity form containing the property; may be null.</param>
        /// <param name="workItem">The work item containing the property; may be null.</param>
        public static string GetDocumentProperty(Meldanix.Common.Forms.DocumentProperty prop, Session session, Document document, Meldanix.Common.Forms.UnityForm unityForm, Meldanix.Workflow.IWorkItem workItem)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, nameof(session));

            // Starts as empty, so a property whose needed source (document, form or work item) is
            // null, or any property not listed below, comes back as an empty string rather than
            // null.
            string propValue = System.String.Empty;

            switch (prop)
            {
                // Revision number needs only the form; document and work item are ignored for it.
                case Meldanix.Common.Forms.DocumentProperty.dp_RevisionNumber:

                    if (unityForm != null)
                        propValue = unityForm.RevisionNum.ToString();

                    break;
                case Meldanix.Common.Forms.DocumentProperty.dp_Creator:
                    if (document != null)
                    {
                        // The creator is looked up by the document's UserID in the session's data
                        // source; when no user is found the result is an empty string rather than
                        // an exception.
                        Meldanix.Core.User creator = Meldanix.Core.User.FromID(session.DataSourceName, document.UserID);
                        propValue = creator == null ? System.String.Empty : creator.Name;
                    }
                    break;
                case Meldanix.Common.Forms.DocumentProperty.dp_CurrentUser:
                    // The current-user cases read only the session, so they work with document,
                    // form and work item all null; GetCurrentUserDocumentPropertyValue relies on
                    // this.
                    propValue = session.User.Name;
                    break;
                case Meldanix.Common.Forms.DocumentProperty.dp_CurrentUserID:
                    propValue = session.User.ID.ToString();
                    break;
                case Meldanix.Common.Forms.DocumentProperty.dp_CurrentUserLoginName:
                    propValue = session.User.RealName;
                    break;
                case Meldanix.Common.Forms.DocumentProperty.dp_CurrentUserDisplayName:
                    propValue = session.User.DisplayName;
                    break;
                case Meldanix.Common.Forms.DocumentProperty.dp_CurrentUserEmailAddress:
                    propValue = session.User.EmailAddress;
                    break;

                // Dates go through ToSafeShortDateString, while the file time below uses
                // DateStored.ToShortTimeString directly, so the date and the time of the same
                // stored moment are formatted by different routines.
                case Meldanix.Common.Forms.DocumentProperty.dp_FileDate:
                    if (document != null)
                        propValue = Meldanix.Common.DateTimeFormatUtility.ToSafeShortDateString(document.DateStored).ToString();
                    break;

                case Meldanix.Common.Forms.DocumentProperty.dp_DocumentDate:
                    if (document != null)
                        propValue = Meldanix.Common.DateTimeFormatUtility.ToSafeShortDateString(document.DocumentDate).ToString();
                    break;

                case Meldanix.Common.Forms.DocumentProperty.dp_DocumentID:
                    if (document != null)
                        propValue = document.ID.ToString();
                    break;

                case Meldanix.Common.Forms.DocumentProperty.dp_FileTime:
                    if (document != null)
                        propValue = document.DateStored.ToShortTimeString();
                    break;
                case Meldanix.Common.Forms.DocumentProperty.dp_CurrentCultureName:
                    // Taken from the culture of the calling thread, not from the session or its
                    // user.
                    propValue = System.Globalization.CultureInfo.CurrentCulture.Name;
                    break;
                case Meldanix.Common.Forms.DocumentProperty.dp_CurrentUserRealName:
                    // The user here is resolved from document.UserID, as in the creator cases, so
                    // this case needs a document and returns an empty string without one.
                    if (document != null)
                    {
                        Meldanix.Core.User userRealName = Meldanix.Core.User.FromID(session.DataSourceName, document.UserID);
                        propValue = userRealName == null ? System.String.Empty : userRealName.RealName;
                    }
                    break;
                case Meldanix.Common.Forms.DocumentProperty.dp_CreatorEmailAddress:
                    if (document != null)
                    {
                        Meldanix.Core.User creatorEmailAddress = Meldanix.Core.User.FromID(session.DataSourceName, document.UserID);
                        propValue = creatorEmailAddress == null ? System.String.Empty : creatorEmailAddress.EmailAddress;
                    }
                    break;
                case Meldanix.Common.Forms.DocumentProperty.dp_WorkItemDate:
                    if (workItem != null)
                    {
                        // Work item cases need only the work item; the document and form may be
                        // null.
                        propValue = Meldanix.Common.DateTimeFormatUtility.ToSafeShortDateString(workItem.Date);
                    }
                    break;
                case Meldanix.Common.Forms.DocumentProperty.dp_WorkItemID:

                    if (workItem != null)
                        propValue = workItem.ID.ToString();

                    break;
                default:
                    break;
            }

            return propValue;
        }

        /// <summary>
        /// Gets the value of user property.
        /// </summary>
        /// <param name="prop">The user property.</param>
        /// <param name="session">The session containing the user/document objects.  Cannot be null.</param>
        public static string GetCurrentUserDocumentPropertyValue(Meldanix.Common.Forms.DocumentProperty prop, Session session)
        {
            // Only the listed properties, which GetDocumentProperty answers from the session
            // alone, are passed on with null document, form and work item; any other property
            // returns an empty string without touching the session.
            string propValue = System.String.Empty;

            switch (prop)
            {
                case Meldanix.Common.Forms.DocumentProperty.dp_CurrentUser:
                case Meldanix.Common.Forms.DocumentProperty.dp_CurrentUserID:
                case Meldanix.Common.Forms.DocumentProperty.dp_CurrentUserLoginName:
                case Meldanix.Common.Forms.DocumentProperty.dp_CurrentUserDisplayName:
                case Meldanix.Common.Forms.DocumentProperty.dp_CurrentCultureName:
                case Meldanix.Common.Forms.DocumentProperty.dp_CurrentUserEmailAddress:
                    propValue = GetDocumentProperty(prop, session, null, null, null);
                    break;
                default:
                    break;
            }

            return propValue;
        }

        /// <summary>
        /// Maps the form type to a product and asks the data source's license manager whether the
        /// session may use it. With throws true (the default) an unlicensed product raises
        /// InvalidLicensingException; with false the result is simply returned. A form type other
        /// than UnityForm or UnityWorkflowStep throws ArgumentOutOfRangeException from the mapping
        /// in either mode.
        /// </summary>
        public static bool IsLicensed(Session session, Meldanix.Common.Forms.FormType formType, bool throws = true)
        {
            Meldanix.ProductType productType = GetProductTypeByFormType(formType);
            bool isLicensed = Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible(session, productType);

            if (!isLicensed && throws)
            {
                throw new Meldanix.Core.InvalidLicensingException($"{productType.ToString()} is not licensed");
            }

            return isLicensed;
        }

        private static Meldanix.ProductType GetProductTypeByFormType(Meldanix.Common.Forms.FormType formType)
        {
            // Only two form types map to products: UnityForm to UnityFormsModule and
            // UnityWorkflowStep to HtmlWorkflowClient.
            switch (formType)
            {
                case Meldanix.Common.Forms.FormType.UnityForm:
                    return Meldanix.ProductType.UnityFormsModule;
                case Meldanix.Common.Forms.FormType.UnityWorkflowStep:
                    return Meldanix.ProductType.HtmlWorkflowClient;
                default:
                    throw new ArgumentOutOfRangeException(nameof(formType), formType, $"Invalid Form Type specified: {formType.ToString()}");
            }
        }

        /// <summary>
        /// Reads the template's form type and data source type through the data access object, as
        /// Item1 and Item2 of the returned pair, and runs the checks below on them.
        /// </summary>
        public static void VerifyLicenseAndConfiguration(Session session, Meldanix.Core.Forms.Data.UnityFormDataAccess dataAccess, long templateID, string cannotConfigureMessage)
        {
            var templateTypeInfo = dataAccess.GetFormTypeAndDataSourceType(templateID);
            VerifyLicenseAndConfiguration(session, templateTypeInfo.Item1, templateTypeInfo.Item2, cannotConfigureMessage);
        }

        public static void VerifyLicenseAndConfiguration(Session session, Meldanix.Common.Forms.FormType formType,
            Meldanix.Common.Forms.DataSourceType dataSourceType, string cannotConfigureMessage)
        {
            // The boolean result is not used; this check relies on IsLicensed throwing by default,
            // so a licensing failure surfaces as InvalidLicensingException before the configure
            // check runs.
            IsLicensed(session, formType);

            if (!CanConfigure(session, dataSourceType))
            {
                throw new InvalidOperationException(cannotConfigureMessage);
            }
        }

        /// <summary>
        /// Configuration is allowed by default; only data source types for which
        /// CanCreateWorkflowHtmlForms holds with FormType.UnityForm need the workflow permission
        /// service to grant CanConfigureWorkflow to the session.
        /// </summary>
        public static bool CanConfigure(Session session, Meldanix.Common.Forms.DataSourceType dataSourceType)
        {
            bool canConfigure = true;

            if (Meldanix.Common.Forms.DataSourceTypeTraits.CanCreateWorkflowHtmlForms(dataSourceType, Meldanix.Common.Forms.FormType.UnityForm))
            {
                canConfigure = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Services.IPermissionService>().CanConfigureWorkflow(session);
            }
            return canConfigure;
        }

        public static void LockFormTemplate(Session session, long formID)
        {
            // A failed lock is judged by the status reported on the lockable item; LockedForSelf
            // returns quietly, so a template this session already holds counts as locked.
            if (!TryLockFormTemplate(session, formID, out LockableItem lockable))
            {
                switch (lockable.LockStatus)
                {
                    case Common.Core.LockStatus.LockedForSelf:
                        break;
                    case Common.Core.LockStatus.LockedByUserInOtherSession:
                        throw new FormTemplateLockedOtherSessionException(@"Template is still locked by this user in another session.");
                    case Common.Core.LockStatus.LockedByOtherUser:
                        throw new FormTemplateLockedException(@"Template locked by another user.");
                    default:
                        // Any status not matched above becomes a generic lock failure.
                        throw new FormTemplateLockFailedException(@"Failed to lock template. Check diagnostics for more information.");
                }
            }
        }

        /// <summary>
        /// Each call makes a new LockManager for the session; the lock is keyed by a
        /// FormTemplateLock for the form ID, and the out item carries the status that
        /// LockFormTemplate inspects.
        /// </summary>
        public static bool TryLockFormTemplate(Session session, long formID, out LockableItem lockableItem)
        {
            var mgr = new LockManager(session);
            return mgr.TryLock(new LockableItem(session, new UnityForms.FormTemplateLock(formID)), out lockableItem);
        }

        public static void UnlockFormTemplate(Session session, long formID)
        {
            var mgr = new LockManager(session);
            // Builds a new lockable item for the same session and form ID, so the caller need not
            // keep the item returned from locking.
            mgr.Unlock(new LockableItem(session, new UnityForms.FormTemplateLock(formID)));
        }

        /// <summary>
        /// This method will go through the source document type and copy all the common keyword values to the destination
        /// document storage properties.
        /// </summary>
        /// <param name="props">The destination document storage properties</param>
        /// <param name="document">The source document</param>
        public static void CopyCommonKeywords(Meldanix.Core.DocumentStorageProperties props, Document document)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(props, nameof(props));
            Meldanix.Common.Guard.VerifyArgumentNotNull(document, nameof(document));

            // clear out the keyword records in the DSP, we'll build a new list here
            props.KeywordProperties.KeywordRecords = new Common.Core.Keywords.KeywordRecordList();

            // Keyword type lists come from the destination document type, so only types the
            // destination knows are considered; CopyKeywordTypesToDSP then drops those the source
            // document type lacks.
            Common.Core.Keywords.KeywordTypeList singleKwList = props.DocumentProperties.DocumentType.GetKeywordTypesForGroupType(Keywords.KeywordStorageType.SingleKeyword);
            Common.Core.Keywords.KeywordTypeList multiKwList = props.DocumentProperties.DocumentType.GetKeywordTypesForGroupType(Keywords.KeywordStorageType.MultipleKeyword);

            CopyKeywordTypesToDSP(props, multiKwList, document);
            CopyKeywordTypesToDSP(props, singleKwList, document);
            // MIKG records are copied last, as whole records, by a separate path, because the
            // per-type copy above skips keyword types that the source holds in a
            // MultipleKeywordCombo record.
            CopyCommonMikgTypesToDSP(props, document);
        }

        /// <summary>
        /// This method copies a group of keyword types from the source to the destination document storage
        /// properties.
        /// </summary>
        /// <param name="props">The destination document storage properties</param>
        /// <param name="keytypeList">The keyword types to copy</param>
        /// <param name="document">The source document</param>
        public static void CopyKeywordTypesToDSP(Meldanix.Core.DocumentStorageProperties props, Common.Core.Keywords.KeywordTypeList keytypeList, Document document)
        {
            Guard.VerifyArgumentNotNull(props, nameof(props));
            Guard.VerifyArgumentNotNull(keytypeList, nameof(keytypeList));
            Guard.VerifyArgumentNotNull(document, nameof(document));

            DocumentType docType = document.DocumentType;
            foreach (KeywordType kt in keytypeList)
            {
                Meldanix.Keywords.IKeywordRecordType krt;
                // A type is copied only when the source document type has a record type for it and
                // that record type is not a MultipleKeywordCombo; the same ID serves as both
                // source and destination type.
                if (docType.GetKeywordRecordTypeForKeywordType(kt, out krt) && krt.Type != Meldanix.Keywords.KeywordStorageType.MultipleKeywordCombo)
                {
                    CopyKeywordToDSP(document, props, kt.ID, kt.ID);
                }
            }
        }//END method CopyKeywordTypesToDSP()

        /// <summary>
        /// Copies a keyword value from the source document to the destination keyword record type.  If the destination keyword
        /// doesn't exist we will attempt to create it.
        /// </summary>
        /// <param name="document">Source document.</param>
        /// <param name="props">Destination document storage properties.</param>
        /// <param name="sourceKeyTypeID">Source key type ID</param>
        /// <param name="destKeyTypeID">Destination key type ID</param>
        public static void CopyKeywordToDSP(Document document, Meldanix.Core.DocumentStorageProperties props, long sourceKeyTypeID, long destKeyTypeID)
        {
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotNull(props, nameof(props));
            Guard.VerifyArgumentNotNull(sourceKeyTypeID.ToString(), nameof(sourceKeyTypeID));
            Guard.VerifyArgumentNotNull(destKeyTypeID.ToString(), nameof(destKeyTypeID));
            Session session = document.Session;

            // Both keyword types are fetched by ID from the session's data source; when the IDs
            // differ the value reaches the destination through the string path of
            // TryToCopyValueTo.
            KeywordType destType = KeywordType.FromID(session.DataSourceName, destKeyTypeID);
            KeywordType sourceType = KeywordType.FromID(session.DataSourceName, sourceKeyTypeID);

            // retrieves the keyword record
            Common.Core.Keywords.KeywordRecord destKeyRecord;
            // Finds or creates the destination record; if the destination document type has no
            // record type holding destType, this throws before any source value is read.
            GetKeywordRecordForKeywordCopy(session, props, destType, out destKeyRecord);

            // A multiple-keyword record takes every non-blank source value of the type, each as a
            // new keyword; any other record takes only the first source value, replacing whatever
            // it held.
            if (destKeyRecord.Type == Keywords.KeywordStorageType.MultipleKeyword)
            {
                var sourceKeywords = document.GetKeywordsOfType(sourceType);
                foreach (var sourceKeyword in sourceKeywords)
                {
                    // Blank values are skipped, so two values plus one blank give two keywords on
                    // the record.
                    if (!sourceKeyword.IsBlank)
                    {
                        var destKeyword = KeywordType.CreateKeyword(session, destType);
                        if (TryToCopyValueTo(sourceKeyword, destKeyword))
                        {
                            // we'll add this to the destination record, if this is the first value added to the record
                            // it'll be added to the keyword record and will already be in the props.
                            if (!destKeyRecord.AddKeyword(destKeyword))
                            {
                                Meldanix.Logging.ErrorViewerWriter.Write(0,
                                    string.Format("Unable to add the keyword record for '{0}'", destKeyword.KeywordType.NameLocalized),
                                    Microsoft.Extensions.Logging.LogLevel.Error);
                                throw new UnityFormKeywordMappingException(Meldanix.Localization.Strings.GetString("STR_RC_UFORMS_KEYWORDMAPPINGFAILED_WARNING",
                                    destKeyword.KeywordType.NameLocalized));
                            }
                        }
                        else
                        {
                            // A value that cannot be converted to the destination type ends the
                            // whole copy with the mapping exception, and keywords already added
                            // stay on the record.
                            throw new UnityFormKeywordMappingException(Meldanix.Localization.Strings.GetString("STR_RC_UFORMS_KEYWORDMAPPINGFAILED_WARNING",
                                destKeyword.KeywordType.NameLocalized));
                        }
                    }
                }//END foreach sourceKeyword
            }
            else
            {
                // With no source value or a blank one nothing is set, and a record created by
                // GetKeywordRecordForKeywordCopy stays on the props with no keyword.
                var sourceKeyword = document.GetKeywordsOfType(sourceType).FirstOrDefault();

                if (sourceKeyword != null && !sourceKeyword.IsBlank)
                {
                    var destKeyword = KeywordType.CreateKeyword(session, destType);
                    if (TryToCopyValueTo(sourceKeyword, destKeyword))
                    {
                        // note, this will override any existing single keyword record
                        // and will add the keyword record to the props if this is the first value being added to it
                        if (!destKeyRecord.SetKeyword(destKeyword))
                        {
                            Meldanix.Logging.ErrorViewerWriter.Write(0,
                                string.Format("Unable to set the keyword record for '{0}'", destKeyword.KeywordType.NameLocalized),
                                Microsoft.Extensions.Logging.LogLevel.Error);
                            throw new UnityFormKeywordMappingException(Meldanix.Localization.Strings.GetString("STR_RC_UFORMS_KEYWORDMAPPINGFAILED_WARNING", destKeyword.KeywordType.NameLocalized));
                        }
                    }
                    else
                    {
                        throw new UnityFormKeywordMappingException(Meldanix.Localization.Strings.GetString("STR_RC_UFORMS_KEYWORDMAPPINGFAILED_WARNING", destKeyword.KeywordType.NameLocalized));
                    }

                }
            }

        }//END method CopyKeywordToDSP()

        /// <summary>
        /// Private extension on Keyword; it returns false rather than throwing when the value
        /// cannot be moved, and each caller turns that into a mapping exception.
        /// </summary>
        private static bool TryToCopyValueTo(this Common.Core.Keywords.Keyword sourceKeyword, Common.Core.Keywords.Keyword destKeyword)
        {
            // Same keyword type: the destination copies the value directly. Different types: the
            // source value is rendered as its localized string, and
            // TryApplyLocalizedStringToKeyword's result decides whether it fits the destination.
            if (Object.Equals(sourceKeyword.KeywordType, destKeyword.KeywordType))
            {
                // Copies KeywordType Value
                return destKeyword.TryCopyValueFrom(sourceKeyword);
            }

            // Set to copy only the compatible value...
            string sourceKeywordValue = sourceKeyword.Value.GetLocalizedString();

            return Meldanix.Common.Forms.KeywordDataAdapterBase.TryApplyLocalizedStringToKeyword(destKeyword, sourceKeywordValue);
        }

        /// <summary>
        /// Gets the keyword record from the document storage properties that holds the destination keyword type,
        /// creating it when it doesn't exist yet.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="props">Document storage properties</param>
        /// <param name="destType">Destination keyword type we're copying to</param>
        /// <param name="destKeyRecord">Destination keyword record used in the copy</param>
        public static void GetKeywordRecordForKeywordCopy(Session session, Meldanix.Core.DocumentStorageProperties props,
            KeywordType destType, out Common.Core.Keywords.KeywordRecord destKeyRecord)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(props, nameof(props));
            Guard.VerifyArgumentNotNull(destType, nameof(destType));

            // found is captured by the predicate and never reset, so Find returns the first
            // single- or multiple-keyword record whose record type holds destType;
            // MultipleKeywordCombo records are never matched.
            bool found = false;
            // find the key record that the keyword is supposed to live on
            destKeyRecord = props.KeywordProperties.KeywordRecords.Find(
                delegate (Common.Core.Keywords.KeywordRecord r)
                {
                    if (r.Type == Meldanix.Keywords.KeywordStorageType.MultipleKeyword ||
                            r.Type == Meldanix.Keywords.KeywordStorageType.SingleKeyword)
                    {
                        if (r.KeywordRecordType.IsKeywordTypePresent(destType))
                        {
                            found = true;
                        }
                    }

                    return found;
                });

            // if the destinate key record doesn't exist create it
            if (destKeyRecord == null)
            {
                Common.Core.Keywords.KeywordRecordType keyRecType = null;
                // The new record's type is the first record type on the destination document type
                // that holds destType; the record is added to the props at once, so it stays there
                // even if no value is set later.
                foreach (var kr in props.DocumentProperties.DocumentType.KeywordRecordTypes)
                {
                    if (kr.IsKeywordTypePresent(destType))
                    {
                        keyRecType = kr;
                        break;
                    }
                }
                if (keyRecType == null)
                {
                    // Logs the detailed reason to the error viewer, then throws the localized
                    // mapping exception that names only the keyword type.
                    Meldanix.Logging.ErrorViewerWriter.Write(0,
                        string.Format("Failed to locate KeywordRecordType for KeywordType '{0}'.  " +
                            "Ensure this KeywordType appears on the DocumentType or remove this field from the form.  " +
                            "The value will not be saved.",
                            destType.NameLocalized),
                        Microsoft.Extensions.Logging.LogLevel.Error);
                    throw new UnityFormKeywordMappingException(Meldanix.Localization.Strings.GetString("STR_RC_UFORMS_KEYWORDMAPPINGFAILED_WARNING", destType.NameLocalized));
                }
                destKeyRecord = keyRecType.CreateKeywordRecord(session);

                props.KeywordProperties.KeywordRecords.Add(destKeyRecord);
            }
        }//END method GetKeywordRecordForKeywordCopy()

        /// <summary>
        /// This method copies the autofill tables to the destination document storage properties.
        /// </summary>
        /// <param name="props">Destination document storage properties.</param>
        /// <param name="document">Source document.</param>
        public static void CopyCommonMikgTypesToDSP(Meldanix.Core.DocumentStorageProperties props, Document document)
        {
            Guard.VerifyArgumentNotNull(props, nameof(props));
            Guard.VerifyArgumentNotNull(document, nameof(document));

            // Walks the destination document type's record types and copies only
            // MultipleKeywordCombo ones whose ID the source document type also has, so the
            // existence check in CopyMIKGToDSP passes on this path.
            foreach (Common.Core.Keywords.KeywordRecordType type in props.DocumentProperties.DocumentType.KeywordRecordTypes)
            {
                if (type.Type == Keywords.KeywordStorageType.MultipleKeywordCombo)
                {
                    if (document.DocumentType.KeywordRecordTypes.Find(delegate (Common.Core.Keywords.KeywordRecordType r) { return r.ID == type.ID; }) != null)
                    {
                        //copies values
                        CopyMIKGToDSP(document, props, type.ID);
                    }
                }
            }
        }//END method CopyCommonMikgTypesToDSP()

        /// <summary>
        /// Copies values from one document's keyword record (of type MIKG) to the document storage properties using the same keyword
        /// record type.
        /// </summary>
        /// <param name="document">The document from which to copy keyword values.</param>
        /// <param name="props">Document storage properties to receive the copied keywords.</param>
        /// <param name="KeywordRecordTypeID">The ID of the keyword record type containing the values to copy.</param>
        public static void CopyMIKGToDSP(Document document, Meldanix.Core.DocumentStorageProperties props, long KeywordRecordTypeID)
        {
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotNull(props, nameof(props));
            Guard.VerifyArgumentNotNull(KeywordRecordTypeID.ToString(), nameof(KeywordRecordTypeID));

            // A direct caller passing a record type ID unknown to the source document type gets
            // the MIKG mapping exception carrying that ID.
            if (document.DocumentType.KeywordRecordTypes.Find(r => r.ID == KeywordRecordTypeID) != null)
            {
                // Every source record of the type is copied, so a document with three instances of
                // a combo group yields three new records on the props.
                IList<Common.Core.Keywords.KeywordRecord> k = document.KeywordRecords.FindAll(m => m.KeywordRecordTypeID == KeywordRecordTypeID);

                foreach (Common.Core.Keywords.KeywordRecord srcKeyRecord in k)
                {

                    // A fresh record is created per source record; keywords are created with the
                    // source keyword's own type, so TryToCopyValueTo takes its direct-copy branch.
                    Common.Core.Keywords.KeywordRecord newKeyRecord = srcKeyRecord.KeywordRecordType.CreateKeywordRecord(document.Session); ;

                    foreach (Common.Core.Keywords.Keyword srcKeyword in srcKeyRecord.Keywords)
                    {
                        if (!srcKeyword.IsBlank)
                        {
                            var destKeyword = KeywordType.CreateKeyword(document.Session, srcKeyword.KeywordType);
                            if (TryToCopyValueTo(srcKeyword, destKeyword))
                            {
                                if (!newKeyRecord.SetKeyword(destKeyword))
                                {
                                    Meldanix.Logging.ErrorViewerWriter.Write(0,
                                        string.Format("Unable to set the keyword for '{0}'", destKeyword.KeywordType.NameLocalized),
                                        Microsoft.Extensions.Logging.LogLevel.Error);
                                    throw new UnityFormKeywordMappingException(Meldanix.Localization.Strings.GetString("STR_RC_UFORMS_KEYWORDMAPPINGFAILED_WARNING",
                                        destKeyword.KeywordType.NameLocalized));
                                }
                            }
                            else
                            {
                                throw new UnityFormKeywordMappingException(Meldanix.Localization.Strings.GetString("STR_RC_UFORMS_KEYWORDMAPPINGFAILED_WARNING", destKeyword.KeywordType.NameLocalized));
                            }
                        }

                    }//END foreach srcKeyword

                    // The new record is added even when all its source keywords were blank, giving
                    // an empty instance of the group on the props.
                    props.KeywordProperties.KeywordRecords.Add(newKeyRecord);
                }//END foreach KeyRecord

            }
            else
            {
                throw new UnityFormKeywordMappingException(Meldanix.Localization.Strings.GetString("STR_RC_UFORMS_MIKGMAPPINGFAILED_WARNING", KeywordRecordTypeID));
            }
        }//END method CopyMIKGToDSP()

        /// <summary>
        /// Verifies when attachments are added to an <see cref="Meldanix.Common.Forms.UnityForm"/> that the attachments are valid
        /// and are actually still attached to the <see cref="Meldanix.Common.Forms.UnityForm"/>.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="instanceID">The instance ID.</param>
        /// <param name="attachedFilesByField">The attachments on the form by attachment field.</param>
        public static Meldanix.Common.Forms.Services.StorageError VerifyAttachmentsAreOnFormInstance(Session session, string instanceID, Dictionary<Meldanix.Common.Forms.AttachmentFormField,
            IList<Meldanix.Common.Core.UnityForms.Attachments.AttachedFile>> attachedFilesByField)
        {
            // Collects broken rules instead of throwing; an empty BrokenRules list means no new
            // attachment was reported missing.
            var storageError = new Meldanix.Common.Forms.Services.StorageError();

            Meldanix.Common.Core.UnityForms.AttachmentFileCollection attachments = null;
            CacheMap instanceMap;
            // Uploaded attachments are looked up in the session cache by instance ID; a missing
            // cache map or instance entry leaves attachments null.
            session.Cache.TryGetItem(CacheKey.UnityFormsAttachments, out instanceMap);
            instanceMap?.TryGetValue(instanceID, out attachments);

            // iterate over all 'new' or 'temp' attachments
            foreach (var kvp in attachedFilesByField)
            {
                foreach (var attachedFile in GetAttachedFiles(kvp.Value, Meldanix.Common.Forms.AttachmentSourceType.NewAttachment))
                {
                    Meldanix.Common.Core.UnityForms.TemporaryAttachmentFile tempFile;
                    // Only NewAttachment files that are not being deleted are checked. With no
                    // cached list, a file is reported only if it has an ID; with a list, it is
                    // reported when its ID is not in the list. Each failure adds one message
                    // naming the file path.
                    if ((attachments == null && attachedFile.ID != null) ||
                             (attachments != null && !attachments.TryGetAttachment(attachedFile.ID, out tempFile)))
                    {
                        storageError.BrokenRules.Add(Meldanix.Localization.Strings.GetString("STR_UC_FORMS_ATTACHMENT_MISSING", attachedFile.Path));
                    }
                }
            }

            return storageError;
        }

        /// <summary>
        /// Filters <see cref="Meldanix.Common.Core.UnityForms.Attachments.AttachedFile"/>s based on the <see cref="Meldanix.Common.Forms.AttachmentSourceType"/> and
        /// non-<see cref="Meldanix.Common.Core.UnityForms.Attachments.AttachedFile.IsBeingDeleted"/>.
        /// </summary>
        public static IEnumerable<Meldanix.Common.Core.UnityForms.Attachments.AttachedFile> GetAttachedFiles(IList<Meldanix.Common.Core.UnityForms.Attachments.AttachedFile> files,
            Meldanix.Common.Forms.AttachmentSourceType source)
        {
            // Where is lazy, so the filter runs when the caller enumerates and sees the list as it
            // is at that time.
            return files.Where(file => !file.IsBeingDeleted && file.Source == source);
        }

        /// <summary>
        /// Every member forwards to _session.User at access time, so the object follows whatever
        /// user the session holds; the ShowCombinedWFView setter writes through to that user.
        /// </summary>
        internal class User : Meldanix.IUser
        {
            private Session _session;
            public User(Session session)
            {
                this._session = session;
            }
            public IEnumerable<Meldanix.IUserGroup> UserGroups { get { return this._session.User.GetUserGroups(); } }
            public bool IsLocked { get { return this._session.User.IsDisabled; } }
            public string Name { get { return this._session.User.Name; } }
            public string RealName { get { return this._session.User.RealName; } }
            public string DisplayName { get { return this._session.User.DisplayName; } }
            public string EmailAddress { get { return this._session.User.EmailAddress; } }
            public bool IsServiceAccount { get { return this._session.User.IsServiceAccount; } }
            public long InstitutionID { get { return this._session.User.InstitutionID; } }
            public bool IsManagerOrAdministrator { get { return this._session.User.IsManagerOrAdministrator; } }
            public bool IsWorkflowConfigurationAdministrator { get { return this._session.User.IsWorkflowConfigurationAdministrator; } }
            public bool ShowCombinedWFView { get { return this._session.User.ShowCombinedWFView; } set { this._session.User.ShowCombinedWFView = value; } }
            public Meldanix.IUserGroup PrimaryUserGroup { get { return this._session.User.PrimaryUserGroup; } }
            public bool VerifyPasswordEquivalent(string passwordEquivalent)
            {
                return this._session.User.VerifyPasswordEquivalent(passwordEquivalent);
            }
            public long ID { get { return this._session.User.ID; } }
            // non-IUser properties
            public string PhoneNumber { get { return this._session.User.PhoneNumber; } }
            public DateTime LastLoginTime { get { return this._session.User.LastLoginTime; } }
        }
    }
}
