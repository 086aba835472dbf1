using System.Windows.Forms;

namespace Meldanix.Core.FullText
{
	/// <summary>
	/// Lets a window shown during a blocking wait (the index lock form) paint and take input.
	/// </summary>
	internal static class MessagePump
	{
		/// <summary>
		/// Processes the messages waiting in the calling thread's queue.
		/// </summary>
		public static void PumpMessages()
		{
			Application.DoEvents();
		}
	}
}
