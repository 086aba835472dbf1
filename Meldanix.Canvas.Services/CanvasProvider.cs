/*
 * Declares a service provider whose Name property returns the fixed string CANVAS.
 */
using Meldanix.Core;
using Meldanix.Services;

namespace Meldanix.Canvas.Services
{
    public class CanvasProvider : ServiceProviderBase
    {
        public override string Name
        {
            get
            {
                return "CANVAS";
            }
        }
    }
}
