/*
 * Collects the terms it is given as text and, once the terms end, shows them in a modal window in
 * place of writing a glossary file. The local IGlossaryWriter extends the compressed writer's
 * interface without adding members, so the preview can stand wherever that interface is expected.
 * Calls come in the writer's order: glossary properties (only the title is kept), then WriteTerm
 * for each term, then DeclareEndOfTerms, which opens the window. The initial parameters, the log
 * and the root directory are accepted and dropped.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BuilderSharpServices;
using Builder3.CompressedGlossaryWriter;

namespace Builder3.ClientResultPreview
{
    public interface IGlossaryWriter : CompressedGlossaryWriter.IGlossaryWriter
    {
    }

    /// <summary>
    /// Shows the terms that it is given as the glossary client would: each title, its alternate
    /// forms and its definition as it will be stored, in a modal window. It writes no file.
    /// </summary>
    public class ClientResultPreviewClass : IGlossaryWriter
    {
        /// <summary>
        /// set_GlossaryProperty compares each incoming name with this one; every other property is
        /// dropped.
        /// </summary>
        private readonly string m_strTitleName = new CGlossaryPropertyXMLNames().m_sTitle;
        private readonly StringBuilder m_sbEntries = new StringBuilder();
        /// <summary>
        /// Stays empty when no title property arrives, so the caption then reads "Preview - ".
        /// </summary>
        private string m_strGlossaryTitle = "";

        public void set_InitialParameter(int lIndex, string strValue)
        {
        }

        public IGlossaryLog OutputLog
        {
            set { }
        }

        public void SetRootDirectory(string strRootDirectory)
        {
        }

        public void set_GlossaryProperty(string strName, string strValue)
        {
            if (strName == m_strTitleName)
            {
                m_strGlossaryTitle = strValue;
            }
        }

        public void WriteTerm(IGlossaryTerm pTerm)
        {
            // Each term adds its title line, an optional line of alternate forms, its definition
            // and a blank line; for example, title "cat" with alternates "kitty" and "puss" adds
            // "cat", then "Alternate forms: kitty, puss", then the definition.
            m_sbEntries.Append(pTerm.title).Append("\r\n");
            List<string> lAlternates = TermLists.Read(pTerm.get_AlternateForm);
            if (lAlternates.Count > 0)
            {
                m_sbEntries.Append("Alternate forms: ").Append(string.Join(", ", lAlternates)).Append("\r\n");
            }
            m_sbEntries.Append(pTerm.definition).Append("\r\n\r\n");
        }

        public void DeclareEndOfTerms()
        {
            using (Form formPreview = new Form())
            {
                TextBox textPreview = new TextBox();
                textPreview.Name = "textPreview";
                textPreview.Multiline = true;
                textPreview.ReadOnly = true;
                textPreview.ScrollBars = ScrollBars.Vertical;
                textPreview.Dock = DockStyle.Fill;
                textPreview.Text = m_sbEntries.ToString();

                Button buttonOK = new Button();
                buttonOK.Name = "buttonOK";
                buttonOK.Text = "OK";
                buttonOK.DialogResult = DialogResult.OK;
                buttonOK.Dock = DockStyle.Bottom;

                // The text box is added first, so it fills what the button leaves.
                formPreview.Controls.Add(textPreview);
                formPreview.Controls.Add(buttonOK);
                formPreview.AcceptButton = buttonOK;
                formPreview.Text = "Preview - " + m_strGlossaryTitle;
                formPreview.ClientSize = new Size(480, 320);
                formPreview.StartPosition = FormStartPosition.CenterParent;
                // ShowDialog blocks until the window is closed, and the using block then disposes
                // the form with its controls. The entries are never cleared, so a second call
                // shows the earlier terms again.
                formPreview.ShowDialog();
            }
        }
    }
}
