/*
 * Enums for text decoration, effect, style and alignment, plus a callback signature that takes a
 * Reader and returns bool.
 */
using System;

namespace HTMLEngine.Core
{
	[Flags]
	internal enum DrawTextDeco
	{
		None = 0,
		Underline = 1,
		Strike = 2
	}

	public enum DrawTextEffect
	{
		None = 0,
		Shadow = 1,
		Outline = 2
	}

	/// <summary>
	/// Underline and Strike are 4 and 8 here but 1 and 2 in DrawTextDeco, so a direct cast between
	/// the two doesn't map.
	/// </summary>
	[Flags]
	internal enum FontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		Underline = 4,
		Strike = 8
	}

	internal delegate bool ReaderDelegate(Reader reader);

	internal enum TextAlign
	{
		Left = 0,
		Right = 1,
		Center = 2,
		Justify = 3
	}

	internal enum VertAlign
	{
		Top = 0,
		Middle = 1,
		Bottom = 2
	}
}
