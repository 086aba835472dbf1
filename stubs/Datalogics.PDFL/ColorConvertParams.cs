// Stand-in for Datalogics.PDFL.ColorConvertParams: colour conversion options. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class ColorConvertParams : IDisposable
    {
        public ColorConvertParams(IList<ColorConvertActions> actions)
        {
            Actions = actions;
        }

        public IList<ColorConvertActions> Actions { get; }

        public virtual void Dispose() { }
    }
}
