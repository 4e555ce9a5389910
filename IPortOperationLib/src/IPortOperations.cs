/*
 * Declares a port-handling contract: implementations raise portOpened with the chosen port name
 * wrapped in PortSelectArgs, or portFailed, and offer methods to select, open, configure, write
 * and read.
 */
using System;

namespace IPortOperationLib
{
    public class PortSelectArgs : EventArgs
    {
        /// <summary>
        /// Public, mutable field holding whatever string the constructor received, including null.
        /// </summary>
        public string selectedPort;
        public PortSelectArgs(string port) 
        {
            selectedPort = port;
        }
    }

    public delegate void PortSelectedHandler(object sender, PortSelectArgs pe);

    public interface IPortOperations
    {
        event PortSelectedHandler portOpened;
        event EventHandler portFailed;

        void Initialise();
        void SetPort(int portNum);
        void SelectPort(string portNum);
        void OpenPort(string portNum);
        void InitPortSettings();
        byte[] ReadText();
        bool SendText(string theText);
        bool InitPort();    
        bool SendToGdu(string theText);
        bool sendToInstrument(string theText);
        /// <summary>
        /// Overload taking one character instead of a string.
        /// </summary>
        bool sendToInstrument(char theChar);
        byte[] ReadFromInstrument();
        byte[] ReadFromGDU();

    }

}
