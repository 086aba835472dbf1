/*
 * Typed list of UserOption objects; it adds nothing to the base list.
 */
using Meldanix.Data.Legacy;
using Meldanix.Core.Data.Canvas;

namespace Meldanix.Core.Canvas
{
    public class UserOptionList : DataObjectList<UserOption>
    {
        public UserOptionList() : base() { }   
    }
}
