namespace BuilderSharpServices
{
    public class CLanguageTables
    {
        /// <summary>
        /// Fixed count of supported target languages; callers sizing per-language arrays depend on
        /// it staying 62.
        /// </summary>
        public static int GetNumberOfTargetLanguages()
        {
            return 62;
        }
    }
}
