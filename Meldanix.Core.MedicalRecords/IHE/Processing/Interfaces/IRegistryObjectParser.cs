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
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    /// Turns ebRIM registry objects from an exchanged record into rule values, keeping each value
    /// traceable back to the registry object it came from.
    /// </summary>
    public interface IRegistryObjectParser
    {
        /// <summary>
        ///     SetupContext provides the backline context for the scanning system, for use in later assignment of context.
        ///     The ability to backline from a value to the source is critical in order for errors to be traced backwards to the
        ///     source of their error
        /// </summary>
        /// <param name="registryObjects"></param>
        /// <param name="attributeSearch"></param>
        /// <returns></returns>
        IEnumerable<IRegistryObject> SetupContext(IEnumerable<IRegistryObject> registryObjects,
            IAttributeSearch attributeSearch);

        /// <summary>
        ///     Simple inequality check between an Attribute and an "IdentifierAttribute"
        /// </summary>
        /// <remarks>
        ///     Think of this function like it stands for a where clause; "Program, give me the parameter set where a slot name
        ///     matches my identifier. Return the boolean"
        /// </remarks>
        /// <param name="attributes"></param>
        /// <param name="attributeIdentifier"></param>
        /// <returns></returns>
        bool MatchExists(IEnumerable<IXmlAttribute> attributes, IAttribute attributeIdentifier);

        /// <summary>
        ///     Finds the IClassificationType of the parent registry object that matches the given identifier
        /// </summary>
        /// <param name="parentRegistryObject"></param>
        /// <param name="identifier"></param>
        /// <returns></returns>
        IClassificationType FindClassificationTypeParent(IRegistryObject parentRegistryObject,
            IAttribute identifier);

        /// <summary>
        ///     Finds the IExternalIdentifier of the parent registry object that matches the given identifier
        /// </summary>
        /// <param name="parentRegistryObject"></param>
        /// <param name="identifier"></param>
        /// <returns></returns>
        IExternalIdentifier FindExternalIdentifierParent(IRegistryObject parentRegistryObject,
            IAttribute identifier);

        /// <summary>
        ///     Gets the rule values of a classification parent for the given mapped attributes
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="mappedAttributes"></param>
        /// <returns></returns>
        IEnumerable<IRuleValue> GetValuesFromParent(IClassificationType parent,
            IDictionary<IRule, IAttribute> mappedAttributes);

        /// <summary>
        ///     Gets the rule values of an external identifier parent for the given mapped attributes
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="mappedAttributes"></param>
        /// <returns></returns>
        IEnumerable<IRuleValue> GetValuesFromParent(IExternalIdentifier parent,
            IDictionary<IRule, IAttribute> mappedAttributes);

        /// <summary>
        ///     Gets the rule values out of the parent in which the rule resides
        /// </summary>
        /// <param name="registryObject"></param>
        /// <param name="attribute"></param>
        /// <param name="rule"></param>
        /// <returns></returns>
        IEnumerable<IRuleValue> GetValueFromParent(IRegistryObject registryObject, IAttribute attribute, IRule rule);

        /// <summary>
        ///     Gets the AssociationType to be used when we find a given SlotValue
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        AssociationType GetDocumentRelationshipAssociationType(String value);

        /// <summary>
        ///     Gets all direct address rule values from an IRegistryObjectList
        /// </summary>
        /// <param name="registryObjectList"></param>
        /// <param name="directAddressRules"></param>
        /// <returns></returns>
        IEnumerable<IRuleValue> GetDirectAddressRuleValues(IRegistryObjectList registryObjectList,
            IDirectAddressRules directAddressRules);

        /// <summary>
        /// Applies the given symbolic id records to the registry objects, so that references made
        /// through symbolic ids line up with the objects they name.
        /// </summary>
        void UpdateSymbolicIds(IEnumerable<ISymbolicIdRecord> symbolicIdRecords,
            IEnumerable<IRegistryObject> registryObjects);
    }
}
