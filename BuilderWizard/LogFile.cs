/*
 * Two implementations of the glossary log interfaces: LogFake discards every message, while
 * LogFileBuild empties a log file when constructed and appends each message to it as a line.
 */
using System.IO;

namespace BuilderWizard
{
  public class LogFake : Builder3.CompressedGlossaryWriter.IGlossaryLog, Builder3.NewGlossarySource.IGlossaryLog
  {

    #region IGlossaryLog Members

    public void AddInformation(string bsInformation)
    {
    }

    public void AddWarning(int lCode, string bsWarning)
    {
    }
    #endregion
  }

  public class LogFileBuild : Builder3.CompressedGlossaryWriter.IGlossaryLog, Builder3.NewGlossarySource.IGlossaryLog
  {
    private string _fileName = string.Empty;
    public LogFileBuild(string logFile)
    {
      _fileName = logFile;
      // Clears output from an earlier run; File.Delete does not throw when the file is absent.
      File.Delete(_fileName);
    }
    #region IGlossaryLog Members

    public void AddInformation(string bsInformation)
    {
      WriteLog(bsInformation);
    }


    public void AddWarning(int lCode, string bsWarning)
    {
      // Code 5 with text "x" is written as "Warning #5:x".
      WriteLog("Warning #" + lCode.ToString() + ":" + bsWarning);
    }

    #endregion

    public void WriteLog(string logMessage)
    {
      // The file is reopened and closed for each message, so no handle stays open between calls.
      using (StreamWriter w = File.AppendText(_fileName))
      {
        Log(logMessage, w);
        w.Close();
      }
    }

    private void Log(string logMessage, TextWriter w)
    {
      w.WriteLine(logMessage);
      w.Flush();
    }
  }
}
