/*
 * Carries one barcode's type name, position, size and value; only code inside this assembly can
 * set them or construct one.
 */
using System.Drawing;

namespace Meldanix.Unity
{
	public sealed class Barcode : UnityObject
	{
		public string BarcodeTypeName { get; internal set; }
		public Point Position { get; internal set; }
		public Size Size { get; internal set; }
		public string Value { get; internal set; }

		#region Constructors and Destructors

		internal Barcode( Application app )
			: base( app ) { }
		#endregion Constructors and Destructors
}
}
