using Accusoft.BarcodeXpressSdk;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using IAccusoftBarcoderCode = Accusoft.BarcodeXpressSdk.BarcodeType;
using Meldanix.BarCodes;
using Meldanix.ServiceModel;
using Meldanix.Workflow.Shared;

namespace Meldanix.BarCodes.Detection
{
    /// <summary>
    /// Contains helper methods for <see cref="AccusoftBarCodeDetector"/>.
    /// </summary>
    public static class AccusoftBarCodeConversion
    {
        /// <summary>
        /// This map is many-to-one: several SDK types share one program type. Patch is left out on
        /// purpose and handled separately. Any SDK type missing from this map makes GetBarCodeType
        /// throw KeyNotFoundException.
        /// </summary>
        private static readonly IReadOnlyDictionary<BarcodeType, BarCodeType> _mappings = new Dictionary<BarcodeType, BarCodeType>() {
            {BarcodeType.Aztec, BarCodeType.Aztec},
            {BarcodeType.Codabar, BarCodeType.Codabar},
            {BarcodeType.Code128, BarCodeType.Code128},
            {BarcodeType.Code39, BarCodeType.Code39},
            {BarcodeType.Code39Extended, BarCodeType.Code39Extended},
            {BarcodeType.Code93Extended, BarCodeType.Code93},
            {BarcodeType.Code93, BarCodeType.Code93},
            {BarcodeType.DataMatrix, BarCodeType.DataMatrix},
            {BarcodeType.EAN128, BarCodeType.EAN},
            {BarcodeType.EAN13, BarCodeType.EAN},
            {BarcodeType.EAN8, BarCodeType.EAN},
            {BarcodeType.IATA16, BarCodeType.Linear2Of5},
            {BarcodeType.IATA16Check, BarCodeType.Linear2Of5},
            {BarcodeType.IntelligentMail, BarCodeType.IntelligentMail},
            {BarcodeType.Interleaved2of5, BarCodeType.Interleaved2Of5},
            {BarcodeType.Industrial2of5, BarCodeType.Linear2Of5},
            {BarcodeType.Matrix, BarCodeType.Linear2Of5},
            {BarcodeType.PDF417, BarCodeType.PDF417},
            {BarcodeType.Postnet, BarCodeType.Postnet},
            {BarcodeType.QRCode, BarCodeType.QR},
            {BarcodeType.UPCA, BarCodeType.UPCA},
            {BarcodeType.UPCE, BarCodeType.UPCE}
        };

        /// <summary>
        /// Converts the Accusoft <see cref="Result"/> to a <see cref="BarCode"/>.
        /// </summary>
        /// <param name="result">The <see cref="Result"/> to convert.</param>
        /// <param name="imageResolution">The image horizitonal and vertical resolutions.</param>
        /// <returns>The converted <see cref="BarCode"/>.</returns>
        public static BarCode ToBarCode(this Result result, SizeF imageResolution)
        {
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }
            // The area is divided by the DPI, so a box 300 px wide at 300 DPI comes out 1 unit
            // (inch) wide.
            return new BarCode(
                result.GetBarCodeType(),
                result.BarcodeValue,
                result.Area.DividedBy(imageResolution),
                new Percent(result.Confidence),
                result.ValidCheckSum
            );
        }

        /// <summary>
        /// Gets the Meldanix <see cref="BarCodeType"/> that corresponds to the <see cref="Result"/>'s <see cref="IAccusoftBarcoderCode"/>.
        /// </summary>
        /// <param name="result">The <see cref="Result"/> to check.</param>
        /// <returns>A <see cref="BarCodeType"/></returns>
        public static BarCodeType GetBarCodeType(this Result result)
        {
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }
            // Patch results carry their code in the value text, so the program type is read from
            // that rather than from the map.
            if (result.BarcodeType == BarcodeType.Patch)
            {
                return ParsePegasusPatchCode(result.BarcodeValue);
            }
            else
            {
                return _mappings[result.BarcodeType];
            }
        }

        /// <summary>
        /// Converts the <see cref="BarCodeType"/> into an Accusoft <see cref="BarcodeType"/>
        /// </summary>
        /// <param name="type">A <see cref="BarCodeType"/> value to convert into an Accusoft <see cref="IAccusoftBarcoderCode"/>.</param>
        /// <returns></returns>
        public static IEnumerable<BarcodeType> ToAccusoftBarCodeTypes(this BarCodeType type)
        {
            // Every patch type requests the same SDK Patch type, and the exact patch is recovered
            // later from the result value.
            if (BarCodeType.EnumeratePatchTypes().Contains(type))
            {
                return new[] { BarcodeType.Patch };
            }
            else
            {
                // An unmapped program type yields an empty sequence, which adds no SDK type.
                return _mappings
                    .Where(mapping => mapping.Value == type)
                    .Select(mapping => mapping.Key);
            }
        }

        private static BarCodeType ParsePegasusPatchCode(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            // Surrounding whitespace is ignored. Each code is accepted either as a four-digit
            // pattern or as a single digit, and any other value throws.
            value = value.Trim();
            switch (value)
            {
                case "1100":
                case "1":
                    return BarCodeType.Patch1;

                case "1001":
                case "2":
                    return BarCodeType.Patch2;

                case "1010":
                case "3":
                    return BarCodeType.Patch3;

                case "0110":
                case "4":
                    return BarCodeType.Patch4;

                case "0011":
                case "5":
                    return BarCodeType.Patch6;

                case "0101":
                case "6":
                    return BarCodeType.PatchT;

                default:
                    throw new NotSupportedException($"Unknown patch code for value: {value}");
            }
        }

        /// <summary>
        /// Converts the <see cref="BarCodeOrientation"/> into an Accusoft <see cref="OrientationInfo"/>.
        /// </summary>
        /// <param name="orientation">The orientation to convert.</param>
        /// <returns></returns>
        public static OrientationInfo ToOrientationInfo(this BarCodeOrientation orientation)
        {
            // Up or Down counts as vertical, Left or Right as horizontal, and any mix of the two
            // becomes Omni.
            bool isVertical = orientation.IsFlagSet(BarCodeOrientation.Up) || orientation.IsFlagSet(BarCodeOrientation.Down);
            bool isHorizontal = orientation.IsFlagSet(BarCodeOrientation.Left) || orientation.IsFlagSet(BarCodeOrientation.Right);
            if (isVertical && isHorizontal)
            {
                return OrientationInfo.Omni;
            }
            if (isVertical)
            {
                return OrientationInfo.Vertical;
            }
            if (isHorizontal)
            {
                return OrientationInfo.Horizontal;
            }
            throw new InvalidOperationException($"Unknown orientation: {orientation.ToString()}");
        }

        /// <summary>
        /// Determines if the result has the specified orientation
        /// </summary>
        /// <param name="result">The result for which to determine orientation.</param>
        /// <param name="desiredOrientation">The orientation the result should have.</param>
        /// <returns><c>true</c> if the result has the desired orientation; otherwise <c>false</c>.</returns>
        public static bool HasCorrectOrientation(this Result result, BarCodeOrientation desiredOrientation)
        {
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            var resultOrientation = result.DetermineOrientation();
            // The result passes when its single computed direction is one of the flags set in the
            // request.
            return desiredOrientation.IsFlagSet(resultOrientation);
        }

        /// <summary>
        /// Determines the orientation of the result, based on the skew of the result.
        /// </summary>
        /// <param name="result">The result to check.</param>
        /// <returns>A <see cref="BarCodeOrientation"/> representing the orientation.</returns>
        /// <remarks>
        /// If a result is determined to have one orientation by the
        /// <see cref="AccusoftBarCodeDetector"/> when the settings specified a different
        /// orientation, it may not be in a location in the image that was specified
        /// and should not be included in the results.
        /// </remarks>
        public static BarCodeOrientation DetermineOrientation(this Result result)
        {
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }
            // Say the skew is 50... The angle at that skew is 50 degrees
            // clockwise from the top of the image, so it's vertical. If the skew is 90, it's 90
            // degrees clockwise which is horizontal. If it's 180 it's 180 degrees which is also vertical.
            // So the skew is not clockwise and must be switched
            long rotation = SwitchClockwiseness(result.Skew);
            // Each direction covers a 90-degree band of the corrected angle, and the upper bound
            // is inclusive. For example, skew 90 gives 270, which is Right; skew 50 gives 310,
            // which is also Right.
            if (rotation > 45 && rotation <= 135)
            {
                return BarCodeOrientation.Left;
            }
            if (rotation > 135 && rotation <= 225)
            {
                return BarCodeOrientation.Down;
            }
            if (rotation > 225 && rotation <= 315)
            {
                return BarCodeOrientation.Right;
            }
            // This covers 0 to 45 and 315 to 360. Skew 0 becomes 360, which lands here as Up.
            return BarCodeOrientation.Up;
        }

        private static long SwitchClockwiseness(long degrees)
        {
            // This measures the angle the other way round: 360 minus 90 gives 270, and 360 minus
            // 400 gives -40, which becomes 320.
            return NormalizeAngle(360 - degrees);
        }

        private static long NormalizeAngle(long degrees)
        {
            // The loops keep 360 as 360 rather than 0, so the result range is 0 to 360 inclusive.
            // Both ends map to Up.
            while (degrees < 0)
            {
                degrees += 360;
            }
            while (degrees > 360)
            {
                degrees -= 360;
            }
            return degrees;
        }
    }
}
