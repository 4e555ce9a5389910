namespace PortOpsInstrumentLib
{
    /// <summary>
    /// The IPortOperations members that the serial port class leaves to this part; each hands
    /// on to what the class already has.
    /// </summary>
    public partial class PortOpsInstrument
    {
        /// <summary>
        /// Nothing to set up before a port is chosen: the port is created by OpenPort.
        /// </summary>
        public void Initialise()
        {
        }

        /// <summary>
        /// Creates the port by number, eg. 3 for "COM3".
        /// </summary>
        public void SetPort(int portNum)
        {
            OpenPort("COM" + portNum);
        }

        public void SelectPort(string portNum)
        {
            OpenPort(portNum);
        }

        /// <summary>
        /// Sets the line settings of a port already created by OpenPort.
        /// </summary>
        public bool InitPort()
        {
            InitPortSettings();
            return true;
        }

        public bool SendToGdu(string theText)
        {
            return SendText(theText);
        }

        public bool sendToInstrument(char theChar)
        {
            return SendText(theChar.ToString());
        }

        public byte[] ReadFromGDU()
        {
            return ReadText();
        }
    }
}
