/*
 * Tokenises rich text for an emoji-capable label in two passes. clearStr first collapses doubled
 * brackets so "[[" and "]]" become single literal brackets. tokenScanner then runs a character
 * state machine over that result and emits EmoToken entries for space runs, '@' codes of four
 * digits, colour tags, and the 'u', 's', 'b' and 'i' opening and closing tags. Each token records
 * its start index, length and exact text in the cleaned string, and consume is the one place that
 * builds and filters them. Plain text is not emitted; callers infer it from the gaps between token
 * indices.
 */
using System;
using System.Collections.Generic;

public class TUILex
{
    public TUILex()
    {
    }
    /// <summary>
    /// Returns a copy with each doubled bracket reduced to one, so "a[[b]]c" becomes "a[b]c". The
    /// state remembers whether the previous character was an unpaired '[' or ']'. After a pair
    /// collapses the state is Normal, so a third bracket in a row starts a new pair and "[[["
    /// becomes "[[". The first character is read before the loop, so the input needs at least one
    /// character.
    /// </summary>
    public static string clearStr(string strVal)
    {
        string str = strVal;

        bool again = true;
        int index = 0;
        char val = str[index];
        ScanState state = ScanState.Normal;
        while (again)
        {
            switch (val)
            {
                case '[':
                    if (state == ScanState.Normal)
                    {
                        state = ScanState.Left;
                    }
                    else if (state == ScanState.Left)
                    {
                        // Removes only this second bracket of the pair. The string gets shorter
                        // while the scan is still running.
                        str = str.Remove(index, 1);
                        // Stepping back one keeps the next ++index on the same position, which now
                        // holds the character that followed the removed bracket; without it that
                        // character would be skipped.
                        --index;
                        state = ScanState.Normal;
                    }
                    else
                    {
                        // A ']' followed by '[' is not a pair; the '[' starts a new candidate.
                        state = ScanState.Left;
                    }
                    break;
                case ']':
                    if (state == ScanState.Normal)
                    {
                        state = ScanState.Right;
                    }
                    else if (state == ScanState.Right)
                    {
                        // Same as the "[[" case. Only this "]]" collapses, and the index is pulled
                        // back to make up for the shorter string.
                        str = str.Remove(index, 1);
                        --index;
                        state = ScanState.Normal;
                    }
                    else
                    {
                        state = ScanState.Right;
                    }
                    break;
                default:
                    // Any other character breaks a pending bracket, so "[x[" keeps both brackets.
                    state = ScanState.Normal;
                    break;
            }
            ++index;
            if (index >= str.Length)
            {
                again = false;
            }
            else
            {
                val = str[index];
            }
        }
        return str;
    }

    /// <summary>
    /// Walks the string once, with catchIndex as the cursor and index as the start of the current
    /// candidate. Each state handles the current character and then advances. When a candidate
    /// fails, most states step catchIndex back by one before the shared ++catchIndex, so the
    /// failing character is read again in Normal and can start a new candidate. Tokens are appended
    /// in the order they finish, and an empty input returns an empty list.
    /// </summary>
    public static List<EmoToken> tokenScanner(string inputStr)
    {
        List<EmoToken> rel = new List<EmoToken>();
        if (inputStr.Length == 0)
        {
            return rel;
        }

        int index = 0;
        int catchIndex = 0;
        ScanState state = ScanState.Normal;
        SecType type = SecType.Content;

        bool again = true;
        char val = inputStr[catchIndex];
        while (again)
        {
            switch (state)
            {
                // Only '[', ' ' and '@' can start a token. Any other character is plain text, and
                // index keeps its old value until the next start.
                case ScanState.Normal:
                    switch (val)
                    {
                        case '[':
                            state = ScanState.Left;
                            index = catchIndex;
                            break;
                        case ' ':
                            state = ScanState.Space;
                            index = catchIndex;
                            break;
                        case '@':
                            state = ScanState.Emotion;
                            index = catchIndex;
                            break;
                        default:
                            break;
                    }
                    ++catchIndex;
                    break;
                // The character right after '[' picks the tag kind. 'b' goes to BoldIn rather than
                // ColorIn, which is why it is missing from the hex list below. A second '[' moves
                // the candidate start to the new bracket.
                case ScanState.Left:
                    switch (val)
                    {
                        case ' ':
                            state = ScanState.Space;
                            index = catchIndex;
                            break;
                        case '@':
                            state = ScanState.Emotion;
                            index = catchIndex;
                            break;
                        case '[':
                            index = catchIndex;
                            break;
                        case '-':
                            state = ScanState.ColorOut;
                            break;
                        case '/':
                            state = ScanState.CmdSprit;
                            break;
                        case 'u':
                            state = ScanState.UnderLineIn;
                            break;
                        case 's':
                            state = ScanState.DeleteIn;
                            break;
                        case 'i':
                            state = ScanState.ItalicIn;
                            break;
                        case 'b':
                            state = ScanState.BoldIn;
                            break;
                        case '0':
                        case '1':
                        case '2':
                        case '3':
                        case '4':
                        case '5':
                        case '6':
                        case '7':
                        case '8':
                        case '9':
                        case 'A':
                        case 'B':
                        case 'C':
                        case 'D':
                        case 'E':
                        case 'F':
                        case 'a':
                        case 'c':
                        case 'd':
                        case 'e':
                        case 'f':
                            state = ScanState.ColorIn;
                            break;
                        default:
                            state = ScanState.Normal;
                            break;
                    }
                    ++catchIndex;
                    break;
                // A run of spaces becomes one Space token. On the first non-space, catchIndex
                // steps back to the last space so the token ends there. The shared increment then
                // returns to the non-space, which Normal reads again. For "a  b" the token has
                // index 1 and length 2.
                case ScanState.Space:
                    switch (val)
                    {
                        case ' ':
                            break;
                        default:
                            state = ScanState.Normal;
                            --catchIndex;
                            consume(index, catchIndex, SecType.Space, inputStr.Substring(index, catchIndex - index + 1), rel);
                            break;
                    }
                    ++catchIndex;
                    break;
                // Accepts '@' followed by exactly four digits. The token is emitted when the
                // fourth digit is read, when catchIndex - index is 4, so "@0012" gives a token of
                // length 5 and the state is already Normal for any fifth digit. A repeated '@'
                // restarts the code at the later '@', so "@@0012" yields "@0012". Any other
                // character abandons the code without a token.
                case ScanState.Emotion:
                    switch (val)
                    {
                        case '0':
                        case '1':
                        case '2':
                        case '3':
                        case '4':
                        case '5':
                        case '6':
                        case '7':
                        case '8':
                        case '9':
                            if ((catchIndex - index) == 4)
                            {
                                consume(index, catchIndex, SecType.Emotion, inputStr.Substring(index, catchIndex - index + 1), rel);
                                state = ScanState.Normal;
                            }
                            break;
                        case '@':
                            index = catchIndex;
                            break;
                        default:
                            state = ScanState.Normal;
                            --catchIndex;
                            break;
                    }
                    ++catchIndex;
                    break;
                // The single-letter tag states all need ']' immediately, so "[u]" is a
                // three-character token at the '[' position. Anything else drops the candidate and
                // reads that character again.
                case ScanState.UnderLineIn:
                    switch (val)
                    {
                        case ']':
                            consume(index, catchIndex, SecType.UnderLineIn, inputStr.Substring(index, catchIndex - index + 1), rel);
                            state = ScanState.Normal;
                            break;
                        default:
                            --catchIndex;
                            state = ScanState.Normal;
                            break;
                    }
                    ++catchIndex;
                    break;
                // Reached through "[/", so a closing tag such as "[/u]" is four characters long.
                case ScanState.UnderLineOut:
                    switch (val)
                    {
                        case ']':
                            consume(index, catchIndex, SecType.UnderLineOut, inputStr.Substring(index, catchIndex - index + 1), rel);
                            state = ScanState.Normal;
                            break;
                        default:
                            --catchIndex;
                            state = ScanState.Normal;
                            break;
                    }
                    ++catchIndex;
                    break;
                // Hex digits of either case keep the colour tag open. The closing ']' emits it,
                // and consume then keeps it only if the whole tag is 8 or 10 characters long.
                case ScanState.ColorIn:
                    switch (val)
                    {
                        case '0':
                        case '1':
                        case '2':
                        case '3':
                        case '4':
                        case '5':
                        case '6':
                        case '7':
                        case '8':
                        case '9':
                        case 'A':
                        case 'B':
                        case 'C':
                        case 'D':
                        case 'E':
                        case 'F':
                        case 'a':
                        case 'b':
                        case 'c':
                        case 'd':
                        case 'e':
                        case 'f':
                            break;

                        case ']':
                            consume(index, catchIndex, SecType.ColorIn, inputStr.Substring(index, catchIndex - index + 1), rel);
                            state = ScanState.Normal;
                            break;
                        default:
                            --catchIndex;
                            state = ScanState.Normal;
                            break;
                    }
                    ++catchIndex;
                    break;
                // Reached from "[-", so "[-]" is the only colour-closing form.
                case ScanState.ColorOut:
                    switch (val)
                    {
                        case ']':
                            consume(index, catchIndex, SecType.ColorOut, inputStr.Substring(index, catchIndex - index + 1), rel);
                            state = ScanState.Normal;
                            break;
                        default:
                            state = ScanState.Normal;
                            --catchIndex;
                            break;
                    }
                    ++catchIndex;
                    break;
                case ScanState.DeleteIn:
                    switch (val)
                    {
                        case ']':
                            consume(index, catchIndex, SecType.DelLineIn, inputStr.Substring(index, catchIndex - index + 1), rel);
                            state = ScanState.Normal;
                            break;
                        default:
                            state = ScanState.Normal;
                            --catchIndex;
                            break;
                    }
                    ++catchIndex;
                    break;
                case ScanState.DeleteOut:
                    switch (val)
                    {
                        case ']':
                            consume(index, catchIndex, SecType.DelLineOut, inputStr.Substring(index, catchIndex - index + 1), rel);
                            state = ScanState.Normal;
                            break;
                        default:
                            state = ScanState.Normal;
                            --catchIndex;
                            break;
                    }
                    ++catchIndex;
                    break;
                // "[b]" is bold. "[b" followed by a hex digit is instead read as a colour whose
                // digits begin with 'b', so the scanner switches to ColorIn and the length check
                // in consume decides later.
                case ScanState.BoldIn:
                    switch (val)
                    {
                        case ']':
                            consume(index, catchIndex, SecType.BoldIn, inputStr.Substring(index, catchIndex - index + 1), rel);
                            state = ScanState.Normal;
                            break;
                        case '0':
                        case '1':
                        case '2':
                        case '3':
                        case '4':
                        case '5':
                        case '6':
                        case '7':
                        case '8':
                        case '9':
                        case 'A':
                        case 'B':
                        case 'C':
                        case 'D':
                        case 'E':
                        case 'F':
                        case 'a':
                        case 'b':
                        case 'c':
                        case 'd':
                        case 'e':
                        case 'f':
                            state = ScanState.ColorIn;
                            break;
                        default:
                            state = ScanState.Normal;
                            --catchIndex;
                            break;
                    }
                    ++catchIndex;
                    break;
                case ScanState.BoldOut:
                    switch (val)
                    {
                        case ']':
                            consume(index, catchIndex, SecType.BoldOut, inputStr.Substring(index, catchIndex - index + 1), rel);
                            state = ScanState.Normal;
                            break;
                        default:
                            state = ScanState.Normal;
                            --catchIndex;
                            break;
                    }
                    ++catchIndex;
                    break;
                case ScanState.ItalicIn:
                    switch (val)
                    {
                        case ']':
                            consume(index, catchIndex, SecType.ItalicIn, inputStr.Substring(index, catchIndex - index + 1), rel);
                            state = ScanState.Normal;
                            break;
                        default:
                            state = ScanState.Normal;
                            --catchIndex;
                            break;
                    }
                    ++catchIndex;
                    break;
                case ScanState.ItalicOut:
                    switch (val)
                    {
                        case ']':
                            consume(index, catchIndex, SecType.ItalicOut, inputStr.Substring(index, catchIndex - index + 1), rel);
                            state = ScanState.Normal;
                            break;
                        default:
                            state = ScanState.Normal;
                            --catchIndex;
                            break;
                    }
                    ++catchIndex;
                    break;
                // After "[/", one of u, s, b or i selects the matching closing state; colour
                // closes through "[-]" instead.
                case ScanState.CmdSprit:
                    switch (val)
                    {
                        case 'u':
                            state = ScanState.UnderLineOut;
                            break;
                        case 's':
                            state = ScanState.DeleteOut;
                            break;
                        case 'b':
                            state = ScanState.BoldOut;
                            break;
                        case 'i':
                            state = ScanState.ItalicOut;
                            break;
                        default:
                            state = ScanState.Normal;
                            --catchIndex;
                            break;
                    }
                    ++catchIndex;
                    break;
                // Any other state only advances the cursor.
                default:
                    ++catchIndex;
                    break;
            }
            // The loop ends once the cursor passes the last character. A candidate still open at
            // that point, such as "[u", "@12" or a trailing run of spaces, produces no token.
            if (catchIndex < inputStr.Length)
            {
                val = inputStr[catchIndex];
            }
            else
            {
                again = false;
            }
        }
        return rel;
    }

    /// <summary>
    /// Builds the token from the inclusive range index..end, so length is end - index + 1 and
    /// equals val's length. Colour tokens are kept only at length 8 or 10, that is six or eight hex
    /// digits between the brackets; a rejected one is not added and 0 is returned. Every other type
    /// is added, and Emotion tokens also get their parsed number. The return value is the stored
    /// length or 0.
    /// </summary>
    protected static int consume(int index, int end, SecType type, string val, List<EmoToken> tokens)
    {
        int rel = 0;
        EmoToken token = new EmoToken();
        token.type = type;
        token.index = index;
        token.length = end - index + 1;
        token.value = val;
        if (type == SecType.ColorIn)
        {
            if (token.length == 8 || token.length == 10)
            {
                tokens.Add(token);
                rel = token.length;
            }
        }
        else
        {
            if (type == SecType.Emotion)
            {
                token.emoIndex = getEmotionIndex(val);
            }
            tokens.Add(token);
            rel = token.length;
        }
        return rel;
    }

    private static int getEmotionIndex(string strVal)
    {
        int rel = -1;
        bool succ = int.TryParse(strVal.Substring(1), out rel);
        if (succ)
        {
            return rel;
        }
        return -1;
    }

    /// <summary>
    /// States shared by both scanners. clearStr uses only Normal, Left and Right.
    /// </summary>
    private enum ScanState
    {
        Left,
        Right,
        LeftOut,
        DeleteIn,
        DeleteOut,
        UnderLineIn,
        UnderLineOut,
        ColorIn,
        ColorOut,
        BoldIn,
        BoldOut,
        ItalicIn,
        ItalicOut,
        OpCIn,
        OpCOut,
        Space,
        Emotion,
        CmdSprit,
        Normal,
    }
}
