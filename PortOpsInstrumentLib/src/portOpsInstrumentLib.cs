using System;
using System.IO.Ports;
using System.Text;


namespace PortOpsInstrumentLib
{
    public partial class PortOpsInstrument : IPortOperationLib.IPortOperations
    {

        /// <summary>
        /// Port is fail to open.
        /// </summary>
        public event EventHandler portFailed;

        public event global::IPortOperationLib.PortSelectedHandler portOpened;

        SerialPort comPort;

        /// <summary>
        /// Needs OpenPort to have run first, because comPort is only created there.
        /// </summary>
        public void InitPortSettings()
        {
            comPort.Handshake = System.IO.Ports.Handshake.None;
            comPort.RtsEnable = true;
            comPort.DtrEnable = true;
        }

        /// <summary>
        /// creates port for communication
        /// </summary>
        /// <param name="portNum">string value of port number, eg. "COM1"</param>
        public void OpenPort(string portNum)
        {
            // A port made before is closed first, so that its device is free for the new one.
            if (comPort != null) comPort.Close();
            // Only the baud rate is set here; the other line settings keep their SerialPort
            // defaults. The port is not opened until the first read or send.
            comPort = new SerialPort(portNum, 115200);
            // RTS and DTR stay off unless InitPortSettings is called afterwards.
            comPort.RtsEnable = false;
            comPort.DtrEnable = false;

        }

        /// <summary>
        /// Serial port module -reads data from instrument connected
        /// </summary>
        /// <returns>byte array</returns>
        public byte[] ReadFromInstrument()
        {
            return ReadText();
        }

        /// <summary>
        /// Reads the bytes waiting at the serial port. As the data
        /// arrives at your computer's serial port it is buffered in an area called 
        /// a BUFFER.  When it is removed, it is removed from the Buffer.
        /// </summary>
        /// <returns></returns>
        public byte[] ReadText()
        {

            int count = 0;

             if (comPort.IsOpen == false)
             {
                 // Unlike SendText, a failure to open here throws to the caller.
                 comPort.Open();
             }

            // Takes a snapshot of what is buffered now; with nothing waiting this returns an empty
            // array, and bytes arriving during the loop stay for the next call.
            int bytes_to_read = comPort.BytesToRead;
            byte[] buff = new byte[bytes_to_read];

            for (count = 0; count < bytes_to_read; count++)
            {
                buff[count] = (byte)comPort.ReadByte();
            }
           
                
            return buff;
            
        }

        /// <summary>
        /// Sends text to instrument connected to PC via serial port, eg sJLODB 345
        /// </summary>
        /// <param name="theText"></param>
        /// <returns></returns>
        public bool SendText(string theText)
   
        {
            try
            {
                if (comPort.IsOpen == false)
                {
                    comPort.Open();
                }

                byte[] buffer = Encoding.ASCII.GetBytes(theText);
                for (int i = 0; i < buffer.Length; i++)
                {
                    // ASCII encoding has already turned every non-ASCII character into '?', so
                    // both a literal '?' and any such character go out as the byte 0xA3, the low
                    // byte of '£' (U+00A3).
                    if (buffer[i] == (byte)'?') { buffer[i] = (byte)'£'; }
                }
                comPort.Write(buffer, 0, buffer.Length);
                return true;
            }
            catch (Exception)
            {
                // Any failure, including a port that will not open or was never created, is
                // reported only as false.
                return false;
            }

        }

        /// <summary>
        /// Serial port module -sends text to instrument connected
        /// </summary>
        /// <param name="theText">text to send, eg. sJLODB 345</param>
        /// <returns></returns>
        public bool sendToInstrument(string theText)
        {
            return SendText(theText);
            
        }
    }
}
