using System.IO;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

using System.Runtime.CompilerServices;

using Meldanix.Common;
using Meldanix.Core.Data.Canvas;

namespace Meldanix.Core.Canvas
{
    /// <summary>Exposes properties and methods for configuring the layout of grid data,
    /// such as the most recently added or retrieved documents.</summary>
    public class UserGridSettings
    {
        /// <summary>Returns the stored Grid XML contained in the specified stream.</summary>
        public static Stream GetGridSettings(Session session, string context, string contextkey)
        {
            ICanvasDataAccess canvasDs = CanvasDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            return canvasDs.GetUserGridSettings(session.User.ID, context, contextkey);                
        }

        /// <summary>Sets the stored Grid XML contained in the specified stream.</summary>
        public static void WriteGridSettings(Session session, string context, string contextkey, Stream stream)
        {
            // Inserts a new blob and settings row the first time a user saves a grid for this
            // context and key, and afterwards rewrites the existing blob in place.
            ICanvasDataAccess canvasDs = CanvasDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            long obblobnum = 0;
            cvsusrgridsettings gridSetting;
            // When the row exists, ExistSettings supplies it through gridSetting, and its blob
            // number is what gets overwritten.
            if (!canvasDs.ExistSettings(session.User.ID, context, contextkey, out gridSetting))
            {
                // The blob is inserted first so that its number can be stored on the new settings
                // row.
                obblobnum = BlobAccess<cvsusrgriddata>.InsertBlob(session.DataSourceName, stream);
                gridSetting = new cvsusrgridsettings();
                gridSetting.obblobnum = obblobnum;
                gridSetting.usernum = session.User.ID;
                gridSetting.contextname = context;
                gridSetting.gridcontextkey = contextkey;
                canvasDs.InsertcvsUsrGridSettings(gridSetting);

            }
            else
            {
                BlobAccess<cvsusrgriddata>.UpdateBlob(session.DataSourceName, stream, gridSetting.obblobnum);

            }
        }
    }
}
