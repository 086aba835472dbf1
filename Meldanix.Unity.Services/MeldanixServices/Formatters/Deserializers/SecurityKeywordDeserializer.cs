/*
 * Builds a SecurityKeyword from an Element by reading raw entries through the element indexer and
 * converting each one with Convert. The element's ID picks a keyword type from the application's
 * KeywordTypes. A username entry gets a blank keyword of that type. Any other entry gets a keyword
 * built from the Value string, converted to the type's data type. Numeric codes then set the
 * include or exclude mode, the operator and the principal kind, followed by the principal's ID.
 */
using System;
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Converts instances of Meldanix.Types.Element to
    /// Meldanix.Unity.SecurityKeyword.
    /// </summary>
    internal class SecurityKeywordDeserializer : FullDeserializer<SecurityKeyword, SecurityKeywordList>
    {
        /// <summary>
        /// Constructs a new deserializer instance.
        /// </summary>
        /// <param name="application">
        /// Application to user with newly created SecurityKeyword instances.
        /// </param>
        public SecurityKeywordDeserializer(Application application)
            : base(application)
        {
        }

        /// <inheritdoc />
        public override SecurityKeywordList CreateItemList()
        {
            return new SecurityKeywordList();
        }

        /// <inheritdoc />
        public override SecurityKeyword Deserialize(Element element)
        {
            var newSecurityKeyword = new SecurityKeyword(Application);
            // Convert.ToBoolean on a null entry gives false, so a missing IsUsername entry is
            // handled as a non-username keyword.
            bool isUsername = Convert.ToBoolean(element["IsUsername"]);
            // This ID identifies the keyword type to look up, not the security keyword itself.
            long keywordTypeId = Convert.ToInt64(element["ID"]);
            KeywordType keywordType = Application.Core.KeywordTypes.Find(keywordTypeId);
            string value = element["Value"] as String;

            if (isUsername)
            {
                newSecurityKeyword.IsUsername = true;
                // A username keyword takes no value from the element, so the Value read above goes
                // unused in this branch.
                newSecurityKeyword.Keyword = keywordType.CreateBlankKeyword();
            }
            else
            {
                newSecurityKeyword.IsUsername = false;
                Keyword keyword;
                // Value arrives as a string and is converted to what the keyword type expects: for
                // example "42" becomes the decimal 42 for Numeric20 and the long 42 for Numeric9.
                switch (keywordType.DataType)
                {
                    case KeywordDataType.AlphaNumeric:
                        keyword = keywordType.CreateKeyword(value);
                        break;
                    case KeywordDataType.Numeric20:
                        decimal monetaryValue = Convert.ToDecimal(value);
                        keyword = keywordType.CreateKeyword(monetaryValue);
                        break;
                    case KeywordDataType.Numeric9:
                        long numb = Convert.ToInt64(value);
                        keyword = keywordType.CreateKeyword(numb);
                        break;
                    default:
                        // Any other data type ends deserialization with an exception whose message
                        // names that type.
                        throw new InvalidOperationException(string.Format("Security Keyword contains invalid data type {0}",
                            keywordType.DataType));
                }
                newSecurityKeyword.Keyword = keyword;
            }
            // Type, Operator and Principal follow one rule: 0 selects the first option (Include,
            // Contains, User) and any other number, such as 1 or 2, selects the second.
            long securityKeywordTypeValue = Convert.ToInt64(element["Type"]);
            newSecurityKeyword.SecurityKeywordType =
                securityKeywordTypeValue == 0 ? SecurityKeywordType.Include : SecurityKeywordType.Exclude;

            long securityKeywordOperatorValue = Convert.ToInt64(element["Operator"]);
            newSecurityKeyword.SecurityKeywordOperator = securityKeywordOperatorValue == 0
                ? SecurityKeywordOperator.Contains
                : SecurityKeywordOperator.DoesNotContains;

            long securityKeywordPrincipal = Convert.ToInt64(element["Principal"]);
            newSecurityKeyword.SecurityKeywordPrincipal = securityKeywordPrincipal == 0
                ? SecurityKeywordPrincipal.User
                : SecurityKeywordPrincipal.Group;

            // Whether this ID names a user or a group depends on the principal kind set just
            // above.
            newSecurityKeyword.IDOfPrincipal = Convert.ToInt64(element["IDOfPrincipal"]);
            return newSecurityKeyword;
        }
    }
}
