using System;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// ElectronicFormList
    /// </summary>
    public class ElectronicFormList : DataObjectList<ElectronicForm>
    {
        /// <summary>
        /// Clones the list.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Cloning always throws. The shown code builds these lists only through Add in
            // loadElectronicForms.
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        /// <summary>
        /// Creates the object.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <returns></returns>
        protected override ElectronicForm createObject(object tag)
        {
            // Always throws. Items come from Add with ElectronicForm instances made elsewhere, not
            // from this factory.
            throw new NotImplementedException("The method or operation is not implemented.");
        }
    }
}
