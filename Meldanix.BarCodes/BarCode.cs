using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;
using Meldanix.ServiceModel;

namespace Meldanix.BarCodes
{
	/// <summary>
	/// A detected bar code from an image.
	/// </summary>
	/// <seealso cref="BarCodeReader.Read(System.Drawing.Image, BarCodeDetectionSettings)"/>
	[DataContract]
	public sealed class BarCode
	{
		/// <summary>
		/// Constructs the <see cref="BarCode"/> type.
		/// </summary>
		/// <param name="type">The type of the bar code.</param>
		/// <param name="value">The string encoded in the bar code.</param>
		/// <param name="location">(Immutable) Where the bar code was located within the page,
		/// relative to the page size.</param>
		/// <param name="confidence">The confidence of the bar code.</param>
		/// <param name="isCheckSumValid">Indicates whether the bar code's check sum is valid.</param>
		public BarCode(BarCodeType type, string value, RectangleF location, Percent confidence, bool isCheckSumValid)
		{
			// Both checks run before any assignment, so a failed check leaves no half-built
			// instance.
			RContract.RequiresNotNull(type, nameof(type));
			RContract.RequiresNotNull(value, nameof(value));

			Type = type;
			Value = value;
			Location = location;
			Confidence = confidence;
			IsCheckSumValid = isCheckSumValid;
		}

		/// <summary>
		/// The type of the bar code.
		/// </summary>
		[DataMember(IsRequired = true)]
		public BarCodeType Type { get; private set; }

		/// <summary>
		/// The string encoded in the bar code.
		/// </summary>
		[DataMember(IsRequired = true)]
		public String Value { get; private set; }

		/// <summary>
		/// (Immutable) Where the bar code was located within the page,
		/// relative to the full page size.
		/// </summary>
		[DataMember(IsRequired = true)]
		public RectangleF Location { get; private set; }

		/// <summary>
		/// The confidence of the bar code.
		/// </summary>
		[DataMember]
		public Percent Confidence { get; private set; }

		/// <summary>
		/// Indicates whether the bar code's check sum is valid.
		/// </summary>
		[DataMember(IsRequired = true)]
		public Boolean IsCheckSumValid { get; private set; }

		/// <summary>
		/// Returns a <see cref="String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="String"/> that represents this instance.
		/// </returns>
		public override String ToString()
		{
			// Coordinates are page-relative fractions, so two decimals, such as 0.25, are enough
			// to locate the code.
			return FString.Format($"\"{Value}\" ({Type}) at ({Location.X:0.00}, {Location.Y:0.00})", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Creates a deep clone of this instance.
		/// </summary>
		/// <returns>The deep clone of this instance.</returns>
		public BarCode DeepClone()
		{
			// The clone is a serialization round trip through the data contract, so only members
			// marked DataMember survive it.
			return new DataContractCodec<BarCode>().DeepClone(this);
		}

		/// <summary>
		/// Creates a new instance (or clone) of this barcode, but with a different value.
		/// </summary>
		/// <param name="value">The new barcode value.</param>
		/// <returns>A new barcode with the same properties, but the new barcode value.</returns>
		public BarCode WithValue(string value)
		{
			RContract.RequiresNotNull(value, nameof(value));
			// The value is set on a clone so this instance stays unchanged; the setter is private,
			// so only this class can do it.
			var newBarCode = DeepClone();
			newBarCode.Value = value;
			return newBarCode;
		}
	}
}
