/*
 * Starts the program either as a windowless build or as the wizard, depending only on the number
 * of arguments. With three or more arguments, the wizard opens without a project.
 */
using System;
using System.Windows.Forms;
using BuildProject;
using GlossaryGeneration;

namespace BuilderWizard
{
    static class Program
    {
        /// <summary>
        /// No argument or a project file opens the wizard. A project (or source) file and a log
        /// file build the glossary without the window and return 0 on success, 1 otherwise.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length == 2)
            {
                return BuildFromCommandLine(args[0], args[1]);
            }

            Application.EnableVisualStyles();
            MainDialog dlg = new MainDialog();
            if (args.Length == 1)
            {
                dlg.InitProjectFile = args[0];
            }
            Application.Run(dlg);
            // Runs only after the window has closed, releasing the data sources of the project
            // that is open in the dialog at that point.
            dlg.openedProject.DisposeDataSources();
            return 0;
        }

        static int BuildFromCommandLine(string projectFile, string logFile)
        {
            // Without a window, this log file is the only report of the build.
            LogFileBuild log = new LogFileBuild(logFile);
            try
            {
                GlossaryProject project = new GlossaryProject(EOperationMode.Builder);
                if (!project.OpenGlossaryFile(projectFile))
                {
                    log.AddInformation("The file " + projectFile + " is not a glossary project.");
                    return 1;
                }
                // Identification found in the data source is imported before the build.
                project.ImportGlossaryIdentificationFromDataSourceIfFound();
                return project.BuildCompressedGlossary(project.OutputGlossaryFilePath, null, log) ? 0 : 1;
            }
            catch (Exception ex)
            {
                // Any exception is written to the same log and turned into exit code 1.
                ExceptionsHandler.Output(log, ex);
                return 1;
            }
        }
    }
}
