/*
 * Reports exceptions in two ways: it appends the whole exception chain, under a timestamped
 * header, to a dump file, and it shows or logs a short message built from the chain's messages.
 * OutException drives both steps. It writes the dump first, then in a finally block shows a
 * message box, adds the text to an IGlossaryLog, or both. The parameterless constructor turns
 * message boxes on and has no log. The log constructor turns boxes off, so each static Output
 * overload picks one of these modes. Every public method catches its own exceptions, so reporting
 * a failure does not raise another.
 */
using System;
using System.IO;
using System.Windows.Forms;


using Builder3.NewGlossarySource;

namespace GlossaryGeneration
{
    public class ExceptionsHandler
    {
        /// <summary>
        /// Any dump file larger than this (1,048,576 bytes) is deleted when a handler is
        /// constructed, so the dump starts over instead of growing without limit.
        /// </summary>
        private const int MAX_DUMP_SIZE = 1048576;  // in bytes, 1 mb
        private const string DEFAULT_DUMP_FILE = "ExceptionDump.txt";

        private IGlossaryLog _log;
        private string _dumpFullPath = string.Empty;
        private bool _isShowMsgBoxes = true;
        /// <summary>
        /// Replaces the $$DATASOURCE$$ token in both the shown message and the dumped exception
        /// text, so set it before calling OutException.
        /// </summary>
        public string ProjDataSource = string.Empty;

        public ExceptionsHandler()
        {
            _isShowMsgBoxes = true;
            InitDumpPath(DEFAULT_DUMP_FILE);
        }

        public ExceptionsHandler(IGlossaryLog log)
        {
            _isShowMsgBoxes = false;
            _log = log;
            InitDumpPath(DEFAULT_DUMP_FILE);
        }

        public void OutException(Exception ex)
        {
            try
            {
                // An exception with no message text is skipped entirely: nothing is dumped, shown
                // or logged.
                if (ex == null || string.IsNullOrEmpty(ex.Message))
                {
                    return;
                }

                try
                {
                    DumpException(ex);
                }
                finally
                {
                    // Shown or logged also when the dump file cannot be written.
                    ShowOrLogMessage(ex);
                }
            }
            catch (Exception)
            {
                // ignore any exception (we don't want exceptions while handling exceptions :-)
            }
        }

        public void OutExceptionAndMessage(Exception ex, string msg)
        {
            // Boxes are turned off while the exception is reported, so the user sees only msg,
            // while the exception text still reaches the dump file and the log. The earlier
            // setting is restored before msg is shown.
            bool oldIsShowMsgBoxes = _isShowMsgBoxes;
            _isShowMsgBoxes = false;
            OutException(ex);
            _isShowMsgBoxes = oldIsShowMsgBoxes;

            ShowOrLogMessage(msg);
        }

        /// <summary>
        /// Output exception without logging, show only message 
        /// </summary>
        public static void Output(Exception ex)
        {
            ExceptionsHandler exH = new ExceptionsHandler();
            exH.OutException(ex);
        }

        /// <summary>
        /// Output exception and logging
        /// </summary>
        public static void Output(IGlossaryLog log, Exception ex)
        {
            ExceptionsHandler exH = new ExceptionsHandler(log);
            exH.OutException(ex);
        }
        
        public void ShowOrLogMessage(string msg)
        {
            ShowOrLogMessage(msg, _isShowMsgBoxes);
        }

        public void ShowOrLogMessage(string msg, bool isShowMsgBoxes)
        {
            try
            {
                if (string.IsNullOrEmpty(msg))
                {
                    return;
                }

                // These two outputs are independent: a handler that has a log and is asked to show
                // boxes does both.
                if (isShowMsgBoxes)
                {
                    MessageBox.Show(msg, Application.ProductName);
                }

                if (_log != null)
                {
                    _log.AddInformation(msg);
                }
            }
            catch (Exception)
            {
                // ignore any exception (we don't want exceptions while handling exceptions :-)
            }
        }

        /// <summary>
        /// initialize the dump full path 
        /// </summary>
        private void InitDumpPath(string dumpFile)
        {
            try
            {
                // UserAppDataPath ends in a version folder, so taking its parent keeps one dump
                // file for the product rather than one per version.
                string strParent = Path.GetDirectoryName(Application.UserAppDataPath);
                _dumpFullPath = Path.Combine(strParent, dumpFile);

                // verify that the file is not too big, in case it is, delete it
                FileInfo fInfo = new FileInfo(_dumpFullPath);
                if (fInfo.Exists && fInfo.Length > MAX_DUMP_SIZE)
                {
                    File.Delete(_dumpFullPath);
                }
            }
            catch (Exception)
            {
                // ignore any exception (we don't want exceptions while handling exceptions :-)
            }
        }

        private void ShowOrLogMessage(Exception ex)
        {
            string msg = string.Empty;
            // The text runs from the innermost exception to the outermost. For example, an outer
            // "A" wrapping an inner "B" gives "\r\nB\r\nA".
            GetExceptionMessage(ex, ref msg);
            ReplaceSpecialItems(ref msg);
            ShowOrLogMessage(msg);
        }

        private void GetExceptionMessage(Exception ex, ref string msg)
        {
            // Recursing before appending is what puts the inner messages ahead of the outer ones.
            if (ex.InnerException != null)
            {
                GetExceptionMessage(ex.InnerException, ref msg);
            }

            msg = msg + "\r\n" + ex.Message;
        }

        private void DumpException(Exception ex)
        {
            // AppendText creates the file if it is missing, so the first dump after a size-based
            // delete starts a new file. If InitDumpPath failed, the path is empty and this throws;
            // OutException still shows the message from its finally block.
            using (StreamWriter writer = File.AppendText(_dumpFullPath))
            {
                WriteHeader(writer);
                WriteException(ex, writer);
                writer.WriteLine("\r\n\r\n");

                writer.Close();
            }
        }

        private void ReplaceSpecialItems(ref string msg)
        {
            if (!string.IsNullOrEmpty(msg))
            {
                msg = msg.Replace("$$DATASOURCE$$", ProjDataSource);
            }
        }

        private void WriteException(Exception ex, TextWriter writer)
        {
            // Each level of the chain is written as its own ToString() text, outermost first, with
            // the data source token replaced.
            string item = ex.ToString();
            ReplaceSpecialItems(ref item);
            writer.WriteLine("\r\n" + item);

            if (ex.InnerException != null)
            {
                WriteException(ex.InnerException, writer);
            }
        }

        private void WriteHeader(TextWriter writer)
        {
            DateTime dtNow = DateTime.Now;
            // Both {0:d} and {1:t} use the same timestamp, giving the short date and the short
            // time in the current culture.
            writer.WriteLine(
                "-----------  {0:d} {1:t}- running v{2} on {3} (user:{4})  -----------\r\n",
                dtNow, dtNow,
                Application.ProductVersion,
                Environment.MachineName,
                Environment.UserName);
        }
    }
}
