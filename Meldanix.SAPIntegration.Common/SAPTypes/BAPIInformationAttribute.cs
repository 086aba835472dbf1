/*
 * An attribute that carries an ABAP name for SAP types and their properties.
 */
using System;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    public class BAPIInformationAttribute : Attribute
    {
        public string ABAPName { get; set; }
    }
}
