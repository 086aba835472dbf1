/*
 * Expands the %-tokens in a document-tracking notification's subject and message into folder,
 * status, document and keyword values. A single regex built from RegExprString finds the tokens.
 * MatchEval turns %% into % and sends every other match to GetTokenValue, which returns the token
 * text unchanged when nothing applies. The fragment token triggers GetFragments. That method
 * temporarily points the current-folder, current-document and status fields at each fragment's
 * document, renders the fragment, then restores them, so token values always depend on this
 * mutable per-instance state. The message is only expanded with fragments after TryReplaceTokens
 * has set _parseFragments.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Notifications;
using Meldanix.Core.Notifications;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Logging;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Meldanix.Core.DocumentTracking
{
  /// <summary>
  /// Provides the medium for creating doctrack notifications.
  /// </summary>
  public class DocTrackNotifier : DocTrackNotifierBase
  {
    /// <summary>
    /// Wraps each formatted fragment body in GetFragments.
    /// </summary>
    private const string HTML_BREAK = "</br>";
    private const string DIV_OPEN = "<div>";
    private const string DIV_CLOSE = "</div>";

    /// <summary>
    /// Set by the constructor. Current and parent folder both start as the main folder.
    /// </summary>
    private DocTrackNotification _doctrackNotification = null;
    private Notification _notification = null;
    private Folder _mainFolder = null;
    private string _regExprString = "";
    private DocTrackStatus _mainFolderDocTrackStatus;
    private List<DocTrackNotificationFragment> _fragmentList = null;
    private NotificationList _notificationParts;
    private bool _formattedNoti;

    /// <summary>
    /// Context for token lookup. GetFragments swaps these per fragment and puts them back
    /// afterwards.
    /// </summary>
    private Folder _currentFolder = null;
    private Folder _parentFolder = null;
    private DocTrackStatusInfo _currentDocTrackStatus = null;
    private Document _currentDocument = null;
    private DocTrackNotificationFragment _currentFragment = null;

    /// <summary>
    /// When false, the fragment token expands to an empty string. It is false for the subject and
    /// true for the message.
    /// </summary>
    private bool _parseFragments;

    /// <summary>
    /// Gets the DocTrackNotification other page uses.
    /// </summary>
    public DocTrackNotification DTNoti
    {
      get { return _doctrackNotification; }
    }

    /// <summary>
    /// Gets the main folder pr other page uses.
    /// </summary>
    public Folder MainFolder
    {
      get { return _mainFolder; }
    }

    #region Client callable methods

    /// <summary>
    /// Initializes a new DocTrackNotifier instance.
    /// </summary>
    /// <param name="docTrackNotification"></param>
    /// <param name="baseNotification"></param>
    /// <param name="mainFolder"></param>
    /// <param name="mainFolderStatus"></param>
    /// <param name="fragments"></param>
    /// <param name="notificationParts"></param>
    /// <param name="session"></param>
    public DocTrackNotifier(DocTrackNotification docTrackNotification,
                                        Notification baseNotification,
                                        Folder mainFolder, DocTrackStatus mainFolderStatus,
                                        List<DocTrackNotificationFragment> fragments,
                                        NotificationList notificationParts,
                                        Session session) : base(session)
    {
      // Current and parent folder both start at the main folder, so folder tokens resolve to it
      // until a fragment switches the current one.
      ProcessScope = NotificationProcessScope.DocTrack;

      this._doctrackNotification = docTrackNotification;
      this._notification = baseNotification;
      this._mainFolder = mainFolder;
      this._mainFolderDocTrackStatus = mainFolderStatus;
      this._fragmentList = fragments;
      this._notificationParts = notificationParts;

      _currentFolder = _mainFolder;
      _parentFolder = _mainFolder;

    }

    public void SetFormattedNotiValue(bool value)
    {
      _formattedNoti = value;
    }

    /// <summary>
    /// The subject is always expanded without fragments. The message goes through the base class's
    /// formatted path or plain token replacement, and the returned success value comes from the
    /// message step.
    /// </summary>
    public override bool TryReplaceTokens(Notification notification, out string subject, out string message)
    {
      message = string.Empty;
      _parseFragments = false;

      bool retVal = TryReplaceTokens(notification.Subject, out subject);

      _parseFragments = true;
      if (notification.NotiType == NotificationType.FormattedMs)
      {
        retVal = ReplaceFormattedMsgTokens(_session, notification, out message);
      }
      else
      {
        retVal = TryReplaceTokens(notification.MessageText, out message);
      }

      return retVal;
    }

    /// <summary>
    /// Replaces tokens in a string
    /// </summary>
    /// <param name="input"></param>
    /// <param name="output"></param>
    /// <returns></returns>
    public override bool TryReplaceTokens(string input, out string output)
    {
      // If parsing throws, output keeps the unmodified input and false is returned.
      output = input;
      try
      {
        output = ParseMessagePart(output);
        return true;
      }
      catch
      {
        return false;
      }
    }
    #endregion

    #region Helper Methods

    /// <summary>
    /// Built once per instance and cached in _regExprString. Its alternatives are %%, the
    /// single-letter tokens, keyword tokens, and mask tokens that wrap a keyword token.
    /// </summary>
    private string RegExprString
    {
      get
      {
        if (string.IsNullOrEmpty(_regExprString))
        {
          // We only want to create this once.  We just generate the RegEx string
          // here, then cache it.
          if (string.IsNullOrEmpty(_regExprString))
          {
            StringBuilder builder = new StringBuilder(64);

            builder.AppendFormat("%%|"); 
            builder.AppendFormat("{0}|", BuildExpr("N"));
            builder.AppendFormat("{0}|", BuildExpr("C"));
            builder.AppendFormat("{0}|", BuildExpr("S"));
            builder.AppendFormat("{0}|", BuildExpr("D"));
            builder.AppendFormat("{0}|", BuildExpr("T"));
            builder.AppendFormat("{0}|", BuildExpr("U"));
            builder.AppendFormat("{0}|", BuildExpr("F"));
            // Keyword token: source letter P, C or D, five-digit keyword type ID, then optionally
            // a dot with one or two digits or * for the value count. Example: %KD00012.2.
            builder.Append("%KP\\d{5}(\\.((\\d{1,2})|(\\*)))?|");
            builder.Append("%KC\\d{5}(\\.((\\d{1,2})|(\\*)))?|");
            builder.Append("%KD\\d{5}(\\.((\\d{1,2})|(\\*)))?|");
            // Mask token: %M, a count of characters to leave visible, a dot, one mask character,
            // then a keyword token in parentheses. Example: %M4.X(%KD00012).
            builder.Append("%M\\d{1,}\\..\\(%KP\\d{5}(\\.((\\d{1,2})|(\\*)))?\\)|");
            builder.Append("%M\\d{1,}\\..\\(%KC\\d{5}(\\.((\\d{1,2})|(\\*)))?\\)|");
            builder.Append("%M\\d{1,}\\..\\(%KD\\d{5}(\\.((\\d{1,2})|(\\*)))?\\)");
            
            _regExprString = builder.ToString();
          }
        }

        return _regExprString;
      }
    }

    private string BuildExpr(string token)
    {
      return string.Format("%{0}", token);
    }

    string MatchEval(Match m)
    {
      string token = m.Value;
      string tokenValue = m.Value;

      if (token.CompareTo("%%") == 0)
      {
        tokenValue = "%";
      }
      else if (token.CompareTo("\r\n") == 0)
      {
        if (_formattedNoti)
        {
          tokenValue = string.Empty;
        }
        else
        {
          tokenValue = Environment.NewLine;
        }
      }
      else
      {
        tokenValue = GetTokenValue(token);
      }

      return tokenValue;
    }

    /// <summary>
    /// Any token that matches no branch, or whose context object is null, comes back as its own
    /// text.
    /// </summary>
    private string GetTokenValue(string token)
    {
      // OnBase token
      string tokenValue = token;
      if (token.CompareTo(DocTrackNotificationTokens.ParentFolderName) == 0)
      {
        tokenValue = _parentFolder.Name;
      }
      else if (token.CompareTo(DocTrackNotificationTokens.ParentFolderStatus) == 0)
      {
        // Status always describes the main folder, set at construction, not the current fragment's
        // folder.
        tokenValue = Enum.GetName(typeof(DocTrackStatus), _mainFolderDocTrackStatus);
      }
      else if (token.CompareTo(DocTrackNotificationTokens.ChildFolderName) == 0)
      {
        tokenValue = _currentFolder.Name;
      }
      else if (token.CompareTo(DocTrackNotificationTokens.DocumentName) == 0)
      {
        if (_currentDocument != null)
        {
          tokenValue = _currentDocument.Name;
        }
      }
      else if (token.CompareTo(DocTrackNotificationTokens.DocumentTypeName) == 0)
      {
        if (_currentDocTrackStatus != null)
        {
          DocumentType docType = DocumentType.FromID(_session, _currentDocTrackStatus.DocumentTypeID);
          if (docType != null)
          {
            tokenValue = docType.Name;
          }
        }
      }
      else if (token.CompareTo(DocTrackNotificationTokens.DueDate) == 0)
      {
        if (_currentDocTrackStatus != null)
        {
          // An unset due date is detected by comparison with the fixed sentinel date, and the
          // expiration date is shown instead. Both use DateTime.ToString, so the format follows
          // the current culture.
          if (_currentDocTrackStatus.DocumentDueDate.CompareTo(new DateTime(1964, 1, 1)) == 0)
          {// the dates were not set, use expiration date
            tokenValue = _currentDocTrackStatus.DocumentExpirationDate.ToString();
          }
          else
          {
            tokenValue = _currentDocTrackStatus.DocumentDueDate.ToString();
          }
        }
      } // Fragment
      else if (token.CompareTo(DocTrackNotificationTokens.Fragments) == 0)
      {
        if (_parseFragments)
        {
          tokenValue = GetFragments();
        }
        else
        {
          tokenValue = string.Empty;
        }
      }
      else if (token.StartsWith("%K"))
      {
        tokenValue = HandleKeywordToken(token);
      }
      // Mask Tokens
      else if (token.StartsWith(DocTrackNotificationTokens.Mask))
      {
        // Example: %M4.X(%KD00012.2) splits into "%M4.X" and "D00012.2". The visible count comes
        // from the characters between %M and the dot, and the mask character is the one right
        // after the dot.
        string[] parts = token.TrimEnd(')').Split(new string[] { "(%K" }, StringSplitOptions.None);
        if (parts.Length == 2)
        {
          int indexOfDot = parts[0].IndexOf(".");

          int numberOfCharactersToMask = int.Parse(parts[0].Substring(2, indexOfDot - 2));
          char maskChar = parts[0].Substring(indexOfDot + 1, 1)[0];

          string textToMask = "%K" + parts[1];
          string valueOfToken = HandleKeywordToken(textToMask);

          StringBuilder maskedText = new StringBuilder(valueOfToken);
          // Masks from the start and leaves the last numberOfCharactersToMask characters visible.
          // Example: "123456789" with count 4 and X gives "XXXXX6789". A value no longer than the
          // count is left as is.
          for (int maskIndex = 0; maskIndex < valueOfToken.Length - numberOfCharactersToMask; maskIndex++)
          {
            maskedText[maskIndex] = maskChar;
          }

          tokenValue = maskedText.ToString();
        }
      }

      return tokenValue;
    }

    /// <summary>
    /// Example: %KD00012.2 gives keyword type 12, up to 2 values, source D. Without the dot suffix
    /// the count stays 1. A count of 0, or one that fails to parse, also falls back to 1, and *
    /// requests all values.
    /// </summary>
    private string HandleKeywordToken(string token)
    {
      // %KD00000.1
      string keWord = token.Substring(3, 5);
      long keyWordID = 0L;
      long keycount = 1L;
      if ((long.TryParse(keWord, out keyWordID))
       && (token.Length >= 9)
       && (token[8] == '.'))
      {
        string numberOfValues = token.Substring(9);
        if (numberOfValues.CompareTo("*") == 0)
        {
          keycount = Int32.MaxValue;
        }
        else
        {
          bool parsed = long.TryParse(numberOfValues, out keycount);
          if (!parsed) keycount = 1;
          if (keycount == 0) keycount = 1;
        }
      }
      // token[2] is the source letter that GetKeywordValues switches on.
      List<string> keywordValues = GetKeywordValues(keyWordID, keycount, token[2]);
      StringBuilder kwValueString = new StringBuilder(keywordValues.Sum(s => s.Length) + (keywordValues.Count * 2));

      for (int kwIndex = 0; kwIndex < keywordValues.Count; kwIndex++)
      {
        if (kwValueString.Length > 0)
        {
          string delimiter = ", ";
          delimiter = delimiter.Replace("\\t", "\t");
          delimiter = delimiter.Replace("\\n", "\r\n");
          kwValueString.Append(delimiter);
        }
        kwValueString.Append(keywordValues[kwIndex]);
      }

      return kwValueString.ToString();
    }

    /// <summary>
    /// D reads the current document, P the parent folder and C the current folder. Any other
    /// letter, or a null context object, yields an empty list. At most keyCount values are taken,
    /// in list order and trimmed.
    /// </summary>
    private List<string> GetKeywordValues(long keyTypeID, long keyCount, char keywordSource)
    {
      List<string> retVal = new List<string>();
      KeywordType keyType = KeywordType.FromID(_session.DataSourceName, keyTypeID);
      KeywordList keyWordList = new KeywordList();

      switch (keywordSource)
      {
        case 'D':
          if (_currentDocument != null)
          {
            keyWordList.AddRange(_currentDocument.GetKeywordsOfType(keyType));
          }
          break;
        case 'P':
          if (_parentFolder != null)
          {
            keyWordList.AddRange(_parentFolder.GetKeywordsOfType(keyType));
          }
          break;
        case 'C':
          if (_currentFolder != null)
          {
            keyWordList.AddRange(_currentFolder.GetKeywordsOfType(keyType));
          }
          break;
      }


      if (keyWordList.Count > 0)
      {
        int toCount = Math.Min(keyWordList.Count, OnBaseUtility.ConvertToInt32(keyCount));
        for (int i = 0; i < toCount; i++)
        {
          Keyword keyWord = keyWordList[i];
          retVal.Add(keyWord.GetLocalizedString().Trim());
        }
      }

      return retVal;
    }

    /// <summary>
    /// A new Regex is built on each call from the cached pattern string.
    /// </summary>
    private string ParseMessagePart(string part)
    {
      MatchEvaluator evaluator = new MatchEvaluator(MatchEval);
      Regex expr = new Regex(RegExprString);

      return expr.Replace(part, evaluator);
    }

    /// <summary>
    /// Called to get the fragments.
    /// </summary>
    /// <returns></returns>
    private string GetFragments()
    {
      StringBuilder fragmentString = new StringBuilder(string.Empty);

      Folder tmpcurFolder = _currentFolder;
      Folder tmpparFolder = _parentFolder;
      DocTrackStatusInfo tmpcurDocStatus = _currentDocTrackStatus;
      Document tmpcurDoc = _currentDocument;

      // Each fragment's notification is looked up by ID in _notificationParts. Fragments with no
      // matching part add nothing.
      foreach (DocTrackNotificationFragment fragment in _fragmentList)
      {
        _currentFragment = fragment;

        Notification fragNoti = _notificationParts.Find(delegate(Notification f)
        {
          return f.ID == fragment.Notification.NotificationID;
        });

        // Points token context at the fragment's document, so its document, type, due-date and C
        // keyword tokens describe that document.
        if (fragment.DocStatus != null)
        {
          _currentDocTrackStatus = fragment.DocStatus;
          _currentDocument = Document.FromID(_session, fragment.DocStatus.DocumentID);
          _currentFolder = Folder.FromID(_session, fragment.DocStatus.FolderID);
        }

        if (fragNoti != null)
        {
          if (fragNoti.NotiType == NotificationType.FormattedMs)
          {
            string messageText;
            // On failed token replacement the fragment is skipped and only logged.
            if (ReplaceFormattedMsgTokens(_session, fragNoti, out messageText))
            {
              string strippedMessage;
              // If no body element is found, the whole HTML is appended and a message is logged.
              if (!TryGetFragHTMLBody(messageText, out strippedMessage))
              {
                ErrorViewerWriter.WriteMessage("There was a problem getting the body of the {0} fragment in Folder {1}.", fragNoti.Name, _currentFolder.Name);
              }

              fragmentString.Append(HTML_BREAK);
              fragmentString.Append(strippedMessage);
              fragmentString.Append(HTML_BREAK);
            }
            else
            {
              ErrorViewerWriter.WriteMessage("Token replacment failed for the {0} fragment in Folder {1}.", fragNoti.Name, _currentFolder.Name);
            }
          }
          else
          {
            fragmentString.Append(Environment.NewLine);
            fragmentString.Append(ParseMessagePart(fragNoti.MessageText));
            fragmentString.Append(Environment.NewLine);
          }
        }

        // Restores the context saved before the loop, so the next fragment and the rest of the
        // message see the original values.
        _currentFolder = tmpcurFolder;
        _parentFolder = tmpparFolder;
        _currentDocTrackStatus = tmpcurDocStatus;
        _currentDocument = tmpcurDoc;
      }

      return fragmentString.ToString();
    }

    /// <summary>
    /// Uses HtmlAgilityPack's XPath to take the inner HTML of the body element. When it is absent,
    /// the input is returned unchanged with false.
    /// </summary>
    private bool TryGetFragHTMLBody(string html, out string strippedHtml)
    {
      bool isStripped = false;
      HtmlDocument doc = new HtmlDocument();
      doc.LoadHtml(html);
      HtmlNode body = doc.DocumentNode.SelectSingleNode("/html/body");
      if (body != null)
      {
        strippedHtml = body.InnerHtml;
        isStripped = true;
      }
      else //if we couldn't find the body, copy the whole HTML string over.
      {
        strippedHtml = html;
      }

      return isStripped;
    } 
    #endregion
  }
}
