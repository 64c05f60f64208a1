/*
 * Character-by-character state machine that turns a flat JSON object into a string-to-string
 * dictionary, and a JSON array of such objects into a list of dictionaries. ParseArray cuts the
 * text into one brace-delimited block per object, tracking quotes so braces inside strings don't
 * close a block, and hands each block to ParseText. Values keep their raw text with surrounding
 * quotes removed, so numbers and booleans come back as strings for callers to convert.
 */
using System.Collections.Generic;

namespace Framework.Utils.JsonReader
{
    /// <summary>
    /// Simple json parser
    /// </summary>
    public class JsonReader
    {
        /// <summary>
        /// ParseText uses every state except waitingBrace; ParseArray uses only nothing,
        /// waitingBrace and readValue.
        /// </summary>
        private enum readStates
        {
            nothing,
            waitingBrace,
            waitingQuotes,
            waitingComma,
            readKey,
            waitingColon,
            readValue,
            waitingValue
        }


        public static Dictionary<string, string> ParseText(string text)
        {
            return OnParseText(text);
        }

        public static List<Dictionary<string, string>> ParseArray(string text)
        {
            return OnParseArray(text);
        }

        /// <summary>
        /// Walks the text once. Everything before '{' is skipped, a key is every character between
        /// its quotes, and a value is either a quoted run ended only by the next '"' or an unquoted
        /// run ended by ',' or '}'. Each pair is added when its value ends. Example:
        /// {"a":1,"b":"x"} gives a="1", closed by the comma, and b="x", closed by its quote, after
        /// which waitingComma skips the final '}'.
        /// </summary>
        private static Dictionary<string, string> OnParseText(string text)
        {
            // Keys must be unique within one object: Dictionary.Add throws on a repeated key, and
            // the exception leaves ParseText.
            Dictionary<string, string> parsedPair = new Dictionary<string, string>();
            string key = "";
            string value = "";
            // True when the current value began with a quote, so ',' and '}' inside it are kept as
            // text.
            bool quoted = false;
            //Pharse JSON
            readStates readState = readStates.nothing;
            for (int i = 0; i < text.Length; i++)
            {

                switch (readState)
                {
                    case readStates.nothing:
                        {
                            if (text[i] == '{')
                                readState = readStates.waitingQuotes;
                            else
                                continue;
                            break;
                        }
                    // A '}' here, as in {} or after a trailing comma, returns to nothing; the else
                    // branch then skips to the next character, and that state change stays in
                    // effect.
                    case readStates.waitingQuotes:
                        {
                            if (text[i] == '}')
                                readState = readStates.nothing;
                            if (text[i] == '"')
                                readState = readStates.readKey;
                            else
                                continue;
                            break;
                        }
                    case readStates.readKey:
                        {
                            if (text[i] == '"')
                                readState = readStates.waitingColon;
                            else
                                key += text[i];
                            break;
                        }
                    case readStates.waitingColon:
                        {
                            if (text[i] == ':')
                                readState = readStates.waitingValue;
                            else
                                continue;
                            break;
                        }
                    // The first non-space character after the colon decides the value kind; a ','
                    // or '}' here stores an empty value, so {"a":} gives a="".
                    case readStates.waitingValue:
                        {

                            if (text[i] == '}')
                            {
                                readState = readStates.nothing;
                                parsedPair.Add(key, value);
                                key = "";
                                value = "";
                            }
                            else if (text[i] == ',')
                            {
                                readState = readStates.waitingQuotes;
                                parsedPair.Add(key, value);
                                key = "";
                                value = "";
                            }
                            else if (text[i] == '"')
                            {
                                readState = readStates.readValue;
                                quoted = true;
                            }
                            else if (text[i] == ' ')
                                continue;
                            else
                            {
                                value += text[i];
                                readState = readStates.readValue;
                                quoted = false;
                            }
                            break;
                        }
                    // Unquoted values keep every character up to the delimiter, so {"a": 1 }
                    // yields "1 " with the trailing space.
                    case readStates.readValue:
                        {
                            if (text[i] == '"')
                            {
                                readState = readStates.waitingComma;
                                parsedPair.Add(key, value);
                                key = "";
                                value = "";
                            }
                            else if (text[i] == '}' && !quoted)
                            {
                                readState = readStates.nothing;
                                parsedPair.Add(key, value);
                                key = "";
                                value = "";
                            }
                            else if (text[i] == ',' && !quoted)
                            {
                                readState = readStates.waitingQuotes;
                                parsedPair.Add(key, value);
                                key = "";
                                value = "";
                            }
                            else
                                value += text[i];
                            break;
                        }
                    // After a quoted value, characters other than ',' and '"' are skipped,
                    // including the closing '}'; a '"' starts the next key even without a comma.
                    case readStates.waitingComma:
                        {
                            if (text[i] == ',')
                                readState = readStates.waitingQuotes;
                            //if we try read new property
                            else if (text[i] == '"')
                                readState = readStates.readKey;
                            else
                                continue;
                            break;
                        }
                }
            }
            // Text with no '{' returns an empty dictionary; a pair whose value hasn't ended when
            // the text runs out is not added.
            return parsedPair;
        }

        /// <summary>
        /// Each '{' met while waiting opens a block of raw characters that runs to the next '}'
        /// outside quotes, which is parsed by ParseText and appended. Commas and spaces between
        /// blocks are skipped, and ']' returns to nothing. Example: [{"a":1},{"b":"}"}] gives two
        /// dictionaries, a="1" and b="}", because the quoted '}' is appended instead of closing the
        /// block.
        /// </summary>
        private static List<Dictionary<string, string>> OnParseArray(string text)
        {
            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
            readStates readState = readStates.nothing;
            string blockText = "";
            // Toggled by each '"' inside a block, so only a '}' outside a string closes it.
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {

                switch (readState)
                {
                    case readStates.nothing:
                        {
                            if (text[i] == '[')
                                readState = readStates.waitingBrace;
                            else
                                continue;
                            break;
                        }
                    case readStates.waitingBrace:
                        {
                            if (text[i] == '{')
                            {
                                readState = readStates.readValue;
                                blockText = "{";
                            }
                            if (text[i] == ']')
                            {
                                readState = readStates.nothing;//Arrays end
                                blockText = "";
                            }
                            else
                                continue;
                            break;
                        }
                    case readStates.readValue:
                        {
                            if (text[i] == '"')
                                quoted = !quoted;
                            if (text[i] == '}' && !quoted)
                            {
                                readState = readStates.waitingBrace;
                                blockText += text[i];
                                list.Add(ParseText(blockText));
                            }
                            else
                                blockText += text[i];
                            break;
                        }
                }
            }
            return list;
        }
    }
}
