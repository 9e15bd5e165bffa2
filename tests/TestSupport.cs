using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BuilderWizard;
using GlossaryGeneration;
using TextGlossaryFileReaderLib;
using Xunit;

// Windows Forms on Mono keeps its state per thread: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BuilderTests
{
    static class TestSupport
    {
        public const string GlsWithHeader =
            "### Title: Fruit glossary\r\n" +
            "### AuthorName: Jane Roe\r\n" +
            "### Description: Fruits and roots\r\n" +
            "\r\n" +
            "Apple|Malus|Pome\r\n" +
            "A sweet fruit.\r\n" +
            "\r\n" +
            "Carrot\r\n" +
            "A root vegetable.\r\n" +
            "Orange and crunchy.\r\n" +
            "\r\n";

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "glossary-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string WriteFile(string folder, string name, string content)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, content, new UTF8Encoding(false));
            return path;
        }

        /// <summary>
        /// A GLS reader in the wizard's mode, as GlossaryProject sets it up, on the given file.
        /// </summary>
        public static TextGlossaryFileReader GlsReader(string path)
        {
            TextGlossaryFileReader reader = new TextGlossaryFileReader();
            reader.OperationMode = EOperationMode.Builder;
            reader.SourceFile = path;
            return reader;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Runs the action, which opens modal windows; each open one is handed to answer from a
        /// timer, until the action returns. Mono raises no Idle event in a loop of DoEvents.
        /// </summary>
        public static void AnswerModalWindows(Action open, Action<Form> answer)
        {
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (form.Modal)
                        {
                            answer(form);
                        }
                    }
                };
                timer.Start();
                open();
            }
        }

        /// <summary>
        /// Runs the action, which opens a modal window; each window titled "Preview - ..." is read
        /// and closed. Returns the text of its "textPreview" boxes, one entry per window.
        /// </summary>
        public static List<string> ReadPreviewWindows(Action open)
        {
            List<string> texts = new List<string>();
            AnswerModalWindows(open, form =>
            {
                if (form.Text.StartsWith("Preview - "))
                {
                    texts.Add(form.Text + "\n" + Find<TextBox>(form, "textPreview").Text);
                    form.Close();
                }
            });
            return texts;
        }

        /// <summary>
        /// Closes the wizard without its save prompt: a new project has nothing to save.
        /// </summary>
        public static void CloseQuietly(MainDialog dialog)
        {
            dialog.openedProject.NewProject();
            dialog.Close();
            dialog.Dispose();
        }
    }

    /// <summary>
    /// A compressed glossary read back: its properties, embedded files, terms and end count.
    /// </summary>
    class BglFile
    {
        public readonly Dictionary<string, string> Properties = new Dictionary<string, string>();
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly List<byte[][]> Terms = new List<byte[][]>();
        public int EndCount = -1;

        public BglFile(string path)
        {
            byte[] file = File.ReadAllBytes(path);
            Assert.Equal(new byte[] { 0x12, 0x34, 0x00, 0x02 }, file.Take(4).ToArray());
            int offset = (file[4] << 8) | file[5];
            MemoryStream content = new MemoryStream();
            using (GZipStream gzip = new GZipStream(new MemoryStream(file, offset, file.Length - offset), CompressionMode.Decompress))
            {
                gzip.CopyTo(content);
            }

            byte[] data = content.ToArray();
            int position = 0;
            while (position < data.Length)
            {
                byte type = data[position++];
                int end = ReadInt(data, ref position) + position;
                switch (type)
                {
                    case 0:
                        Properties.Add(Encoding.UTF8.GetString(ReadString(data, ref position)), Encoding.UTF8.GetString(ReadString(data, ref position)));
                        break;
                    case 2:
                        Files.Add(Encoding.UTF8.GetString(ReadString(data, ref position)), ReadString(data, ref position));
                        break;
                    case 1:
                        List<byte[]> term = new List<byte[]> { ReadString(data, ref position), ReadString(data, ref position) };
                        for (int count = ReadInt(data, ref position); count > 0; count--)
                        {
                            term.Add(ReadString(data, ref position));
                        }
                        Assert.Equal(0, ReadInt(data, ref position));
                        Terms.Add(term.ToArray());
                        break;
                    case 4:
                        EndCount = ReadInt(data, ref position);
                        break;
                }
                Assert.Equal(end, position);
            }
        }

        /// <summary>
        /// Each term as "title = definition [alternates]", its text in UTF-8.
        /// </summary>
        public List<string> TermLines()
        {
            return Terms.Select(term => Encoding.UTF8.GetString(term[0]) + " = " + Encoding.UTF8.GetString(term[1]) +
                " [" + string.Join("|", term.Skip(2).Select(form => Encoding.UTF8.GetString(form))) + "]").ToList();
        }

        private static int ReadInt(byte[] data, ref int position)
        {
            int value = (data[position] << 24) | (data[position + 1] << 16) | (data[position + 2] << 8) | data[position + 3];
            position += 4;
            return value;
        }

        private static byte[] ReadString(byte[] data, ref int position)
        {
            int length = ReadInt(data, ref position);
            byte[] value = data.Skip(position).Take(length).ToArray();
            position += length;
            return value;
        }
    }
}
