/*
 * Typed list of UserOptionProperty objects; it adds nothing to the base list.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Canvas
{
    public class UserOptionPropertyList : DataObjectList<UserOptionProperty>
    {
        public UserOptionPropertyList() : base() { }
    }
}
