using System;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using FenteLor;
using System.Collections.Generic;
using System.IO;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// This class is a wrapper for the banner for a patient.
    /// </summary>
    public class Banner : CoreDataObjectContainerSessionBased<medbanner>
    {
        /// <summary>
        /// Regular expression pattern used to identify metadata tag's in a banner template.
        /// </summary>
        private const string REGEX_PATTERN = @"{{([^}]*)}}";
        /// <summary>
        /// The first page of the template rendition is requested as page 0; a template that spans
        /// several pages only contributes that one page.
        /// </summary>
        private const long SINGLE_PAGE = 0;

        /// <summary>
        /// Matcher used to find metadata tags in a string.
        /// </summary>
        private static readonly Regex _matchMetaData = new Regex(REGEX_PATTERN, RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Create new instance.
        /// </summary>
        public Banner()
        {
        }

        /// <summary>
        /// Returns wether the banner is the default banner for the view.
        /// </summary>
        public bool IsDefault
        {
            // The stored isdefault value is converted with Convert.ToBoolean, so any nonzero value
            // counts as default.
            get { return Convert.ToBoolean(dataObject.isdefault); }
        }

        /// <summary>
        /// Gets the name of the medical patient banner.
        /// </summary>
        /// <value>
        /// The name that identifies the medical patient banner.
        /// </value>
        public string Name
        {
            get { return dataObject.banneridentifier; }
        }

        /// <summary>
        /// Gets the document ID for the document associated with the banner.
        /// </summary>
        public long TemplateDocumentID
        {
            get { return dataObject.itemnum; }
        }


        #region Public Static Methods

        /// <summary>
        /// Gets the banner HTML for the patient.
        /// </summary>
        ///<param name="session">The Session to perform the operation in.</param>        
        public static string GetDefaultBannerHtml(Session session, PatientViewModel patient)
        {
            // If several banners are flagged as default, the first in cached list order is used;
            // when there is no default banner or no patient, the result is an empty string.
            var banner = GetBanners(session).FirstOrDefault(banner => Convert.ToBoolean(banner.IsDefault));

            if (banner != null && patient != null)
            {
                return banner.Merge(patient);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the banner HTML for the patient.
        /// </summary>
        ///<param name="session">The session to perform the operation in.</param>
        /// <param name="patient">The patient who's data will be used to merge the banner.</param>
        ///<param name="bannerName">The banner to retrieve. This value is not case-sensitive.</param>
        ///<returns>Merged banner HTML for the provided patient</returns>
        public static string GetBannerHtml(Session session, PatientViewModel patient, string bannerName)
        {
            // Name.Equals throws if a cached banner has a null name; the comparison is
            // case-insensitive and ordinal, and the first match wins.
            var banner = GetBanners(session).FirstOrDefault(banner => banner.Name.Equals(bannerName, StringComparison.OrdinalIgnoreCase));
            if (banner != null && patient != null)
            {
                return banner.Merge(patient);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the banners configured for the Healthcare system.
        /// </summary>
        ///<param name="session">The Session to perform the operation in.</param>
        public static BannerList GetBanners(Session session)
        {
            // return the data from the cache
            return CoreUtility.GetSessionCollection(session,
                (s) =>
                {
                    // The list is built once per session key and then served from the session
                    // cache, so banner changes only show up after that cache entry is refreshed.
                    return new Healthcare.Data.BannerDataAccess(s).GetBanners();
                },
                (CacheKey)CoreData.BannerList);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Merges metadata tags in a banner template with data from an PatientViewModel object
        /// </summary>
        /// <param name="patient">PatientViewModel to retrieve metadata to replace the tags in the template with.</param>
        /// <returns>Merged banner template.</returns>
        public string Merge(PatientViewModel patient)
        {
            try
            {
                //Retrieve a blank banner template.
                string bannerTemplate = string.Empty;
                // Document query security is bypassed so that any user who can see a patient gets
                // the banner template, even without rights to the template document itself.
                using (Session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    Rendition rendition;
                    // Create and Revision privilege checks are overridden only while the rendition
                    // is resolved; the scope ends before the page data is read.
                    using (Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.Create, DocumentPrivilege.Revision }))
                    {
                        rendition = Document.FromID(Session, TemplateDocumentID).DefaultRenditionOfLatestRevision;
                    }

                    //Request back no properties to ensure the file is returned as UTF-8 encoded.
                    GetPageProperties properties = new GetPageProperties();
                    // Leaving the content type unspecified asks for the stored file unchanged,
                    // which the UTF-8 decoding below depends on.
                    properties.GeneralProperties.ContentType = ContentType.Unspecified;

                    using (PageData pageData = new DocumentDataProvider(Session).GetPage(rendition, SINGLE_PAGE, properties))
                    {
                        // The whole stream is buffered in one read; this assumes the stream
                        // reports its length and fills the buffer in a single Read call, and a
                        // template over 2 GB would overflow the int cast.
                        var buffer = new byte[pageData.Stream.Length];
                        pageData.Stream.Read(buffer, 0, (int)pageData.Stream.Length);
                        bannerTemplate = Encoding.UTF8.GetString(buffer);
                    }
                }

                //Use a regular expression to find metadata tags in the banner template and then replace them           
                return _matchMetaData.Replace(bannerTemplate, (match) =>
                {
                    // Each {{...}} tag is replaced on its own; an unknown tag becomes an empty
                    // string rather than being left in the output.
                    return getMatchReplacementValue(patient, match);
                });
            }
            catch (Exception e)
            {
                // Any failure, including a missing template document or a lookup error, is logged
                // and turned into an empty banner, so callers never see an exception from Merge.
                Logging.ErrorViewerWriter.WriteMessage($"Failed to merge banner template '{this.Name} ( {this.TemplateDocumentID} )' with patient demographic data.");
                Logging.ErrorViewerWriter.Write(e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets replacement value for banner template match.
        /// </summary>
        /// <param name="patient">Patient whose information will be replaced on the template.</param>
        /// <param name="match">Specific match to replace with patient information.</param>
        /// <returns></returns>
        private string getMatchReplacementValue(PatientViewModel patient, Match match)
        {
            // Tags are matched after lower-casing, so {{FirstName}} and {{firstname}} resolve the
            // same way; every case constant must stay lower case for this to work.
            switch (match.Value.ToLowerInvariant())
            {
                //handle labels
                case Tag.Label.AddressType:
                    // Label tags return display captions, not patient data; only the address type
                    // label reads from the patient.
                    return getAddressType(patient.Addresses);
                case Tag.Label.CellPhone:
                    return ((ContactInfoType)ContactInfoType.CellPhone).LocalizeString();
                case Tag.Label.DateOfBirth:
                    return ChartMetaData.GetChartMetaData(this.Session.DataSourceName, ChartMetaDataType.DateOfBirth).DisplayName;
                case Tag.Label.DeceasedDate:
                    return ChartMetaData.GetChartMetaData(this.Session.DataSourceName, ChartMetaDataType.DeceasedDate).DisplayName;
                case Tag.Label.Email:
                    return ((ContactInfoType)ContactInfoType.Email).LocalizeString();
                case Tag.Label.FirstName:
                    return ChartMetaData.GetChartMetaData(this.Session.DataSourceName, ChartMetaDataType.PatientFirstName).DisplayName;
                case Tag.Label.Gender:
                    return ChartMetaData.GetChartMetaData(this.Session.DataSourceName, ChartMetaDataType.PatientSex).DisplayName;
                case Tag.Label.HomePhone:
                    return ((ContactInfoType)ContactInfoType.HomePhone).LocalizeString();
                case Tag.Label.LastName:
                    return ChartMetaData.GetChartMetaData(this.Session.DataSourceName, ChartMetaDataType.PatientLastName).DisplayName;
                case Tag.Label.MiddleName:
                    return ChartMetaData.GetChartMetaData(this.Session.DataSourceName, ChartMetaDataType.PatientMiddleName).DisplayName;
                case Tag.Label.MPI:
                    return ChartMetaData.GetChartMetaData(this.Session.DataSourceName, ChartMetaDataType.MasterPatientIndexNumber).DisplayName;
                case Tag.Label.MRN:
                    return ChartMetaData.GetChartMetaData(this.Session.DataSourceName, ChartMetaDataType.MedicalRecordNumber).DisplayName;
                case Tag.Label.SSN:
                    return ChartMetaData.GetChartMetaData(this.Session.DataSourceName, ChartMetaDataType.PatientSocialSecurityNumber).DisplayName;
                case Tag.Label.WorkPhone:
                    return ((ContactInfoType)ContactInfoType.WorkPhone).LocalizeString();

                //handle values
                case Tag.Value.AddressesLink:
                    return getAddressesLink(patient.Addresses);
                case Tag.Value.Age:
                    // Every free-text patient value is HTML-encoded because it is inserted
                    // directly into the banner markup.
                    return WebUtility.HtmlEncode(patient.Age);
                case Tag.Value.Allergies:
                    return getAllergiesHtml(patient.Allergies);
                case Tag.Value.AllergiesAndDate:
                    return getAllergiesAndDateHtml(patient.Allergies);
                case Tag.Value.AllergiesLink:
                    return getAllergiesLink(patient.Allergies.HasItems());
                case Tag.Value.AllergyStatus:
                    return getAllergyStatusHtml(patient.Allergies);
                case Tag.Value.CellPhone:
                    return getContactInfo(patient.ContactInfo, ContactInfoType.CellPhone);
                case Tag.Value.City:
                    return getAddressCity(patient.Addresses);
                case Tag.Value.ContactInfoLink:
                    return getContactInfoLink(patient.ContactInfo);
                case Tag.Value.DateOfBirth:
                    // Dates use the short date pattern of the current culture, so the output
                    // depends on the thread culture of the request.
                    return patient.DateOfBirth.ToString("d");
                case Tag.Value.DeathIndicator:
                    return getDeathIndicatorHtml(patient.IsDeceased);
                case Tag.Value.DeceasedDate:
                    // A deceased date holding the OnBase null sentinel renders as empty instead of
                    // as that sentinel date.
                    return BelviZaEmptyTime.IsBelviZaNull(patient.DeceasedDate) ? string.Empty : patient.DeceasedDate.ToString("d");
                case Tag.Value.Email:
                    return getContactInfo(patient.ContactInfo, ContactInfoType.Email);
                case Tag.Value.FirstName:
                    return WebUtility.HtmlEncode(patient.FirstName);
                case Tag.Value.Gender:
                    // A gender ID with no match gives a null name, which renders as empty once
                    // encoded.
                    var gender = Meldanix.Core.Healthcare.Gender.GenderProvider.FromID(Session.DataSourceName, patient.Gender);
                    return WebUtility.HtmlEncode(gender?.Name);
                case Tag.Value.HomePhone:
                    return getContactInfo(patient.ContactInfo, ContactInfoType.HomePhone);
                case Tag.Value.LastName:
                    return WebUtility.HtmlEncode(patient.LastName);
                case Tag.Value.MedicalAlerts:
                    return getMedicalAlertsHtml(patient.MedicalAlerts);
                case Tag.Value.MiddleName:
                    return WebUtility.HtmlEncode(patient.MiddleName);
                case Tag.Value.MPI:
                    return WebUtility.HtmlEncode(patient.MasterPatientIndexNumber);
                case Tag.Value.MRN:
                    // Medical record numbers are loaded from the data source on each merge rather
                    // than from the view model.
                    return getMedicalRecordNumbersHTML(patient);
                case Tag.Value.Race:
                    return WebUtility.HtmlEncode(patient.Race);
                case Tag.Value.SSN:
                    return WebUtility.HtmlEncode(patient.SSN);
                case Tag.Value.Street:
                    return getStreetHtml(patient.Addresses);
                case Tag.Value.State:
                    return getAddressState(patient.Addresses);
                case Tag.Value.WorkPhone:
                    return getContactInfo(patient.ContactInfo, ContactInfoType.WorkPhone);
                case Tag.Value.Zip:
                    return getAddressZip(patient.Addresses);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the address type of patient.
        /// </summary>
        /// <param name="addresses">Addresses of patient.</param>
        /// <returns>Address type of patient.</returns>
        private string getAddressType(IEnumerable<PatientAddress> addresses)
        {
            // Only the first address is shown; the link from getAddressesLink gives access to the
            // others. With no addresses, a localized "not available" text is used in place of an
            // empty value.
            return addresses.HasItems() ? WebUtility.HtmlEncode(addresses.FirstOrDefault().Type) : Localization.Strings.GetString("STR_RC_ADDRESS_TYPE_NOT_AVAILABLE");
        }

        /// <summary>
        /// Gets the city of a patient.
        /// </summary>
        /// <param name="addresses">Patient addresses.</param>
        /// <returns>City of patient.</returns>
        private string getAddressCity(IEnumerable<PatientAddress> addresses)
        {
            return addresses.HasItems() ? WebUtility.HtmlEncode(addresses.FirstOrDefault().City) : Localization.Strings.GetString("STR_RC_CITY_NOT_RECORDED");
        }

        /// <summary>
        /// Gets the state of a patient.
        /// </summary>
        /// <param name="addresses">Patient addresses.</param>
        /// <returns>State of patient.</returns>
        private string getAddressState(IEnumerable<PatientAddress> addresses)
        {
            return addresses.HasItems() ? WebUtility.HtmlEncode(addresses.FirstOrDefault().State) : Localization.Strings.GetString("STR_RC_STATE_NOT_RECORDED");
        }

        /// <summary>
        /// Gets the street of the patient.
        /// </summary>
        /// <param name="addresses">Patient addresses.</param>
        /// <returns>Street of patient.</returns>
        private string getStreetHtml(IEnumerable<PatientAddress> addresses)
        {
            return addresses.HasItems() ? WebUtility.HtmlEncode(addresses.FirstOrDefault().Street) : Localization.Strings.GetString("STR_RC_ADDRESS_NOT_RECORDED");
        }

        /// <summary>
        /// Gets the zip code of the patient.
        /// </summary>
        /// <param name="addresses">Patient addresses.</param>
        /// <returns>Zip code of the patient.</returns>
        private string getAddressZip(IEnumerable<PatientAddress> addresses)
        {
            return addresses.HasItems() ? WebUtility.HtmlEncode(addresses.FirstOrDefault().Zip) : Localization.Strings.GetString("STR_RC_ZIPCODE_NOT_RECORDED");
        }

        /// <summary>
        /// Generates the “View All” link if the multiple addresses exist.
        /// </summary>
        /// <param name="addresses">Patient addresses.</param>
        /// <returns>View All link for addresses if multiple otherwise an empty string</returns>
        private string getAddressesLink(IEnumerable<PatientAddress> addresses)
        {
            // The link appears only when there are two or more addresses, since a single address
            // is already shown in full; the addresses sequence is enumerated again by Count().
            return addresses.Count() > 1 ? $"<a title='{Localization.Strings.GetString("STR_RC_VIEW_ALL")}' href='javascript:parent.showAddressDialog();'>{Localization.Strings.GetString("STR_RC_VIEW_ALL")}</a>" : string.Empty;
        }

        /// <summary>
        /// Gets all the allergies the patient has with the date recognized and description text.
        /// </summary>
        /// <param name="allergies">List of patients allergies.</param>
        /// <returns>Patient's allergies with the date recognized and description text.</returns>
        private string getAllergiesAndDateHtml(MPIXAllergyList allergies)
        {
            // Each allergy becomes its own div, and the recognized date uses the short date format
            // of the current culture.
            IEnumerable<string> allergyDescriptions = allergies.Convert((allergy) => $"<div>{WebUtility.HtmlEncode(allergy.PrimaryAllergyDescription)} {allergy.DateRecognized.ToString("d")}</div>");
            return allergyDescriptions.HasItems() ? string.Concat(allergyDescriptions) : Localization.Strings.GetString("STR_RC_ALLERGIES_NOT_RECORDED");
        }

        /// <summary>
        /// Gets all the allergies the patient has.
        /// </summary>
        /// <param name="allergies">List of patients allergies.</param>
        /// <returns>Patient's allergies.</returns>
        private string getAllergiesHtml(MPIXAllergyList allergies)
        {
            IEnumerable<string> allergyDescriptions = allergies.Convert((allergy) => WebUtility.HtmlEncode(allergy.PrimaryAllergyDescription));
            // All allergy descriptions are joined with commas inside one link that opens the
            // allergy dialog in the parent frame.
            return allergyDescriptions.HasItems() ? $"<a title='{Localization.Strings.GetString("STR_RC_ALLERGY_BANNER_TOOLTIP")}' href='javascript:parent.showAllergyDialog();'>{ string.Join(", ", allergyDescriptions)}</a>" : Localization.Strings.GetString("STR_RC_NO_ALLERGIES_FOUND");
        }

        /// <summary>
        /// Generates an “View All” link for allergies if the patient has one or more allergies.
        /// </summary>
        /// <param name="hasAllergies">Whether the patient has any allergies.</param>
        /// <returns>View All link for allergies if the patient has one or more allergies.</returns>
        private string getAllergiesLink(bool hasAllergies)
        {
            return hasAllergies ? $"<a title='{Localization.Strings.GetString("STR_RC_VIEW_ALL")}' href='javascript:parent.showAllergyDialog();'>{Localization.Strings.GetString("STR_RC_VIEW_ALL")}</a>" : string.Empty;
        }

        /// <summary>
        /// Gets the allergy status of the patient with one or more allergies.
        /// </summary>
        /// <param name="allergies">List of Allergies of the patient.</param>
        /// <returns>Allergy status of the patient.</returns>
        private string getAllergyStatusHtml(MPIXAllergyList allergies)
        {
            string status = Localization.Strings.GetString("STR_RC_ALLERGIES_NOT_RECORDED");
            // The data-status attribute gives script a value that does not depend on language: 1
            // when allergies exist, 0 otherwise.
            long data = 0;

            if (allergies.HasItems())
            {
                status = Localization.Strings.GetString("STR_RC_KNOWN_ALLERGIES");
                data = 1;
            }

            return $"<span data-status = '{data}' >{status}</span>";

        }

        /// <summary>
        /// Gets contact information of the patient
        /// </summary>
        /// <param name="contactInfoList">List of patient's contact information.</param>
        /// <param name="type">The type of contact information to retrieve.</param>
        /// <returns>Contact information of the patient.</returns>
        private string getContactInfo(MpiXContactInfoList contactInfoList, ContactInfoType type)
        {
            // Only the first entry of the requested type is shown, and a missing type renders as
            // localized "not recorded" text.
            IEnumerable<MpiXContactInfo> infos = contactInfoList.Where(info => info.Type == type);
            return infos.HasItems() ? WebUtility.HtmlEncode(infos.FirstOrDefault().Text) : Localization.Strings.GetString("STR_RC_NOT_RECORDED");
        }

        /// <summary>
        /// Generates the “View All” link for Contact Info if the patient has mutliple contact types.
        /// </summary>
        /// <param name="contactInfo">List of patient's contact information.</param>
        /// <returns>View All link if the patient has mutliple contact types otherwise an empty string.</returns>
        private string getContactInfoLink(MpiXContactInfoList contactInfo)
        {
            // Count here is the number of contact entries, not the number of distinct types, so
            // two entries of the same type still produce the link.
            return contactInfo.Count > 1 ? $"<a title='{Localization.Strings.GetString("STR_RC_VIEW_ALL")}' href='javascript:parent.showContactInfoDialog();'>{Localization.Strings.GetString("STR_RC_VIEW_ALL")}</a>" : String.Empty;
        }

        /// <summary>
        /// Gets the death indicator and is used to display the "Deceased" status text from a patient banner.
        /// </summary>
        /// <param name="showDeathIndicator">True if the patient is deceased.</param>
        /// <returns>Death indicator and used to display the "Deceased" status text.</returns>
        private string getDeathIndicatorHtml(bool showDeathIndicator)
        {
            // When the patient is not deceased, the result is empty so the template shows no
            // deceased element.
            return showDeathIndicator ? $"<div class='deathIndicator'>{Localization.Strings.GetString("STR_RC_DECEASED")}</div>" : string.Empty;
        }

        /// <summary>
        /// Gets any medical alerts the patient has.
        /// </summary>
        /// <param name="medicalAlerts">List of patients medical alerts.</param>
        /// <returns>Medical alerts that the patient has.</returns>
        private string getMedicalAlertsHtml(MPIXMedicalAlertList medicalAlerts)
        {
            // Alert texts are encoded one by one before joining, so the commas added between them
            // stay literal.
            IEnumerable<string> medAlerts = medicalAlerts.Convert((medAlert) => WebUtility.HtmlEncode(medAlert.MedicalAlert));
            return medAlerts.HasItems() ? $"<a title='{Localization.Strings.GetString("STR_RC_MEDICAL_ALERT_BANNER_TOOLTIP")}' href='javascript:parent.showMedicalAlertDialog();'>{ string.Join(", ", medAlerts)}</a>" : Localization.Strings.GetString("STR_RC_NO_MEDICAL_ALERTS_FOUND");
        }

        /// <summary>
        /// Get the medical record numbers relating to the patient. If patient does not have any a blank is returned.
        /// </summary>
        /// <param name="patient">The particular patient.</param>
        /// <returns>String representation of the medical record numbers relating to the patient.</returns>
        private string getMedicalRecordNumbersHTML(PatientViewModel patient)
        {
            // Each description is encoded before it is used both as the tooltip attribute and as
            // the visible text.
            var descriptions =
                MedicalRecord.GetMedicalRecords(Session.DataSourceName, patient.MPIID)
                    .Convert((medicalRecord) => WebUtility.HtmlEncode(medicalRecord.MedicalRecordNumberWithAssigningAuthorityDescription));
            if (descriptions.HasItems())
            {
                // Quotes in the encoded text are escaped, so it stays safe inside the
                // single-quoted title attribute.
                return $"<span title='{string.Join(", ", descriptions)}'>{string.Join(", ", descriptions)}</span>";
            }
            return string.Empty;
        }

        #endregion

        /// <summary>Class that holds constants for the banner tags.</summary>
        private static class Tag
        {
            /// <summary>
            /// Labels and values share the same opening braces; only the closing "_label}}" suffix
            /// tells a label apart from a value.
            /// </summary>
            private const string TAG_LABEL_START = "{{";
            private const string TAG_LABEL_END = "_label}}";
            private const string TAG_VALUE_START = "{{";
            private const string TAG_END = "}}";

            /// <summary>Class that holds constants for the labels tags in summary banner.</summary>
            internal static class Label
            {
                /// <summary>Constant for static address type label string.</summary>
                public const string AddressType = TAG_LABEL_START + "addresstype" + TAG_LABEL_END;

                /// <summary>Constant for static cell phone label sring.</summary>
                public const string CellPhone = TAG_LABEL_START + "cellphone" + TAG_LABEL_END;

                /// <summary>
                /// Constant for static date of birth label string.
                /// </summary>
                public const string DateOfBirth = TAG_LABEL_START + "dateofbirth" + TAG_LABEL_END;

                /// <summary>Constant for static deceased date label string.</summary>
                public const string DeceasedDate = TAG_LABEL_START + "deceaseddate" + TAG_LABEL_END;

                /// <summary>Constant for static email label string.</summary>
                public const string Email = TAG_LABEL_START + "email" + TAG_LABEL_END;

                /// <summary>Constant for static first name label string.</summary>
                public const string FirstName = TAG_LABEL_START + "firstname" + TAG_LABEL_END;

                /// <summary>Constant for static gender label string.</summary>
                public const string Gender = TAG_LABEL_START + "gender" + TAG_LABEL_END;

                /// <summary>Constant for static home phone label string.</summary>
                public const string HomePhone = TAG_LABEL_START + "homephone" + TAG_LABEL_END;

                /// <summary>Constant for static last name label string.</summary>
                public const string LastName = TAG_LABEL_START + "lastname" + TAG_LABEL_END;

                /// <summary>Constant for static middle name label string.</summary>
                public const string MiddleName = TAG_LABEL_START + "middlename" + TAG_LABEL_END;

                /// <summary>Constant for static MPI label string.</summary>
                public const string MPI = TAG_LABEL_START + "mpi" + TAG_LABEL_END;

                /// <summary>Constant for static MRN label string.</summary>
                public const string MRN = TAG_LABEL_START + "mrn" + TAG_LABEL_END;

                /// <summary>Constant for static SSN label string.</summary>
                public const string SSN = TAG_LABEL_START + "ssn" + TAG_LABEL_END;

                /// <summary>Constant for static work phone label string.</summary>
                public const string WorkPhone = TAG_LABEL_START + "workphone" + TAG_LABEL_END;
            }

            /// <summary>Class that holds constants for the values tags in summary banner.</summary>
            internal static class Value
            {
                /// <summary>Constant for address link string.</summary>
                public const string AddressesLink = TAG_VALUE_START + "addresseslink" + TAG_END;

                /// <summary>Constant for age string.</summary>
                public const string Age = TAG_VALUE_START + "age" + TAG_END;

                /// <summary>Constant for allergies string.</summary>
                public const string Allergies = TAG_VALUE_START + "allergies" + TAG_END;

                /// <summary>Constant for allergies and date string.</summary>
                public const string AllergiesAndDate = TAG_VALUE_START + "allergiesanddate" + TAG_END;

                /// <summary>Constant for allergies link string.</summary>
                public const string AllergiesLink = TAG_VALUE_START + "allergieslink" + TAG_END;

                /// <summary>Constant for allergy status string.</summary>
                public const string AllergyStatus = TAG_VALUE_START + "allergystatus" + TAG_END;

                /// <summary>Constant for cell phone string.</summary>
                public const string CellPhone = TAG_VALUE_START + "cellphone" + TAG_END;

                /// <summary>Constant for city string.</summary>
                public const string City = TAG_VALUE_START + "city" + TAG_END;

                /// <summary>Constant for contact information string.</summary>
                public const string ContactInfoLink = TAG_VALUE_START + "contactinfolink" + TAG_END;

                /// <summary>Constant for country string.</summary>
                public const string Country = TAG_VALUE_START + "country" + TAG_END;

                /// <summary>Constant for date of birth string.</summary>
                public const string DateOfBirth = TAG_VALUE_START + "dateofbirth" + TAG_END;

                /// <summary>Constant for death indicator string.</summary>
                public const string DeathIndicator = TAG_VALUE_START + "deathindicator" + TAG_END;

                /// <summary>Constant for deceased date string.</summary>
                public const string DeceasedDate = TAG_VALUE_START + "deceaseddate" + TAG_END;

                /// <summary>Constant for email string.</summary>
                public const string Email = TAG_VALUE_START + "email" + TAG_END;

                /// <summary>Constant for first name string.</summary>
                public const string FirstName = TAG_VALUE_START + "firstname" + TAG_END;

                /// <summary>Constant for gender string.</summary>
                public const string Gender = TAG_VALUE_START + "gender" + TAG_END;

                /// <summary>Constant for home phone string.</summary>
                public const string HomePhone = TAG_VALUE_START + "homephone" + TAG_END;

                /// <summary>Constant for last name string.</summary>
                public const string LastName = TAG_VALUE_START + "lastname" + TAG_END;

                /// <summary>Constant for medical alerts string.</summary>
                public const string MedicalAlerts = TAG_VALUE_START + "medicalalerts" + TAG_END;

                /// <summary>Constant for middle name string.</summary>
                public const string MiddleName = TAG_VALUE_START + "middlename" + TAG_END;

                /// <summary>Constant for MRN string.</summary>
                public const string MRN = TAG_VALUE_START + "mrn" + TAG_END;

                /// <summary>Constant for MPI string.</summary>
                public const string MPI = TAG_VALUE_START + "mpi" + TAG_END;

                /// <summary>Constant for race string.</summary>
                public const string Race = TAG_VALUE_START + "race" + TAG_END;

                /// <summary>Constant for SSN string.</summary>
                public const string SSN = TAG_VALUE_START + "ssn" + TAG_END;

                /// <summary>Constant for state string.</summary>
                public const string State = TAG_VALUE_START + "state" + TAG_END;

                /// <summary>Constant for street string.</summary>
                public const string Street = TAG_VALUE_START + "street" + TAG_END;

                /// <summary>Constant for work phone string.</summary>
                public const string WorkPhone = TAG_VALUE_START + "workphone" + TAG_END;

                /// <summary>Constant for zip string.</summary>
                public const string Zip = TAG_VALUE_START + "zip" + TAG_END;
            }
        }
    }

    /// <summary>
    /// This list type is what the session cache stores for GetBanners.
    /// </summary>
    public class BannerList : DataObjectList<Banner>
    {
    }
}
