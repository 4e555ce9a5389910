using System;
using System.Windows.Forms;

namespace PS200ConfigManager
{
    /// <summary>
    /// The main window: one button for each of the controller's jobs, a status text and a
    /// progress bar that the controllers update.
    /// </summary>
    public partial class MainForm : Form
    {
        private readonly MainFormController _controller;

        public MainForm()
        {
            InitializeComponent();
            _controller = new MainFormController(this);
        }

        /// <summary>
        /// The application's folder, where the two outside programs and filepath.txt are.
        /// </summary>
        public string Ap_Path
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'); }
        }

        public void UpdateStatus(string status)
        {
            lblStatus.Text = status;
        }

        /// <summary>
        /// The bar ends at 200, the controller's completion value; a larger value shows as full.
        /// </summary>
        public void UpdateStatusBar(int value)
        {
            progressBar.Value = Math.Min(value, progressBar.Maximum);
        }

        public void ResetProgressBar()
        {
            progressBar.Value = 0;
        }

        public void DisableButtons()
        {
            SetButtons(false);
        }

        public void EnableButtons()
        {
            SetButtons(true);
        }

        private void SetButtons(bool enabled)
        {
            btnPort.Enabled = enabled;
            btnWrite.Enabled = enabled;
            btnRead.Enabled = enabled;
            btnNew.Enabled = enabled;
            btnEdit.Enabled = enabled;
            btnReport.Enabled = enabled;
        }

        /// <summary>
        /// Asks for a .vsi file; empty when the dialog is cancelled.
        /// </summary>
        private string ChooseConfigFile()
        {
            using (OpenFileDialog openFile = new OpenFileDialog())
            {
                openFile.Filter = "vsi files |*.vsi";
                return openFile.ShowDialog() == DialogResult.OK ? openFile.FileName : String.Empty;
            }
        }

        #region Event Handlers

        private void MainForm_Load(object sender, EventArgs e)
        {
            _controller.LoadInstrumentController();
        }

        private void btnPort_Click(object sender, EventArgs e)
        {
            _controller.GetPorts();
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            _controller.LoadConfigToInstrument();
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            _controller.DownloadConfig();
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            _controller.NewConfig();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            string filename = ChooseConfigFile();
            if (filename != String.Empty)
            {
                _controller.EditConfig(filename);
            }
        }

        private void btnReport_Click(object sender, EventArgs e)
        {
            string filename = ChooseConfigFile();
            if (filename != String.Empty)
            {
                _controller.ShowCerts(filename);
            }
        }

        #endregion
    }
}
