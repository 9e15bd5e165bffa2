/*
 * Reads and edits glossary type flags stored as decimal text by parsing them to a uint, testing or
 * changing bits, and writing the number back.
 */
namespace BuilderSharpServices
{
    public class CGlossaryTypeFlags
    {
        public uint m_ul_UTF8;
        public uint m_ul_NoCorrections;
        
        public CGlossaryTypeFlags()
        {
            m_ul_UTF8 = 0x8000;
            m_ul_NoCorrections = 0x10000;
        }

        /// <summary>
        /// The flags string holds the glossary type as a decimal number; an empty string is 0.
        /// </summary>
        public static bool IsFlagSet(string flags, uint flag)
        {
            return (ParseFlags(flags) & flag) != 0;
        }

        public static string SetFlag(string flags, uint flag, bool value)
        {
            uint ulFlags = ParseFlags(flags);
            // Example: setting flag 0x10000 on "32768" gives "98304", and clearing 0x8000 from
            // that gives "65536".
            ulFlags = value ? (ulFlags | flag) : (ulFlags & ~flag);
            return ulFlags.ToString();
        }

        private static uint ParseFlags(string flags)
        {
            // Non-numeric or negative text makes uint.Parse throw.
            return string.IsNullOrEmpty(flags) ? 0 : uint.Parse(flags);
        }
    }
}
