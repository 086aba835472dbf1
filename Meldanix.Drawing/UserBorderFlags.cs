/*
 * Single-bit side flags; each corner value and RECT is an OR of sides, for example TOPLEFT 3 = 1 |
 * 2.
 */
using System;

namespace Meldanix.Drawing;

[Flags]
public enum UserBorderFlags
{
		BF_LEFT = 1,
		BF_TOP = 2,
		BF_RIGHT = 4,
		BF_BOTTOM = 8,
		TOPLEFT = 3,
		TOPRIGHT = 6,
		BOTTOMLEFT = 9,
		BOTTOMRIGHT = 12,
		RECT = 15,
}
