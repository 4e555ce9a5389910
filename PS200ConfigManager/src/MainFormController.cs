/*
 * Connects the main form to an InstrumentController and starts external helper programs from the
 * form's Ap_Path to edit configuration files and report on them. The constructor passes itself to
 * the InstrumentController, which can then reach the form through MAINFORM. The port, upload and
 * download methods hand their work straight to that controller. To edit a configuration, the form
 * is disabled while the configuration editor runs. Afterwards, two lines are read from
 * filepath.txt, and unless the first line starts with "none", the extractor is started with them
 * and is not waited for.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace PS200ConfigManager
{
    /// Controller to handle PS200InstController operations and allow InstController to access mainForm elements (view)
    public class MainFormController
    {
        private readonly MainForm _mainForm;
        InstrumentController instController;


        public MainFormController(MainForm mainForm)
        {
            this._mainForm = mainForm;
            // Passing this lets the controller call back into the form through MAINFORM.
            instController = new InstrumentController(this);
        }

        public MainForm MAINFORM
        {
            get { return _mainForm; }
        }

        public void LoadInstrumentController()
        {
            // Creates the settings folder if it is missing before the controller starts, so later
            // reads and writes under filePath have a folder to use. CreateDirectory also creates
            // any missing parent folders.
            if(!Directory.Exists(Properties.Settings.Default.filePath))
            {
                Directory.CreateDirectory(Properties.Settings.Default.filePath);
            }
            instController.OnStart();
        }
        public void GetPorts()
        {            
            instController.SelectPortToOpen();
        }
        public void LoadConfigToInstrument()
        {
            instController.StartUploadConfig();
        }
        
        public void DownloadConfig()
        {
            instController.StartConfigDownload();
        }
        /// <summary>
        /// A null or empty filename does nothing.
        /// </summary>
        public void EditConfig(string filename)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                _mainForm.UpdateStatus("Editing Config");
                // WaitForExit blocks the calling thread until the editor closes, so the form is
                // only re-enabled and set back to Idle after the editor exits.
                _mainForm.Enabled = false;
                string prog = _mainForm.Ap_Path + "\\Configure PS200.exe";
                System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
                myProcess.StartInfo.FileName = prog;
                myProcess.StartInfo.Arguments = "\"" + filename + "\"";
                myProcess.Start();
                myProcess.WaitForExit();
                myProcess.Dispose();
                _mainForm.Enabled = true;
                _mainForm.UpdateStatus("Idle");
                // filename now holds the path of filepath.txt, which is read only after the editor
                // has exited.
                filename = _mainForm.Ap_Path;
                filename += "\\filepath.txt";
                try
                {
                    using (StreamReader sr = new StreamReader(filename))
                    {
                        // If filepath.txt is missing or empty, the exception that results is
                        // caught below, and no extractor is started.
                        string line1 = sr.ReadLine();
                        string line2 = sr.ReadLine();
                        sr.Close();
                        // A first line beginning with "none" skips extraction.
                        if (!line1.StartsWith("none"))
                        {
                            prog = _mainForm.Ap_Path + "\\Extract PS200 Config.exe";
                            System.Diagnostics.Process myProcess1 = new System.Diagnostics.Process();
                            myProcess1.StartInfo.UseShellExecute = false;
                            myProcess1.StartInfo.FileName = prog;
                            // Each line is quoted, so a value containing spaces stays one
                            // argument for the extractor.
                            myProcess1.StartInfo.Arguments = ("\"" + line1 + "\" \"" + line2 + "\"");
                            myProcess1.Start();
                            // Dispose is called without waiting, so the extractor keeps running on
                            // its own.
                            myProcess1.Dispose();
                        }
                    }
                }
                catch (Exception) { }
            }
        }
        /// <summary>
        /// Writes new.vsi in the settings folder with the single line "Sula", replacing any earlier
        /// file. It then runs the same editor-then-extractor sequence as EditConfig on that file.
        /// </summary>
        public void NewConfig()
        {
            string filename = Properties.Settings.Default.filePath + "\\new.vsi";
            using (System.IO.StreamWriter file = new System.IO.StreamWriter(filename))
            {
                file.WriteLine("Sula");
                file.Close();
            }
            _mainForm.UpdateStatus("Editing Config");
            _mainForm.Enabled = false;
            if (!string.IsNullOrEmpty(filename))
            {
                string prog = _mainForm.Ap_Path + "\\Configure PS200.exe";
                System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
                myProcess.StartInfo.FileName = prog;
                myProcess.StartInfo.Arguments = "\"" + filename + "\"";
                myProcess.Start();
                myProcess.WaitForExit();
                myProcess.Dispose();
                _mainForm.Enabled = true;
                _mainForm.UpdateStatus("Idle");
                filename = _mainForm.Ap_Path;
                filename += "\\filepath.txt";
                try
                {
                    using (StreamReader sr = new StreamReader(filename))
                    {
                        string line1 = sr.ReadLine();
                        string line2 = sr.ReadLine();
                        sr.Close();
                        if (!line1.StartsWith("none"))
                        {
                            prog = _mainForm.Ap_Path + "\\Extract PS200 Config.exe";
                            System.Diagnostics.Process myProcess1 = new System.Diagnostics.Process();
                            myProcess1.StartInfo.UseShellExecute = false;
                            myProcess1.StartInfo.FileName = prog;
                            myProcess1.StartInfo.Arguments = ("\"" + line1 + "\" \"" + line2 + "\"");
                            myProcess1.Start();
                            myProcess1.Dispose();
                        }
                    }
                }
                catch (Exception) { }
            }
        }
        public void ShowCerts(string filename)
        {
            _mainForm.UpdateStatus("Viewing Config Report");
            string prog = _mainForm.Ap_Path + "\\Extract PS200 Config.exe";
            System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
            myProcess.StartInfo.FileName = prog;
            int fname_start = filename.LastIndexOf("\\") + 1;
            int count = filename.Length - 4 - fname_start;
            string fn = filename.Substring(fname_start, count);
            // The extractor is given the name stem and the full path, each quoted. It is not
            // waited for.
            myProcess.StartInfo.Arguments = ("\"" + fn + "\" \"" + filename + "\"");
            myProcess.Start();
            myProcess.Dispose();
        }
    }

}
