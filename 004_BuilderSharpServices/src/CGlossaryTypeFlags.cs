namespace BuilderSharpServices
{
    public class CGlossaryTypeFlags
    {
        /// <summary>
        /// Single bits (0x8000, 0x10000) so both can be ORed into one glossary type value.
        /// </summary>
        public uint m_ul_UTF8;
        public uint m_ul_NoCorrections;
        
        public CGlossaryTypeFlags()
        {
            m_ul_UTF8 = 0x8000;
            m_ul_NoCorrections = 0x10000;
        }
    }
}
