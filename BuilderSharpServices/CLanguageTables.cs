/*
 * Maps language names to default charset names through one static two-column table. Callers list
 * target languages by index from 0 up to the count minus one, and can look up a name's charset,
 * which falls back to windows-1252 when the name is not in the table. Nothing in the class changes
 * after type initialization.
 */
namespace BuilderSharpServices
{
    public class CLanguageTables
    {
        /// <summary>
        /// Fallback charset, the same one the table gives English and the other Western European
        /// rows.
        /// </summary>
        private const string s_strDefaultCharset = "windows-1252";

        /// <summary>
        /// Each language with its default charset, a name that Encoding.GetEncoding takes.
        /// </summary>
        private static readonly string[,] s_astrLanguages =
        {
            { "English", "windows-1252" }, { "French", "windows-1252" }, { "German", "windows-1252" },
            { "Italian", "windows-1252" }, { "Spanish", "windows-1252" }, { "Portuguese", "windows-1252" },
            { "Dutch", "windows-1252" }, { "Swedish", "windows-1252" }, { "Norwegian", "windows-1252" },
            { "Danish", "windows-1252" }, { "Finnish", "windows-1252" }, { "Icelandic", "windows-1252" },
            { "Catalan", "windows-1252" }, { "Basque", "windows-1252" }, { "Galician", "windows-1252" },
            { "Irish", "windows-1252" }, { "Welsh", "windows-1252" }, { "Afrikaans", "windows-1252" },
            { "Indonesian", "windows-1252" }, { "Malay", "windows-1252" }, { "Swahili", "windows-1252" },
            { "Faroese", "windows-1252" },
            { "Czech", "windows-1250" }, { "Polish", "windows-1250" }, { "Hungarian", "windows-1250" },
            { "Slovak", "windows-1250" }, { "Slovenian", "windows-1250" }, { "Croatian", "windows-1250" },
            { "Romanian", "windows-1250" }, { "Albanian", "windows-1250" },
            { "Russian", "windows-1251" }, { "Ukrainian", "windows-1251" }, { "Bulgarian", "windows-1251" },
            { "Serbian", "windows-1251" }, { "Belarusian", "windows-1251" }, { "Macedonian", "windows-1251" },
            { "Kazakh", "windows-1251" }, { "Tatar", "windows-1251" },
            { "Greek", "windows-1253" },
            { "Turkish", "windows-1254" }, { "Azeri", "windows-1254" }, { "Uzbek", "windows-1254" },
            { "Hebrew", "windows-1255" }, { "Yiddish", "windows-1255" },
            { "Arabic", "windows-1256" }, { "Persian", "windows-1256" }, { "Urdu", "windows-1256" },
            { "Estonian", "windows-1257" }, { "Latvian", "windows-1257" }, { "Lithuanian", "windows-1257" },
            { "Vietnamese", "windows-1258" },
            { "Thai", "windows-874" },
            { "Japanese", "shift_jis" },
            { "Chinese (Simplified)", "gb2312" }, { "Chinese (Traditional)", "big5" },
            { "Korean", "ks_c_5601-1987" },
            { "Hindi", "utf-8" }, { "Bengali", "utf-8" }, { "Tamil", "utf-8" },
            { "Marathi", "utf-8" }, { "Armenian", "utf-8" }, { "Georgian", "utf-8" }
        };

        /// <summary>
        /// Fixed count of supported target languages; callers sizing per-language arrays depend on
        /// it staying 62.
        /// </summary>
        public static int GetNumberOfTargetLanguages()
        {
            // The literal matches the table's 62 rows, so adding or removing a row also means
            // changing this number, or index loops will stop short or run past the end.
            return 62;
        }

        public static string GetTargetLanguageNameByIndex(int index)
        {
            // Column 0 holds the name; an index outside 0 to 61 throws IndexOutOfRangeException
            // rather than returning null.
            return s_astrLanguages[index, 0];
        }

        /// <summary>
        /// An empty or unknown language name gives the Western European charset.
        /// </summary>
        public static string GetDefaultCharsetNameByLanguage(string languageName)
        {
            // Linear scan over every row, using GetLength(0) rather than the literal count.
            for (int i = 0; i < s_astrLanguages.GetLength(0); i++)
            {
                // String == is an exact, case-sensitive comparison, so "english" finds no row, and
                // a null name matches no row and falls through.
                if (s_astrLanguages[i, 0] == languageName)
                {
                    // Column 1 holds the charset; for example "Polish" returns windows-1250.
                    return s_astrLanguages[i, 1];
                }
            }
            // Reached only when no row matched.
            return s_strDefaultCharset;
        }
    }
}
