using System;
using System.Text;
using IPortOperationLib;
using InstrumentCommsLib;
using TestListLib;

namespace FindInstrumentLib
{
    /// <summary>
    /// Asks over the shared port whether an instrument is there. It reads TestList's built-in
    /// "Upload flag", the one test any instrument answers before its driver is loaded, through
    /// its own Comms and TestList. A reply raises FindComplete; no reply in time (the Comms reply
    /// timer, counted by OnTimer) raises FindFail.
    /// </summary>
    public class FindInstrument
    {
        public event EventHandler FindComplete;
        public event EventHandler FindFail;

        private IPortOperations portOps;
        private Comms comms = new Comms();
        private TestList testList = new TestList();
        private string strToInst;

        public void SetPortOperations(ref IPortOperations p1)
        {
            portOps = p1;
        }

        /// <summary>
        /// Resets the finder's comms and loads the built-in driver; called before each find.
        /// </summary>
        public void Initialise()
        {
            comms.InitCom();
            comms.setPortOperations(ref portOps);
            comms.SetTestList(ref testList);
            testList.InitTestList();
            testList.ReadDriver(null);
            if (comms.OnDataReadyIsNull)
            {
                comms.OnDataReady += (sender, e) => FindComplete(this, EventArgs.Empty);
                comms.OnDataFail += (sender, e) => FindFail(this, EventArgs.Empty);
            }
        }

        public void AskInstrumentOn()
        {
            testList.FindTest("Upload flag");
            comms.Ask(true, 0);
        }

        /// <summary>
        /// Called every 100 ms while a find runs: passes what the port holds to Comms and sends
        /// what Comms has for the instrument.
        /// </summary>
        public void OnTimer()
        {
            string textFromInst = "";
            try
            {
                textFromInst = Encoding.ASCII.GetString(portOps.ReadFromInstrument());
            }
            catch (Exception)
            {
                // A port that is not set, or cannot be opened, counts as no reply.
            }
            comms.OnProcess(textFromInst, ref strToInst);
            if (strToInst != null)
            {
                portOps.sendToInstrument(strToInst);
                strToInst = null;
            }
        }
    }
}
