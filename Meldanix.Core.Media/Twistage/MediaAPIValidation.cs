/*
 * Static checks for API arguments. Each method returns true when the value passes and throws
 * IllegalInputException otherwise, so a caller never actually sees false and can chain the checks
 * with && as guards. An IllegalInputException raised inside a check propagates as it is. Any other
 * exception during a check is wrapped in an IllegalInputException that names the argument. The
 * objName argument only labels the message.
 */
using System;

namespace Meldanix.Core.Media.Twistage
{
    public class MediaAPIValidation
    {
        /// <summary>
        /// Null is reported before empty. Whitespace such as " " passes, because only exact
        /// emptiness is tested.
        /// </summary>
        public static bool ValidateStringInput(string stringToBeChecked, string objName)
        {
            bool valid = false;
            try
            {
                if (stringToBeChecked == null)
                {
                    throw new IllegalInputException("Error: the string input '" + objName + "' should not be null");
                }
                if (stringToBeChecked == string.Empty)
                {
                    throw new IllegalInputException("Error: the string input '" + objName + "' should not be empty");
                }
                valid = true;
            }
            catch (IllegalInputException eie)
            {
                throw eie;
            }
            catch (System.Exception e)
            {
                throw new IllegalInputException("Error validating string input '" + objName + "'.", e);
            }
            return valid;
        }

        /// <summary>
        /// sign must be exactly one of "&lt;", "&gt;", "&gt;=", "&lt;=" or "==". Any other string
        /// matches no branch, so the value passes. Example: (0, "&gt;", "duration") throws "must be
        /// &gt; 0", while (5, "&gt;", "duration") returns true.
        /// </summary>
        public static bool ValidateIntToZero(int intToBeChecked, string sign, string objName)
        {
            bool valid = true;
            try
            {
                if ((sign == "<" && intToBeChecked >= 0) ||
                    (sign == ">" && intToBeChecked <= 0) ||
                    (sign == ">=" && intToBeChecked < 0) ||
                    (sign == "<=" && intToBeChecked > 0) ||
                    (sign == "==" && intToBeChecked != 0))
                {
                    valid = false;
                    throw new IllegalInputException("Error: the integer input '" + objName + "' must be " + sign + " 0");
                }
            }
            catch (IllegalInputException eie)
            {
                throw eie;
            }
            catch (System.Exception e)
            {
                throw new IllegalInputException("Error validating integer input '" + objName + "'.", e);
            }
            return valid;

        }
        /// <summary>
        /// The comparison goes through ToLower, so "JSON" passes. The accepted set is xml, json,
        /// rss, cvs and html, spelled as in the code.
        /// </summary>
        public static bool ValidateFeedFormat(string feedFormatToBeChecked)
        {
            bool isValid = false;
            try
            {
                if (string.IsNullOrEmpty(feedFormatToBeChecked))
                {
                    throw new IllegalInputException("Error: the feed format should not be null or empty");
                }
                if (feedFormatToBeChecked.ToLower() != "xml" && feedFormatToBeChecked.ToLower() != "json" && feedFormatToBeChecked.ToLower() != "rss" && feedFormatToBeChecked.ToLower() != "cvs" && feedFormatToBeChecked.ToLower() != "html")
                {
                    throw new IllegalInputException("Error: the feed format is not a valid format");
                }
                isValid = true;
            }
            catch (IllegalInputException eie)
            {
                throw eie;
            }
            catch (System.Exception e)
            {
                throw new IllegalInputException("Error validating feed format.", e);
            }
            return isValid;
        }

        /// <summary>
        /// Accepts track, video, album, image or playlist in any letter case. Null or empty fails
        /// with its own message.
        /// </summary>
        public static bool ValidateMediaType(string mediaTypeToBeChecked)
        {
            bool isValid = false;
            try
            {
                if (string.IsNullOrEmpty(mediaTypeToBeChecked))
                {
                    throw new IllegalInputException("Error: the media type should not be null or empty");
                }
                if (mediaTypeToBeChecked.ToLower() != "track" && mediaTypeToBeChecked.ToLower() != "video" && mediaTypeToBeChecked.ToLower() != "album" && mediaTypeToBeChecked.ToLower() != "image" && mediaTypeToBeChecked.ToLower() != "playlist")
                {
                    throw new IllegalInputException("Error: the media type is not a valid format");
                }
                isValid = true;
            }
            catch (IllegalInputException eie)
            {
                throw eie;
            }
            catch (System.Exception e)
            {
                throw new IllegalInputException("Error validating media type.", e);
            }
            return isValid;
        }
    }
}
