using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Providers;
using System.Collections.Generic;

namespace Meldanix.Workflow {

  /// <summary>
  /// An extensible interface for expanding proprietary Workflow text elements.
  /// <para>
  /// This interface allows an implementation class to manage a collection of
  /// tokens that each represent some dynamic or context sensitive content that
  /// should be replaced in the output that this service presents.
  /// </para>
  /// <para>
  /// Any text can be passed into a TextFormatter and it will expand the
  /// predefined tokens to a useful text value. Some of these tokens are
  /// context sensitive in that at any given point of time they may take on
  /// a different value. For example the value of Property1 may be different depending
  /// on the item being used or the current user. Since this can be dynamic
  /// an instance of the TextFormatter is scoped to a given item/user/etc.
  /// combination.
  /// </para>
  /// <para>
  /// To create an instance there are two factory methods on the instance. If
  /// you just want a generic TextFormatter you can call GetTextFormatterForCurrentUser.
  /// This will create an instance of TextFormatter that can expand
  /// the current user's properties as well as non-item specific system properties. If
  /// you want a TextFormatter that is capable of expanding item specific
  /// properties you will call GetTextFormatterForItem. Note that the getter method will never
  /// return null - if the current user does not have permission to view any properties for the item (or if
  /// EnforceSecurity is set to false) then that item's properties and keywords will be an empty list.
  /// </para>
  /// <para>
  /// Once you have a reference to an instance of a TextFormatter, any string can
  /// be passed to the ExpandText method. The result of that method will be a string
  /// that has had all recognized TextFormatter token values replaced with their
  /// referenced values (the tokens that this TextFormatter could not find any value for are
  /// left as they are).
  /// </para>
  /// <para>
  /// The list of tokens available are accessible as a value members of the static
  /// class - WFTextFormatterTokens. A TextToken contains two values, a member
  /// named Name which specifies the actual string the TextFormatter searches for when
  /// performing expansion, and an Enum named TokenValue which is the value used
  /// to lookup the actual value. For example, WFTextFormatterTokens.CurrentUserName.Name is
  /// equal to "%Current User Name%" and
  /// WFTextFormatterTokens.CurrentUserName.TokenValue is equal to TextFormatterTokens.CurrentUserName.
  /// For a complete documentation of all recognized tokens, see Appendix D - Optional Text Formatting
  /// Tokens section in the Studio Developer Guide Documentation.
  /// </para>
  /// </summary>
  public interface ITextFormatter {
    /// <summary>
    /// An optional string to put between keyword values when formatting keywords collections that
    /// contains multiple keywords.
    /// </summary>
    string KeywordSeparator { get; set; }

    /// <summary>
    /// Specifies the optional string to put between the last and second last keyword when
    /// formatting keywords collections that contains multiple keywords.
    /// </summary>
    string LastKeywordSeparator { get; set; }

    /// <summary>
    /// New-line to Html line break conversion options when formatting text. Actual text is not modified.
    /// </summary>
    NewLineToHtmlLineBreakConvOption NewLineToHtmlLineBreakConvOptions { get; set; }

    /// <summary>
    /// Specifies whether text property and keyword values (and others which may come from user input
    /// and are not expandable to WorkFLO tokens) should be encoded for HTML presentation before
    /// being sent into expansion.  By default, encoding occurs.  This prevents reinterpretation of HTML
    /// within the property or keyword value.  Note that this does not apply to any tokens or values.
    /// Only the expanded values inserted into the string.
    /// </summary>
    /// <remarks>
    /// Generally, the suggested output for this would be an HTML body immediately following a punctuation
    /// mark (such as :) or html tags that allow the inserted text to appear with certain flags (such as
    /// an anchor that tells a tool tip to display).
    /// </remarks>
    bool EncodeHTML { get; set; }

    /// <summary>
    /// Expands a string into a string, replacing all tokens with the values.<br/>
    /// If no tokens are available, the resulting string will be left alone.
    /// </summary>
    /// <param name="text">The string that holds inside it the token text values.</param>
    /// <returns>A string value that contains the string passed in, but with all token text values replaced.</returns>
    string ExpandText(string text);

    /// <summary>
    /// Expands a string into a string that can be used as an EXEC parameter, replacing all tokens with the values.<br/>
    /// If no tokens are available, the resulting string will be left alone.
    /// </summary>
    /// <param name="text">The string that holds inside it the token text values.</param>
    /// <param name="tokenToValues">The mapping of each token to its new value.</param>
    /// <returns>A string value that contains the string passed in, but with all token text values replaced.</returns>
    string ExpandSQL(string text, out IEnumerable<(string token, object value)> tokenToValues);

    /// <summary>
    /// Expands a string into a string, replacing all tokens with the token display value except for encrypted keywords.
    /// Encrypted keywords are converted to asterisks.
    /// </summary>
    /// <param name="text">The string that holds inside it the token text values.</param>
    /// <returns>A string value that contains the string passed in, but with all token text values replaced.</returns>
    string ExpandTextMaskAllEncryptedKWs(string text);
  }

  /// <summary>
  /// An extensible interface for expanding proprietary Workflow text elements.<br/>
  /// This internal interface serves as a facade for use in tests.<br/>
  /// </summary>
  /// <remarks>Methods on this interface typically exist to streamline testing, not because those methods need to be public.</remarks>
  internal interface ITextFormatterFacade {
    /// <summary>
    /// Test facade. It exposes the same providers a text formatter reads from, so tests can supply
    /// them directly.
    /// </summary>
    ICachedUserInfoProvider CachedUserInfoProvider { get; }
    ISystemPropertiesProvider SystemPropertiesProvider { get; }
    IKeywordTypeProvider KeywordTypeProvider { get; }
    IPropertyBagProvider PropertyBagProvider { get; }
    IPropertyBagService PropertyBagService { get; }
  }
}
