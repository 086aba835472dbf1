/*
 * Service provider named CANVASFOUNDATION; the handler classes below attach themselves to it
 * through their ServiceClass attributes.
 */
using Meldanix.Services;

namespace Meldanix.Canvas.Foundation.Services
{
    public class CanvasFoundationProvider : ServiceProviderBase
    {
        #region Properties

    	public override string Name
    	{
    		get
    		{
    			return "CANVASFOUNDATION";
    		}
    	}

	    #endregion
    }
}
