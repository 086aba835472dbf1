/*
 * Static checks that throw when a type lacks an interface, or when an attribute address cannot be
 * used to constrain or sort a filter.
 */
using System;

using Meldanix.WorkView;
using Meldanix.WorkView.Providers;


namespace Meldanix.WorkView.Core.Guards
{
    static internal class WVGuard
    {
        /// <summary>
        /// Verifies if a given class implements a specified interface
        /// </summary>
        /// <typeparam name="T">class to test</typeparam>
        /// <param name="interfaceToTestFor">interface to test for</param>
        internal static void VerifyTypeImplementsInterface<T> (System.Type interfaceToTestFor) where T:class
        {
            // IsAssignableFrom accepts the interface itself, derived interfaces and implementing
            // types. Any other type raises NotImplementedException naming both types.
            if (!interfaceToTestFor.IsAssignableFrom(typeof(T)))
            {
                throw new System.NotImplementedException("Type " +
                    typeof(T).Name + " does not implement required interface " +
                    interfaceToTestFor.Name);
            }
        }

        internal static void VerifyIsConstrainableRelationshipAttribute(string datasourceName, string dottedAddress, IAttributeProvider attributeProvider)
        {
            // Only the part after the last dot is read, so "10.20.35" gives attribute 35. An
            // address with no dot, or whose only dot comes first, is not checked, and a
            // non-numeric tail makes Convert.ToInt64 throw.
            var lastAddressPeriodIndex = dottedAddress.LastIndexOf('.');
            if (lastAddressPeriodIndex > 0)
            {
                var attributeID = Convert.ToInt64(dottedAddress.Substring(lastAddressPeriodIndex + 1));
                var attribute = attributeProvider.GetAttributes(datasourceName).Find(attributeID);
                if (attribute != null)
                {
                    // Rejects an attribute whose owning class is an application, template or
                    // attribute group; attribute IDs that are not found pass.
                    var relatedClass = attribute.Class;
                    if (relatedClass.IsAnyFlagSet(ClassFlags.Application | ClassFlags.ApplicationTemplate | ClassFlags.AttributeGroup | ClassFlags.CasePartsAttributeGroup))
                    {
                        throw new Exception("The specified dataAddress is for a related external Attribute and cannot be used to constrain or sort this Filter");
                    }
                }
            }
        }
    }

}
