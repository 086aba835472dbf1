/*
 * Event arguments carrying the custom-action form involved; the reference is fixed at
 * construction.
 */
using System;

namespace Meldanix.Unity.UnityForm
{
    public class UnityFormCustomActionEventArgs : EventArgs
    {
        public CustomActionForm FormInstance { get; private set; }

        internal UnityFormCustomActionEventArgs(CustomActionForm formInstance)
        {
            this.FormInstance = formInstance;
        }
    }
}
