using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
#region Using Directives

using Meldanix.Common.MedicalRecords;
using DataConstants = Meldanix.Common.MedicalRecords.DataConstants;
using Meldanix.Logging;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using Supremes;
using Supremes.Safety;

#endregion

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Provides the XML Validation components for certain areas of MRM.
    /// </summary>
    internal class MRMModuleXMLValidation
    {
        // Reads as "(All DataConstants in MedicalRecordUserGroup).ToArray().Concat(["UserGroup","assignedUserGroupsCollection","availableUserGroupsCollection","eCollection"]).ToArray()
        private static readonly string[] _userGroupValidXMLTags = new string[] { 
            typeof(DataConstants.MedicalRecordUserGroup).Name.ToLower(),
            typeof(DataConstants.MedicalRecordUserGroup).Name.ToLower() + "collection", 
            "assignedusergroupscollection", 
            "availableusergroupscollection", 
            "ecollection", 
            "usergroup"}.Concat(typeof(DataConstants.MedicalRecordUserGroup).GetConstantValues().Select(c => c.ToLower())).ToArray();

        /// <summary>
        /// Gets the set of tags that are valid in an Xml string containing UserGroup object information.
        /// </summary>
        internal static string[] UserGroupValidXMLTags
        {
            // Returns a copy, so a caller that edits the array cannot change the shared static
            // list used by later validations.
            get
            {
                return _userGroupValidXMLTags.Clone() as string[];
            }
        }

        // Reads as "(All DataConstants in Physician).ToArray().Concat(["Physician","PhysicianCollection"]).ToArray()
        private static readonly string[] _physicianValidXMLTags = new string[] { typeof(DataConstants.Physician).Name.ToLower(), typeof(DataConstants.Physician).Name.ToLower() + "collection" }.Concat(typeof(DataConstants.Physician).GetConstantValues().Select(c => c.ToLower())).ToArray();

        /// <summary>
        /// Gets the set of tags that are valid in an Xml string containing Physician object information.
        /// </summary>
        internal static string[] PhysicianValidXMLTags
        {
            get
            {
                return _physicianValidXMLTags.Clone() as string[];
            }
        }

        // Reads as "(All DataConstants in UserInfo).ToArray().Concat(["UserInfo","UserInfoCollection"]).ToArray()
        private static readonly string[] _userInfoValidXMLTags = new string[] { typeof(DataConstants.UserInfo).Name.ToLower(), typeof(DataConstants.UserInfo).Name.ToLower() + "collection" }.Concat(typeof(DataConstants.UserInfo).GetConstantValues().Select(c => c.ToLower())).ToArray();

        /// <summary>
        /// Gets the set of tags that are valid in an Xml string containing UserInfo object information.
        /// </summary>
        internal static string[] UserInfoValidXMLTags
        {
            get
            {
                return _userInfoValidXMLTags.Clone() as string[];
            }
        }

        // Reads as "(All DataConstants in ReviewQueue).ToArray().Concat(["ReviewQueue","ReviewQueueCollection"]).ToArray()
        private static readonly string[] _reviewQueueValidXMLTags = new string[] { typeof(DataConstants.ReviewQueue).Name.ToLower(), typeof(DataConstants.ReviewQueue).Name.ToLower() + "collection" }.Concat(typeof(DataConstants.ReviewQueue).GetConstantValues().Select(c => c.ToLower())).ToArray();

        /// <summary>
        /// Gets the set of tags that are valid in an Xml String containing ReviewQueue object information.
        /// </summary>
        internal static string[] ReviewQueueValidXMLTags
        {
            get
            {
                return _reviewQueueValidXMLTags.Clone() as string[];
            }
        }

        // Reads as "(All DataConstants in ReviewQueueChart).ToArray().Concat(["ReviewQueueChart","ReviewQueueChartCollection", "Value"]).ToArray()
        private static readonly string[] _reviewQueueChartValidXMLTags = new string[] { typeof(DataConstants.ReviewQueueChart).Name.ToLower(), typeof(DataConstants.ReviewQueueChart).Name.ToLower() + "collection", "value" }.Concat(typeof(DataConstants.ReviewQueueChart).GetConstantValues().Select(c => c.ToLower())).ToArray();

        /// <summary>
        /// Gets the set of tags that are valid in an Xml String containing ReviewQueueChart object information.
        /// </summary>
        internal static string[] ReviewQueueChartValidXMLTags
        {
            get
            {
                return _reviewQueueChartValidXMLTags.Clone() as string[];
            }
        }

        // Reads as "(All DataConstants in ChartSearchProperties).ToArray().Concat(["ChartSearchProperties","ChartSearchPropertiesCollection", "Value"]).ToArray()
        private static readonly string[] _chartSearchPropertiesValidXMLTags = new string[] { typeof(DataConstants.ChartSearchProperties).Name.ToLower(), typeof(DataConstants.ChartSearchProperties).Name.ToLower() + "collection", "value" }.Concat(typeof(DataConstants.ChartSearchProperties).GetConstantValues().Select(c => c.ToLower())).ToArray();

        /// <summary>
        /// Gets the set of tags that are valid in an Xml String containing ChartSearchProperties object information.
        /// </summary>
        internal static string[] ChartSearchPropertiesValidXMLTags
        {
            get
            {
                return _chartSearchPropertiesValidXMLTags.Clone() as string[];
            }
        }

        // Reads as "(All DataConstants in Physician).Concat(["isSecondary","item"]).ToArray()
        static readonly string[] _physicianLookupValidXMLTags = new string[] { "issecondary", "item" }.Concat(typeof(DataConstants.Physician).GetConstantValues().Select(c => c.ToLower())).ToArray();

        /// <summary>
        /// Gets the set of tags that are valid in an XML string containing Physician Object information and an isSecondary Attribute
        /// </summary>
        internal static string[] PhysicianLookupValidXMLTags
        {
            get
            {
                return _physicianLookupValidXMLTags.Clone() as string[];
            }
        }

        // Reads as "(All DataConstants in Chart).ToArray().Concat(["Chart", "ChartCollection", "ChartNumber", "QueueID", "FacilityNumber"]).ToArray()
        static readonly string[] _chartsValidXMLTags = new string[] { typeof(DataConstants.Chart).Name.ToLower(), typeof(DataConstants.Chart).Name.ToLower() + "collection", DataConstants.Chart.ChartNumber.ToLower(), "QueueID".ToLower(), "FacilityNumber".ToLower() }.Concat(typeof(DataConstants.Chart).GetConstantValues().Select(c => c.ToLower())).ToArray();

        /// <summary>
        /// Gets the set of tags that are valid in an Xml String containing Chart object information.
        /// </summary>
        internal static string[] ChartsValidXMLTags
        {
            get
            {
                return _chartsValidXMLTags.Clone() as string[];
            }
        }

        // Reads as "(All DataConstants in IDeficiency).Concat(["Deficiencies","DeficienciesCollection","IDeficiency","IDeficiencyCollection","List","ListCollection"])"
        static readonly string[] _deficiencyListValidXMLTags = new string[] { "deficiencies", "deficienciescollection", typeof(DataConstants.IDeficiency).Name.ToLower(), typeof(DataConstants.IDeficiency).Name.ToLower() + "collection", "list", "listcollection"}
            .Concat(typeof(DataConstants.IDeficiency).GetConstantValues().Select(c => c.ToLower())).ToArray();

        /// <summary>
        /// Gets the set of tags that are valid in an Xml String containing DeficiencyList object information.
        /// </summary>
        internal static string[] DeficiencyListValidXMLTags
        {
            get
            {
                return _deficiencyListValidXMLTags.Clone() as string[];
            }
        }

        // Reads as "(All DataConstants in SearchField).ToArray().Concat(["Error", "Mask", "MaxLength", "RegexOptions", "RegexPattern", "SearchField", "SearchFieldCollection", "Validation"]).ToArray()
        static readonly string[] _searchFieldsValidXMLTags = new string[] { "error", "mask", "maxlength", "regexoptions", "regexpattern", typeof(DataConstants.SearchField).Name.ToLower(), typeof(DataConstants.SearchField).Name.ToLower() + "collection", "validation"}.Concat(typeof(DataConstants.SearchField).GetConstantValues().Select(c => c.ToLower())).ToArray();

        /// <summary>
        /// Gets the set of tags that are valid in an Xml String containing SearchField object information.
        /// </summary>
        internal static string[] SearchFieldsValidXMLTags
        {
            get
            {
                return _searchFieldsValidXMLTags.Clone() as string[];
            }
        }

        /// <summary>
        /// Gets the set of attributes (key/value pairs in tags) that are valid in an Xml String containing SearchField object information.
        /// </summary>
        internal static string[] SearchFieldsValidXMLAttributes
        {
            get
            {
                // A new array is built on every call, so the Clone only adds a second copy.
                // Attribute names are lowercase for the same reason as the tag names.
                return new string[] { "iselement", "iserror", "islist" }.Clone() as string[];
            }
        }

        /// <summary>
        /// Like the other sets, this holds the type name, the type name plus "collection", and
        /// every constant value of the type, all lowercased.
        /// </summary>
        static readonly string[] _chartNoteValidXMLTags = new string[] { typeof(DataConstants.ChartNote).Name.ToLower(), typeof(DataConstants.ChartNote).Name.ToLower() + "collection" }
            .Concat(typeof(DataConstants.ChartNote).GetConstantValues().Select(c => c.ToLower())).ToArray();

        /// <summary>
        /// Gets the set of tags that are valid in an Xml string containing Note information.
        /// </summary>
        internal static string[] ChartNoteValidXMLTags
        {
            get
            {
                return _chartNoteValidXMLTags.Clone() as string[];
            }
        }

        /// <summary>
        /// Gets the set of tags that are valid in an Xml Object containing MedicalRecordsDocument object information.
        /// </summary>
        static readonly string[] _documentValidXMLTags = new string[] { "document", "documentcollection", typeof(DataConstants.MedicalRecordsDocument).Name.ToLower(), typeof(DataConstants.MedicalRecordsDocument).Name.ToLower() + "collection" }.Concat(typeof(DataConstants.MedicalRecordsDocument).GetConstantValues().Select(c => c.ToLower())).ToArray();

        /// <summary>
        /// Returns a copy so the static array cannot be changed through this property.
        /// </summary>
        internal static string[] DocumentValidXMLTags
        {
            get
            {
                return _documentValidXMLTags.Clone() as string[];
            }
        }

        /// <summary>
        /// Gets the set of tags that are valid in an Xml Object containing DocumentType object information.
        /// </summary>
        static readonly string[] _documentTypeValidXMLTags = new string[] { typeof(DataConstants.DocumentType).Name.ToLower(), typeof(DataConstants.DocumentType).Name.ToLower() + "collection" }.Concat(typeof(DataConstants.DocumentType).GetConstantValues().Select(c => c.ToLower())).ToArray();

        internal static string[] DocumentTypeValidXMLTags
        {
            get
            {
                return _documentTypeValidXMLTags.Clone() as string[];
            }
        }

        /// <summary>
        /// Gets the set of tags that are valid in an Xml String containing CodingQueue object information.
        /// </summary>
        static readonly string[] _codingQueueValidXMLTags = new string[] { typeof(DataConstants.CodingQueue).Name.ToLower(), typeof(DataConstants.CodingQueue).Name.ToLower() + "collection", "selectedqueuescollection" }.Concat(typeof(DataConstants.CodingQueue).GetConstantValues().Select(c => c.ToLower())).ToArray();

        internal static string[] CodingQueueValidXMLTags
        {
            get
            {
                return _codingQueueValidXMLTags.Clone() as string[];
            }
        }

        /// <summary>
        /// Gets the set of tags that are valid in an Xml String containing ChartConfidentialityCode object information.
        /// </summary>
        static readonly string[] _chartConfidentialityCodeValidXMLTags = new string[] { typeof(Meldanix.Common.Core.PatientWindow.PatientWindowDataConstants.ChartConfidentialityCode).Name.ToLower(), typeof(Meldanix.Common.Core.PatientWindow.PatientWindowDataConstants.ChartConfidentialityCode).Name.ToLower() + "collection", "codedentry", "codedentrycollection" }.Concat(typeof(Meldanix.Common.Core.PatientWindow.PatientWindowDataConstants.ChartConfidentialityCode).GetConstantValues().Select(c => c.ToLower())).ToArray();

        internal static string[] ChartConfidentialityCodeValidXMLTags
        {
            get
            {
                return _chartConfidentialityCodeValidXMLTags.Clone() as string[];
            }
        }

        /// <summary>
        /// Gets the set of tags that are valid in an Xml String containing DocumentConfidentialityCode object information.
        /// </summary>
        static readonly string[] _documentConfidentialityCodeValidXMLTags = new string[] { typeof(Meldanix.Common.Core.PatientWindow.PatientWindowDataConstants.DocumentConfidentialityCode).Name.ToLower(), typeof(Meldanix.Common.Core.PatientWindow.PatientWindowDataConstants.DocumentConfidentialityCode).Name.ToLower() + "collection", "codedentry", "codedentrycollection" }.Concat(typeof(Meldanix.Common.Core.PatientWindow.PatientWindowDataConstants.DocumentConfidentialityCode).GetConstantValues().Select(c => c.ToLower())).ToArray();

        internal static string[] DocumentConfidentialityCodeValidXMLTags
        {
            get
            {
                return _documentConfidentialityCodeValidXMLTags.Clone() as string[];
            }
        }

        /// <summary>
        /// Gets the set of tags that are valid in an Xml String containing PatientConfidentialityCode object information.
        /// </summary>
        static readonly string[] _patientConfidentialityCodeValidXMLTags = new string[] { typeof(Meldanix.Common.Core.PatientWindow.PatientWindowDataConstants.PatientConfidentialityCode).Name.ToLower(), typeof(Meldanix.Common.Core.PatientWindow.PatientWindowDataConstants.PatientConfidentialityCode).Name.ToLower() + "collection", "codedentry", "codedentrycollection" }.Concat(typeof(Meldanix.Common.Core.PatientWindow.PatientWindowDataConstants.PatientConfidentialityCode).GetConstantValues().Select(c => c.ToLower())).ToArray();

        internal static string[] PatientConfidentialityCodeValidXMLTags
        {
            get
            {
                return _patientConfidentialityCodeValidXMLTags.Clone() as string[];
            }
        }

        /// <summary>
        /// Gets the set of tags that are valid in an Xml String containing SystemNotification object information.
        /// </summary>
        static readonly string[] _systemNotificationValidXMLTags = new string[] { typeof(DataConstants.SystemNotification).Name.ToLower(), typeof(DataConstants.SystemNotification).Name.ToLower() + "collection", "e" }.Concat(typeof(DataConstants.SystemNotification).GetConstantValues().Select(c => c.ToLower())).ToArray();

        internal static string[] SystemNotificationValidXMLTags
        {
            get
            {
                return _systemNotificationValidXMLTags.Clone() as string[];
            }
        }

        /// <summary>
        /// Gets the set of tags that are valid in an Xml string containing chart hold information.
        /// </summary>
        static readonly string[] _chartHoldsValidXMLTags = new string[] { typeof(DataConstants.ChartHold).Name.ToLower(), typeof(DataConstants.ChartHold).Name.ToLower() + "collection", "chartholdreason", "chartholdreasoncollection" }.Concat(typeof(DataConstants.ChartHold).GetConstantValues().Select(c => c.ToLower())).ToArray();

        internal static string[] ChartHoldsValidXMLTags
        {
            get
            {
                return _chartHoldsValidXMLTags.Clone() as string[];
            }
        }

        /// <summary>
        /// Gets the set of tags that are valid in an XML string containing chart corrections information.
        /// </summary>
        static readonly string[] _correctionTasksValidXMLTags = new string[] { typeof(DataConstants.CorrectionTask).Name.ToLower(), typeof(DataConstants.CorrectionTask).Name.ToLower() + "collection"}.Concat(typeof(DataConstants.CorrectionTask).GetConstantValues().Select(c => c.ToLower())).ToArray();

        internal static string[] CorrectionTasksValidXMLTags
        {
            get
            {
                return _correctionTasksValidXMLTags.Clone() as string[];
            }
        }

        /// <summary>
        /// Throws XMLValidationException if xmlContent holds any tag not in validXMLTags, or any
        /// attribute not in validXMLAttributes. Returns normally otherwise. Pass one of the
        /// lowercase tag sets above, for example ChartsValidXMLTags.
        /// </summary>
        internal static void ValidateXML(string xmlContent, string[] validXMLTags, string[] validXMLAttributes = null)
        {
            // Starts from a whitelist with no tags or attributes, so only what is added below is
            // allowed.
            Whitelist whitelist = Supremes.Safety.Whitelist.None;
            // Entries are lowercased to match the parser, which reports tag names in lower case. A
            // mixed-case entry would never match.
            whitelist.AddTags(validXMLTags);

            // A null or empty attribute list adds no attributes, so any attribute in the content
            // makes it invalid.
            if (validXMLAttributes != null && validXMLAttributes.Length > 0)
            {
                // ":all" applies these attribute names to every allowed tag, not to one tag in
                // particular.
                whitelist.AddAttributes(":all", validXMLAttributes);
            }

            // Returns false as soon as any tag or attribute outside the whitelist appears. Text
            // content is not restricted.
            bool isValid = Dcsoup.IsValid(xmlContent, whitelist);

            if (!isValid)
            {
                // The log names only the allowed tags. An invalid attribute produces the same
                // message, so check the attribute list too when diagnosing.
                DiagnosticsLogger.WriteErrorMessage("XML content contains tags not found in [" + string.Join(",", validXMLTags) + "]");
                // Callers receive only a generic localized invalid-parameter message. Details stay
                // in the diagnostics log.
                throw new XMLValidationException(Meldanix.Localization.Strings.GetString("STR_RC_INVALIDPARAMETER", new object[] { }));
            }
        }
    }
}
