/*
 * Reports a multi-line comment left open, exposing the lexer token's text, position, line and
 * column through ITokenTextAndPosition.
 */
using System;
using Meldanix.Expressions.GPLEXYACC;

namespace Meldanix.Expressions.Core.Exceptions;

public class ParserUnterminatedCommentException(LexerTokenTextAndPosition tokenTextAndPosition) : Exception("Syntax error: Unterminated multi-line comment"), ITokenTextAndPosition
{
    public string Text => _tokenTextAndPosition.yytext;
    public int Position => _tokenTextAndPosition.yypos;
    public int Line => _tokenTextAndPosition.yyline;
    public int Column => _tokenTextAndPosition.yycol;
    /// <summary>
    /// Holds the constructor's token; each property above reads it on every access.
    /// </summary>
    private LexerTokenTextAndPosition _tokenTextAndPosition = tokenTextAndPosition;
}
