using Meldanix.Data.Legacy;

namespace Meldanix.Core.Media.Data
{
	public class MediaFileList : DataObjectList<MediaFile>
	{
		/// <summary>
		/// Returns if the given mediaFile is the newest version of the document for the bit rates specificed.
		/// This is true if no other documents for that bitrate are newer than the given fiel.
		/// </summary>
		/// <param name="file"></param>
		/// <returns></returns>
		public bool IsNewestFile(MediaFile file)
		{
			bool isNewest = true;

			//Find all items of that video and audio bitrate
			DataObjectList<MediaFile> mfl = FindAll(delegate(MediaFile f) { return f.DefaultVideoBitrate == file.DefaultVideoBitrate && f.AudioBitrate == file.AudioBitrate; });

			//I found mediafiles and they arent this one
			if (mfl.Count > 1)
			{
				foreach (MediaFile f in mfl)
				{
					if (f.ID != file.ID) //Not the original document, so now lets make sure it isnt older than the original
					{
						if (f.DateModified.CompareTo(file.DateModified) > 0) //This is newer! break out.
						{
							isNewest = false;
							break;
						}
					}
				}
			}

			return isNewest;
		}
	}
}
