/*
 * Exposes an element's position and size as Int64 values stored in the element's Properties. Every
 * getter and setter reads or writes that store directly, so changes go straight to the wrapped
 * element.
 */
using Meldanix.Public;
using System;

namespace Meldanix.Controls.Web.Workview.Contracts
{
    public class DisplayCoordinates : DataContractBase
    {
        private IElement element;
        public DisplayCoordinates(IElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// Each getter converts the stored value with Convert.ToInt64, so a null value reads as 0.
        /// Each setter stores the Int64 under the same key.
        /// </summary>
        public Int64 XPOS { get { return Convert.ToInt64(element.Properties["xpos"]); } set { element.Properties["xpos"] = value; } }
        public Int64 YPOS { get { return Convert.ToInt64(element.Properties["ypos"]); } set { element.Properties["ypos"] = value; } }
        public Int64 Width { get { return Convert.ToInt64(element.Properties["width"]); } set { element.Properties["width"] = value; } }
        public Int64 Height { get { return Convert.ToInt64(element.Properties["height"]); } set { element.Properties["height"] = value; } }
    }
}
