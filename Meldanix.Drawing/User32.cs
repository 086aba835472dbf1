/*
 * Declares user32.dll entry points that draw edges, text and filled rectangles on a device
 * context, and one that releases a context.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Meldanix.Drawing;

public static class User32
{
		/// <summary>
		/// grfFlags takes a uint, so passing a UserBorderFlags value needs an explicit cast.
		/// </summary>
		[DllImport("user32.dll", EntryPoint="DrawEdge")]
		public static extern bool DrawEdge(IntPtr hdc, ref RECT qrc, uint edge, uint grfFlags);

		[DllImport("user32.dll", EntryPoint="DrawTextW")]
		public static extern int DrawTextW(IntPtr hdc, [MarshalAs(UnmanagedType.LPWStr)] string lpString, int nCount, ref RECT lpRect, DTTextFormat uFormat);

		[DllImport("user32.dll", EntryPoint="FillRect")]
		public static extern int FillRect(IntPtr hdc, [In] ref RECT rect, IntPtr brush);

		[DllImport("User32.dll", EntryPoint="ReleaseDC")]
		public static extern void ReleaseDC(IntPtr hwnd, IntPtr dc);

		/// <summary>
		/// tabArray is a raw pointer to tabPositions tab stops, so the caller must keep that memory
		/// alive for the call.
		/// </summary>
		[DllImport("user32.dll", EntryPoint="TabbedTextOutW")]
		public static extern bool TabbedTextOutW(IntPtr hdc, int xStart, int yStart, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder str, int len, int tabPositions, IntPtr tabArray, int tabOrigin);
}
