/*
 * Exposes redaction bitmaps to service callers. One method returns the session's bitmaps as a list
 * of id and name elements. The other puts a chosen bitmap's stream into the streamed-file pool and
 * returns the pool entry's ID, so the image data travels separately from that list.
 */
using System.IO;

using Meldanix.Core;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.Canvas.Services
{
    [ServiceClassAttribute(typeof(CanvasProvider), "Core\\RedactionBitmaps")]
    public class SysRedactionBitmap : ServiceClassBase
    {
        /// <summary>
        /// A shared static serializer: each element carries only the id and name, not the image
        /// data.
        /// </summary>
        private static readonly Meldanix.Types.Serialization.ElementSerializer<Meldanix.Core.RedactionBitmap> _redactionBitmapsSerializer =
            Meldanix.Types.Serialization.ElementSerializerFactory.BuildSerializer<Meldanix.Core.RedactionBitmap>()
                .AddValue("id", d => d.ID)
                .AddValue("name", d => d.Name)
                .CreateSerializer();

        [ServiceMethod("GetSysRedactionBitmaps")]
        [ServiceParameter("sysRedactionBitmapsList", true, ServiceParameterDirection.Return)]
        private void GetSysRedactionBitmaps()
        {
            RedactionBitmapList redactionBitmaps = Meldanix.Core.RedactionBitmap.GetRedactionBitmaps(Session);

            // When the lookup returns null, the response gets no list parameter rather than an
            // empty one.
            if (redactionBitmaps != null)
            {
                SoaResponse.AddParameter("sysRedactionBitmapsList", _redactionBitmapsSerializer.CreateElementList(redactionBitmaps));
            }
        }

         [ServiceMethod("getStreamedFileIDForRedactBitmap")]
         [ServiceParameter("id", true, ServiceParameterDirection.In)]
         [ServiceParameter("streamedFileID", true, ServiceParameterDirection.Return)]
         private void AddFileToPool()
         {
             // Zero is used when the request has no id.
             long bitmapID = GetRequestProperty("id", 0L);

             RedactionBitmap redactionBitmap = Core.RedactionBitmap.GetRedactionBitmaps(Session).Find(bitmapID);

             // If no bitmap has this id, the response carries no streamedFileID.
             if (redactionBitmap != null)
             {
                 Stream stream = redactionBitmap.Stream;
                 StreamedFile streamedFile = new StreamedFile(stream, stream.Length);
                 StreamService.AddStreamedFileToPool(streamedFile);
                 // The pool ID is sent back as a string.
                 SoaResponse.AddParameter("streamedFileID", streamedFile.Id.ToString());
             }
         }
    }
}
