using System;

namespace Meldanix.Common.Forms
{
    public class ReferenceRemovedEventArgs<T> : EventArgs
    {
    }
}
