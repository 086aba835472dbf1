using System.IO;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

using System.Runtime.CompilerServices;

using Meldanix.Common;
using Meldanix.Core.Data.Canvas;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.Canvas
{
    /// <summary>Exposes properties and methods for configuring the layout of OnBase Canvas,
    /// such as associating applets with column layouts.</summary>
    public class UserLayoutSettings
    {
        /// <summary>Returns the stored Canvas XML contained in the specified stream.</summary>
        public static Stream GetLayoutSettings(Session session, string context)
        {
            // Settings are looked up for the current session user only.
            var canvasDs = CanvasDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);

            return canvasDs.GetUserLayoutSettings(session.User.ID, context);
        }

        /// <summary>Sets the stored Canvas XML contained in the specified stream.</summary>
        public static void WriteLayoutSettings(Session session, string context, Stream stream)
        {
            // Insert or update is handled by the data access layer for the current session user.
            var canvasDs = CanvasDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);

            canvasDs.WriteLayoutSettings(session.User.ID, context, stream);
        }
    }
}
