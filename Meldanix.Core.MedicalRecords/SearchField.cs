/*
 * Base type for search fields and entry point for handling them as a group. GetSearchFieldType
 * maps a ChartMetaDataType to a SearchFieldType, and CreateSearchField builds the matching
 * subclass and stamps the meta data type and label on it. The static Serialize writes a set of
 * fields to an ElementList and attaches a per-type DataValidator where one is registered. The
 * static Deserialize reads SearchFieldType from each element and hands the element to that
 * subclass's Deserialize. SerializeBase and DeserializeBase supply the five shared properties that
 * each subclass's serializer starts from, and Equals and GetHashCode cover those same five.
 */
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Meldanix.Common.Canvas;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Types.Serialization;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Subclasses must supply HasValue, SetValue and Serialize; they may extend GetSqlOperator,
    /// Equals and GetHashCode.
    /// </summary>
    public abstract class SearchField : IEquatable<SearchField>
    {
        public abstract Boolean HasValue();

        public ChartMetaDataType ChartMetaDataType { get; set; }
        public SearchFieldType SearchFieldType { get; set; }
        public SearchFieldConnector Connector { get; set; }
        public String Label { get; set; }
        /// <summary>
        /// Set to true by the constructor; subclasses may change it afterwards, as BooleanField
        /// does.
        /// </summary>
        public Boolean CanDuplicate { get; set; }

        protected SearchField(SearchFieldType type)
        {
            this.SearchFieldType = type;
            this.CanDuplicate = true;
        }

        /// <summary>
        /// An unset connector (None) is treated as And, so fields combine with And unless told
        /// otherwise.
        /// </summary>
        public SearchFieldConnector GetSqlConnector()
        {
            if (this.Connector != SearchFieldConnector.None)
            {
                return this.Connector;
            }
            return SearchFieldConnector.And;
        }

        /// <summary>
        /// Default for kinds without an operator; CurrencyField and DateField override it and
        /// BooleanField returns None explicitly.
        /// </summary>
        public virtual SearchFieldOperator GetSqlOperator()
        {
            return SearchFieldOperator.None;
        }

        /// <summary>
        /// Static table built at type initialization, so Strings.GetString resolves each message
        /// once. All 13 keys are among the types GetSearchFieldType maps to Text. Telephone and
        /// SecondaryAccountNumber also map to Text but have no entry, so their elements get no
        /// validator. Twelve entries share one pattern, options and message and differ only in the
        /// numeric argument; AccountNumber instead uses ValidationConsts.Regex.SSN with a Mask.
        /// </summary>
        private static readonly Dictionary<ChartMetaDataType, DataValidator> validationSearchFields =
            new Dictionary<ChartMetaDataType, DataValidator>()
                {
                    { ChartMetaDataType.DocumentIndex,  new DataValidator("Value", "^$|[^\\s*?]+", RegexOptions.IgnoreCase, 20, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE")) },
                    { ChartMetaDataType.TelephoneExt,  new DataValidator("Value", "^$|[^\\s*?]+", RegexOptions.IgnoreCase, 20, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE")) },
                    { ChartMetaDataType.MobilityData4,  new DataValidator("Value", "^$|[^\\s*?]+", RegexOptions.IgnoreCase, 40, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE")) },
                    { ChartMetaDataType.MobilityData5,  new DataValidator("Value", "^$|[^\\s*?]+", RegexOptions.IgnoreCase, 100, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE")) },
                    { ChartMetaDataType.AccountNumber,  new DataValidator("Value", ValidationConsts.Regex.SSN, RegexOptions.None, Strings.GetString("STR_RC_INVALID_SEARCH_SSN")) { Mask = ValidationConsts.Mask.SSN } },
                    { ChartMetaDataType.UnifiedRecordNumber,  new DataValidator("Value", "^$|[^\\s*?]+", RegexOptions.IgnoreCase, 20, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE")) },
                    { ChartMetaDataType.EmploymentPosition,  new DataValidator("Value", "^$|[^\\s*?]+", RegexOptions.IgnoreCase, 50, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE")) },
                    { ChartMetaDataType.EmploymentPositionCode,  new DataValidator("Value", "^$|[^\\s*?]+", RegexOptions.IgnoreCase, 50, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE")) },
                    { ChartMetaDataType.JobCode,  new DataValidator("Value", "^$|[^\\s*?]+", RegexOptions.IgnoreCase, 20, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE")) },
                    { ChartMetaDataType.Race,  new DataValidator("Value", "^$|[^\\s*?]+", RegexOptions.IgnoreCase, 20, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE")) },
                    { ChartMetaDataType.ClientPharmacyId,  new DataValidator("Value", "^$|[^\\s*?]+", RegexOptions.IgnoreCase, 20, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE")) },
                    { ChartMetaDataType.MilitaryServiceCode,  new DataValidator("Value", "^$|[^\\s*?]+", RegexOptions.IgnoreCase, 20, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE")) },
                    { ChartMetaDataType.GuardianName,  new DataValidator("Value", "^$|[^\\s*?]+", RegexOptions.IgnoreCase, 20, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE")) },
                };

        /// <summary>
        /// Each field serializes itself, and if its ChartMetaDataType has a validator, the
        /// validator is injected into that element before the element is added. TryGetValue leaves
        /// validator null on a miss, which the null check relies on. An empty input yields an empty
        /// list named SearchField.
        /// </summary>
        public static ElementList Serialize(IEnumerable<SearchField> fields)
        {
            ElementList elementList = new ElementList("SearchField");

            foreach (SearchField searchField in fields)
            {
                Element element = searchField.Serialize();
                DataValidator validator;
                validationSearchFields.TryGetValue(searchField.ChartMetaDataType, out validator);
                if (validator != null)
                {
                    validator.Inject(element);
                }
                elementList.Add(element);
            }

            return elementList;
        }

        /// <summary>
        /// Each element is converted on its own through the dispatch below, which picks the
        /// subclass from the element's stored type rather than from the meta data type.
        /// </summary>
        public static IEnumerable<SearchField> Deserialize(ElementList fields, Session session)
        {
            return fields.Convert(
                (Element e) =>
                {
                    // The stored value is converted with Convert.ToInt64 and cast to the enum; a
                    // non-numeric entry makes Convert throw before any dispatch.
                    SearchFieldType searchFieldType = (SearchFieldType)Convert.ToInt64(e["SearchFieldType"]);
                    SearchField searchField;
                    switch (searchFieldType)
                    {
                        case SearchFieldType.Boolean:
                            searchField = BooleanField.Deserialize(e, session);
                            break;
                        case SearchFieldType.Date:
                            searchField = DateField.Deserialize(e, session);
                            break;
                        case SearchFieldType.DateRange:
                            searchField = DateRangeField.Deserialize(e, session);
                            break;
                        case SearchFieldType.Currency:
                            searchField = CurrencyField.Deserialize(e, session);
                            break;
                        case SearchFieldType.Option:
                            searchField = OptionField.Deserialize(e, session);
                            break;
                        case SearchFieldType.Text:
                            searchField = TextField.Deserialize(e, session);
                            break;
                        // Any type other than the six handled ones, None included, is logged
                        // through ErrorViewerWriter and then raises ArgumentException.
                        default:
                            String message = String.Format("Could not create a SearchField for SearchFieldType '{0}'", searchFieldType);
                            ErrorViewerWriter.Write(0, message, Microsoft.Extensions.Logging.LogLevel.Error);
                            throw new ArgumentException(message);
                    }
                    return searchField;
                });
        }


        /// <summary>
        /// Here you map a Chart Meta Data Type to the Search Field Type.
        /// </summary>
        public static SearchFieldType GetSearchFieldType(ChartMetaDataType chartMetaDataType)
        {
            // Any meta data type not listed falls to None, which CreateSearchField rejects. For
            // example, MoneyOwed maps to Currency, DateOfBirth to Date, ServiceDate to DateRange
            // and Bad_Debts to Boolean.
            switch (chartMetaDataType)
            {
                case ChartMetaDataType.DocumentIndex:
                case ChartMetaDataType.AccountNumber:
                case ChartMetaDataType.UnifiedRecordNumber:
                case ChartMetaDataType.Telephone:
                case ChartMetaDataType.TelephoneExt:
                case ChartMetaDataType.Race:
                case ChartMetaDataType.EmploymentPosition:
                case ChartMetaDataType.EmploymentPositionCode:
                case ChartMetaDataType.MobilityData4:
                case ChartMetaDataType.MobilityData5:
                case ChartMetaDataType.ClientPharmacyId:
                case ChartMetaDataType.JobCode:
                case ChartMetaDataType.MilitaryServiceCode:
                case ChartMetaDataType.GuardianName:
                case ChartMetaDataType.SecondaryAccountNumber:
                    return SearchFieldType.Text;

                case ChartMetaDataType.EmploymentStatus:
                case ChartMetaDataType.ReligiousPreference:
                case ChartMetaDataType.Ethnic:
                case ChartMetaDataType.MaritalStatus:
                case ChartMetaDataType.PTType:
                case ChartMetaDataType.PatientClass:
                case ChartMetaDataType.HospitalService:
                case ChartMetaDataType.EmployerPayroll:
                case ChartMetaDataType.Coding_Status:
                case ChartMetaDataType.OrderSetGroupOverride:
                case ChartMetaDataType.ClientFacilityId:
                case ChartMetaDataType.DBMarStatus:
                case ChartMetaDataType.CurrentPhysician:
                case ChartMetaDataType.PrimaryPhysician:
                case ChartMetaDataType.Employer:
                case ChartMetaDataType.EOMPObservationAssignedTo:
                case ChartMetaDataType.HIM_Analyst:
                case ChartMetaDataType.CaseManager:
                case ChartMetaDataType.Medicare_Status:
                case ChartMetaDataType.Inpatient_Worklist:
                case ChartMetaDataType.Ambulatory_Worklist:
                case ChartMetaDataType.CaseMgt_DocumentNetwork:
                    return SearchFieldType.Option;

                case ChartMetaDataType.MoneyOwed:
                    return SearchFieldType.Currency;

                case ChartMetaDataType.DateOfBirth:
                    return SearchFieldType.Date;
                case ChartMetaDataType.ServiceDate:
                case ChartMetaDataType.ExpArrivalDate:
                case ChartMetaDataType.LastCodingEvent:
                    return SearchFieldType.DateRange;
                case ChartMetaDataType.IsNewBorn:
                case ChartMetaDataType.Bad_Debts:
                    return SearchFieldType.Boolean;
                default:
                    return SearchFieldType.None;
            }
        }

        /// <summary>
        /// Overload that takes the type and display name from a ChartMetaData.
        /// </summary>
        public static SearchField CreateSearchField(ChartMetaData chartMetaData)
        {
            return CreateSearchField(chartMetaData.Type, chartMetaData.DisplayName);
        }

        /// <summary>
        /// For example, IsNewBorn maps to Boolean, so a BooleanField is built and then tagged with
        /// IsNewBorn and the given label; SearchFieldType itself is already set by the subclass
        /// constructor.
        /// </summary>
        public static SearchField CreateSearchField(ChartMetaDataType chartMetaDataType, String displayName)
        {
            SearchField searchField;
            SearchFieldType searchFieldType = GetSearchFieldType(chartMetaDataType);
            switch (searchFieldType)
            {
                case SearchFieldType.Boolean:
                    searchField = new BooleanField();
                    break;
                case SearchFieldType.Date:
                    searchField = new DateField();
                    break;
                case SearchFieldType.DateRange:
                    searchField = new DateRangeField();
                    break;
                case SearchFieldType.Currency:
                    searchField = new CurrencyField();
                    break;
                case SearchFieldType.Option:
                    searchField = new OptionField();
                    break;
                case SearchFieldType.Text:
                    searchField = new TextField();
                    break;
                default:
                    // Unmapped meta data types are written to the error log before the exception
                    // is thrown, so the failure is recorded even if a caller catches it.
                    String message = String.Format("Could not create a SearchFieldType for ChartMetaDataType '{0}'", chartMetaDataType);
                    ErrorViewerWriter.Write(0, message, Microsoft.Extensions.Logging.LogLevel.Error);
                    throw new ArgumentException(message);
            }
            // Set after construction because the subclass constructors only fix SearchFieldType.
            searchField.ChartMetaDataType = chartMetaDataType;
            searchField.Label = displayName;
            return searchField;
        }

        public abstract void SetValue(String value);
        public abstract Element Serialize();

        /// <summary>
        /// Starts a serializer builder with the five shared properties; subclasses append their own
        /// and finish with CreateSerializer.
        /// </summary>
        protected static IPostAddValue<T> SerializeBase<T>()
        {
            return (IPostAddValue<T>)Serializer.CreateIPostAddProperty<T>(
                new String[] { "ChartMetaDataType", "SearchFieldType", "Connector", "Label", "CanDuplicate" }
            );
        }

        /// <summary>
        /// Deserializer counterpart that uses the same five names, so the shared state round-trips
        /// alongside each subclass's properties.
        /// </summary>
        protected static IPostSetProperty<T> DeserializeBase<T>()
        {
            return Deserializer.CreateIPostSetProperty<T>(
                new String[] { "ChartMetaDataType", "SearchFieldType", "Connector", "Label", "CanDuplicate" }
            );
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }
            SearchField searchField = obj as SearchField;
            if (searchField == null)
            {
                return false;
            }
            // Compares the five shared properties; Label uses string equality, so two null labels
            // match.
            return this.Label == searchField.Label
                && this.ChartMetaDataType == searchField.ChartMetaDataType
                && this.SearchFieldType == searchField.SearchFieldType
                && this.CanDuplicate == searchField.CanDuplicate
                && this.Connector == searchField.Connector;
        }

        public bool Equals(SearchField searchField)
        {
            if (searchField == null)
            {
                return false;
            }
            return this.Label == searchField.Label
                && this.ChartMetaDataType == searchField.ChartMetaDataType
                && this.SearchFieldType == searchField.SearchFieldType
                && this.CanDuplicate == searchField.CanDuplicate
                && this.Connector == searchField.Connector;
        }

        public override Int32 GetHashCode()
        {
            // A null Label contributes 0 and the other four are combined by XOR, the same
            // properties Equals compares, so equal fields hash alike.
            Int32 hash = (this.Label == null ? 0 : this.Label.GetHashCode()) ^ this.ChartMetaDataType.GetHashCode() ^ this.SearchFieldType.GetHashCode() ^ this.CanDuplicate.GetHashCode() ^ this.Connector.GetHashCode();
            return hash.GetHashCode();
        }
    }
}
