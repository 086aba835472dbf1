using System;

namespace Meldanix.Rendering.Print
{
	/// <summary>
	/// Indicates the current event for which buffered output is being rendered.
	/// </summary>
	public enum ContextEvent
	{
		/// <summary>
		/// The default \ none.
		/// </summary>
		Default,
		/// <summary>
		/// Notes: Any text content (in the print engine's WriteTextNote method)
		/// </summary>
		Notes
	}

	/// <summary>
	/// Specifies the flow direction and precedence.
	/// A Virtual-Left-to-Right direction indicates hArrange=l, vSector=l
	/// A Virtual-Right-to-Left direction indicates hArrange=r, vSector=l
	/// A Virtual-Top-to-Bottom direction indicates hArrange=l, vSector=t
	/// A Virtual-Bottom-to-Top direction indicates hArrange=l, vSector=b
	/// </summary>
	public enum FlowDirection
	{
		/// <summary>
		/// Left to Right, Top down.
		/// </summary>
		LeftRight_TopBottom = 0,
		/// <summary>
		/// Right to Left, Top down.
		/// </summary>
		RightLeft_TopBottom = 1,
		/// <summary>
		/// Top down, Left to Right.
		/// </summary>
		TopBottom_LeftRight = 2,
		/// <summary>
		/// Top down, Right to Left.
		/// </summary>
		TopBottom_RightLeft = 3
	}

	/// <summary>
	/// The page size & orientation.
	/// Defaults to Auto.
	/// </summary>
	public enum Orientation
	{
		/// <summary>
		/// Will choose what fits best for this timeframe.
		/// </summary>
		Auto,
		/// <summary>
		/// Portrait 8.5x11 inches (paper)
		/// </summary>
		Portrait,
		/// <summary>
		/// Landscape 11x8.5 inches (paper)
		/// </summary>
		Landscape,
		/// <summary>
		/// Fit to image.
		/// </summary>
		Fit
	}

	/// <summary>
	/// Alignment options.
	/// </summary>
	public enum Alignment
	{
		/// <summary>
		/// Aligns to the left or top.
		/// </summary>
		Left = 0,
		/// <summary>
		/// Aligns to the center.
		/// </summary>
		Center = 1,
		/// <summary>
		/// Aligns to the right or bottom.
		/// </summary>
		Right = 2,

		/// <summary>
		/// Aligns to the top.
		/// </summary>
		Top = 0,
		/// <summary>
		/// Aligns to the bottom.
		/// </summary>
		Bottom = 2,
	}

	/// <summary>
	/// Supported font rendering styles.
	/// </summary>
	[Flags]
	public enum FontStyles
	{
		/// <summary>
		/// Bold
		/// </summary>
		Bold = 1,

		/// <summary>
		/// Italics
		/// </summary>
		Italics = 2,

		/// <summary>
		/// Underline
		/// </summary>
		Underline = 4,
	}

	/// <summary>
	/// Indicates whether the page's margins should be duplexed relative
	/// to odd / even output pages.
	/// </summary>
	public enum MarginDuplex : long
	{
		/// <summary>
		/// The output media doesn't support or require any duplex settings.
		/// </summary>
		Simplex = 0,

		/// <summary>
		/// The page's margins should be reversed on odd / even pages to account
		/// for the print device's vertical duplex features or requirements.
		/// </summary>
		VerticalDuplex = 1,

		/// <summary>
		/// The page's margins should be reversed on odd / even pages to account
		/// for the print device's horizontal duplex features or requirements.
		/// </summary>
		HorizontalDuplex = 2,
	}
}
