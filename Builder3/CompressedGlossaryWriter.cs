/*
 * Declares the log, term and writer interfaces that glossary writers share, and implements a
 * writer that stores a glossary as a short header followed by a GZip stream of length-prefixed
 * records. A build sets index 0 of the initial parameters to the target path, sets the log and
 * root directory, passes the glossary properties, calls WriteTerm for each term and ends with
 * DeclareEndOfTerms. The properties must arrive before the first term, because the text encodings
 * are chosen from them on the first WriteTerm and then kept. TermLists turns a term's index-based
 * getters into lists for both writing and previewing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using BuilderSharpServices;

namespace Builder3.CompressedGlossaryWriter
{
    public interface IGlossaryLog
    {
        void AddInformation(string bsInformation);
        void AddWarning(int lCode, string bsWarning);
    }

    public interface IGlossaryTerm
    {
        string title { get; }
        string definition { get; }
        string get_AlternateForm(int lIndex);
        string get_TermPropertyName(int lIndex);
        string get_TermPropertyValue(int lIndex);
    }

    public interface IGlossaryWriter
    {
        void set_InitialParameter(int lIndex, string strValue);
        IGlossaryLog OutputLog { set; }
        void SetRootDirectory(string strRootDirectory);
        void set_GlossaryProperty(string strName, string strValue);
        void WriteTerm(IGlossaryTerm pTerm);
        void DeclareEndOfTerms();
    }

    /// <summary>
    /// Writes a compressed glossary: the signature 12 34 00 02, the offset of the compressed part
    /// (2 bytes, big-endian), then a GZip stream of records. A record is a type byte, a 4-byte
    /// big-endian payload length and the payload; a string in a payload is a 4-byte big-endian
    /// byte count and the bytes. Types: 0 property, 2 embedded file, 1 term, 4 end with the term
    /// count. Everything is gathered in memory and written by DeclareEndOfTerms, so a build that
    /// never ends its terms leaves no file.
    /// </summary>
    public class BGL_WriterClass : IGlossaryWriter
    {
        private const byte s_bRecordProperty = 0;
        private const byte s_bRecordTerm = 1;
        private const byte s_bRecordFile = 2;
        private const byte s_bRecordEnd = 4;
        private const int s_iWarningEmptyTitle = 1;
        private const int s_iWarningUnreadableFile = 2;
        /// <summary>
        /// The last two bytes are the big-endian offset of the compressed part, 6, which is the
        /// length of this header itself.
        /// </summary>
        private static readonly byte[] s_abHeader = { 0x12, 0x34, 0x00, 0x02, 0x00, 0x06 };

        private readonly CGlossaryPropertyXMLNames m_gpnNames = new CGlossaryPropertyXMLNames();
        private readonly Dictionary<string, string> m_dProperties = new Dictionary<string, string>();
        /// <summary>
        /// Keeps the order in which names first arrived; a repeated name updates its value in the
        /// dictionary but keeps its first place here.
        /// </summary>
        private readonly List<string> m_lPropertyOrder = new List<string>();
        /// <summary>
        /// Each entry is a finished term payload without its type byte and length;
        /// DeclareEndOfTerms adds those when it writes it.
        /// </summary>
        private readonly List<byte[]> m_lTermRecords = new List<byte[]>();
        private string m_strTargetPath = "";
        private string m_strRootDirectory = "";
        /// <summary>
        /// Null until the first WriteTerm calls SelectEncodings.
        /// </summary>
        private Encoding m_encTitle;
        private Encoding m_encDefinition;
        private IGlossaryLog m_pLog;

        public void set_InitialParameter(int lIndex, string strValue)
        {
            if (lIndex == 0)
            {
                // Other indexes are ignored; when index 0 is never given, the path stays empty and
                // File.Create in DeclareEndOfTerms throws.
                m_strTargetPath = strValue;
            }
        }

        public IGlossaryLog OutputLog
        {
            set { m_pLog = value; }
        }

        public void SetRootDirectory(string strRootDirectory)
        {
            // With an empty root, Path.Combine returns a relative file path unchanged, so
            // File.ReadAllBytes resolves it against the current directory.
            m_strRootDirectory = strRootDirectory ?? "";
        }

        /// <summary>
        /// An empty name ends the property list.
        /// </summary>
        public void set_GlossaryProperty(string strName, string strValue)
        {
            if (string.IsNullOrEmpty(strName))
            {
                return;
            }
            if (!m_dProperties.ContainsKey(strName))
            {
                m_lPropertyOrder.Add(strName);
            }
            // A null value is stored as empty, and DeclareEndOfTerms leaves empty values out, so
            // such a property is not written at all.
            m_dProperties[strName] = strValue ?? "";
        }

        /// <summary>
        /// The term is encoded at once, since a term may read its source's current record.
        /// </summary>
        public void WriteTerm(IGlossaryTerm pTerm)
        {
            string strTitle = pTerm.title;
            if (string.IsNullOrEmpty(strTitle))
            {
                // The term is only reported, so it is also missing from the count in the end
                // record.
                Warn(s_iWarningEmptyTitle, "A term with an empty title was not written: " + pTerm.definition);
                return;
            }
            // Chosen only once, so properties set after the first term no longer change the
            // encodings.
            if (m_encTitle == null)
            {
                SelectEncodings();
            }

            // The payload holds the title, the definition, the count and strings of alternate
            // forms, then the count and name-value pairs of term properties.
            MemoryStream msPayload = new MemoryStream();
            WriteString(msPayload, m_encTitle.GetBytes(strTitle));
            WriteString(msPayload, m_encDefinition.GetBytes(pTerm.definition ?? ""));

            // Alternate forms use the title encoding, while term property names and values further
            // down are always UTF-8, whatever the glossary type.
            List<string> lAlternates = TermLists.Read(pTerm.get_AlternateForm);
            WriteInt(msPayload, lAlternates.Count);
            foreach (string strAlternate in lAlternates)
            {
                WriteString(msPayload, m_encTitle.GetBytes(strAlternate));
            }

            List<string> lPropertyNames = TermLists.Read(pTerm.get_TermPropertyName);
            WriteInt(msPayload, lPropertyNames.Count);
            for (int i = 0; i < lPropertyNames.Count; i++)
            {
                WriteString(msPayload, Encoding.UTF8.GetBytes(lPropertyNames[i]));
                // The value is read by the same index as its name; a null value is written as an
                // empty string.
                WriteString(msPayload, Encoding.UTF8.GetBytes(pTerm.get_TermPropertyValue(i) ?? ""));
            }

            m_lTermRecords.Add(msPayload.ToArray());
        }

        public void DeclareEndOfTerms()
        {
            // File.Create replaces an existing file; the header is written uncompressed before the
            // GZip stream wraps the file.
            using (FileStream fsFile = File.Create(m_strTargetPath))
            {
                fsFile.Write(s_abHeader, 0, s_abHeader.Length);
                // The GZip stream is disposed before the file stream, which writes the end of the
                // compressed data into the file.
                using (GZipStream gzStream = new GZipStream(fsFile, CompressionMode.Compress))
                {
                    foreach (string strName in m_lPropertyOrder)
                    {
                        if (m_dProperties[strName].Length > 0)
                        {
                            WriteRecord(gzStream, s_bRecordProperty, Encoding.UTF8.GetBytes(strName), Encoding.UTF8.GetBytes(m_dProperties[strName]));
                        }
                    }

                    // The icon and manual paths are written as property records above when not
                    // empty, and the files they name are embedded here as well.
                    WriteFileRecord(gzStream, GetProperty(m_gpnNames.m_sIcon));
                    WriteFileRecord(gzStream, GetProperty(m_gpnNames.m_sGlossaryManual));

                    foreach (byte[] abTerm in m_lTermRecords)
                    {
                        WriteRecordStart(gzStream, s_bRecordTerm, abTerm.Length);
                        gzStream.Write(abTerm, 0, abTerm.Length);
                    }

                    WriteRecordStart(gzStream, s_bRecordEnd, 4);
                    // The end record's 4-byte payload is the number of stored terms; for example,
                    // four WriteTerm calls with one empty title give 3.
                    WriteInt(gzStream, m_lTermRecords.Count);
                }
            }

            // Reached only when writing succeeded; an exception from the file or the stream skips
            // this message.
            if (m_pLog != null)
            {
                m_pLog.AddInformation(m_lTermRecords.Count + " terms written to " + m_strTargetPath);
            }
        }

        /// <summary>
        /// With the UTF-8 flag of the glossary type all text is UTF-8; otherwise titles and
        /// alternate forms use the source charset and definitions the target charset.
        /// </summary>
        private void SelectEncodings()
        {
            CGlossaryTypeFlags gtfFlags = new CGlossaryTypeFlags();
            // A missing glossary type property is passed on as an empty string.
            if (CGlossaryTypeFlags.IsFlagSet(GetProperty(m_gpnNames.m_sGlossaryType), gtfFlags.m_ul_UTF8))
            {
                m_encTitle = Encoding.UTF8;
                m_encDefinition = Encoding.UTF8;
            }
            else
            {
                // Encoding.GetEncoding throws for an empty or unknown charset name, and the
                // exception leaves WriteTerm.
                m_encTitle = Encoding.GetEncoding(GetProperty(m_gpnNames.m_sSourceCharset));
                m_encDefinition = Encoding.GetEncoding(GetProperty(m_gpnNames.m_sTargetCharset));
            }
        }

        private string GetProperty(string strName)
        {
            string strValue;
            // A missing name gives an empty string, so callers can test Length without checking
            // for null.
            return m_dProperties.TryGetValue(strName, out strValue) ? strValue : "";
        }

        /// <summary>
        /// Embeds a file named by a property; a relative path is taken from the root directory.
        /// </summary>
        private void WriteFileRecord(Stream sOut, string strPath)
        {
            if (strPath.Length == 0)
            {
                return;
            }

            string strFullPath = Path.IsPathRooted(strPath) ? strPath : Path.Combine(m_strRootDirectory, strPath);
            byte[] abContent;
            try
            {
                abContent = File.ReadAllBytes(strFullPath);
            }
            catch (Exception ex)
            {
                Warn(s_iWarningUnreadableFile, "Cannot read the file " + strFullPath + ": " + ex.Message);
                return;
            }
            // Only the file name is stored, not its folder; for example, a path "C:\data\icon.ico"
            // is stored as "icon.ico".
            WriteRecord(sOut, s_bRecordFile, Encoding.UTF8.GetBytes(Path.GetFileName(strFullPath)), abContent);
        }

        private void Warn(int lCode, string strWarning)
        {
            if (m_pLog != null)
            {
                m_pLog.AddWarning(lCode, strWarning);
            }
        }

        private static void WriteRecord(Stream sOut, byte bType, byte[] abFirst, byte[] abSecond)
        {
            // The 8 covers the two 4-byte counts; for example, a 5-byte name and a 10-byte value
            // give a payload length of 23.
            WriteRecordStart(sOut, bType, 8 + abFirst.Length + abSecond.Length);
            WriteString(sOut, abFirst);
            WriteString(sOut, abSecond);
        }

        /// <summary>
        /// A record's start: its type and its payload length.
        /// </summary>
        private static void WriteRecordStart(Stream sOut, byte bType, int iLength)
        {
            sOut.WriteByte(bType);
            WriteInt(sOut, iLength);
        }

        private static void WriteString(Stream sOut, byte[] abValue)
        {
            WriteInt(sOut, abValue.Length);
            sOut.Write(abValue, 0, abValue.Length);
        }

        private static void WriteInt(Stream sOut, int iValue)
        {
            // The most significant byte comes first; for example, 258 is written as 00 00 01 02,
            // and each cast keeps only the low 8 bits of the shifted value.
            sOut.WriteByte((byte)(iValue >> 24));
            sOut.WriteByte((byte)(iValue >> 16));
            sOut.WriteByte((byte)(iValue >> 8));
            sOut.WriteByte((byte)iValue);
        }
    }

    /// <summary>
    /// Reads a term's indexed values from index 0 up to the first null or empty string.
    /// </summary>
    internal static class TermLists
    {
        public static List<string> Read(Func<int, string> fnGetValue)
        {
            List<string> lValues = new List<string>();
            // The next index is always the number of values read so far; for example, getters
            // returning "a", "b", null are called with 0, 1 and 2 and give ["a", "b"]. A value
            // after an empty one is never reached.
            for (string strValue = fnGetValue(0); !string.IsNullOrEmpty(strValue); strValue = fnGetValue(lValues.Count))
            {
                lValues.Add(strValue);
            }
            return lValues;
        }
    }
}
