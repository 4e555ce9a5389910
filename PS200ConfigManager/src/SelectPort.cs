/*
 * Modal dialog that lists serial ports for the user to pick. The list comes from the registry's
 * SERIALCOMM device map and keeps only entries whose value names contain "VCP" or "VSPE_SERIAL";
 * it is built on construction and rebuilt on Refresh. OK returns the chosen port through
 * SelectedPort with DialogResult.OK, while Cancel, or OK with nothing listed, returns
 * DialogResult.Cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PS200ConfigManager
{
    public partial class SelectPort : Form
    {
        #region Setup

            private  string _selectedPort = String.Empty;

        #endregion

        #region Constructors

            public SelectPort()
            {
                InitializeComponent();
                populateForm();
            }

        #endregion

        #region Private Methods
            /// <summary>
            /// Clears the list first so a refresh does not add duplicate entries, and preselects
            /// the first port so OK works without the user touching the list.
            /// </summary>
            private void populateForm()
            {
                cboPorts.Items.Clear();
                foreach (var port in GetValidPorts())
                {
                    cboPorts.Items.Add(port);
                }

                if (cboPorts.Items.Count > 0)
                {
                    cboPorts.SelectedItem = cboPorts.Items[0];
                }
            }
        #endregion

        #region Properties

            public string SelectedPort
            {
                get { return _selectedPort; }
            }
        #endregion

        #region Functions

            /// <summary>
            /// Returns an empty list when the SERIALCOMM key is missing. Value names are filtered
            /// first; then each kept name's value data, the port name, is read and returned in the
            /// order the registry listed the names.
            /// </summary>
            private List<string> GetValidPorts()
            {
                String[] locations;

                List<string> strSerialPortLocationsValueNames = new List<String>();
                List<string> strSerialPortLocations = new List<String>();

                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey rksub = rk.OpenSubKey("HARDWARE\\DEVICEMAP\\SERIALCOMM");

                if (rksub == null)
                {
                    return strSerialPortLocations;
                }

                locations = rksub.GetValueNames();

                if (locations != null)
                {
                    foreach (String s in locations)
                    {
                        if (s.Contains("VCP") || s.Contains("VSPE_SERIAL")) //this is a USB to Serial port
                        {
                            strSerialPortLocationsValueNames.Add(s); //this is USB driver stuff
                        }
                    }
                }

                foreach (String s in strSerialPortLocationsValueNames)
                {
                    var value = (String)rksub.GetValue(s); //this is the virtual serial port
                    strSerialPortLocations.Add(value);
                }
                rksub.Close();
                return strSerialPortLocations;
            }


        #endregion

        #region Event Handlers

            /// <summary>
            /// With an empty list SelectedItem is null, so the dialog closes as cancelled and
            /// SelectedPort keeps its previous value.
            /// </summary>
            private void btnOK_Click(object sender, EventArgs e)
            {

                if (cboPorts.SelectedItem != null)
                {
                _selectedPort =  cboPorts.SelectedItem.ToString();
                DialogResult = DialogResult.OK;
                this.Close();
                }
                else
                {
                DialogResult = DialogResult.Cancel;
                this.Close();
                }

            }

            /// <summary>
            /// Clears the selection, so a caller reading SelectedPort after a cancel gets an empty
            /// string.
            /// </summary>
            private void btnCancel_Click(object sender, EventArgs e)
            {
                _selectedPort = String.Empty;
                DialogResult = DialogResult.Cancel;
                this.Close();
            }

            private void btnRefresh_Click(object sender, EventArgs e)
            {
                populateForm();
            }
        #endregion                
    }
}
