using System;

namespace BuildProject
{
    public class HTMLEscapeContext
    {
        private bool m_bInsideTag;
        private char m_chQuoteChar;

        public HTMLEscapeContext()
        {
            m_bInsideTag = false;
            m_chQuoteChar = '\0';
        }

        /// <summary>
        /// Copies the state, so a caller can keep a snapshot while another copy scans further
        /// markup.
        /// </summary>
        public HTMLEscapeContext(HTMLEscapeContext hecOther)
        {
            m_bInsideTag = hecOther.m_bInsideTag;
            m_chQuoteChar = hecOther.m_chQuoteChar;
        }

        /// <summary>
        /// Scans markup that is being emitted literally, so the next EscapeText call knows whether
        /// it sits in a tag or a quoted value.
        /// </summary>
        public void UpdateContext(String strHTML)
        {
            foreach(char c in strHTML) {
                if (m_bInsideTag) {
                    //inside a tag, could be quotes
                    if (c == m_chQuoteChar && c != '\0') {
                        m_chQuoteChar = '\0';
                    } else {
                        //?? could have managed quotes inside the tag, but will not support this
                        switch(c) {
                            case '"':
                            case '\'':
                                // While one quote is open, the other kind of quote is part of the
                                // value and does not change the state.
                                if(m_chQuoteChar == '\0')
                                    m_chQuoteChar = c;
                                break;
                            // A '>' inside a quoted value does not end the tag.
                            case '>':
                                if(m_chQuoteChar == '\0')
                                    m_bInsideTag = false;
                                break;
                        }
                    }
                } else {
                    // Outside a tag only '<' changes state; a stray '>' is ignored.
                    if(c == '<')
                        m_bInsideTag = true;
                }
            }
        }

        public String EscapeText(String strIn, EFieldUsage fuUsage)
        {
            // An empty input yields an empty result and leaves the state unchanged.
            String strRetVal="";

            foreach (char ch in strIn)
            {
                
                // Inside a quoted attribute only the quote character that opened it can end the
                // value, so only that character is escaped, and '%' for URL usage; in a
                // double-quoted value an apostrophe passes through unchanged.
                if (m_bInsideTag && m_chQuoteChar != '\0') {
                    //we are inside an html tag and inside a quoted string
                    if (ch == m_chQuoteChar || ch == '%') {
                        switch (ch) {
                            case '\'':
                                if (fuUsage == EFieldUsage.URL)
                                    strRetVal += "%27";
                                else
                                    strRetVal += "&#39;";
                                break;
                            case '"':
                                if (fuUsage == EFieldUsage.URL)
                                    strRetVal += "%22";
                                else
                                    strRetVal += "&quot;";
                                break;
                            case '%':
                                if (fuUsage == EFieldUsage.URL)
                                    strRetVal += "%25";
                                else
                                    strRetVal += ch;
                                break;
                            default:
                                strRetVal += ch;
                                break;
                        }
                    } else {
                        strRetVal += ch;
                    }
                } else {
                    //we are not in a tag or not inside a quoted string, so both types
                    // of quotes appear exactly the same
                    switch(ch) {
                        case '<':
                            strRetVal += "&lt;";
                            break;
                        case '>':
                            strRetVal += "&gt;";
                            break;
                        case '&':
                            strRetVal += "&amp;";
                            break;
                        case '=':
                                strRetVal += ch;
                            break;
                        case '"':
                        case '\'':
                        // Outside quotes but inside a tag, whitespace and quotes would end an
                        // unquoted attribute value, so they are escaped as character codes.
                        case ' ':
                        case '\t':
                        case '\n':
                        case '\r':
                        case '\f':
                            //inside an unquoted attribute these would end the value
                            if (m_bInsideTag)
                                strRetVal += EscapeUnquotedTagChar(ch, fuUsage);
                            else
                                strRetVal += ch;
                            break;
                        default:
                            strRetVal += ch;
                            break;
                    }
                }

            }

            return strRetVal;
        }

        private static String EscapeUnquotedTagChar(char ch, EFieldUsage fuUsage)
        {
            // A space (code 32) becomes "%20" for URL usage and "&#32;" otherwise; X2 gives at
            // least two hex digits.
            int code = ch;
            if (fuUsage == EFieldUsage.URL)
                return "%" + code.ToString("X2");
            return "&#" + code.ToString() + ";";
        }
    }
}
