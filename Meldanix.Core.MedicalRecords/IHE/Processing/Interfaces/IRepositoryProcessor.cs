using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{

    /// <summary>
    ///     Used in our Visitor, the repository, to control what type of data is striped during the TransactionRoot parse.
    ///     This object should be able to create any type of skeletal component required to pass on to some downstream
    ///     information system, and is provided for the SourceProvider during creation
    /// </summary>
    public interface IRepositoryProcessor
    {
        /// <summary>
        ///     The container for all sorts of important variables which should be shared throughout the parse
        /// </summary>
        IRepositoryProcessorProperties Properties { get; }

        /// <summary>
        ///     Gets the DocumentTypeID from the EventCodeList
        /// </summary>
        /// <returns></returns>
        long GetDocumentTypeID(ICodeRuleValueSet set);

        /// <summary>
        ///     Gets a list of KeywordData from the given rule values
        /// </summary>
        /// <returns></returns>
        IEnumerable<IKeywordData> GetKeywords(IEnumerable<IRuleValue> ruleValues);

        /// <summary>
        ///     Gets a MIME type out of the given IEnumerable of rule values
        /// </summary>
        /// <param name="ruleValues"></param>
        /// <returns></returns>
        IMimeType GetMimeType(IEnumerable<IRuleValue> ruleValues);

        /// <summary>
        ///     Gets the document creation date from the given rule values using the IDateFormatter given for validation
        /// </summary>
        /// <param name="ruleValues"></param>
        /// <param name="formatter"></param>
        /// <returns></returns>
        System.DateTime GetDocumentDate(IEnumerable<IRuleValue> ruleValues, IDateFormatter formatter);

        /// <summary>
        ///     Given a RegistryObject, returns the values of all the standalone rules from the given query.
        ///     A Standalone rule is a rule which has a single query against a single piece of meta data; think
        ///     title, comments, and patient id.
        /// </summary>
        /// <param name="parentRegistryObject"></param>
        /// <param name="rules"></param>
        /// <param name="provider"></param>
        /// <returns></returns>
        IEnumerable<IRuleValue> FindStandaloneRuleValues(IRegistryObject parentRegistryObject,
            IEnumerable<IRule> rules, IValidationProvider provider);

        /// <summary>
        ///     Goes through a given IRegistryObject finding the RulePairs and handling them in the manner specified
        /// </summary>
        /// <param name="parentRegistryObject"></param>
        /// <param name="ruleSets"></param>
        /// <param name="provider"></param>
        /// <returns></returns>
        IRuleValueResults FindRuleSetValues(IRegistryObject parentRegistryObject, IEnumerable<ILocationRuleSet> ruleSets,
            IValidationProvider provider);

        /// <summary>
        ///     Finds all DirectAddress rule values in a given IRegistryObjectList
        /// </summary>
        /// <param name="registryObjectList"></param>
        /// <param name="provider"></param>
        /// <param name="rules"></param>
        /// <returns></returns>
        IEnumerable<IRuleValue> FindDirectAddressRuleValues(IRegistryObjectList registryObjectList,
            IValidationProvider provider, IDirectAddressRules rules);

        /// <summary>
        ///     Given a FieldValueValidation (HL7V2) and its paired IEnumeralbe of RuleValues, creates an enumerable of
        ///     PatientIdentifiers.
        ///     The object pairs the information together to handle multi-paramter insertions like ID + Auth
        /// </summary>
        /// <remarks>
        ///     This method is mostly Hl7 specific because of the relationsihp between the validation room and rule values which
        ///     it expects.
        /// </remarks>
        /// <param name="validation"></param>
        /// <param name="ruleValues"></param>
        /// <returns></returns>
        IEnumerable<IKeywordData> GetKeywordsFromHL7Fields(FieldValueValidation validation,
            IEnumerable<IRuleValue> ruleValues);

        /// <summary>
        /// Builds keyword data from coded rule value sets; an empty input gives no keywords.
        /// </summary>
        IEnumerable<IKeywordData> GetKeywordsFromCodedValues(IEnumerable<ICodeRuleValueSet> codeRuleSets);
    }
}
