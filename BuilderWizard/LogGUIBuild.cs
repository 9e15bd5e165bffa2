#region Using directives

using System.IO.Compression;
using System.Windows.Forms;  
#endregion

namespace BuilderWizard
{
  /// <summary>
  /// Collects build messages into one string, each line ending in CRLF.
  /// </summary>
  class LogGUIBuild : Builder3.CompressedGlossaryWriter.IGlossaryLog, Builder3.NewGlossarySource.IGlossaryLog
  {

    public void Reset()
    {
      m_messages = "";
      m_logUpdated = false;
    }

    public void AddInformation(string bsInformation)
    {
      WriteLog(bsInformation);
    }

    public void AddWarning(int lCode, string bsWarning)
    {
      // AddWarning(12, "x") logs "Warning #12:x".
      WriteLog("Warning #" + lCode.ToString() + ":" + bsWarning);
    }

    private void WriteLog(string logMessage)
    {
      lock (this)
      {
        m_messages += logMessage + "\r\n";
        m_logUpdated = true;
      }
    }

    public string allMessages
    {
      get
      {
        // Reading hands back the messages added since the last read and clears them with the
        // flag, so each message is shown once. The build thread adds messages meanwhile.
        lock (this)
        {
          string messages = m_messages;
          Reset();
          return messages;
        }
      }
    }

    public bool isLogUpdated
    {
      get
      {
        return m_logUpdated;
      }
    }

    #region Private Members
    private string m_messages = "";
    private bool m_logUpdated = false;
    #endregion
  }// class LogGUIBuild
}// namespace BuilderWizard
