/*
 * Runs a serial-connected instrument through writing (upload) or reading (download) its
 * configuration as an event-driven state machine. A start method stores the wanted action in
 * nextAction and begins a find, which the 100 ms timer polls. When the find succeeds, FindEventOk
 * promotes that action to currentAction and runs the first step. Each step sends one request to
 * testInst and returns; the InstComplete event then calls back through OnEventOk and OnAction to
 * run the step named by testInstrumentState. Every ending path unhooks those events and the timer
 * feed to testInst.
 */
using System;
using System.Windows.Forms;
using PortOpsInstrumentLib;
using TestPS200CMLib;
using FindInstrumentLib;

namespace PS200ConfigManager
{
    public class InstrumentController
    {
        /// <summary>
        /// currentAction selects which routine OnAction runs; FIND and IDLE make it run nothing.
        /// </summary>
        private enum Actions : int { IDLE, UPLOAD, DOWNLOAD, PRINT, FIND };
        /// <summary>
        /// Each step sets the next state before sending its request, so a state names the step that
        /// runs when that request's reply arrives, not the request it sends; e.g. the GET_NAME step
        /// sends the name query and moves to SET_TIME. Upload passes through CONFIG1/CONFIG2 and
        /// download through UPLOADCONFIG1/UPLOADCONFIG2; the steps in this class never set
        /// GOT_DRIVER, GET_DEFAULTID or RECHECK_RANGES.
        /// </summary>
        private enum TestStates : int
        {
            PREPARE_INST, GOT_DRIVER, GET_NAME, GET_SWV, GET_DEFAULTID, GET_SERNO, SET_TIME, GET_RANGES, CONFIG1, CONFIG2,
            RECHECK_RANGES, UPLOAD_COMPLETE, UPLOAD_ERROR, UPLOADCONFIG1, UPLOADCONFIG2
        };

        private readonly MainFormController _controller;
        SelectPort ports = null;

        /// <summary>
        /// One port object is handed by reference to both finder and testInst in OnStart, so a port
        /// opened through it here is the one both work over.
        /// </summary>
        IPortOperationLib.IPortOperations portOps = new PortOpsInstrument();
        TestPS200CM testInst = new TestPS200CM();
        FindInstrument finder = new FindInstrument();
        /// <summary>
        /// Ticks every 100 ms once OnStart has run; it polls finder only while a find is active,
        /// and between subscribe and unsubscribe it also drives testInst.OnTimer.
        /// </summary>
        Timer aTimer;

        private Actions currentAction;
        /// <summary>
        /// Holds the action requested before the find; it becomes currentAction only once the
        /// instrument is found.
        /// </summary>
        private Actions nextAction;
        private TestStates testInstrumentState;
        string currentPort = String.Empty;
        string newPort = String.Empty;
        string tempString = String.Empty;

        string softwareVersion = "";
        /// <summary>
        /// Shown on the status bar at the start of each step; the polling configuration states add
        /// 2 per round and completion sets it to 200.
        /// </summary>
        int progressBarValue;
        int defaultID;
        bool newinst;
        bool h2s500ppm;

        public InstrumentController(MainFormController controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// Counts consecutive failed find attempts; each CheckInstrumentConnected resets it to
        /// zero.
        /// </summary>
        int failCounter;


        /// <summary>
        /// Must run before any start method, because it creates the timer and hooks the finder
        /// events the rest of the flow depends on. If SelectPortToOpen saved a port on an earlier
        /// run, that port is reopened here, so no dialog is needed.
        /// </summary>
        public void OnStart()
        {
            finder.SetPortOperations(ref portOps);
            finder.FindComplete += FindEventOk;
            finder.FindFail += FindEventFail;
            finder.Initialise();
            aTimer = new Timer();
            aTimer.Tick += aTimer_Tick;
            aTimer.Interval = 100;
            aTimer.Start();
            testInst.SetPortOps(ref portOps);

            testInst.Initialise(true);
            
            if (!String.IsNullOrEmpty(Properties.Settings.Default.portNumber))
            {
                portOps.OpenPort(Properties.Settings.Default.portNumber);
                currentPort = Properties.Settings.Default.portNumber;
            }

        }

        /// <summary>
        /// newPort is a field, so cancelling the dialog leaves the last chosen port in it; after a
        /// successful change that equals currentPort, so a cancel then does nothing. A different,
        /// non-empty port is saved to settings (OnStart reopens it on the next run), opened, and
        /// followed by a fresh find.
        /// </summary>
        public void SelectPortToOpen()
        {
            ports = new SelectPort();
            if (ports.ShowDialog() == DialogResult.OK)
            {
             newPort = ports.SelectedPort;   
            }
            ports.Dispose();
                if ((newPort != currentPort) && (!String.IsNullOrEmpty(newPort)))
                {
                    Properties.Settings.Default.portNumber = newPort;
                    Properties.Settings.Default.Save();
                    portOps.OpenPort(newPort);
                    currentPort = newPort;
                    CheckInstrumentConnected();
                }
        }

        /// <summary>
        /// finder advances only on ticks while currentAction is FIND; once the instrument is found
        /// the action changes and this polling stops.
        /// </summary>
        void aTimer_Tick(object sender, EventArgs e)
        {
            if (currentAction == Actions.FIND)
                finder.OnTimer();
        }

        /// <summary>
        /// Only the status bar is reset here; the transfer itself starts after the find succeeds.
        /// </summary>
        public void StartUploadConfig()
        {
            _controller.MAINFORM.UpdateStatusBar(0);
            testInstrumentState = TestStates.PREPARE_INST;
            nextAction = Actions.UPLOAD;

            
            CheckInstrumentConnected();
        }

        public void StartConfigDownload()
        {
            progressBarValue = 0;
            testInstrumentState = TestStates.PREPARE_INST;
            nextAction = Actions.DOWNLOAD;
            CheckInstrumentConnected();
        }

        /// <summary>
        /// Called by both start methods and after a port change. Starting from a fresh finder and
        /// zero failures gives each find six attempts: the first plus five retries in
        /// FindEventFail.
        /// </summary>
        private void CheckInstrumentConnected()
        {
            progressBarValue = 0;
            finder.Initialise();
            failCounter = 0;
            currentAction = Actions.FIND;
            finder.AskInstrumentOn();
        }
        /// <summary>
        /// Runs one write step per call. FindEventOk enters it for PREPARE_INST and each
        /// InstComplete enters it afterwards; the order is prepare, name, time, software version,
        /// serial number, ranges, then configuration.
        /// </summary>
        void UploadToInstrument(int trigger)
        {
            _controller.MAINFORM.DisableButtons();
            _controller.MAINFORM.UpdateStatusBar(progressBarValue);
            switch (testInstrumentState)
            {
                case TestStates.PREPARE_INST:
                    _controller.MAINFORM.UpdateStatus("Writing configuration");
                    testInstrumentState = TestStates.GET_NAME;
                    testInst.Initialise(false);
                    // Handlers are attached only on the first step and removed on completion,
                    // error or an instrument failure.
                    SubscribeInstrumentHandlers();
                    subscribeInstrumentTimer();
                    testInst.PrepareInstrument();
                break;
                case TestStates.GET_NAME:
                    testInstrumentState = TestStates.SET_TIME;
                    testInst.AskInstrumentName();
                break;
                case TestStates.SET_TIME:
                    testInstrumentState = TestStates.GET_SWV;
                    testInst.SetInstrumentTime(DateTime.Now);
                break;
                case TestStates.GET_SWV:
                    testInstrumentState = TestStates.GET_SERNO;
                    testInst.AskSoftwareVersion();
                break;

                case TestStates.GET_SERNO:  //get the software version, when the response is received it's then stored in softwareVersion.  the feature notice is shown here

                    newinst = true;	// assume instrument is new
                    softwareVersion = testInst.GetSoftwareVersion();
                    // Any of these substrings marks the instrument as old: a version "1.2"
                    // contains ".2" and is old, while "4.5" matches none and stays new. This
                    // result and the PS245 setting are passed to testInst before the serial-number
                    // request.
                    if (softwareVersion.Contains("-1") || softwareVersion.Contains(".1") ||
                        softwareVersion.Contains("-0") || softwareVersion.Contains(".0") ||
                        softwareVersion.Contains("-2") || softwareVersion.Contains(".2") ||
						softwareVersion.Contains("-3") || softwareVersion.Contains(".3"))
                    {
                        newinst = false;	// instrument is old
                    }
				
                    if (Properties.Settings.Default.PS245 == "Y")
                    {
                        h2s500ppm = true;
                    }
                    else
                    {
                        h2s500ppm = false;
                    }
                    testInst.Seth2s500ppm(h2s500ppm);

                    if (newinst)
                    {
                        testInst.SetNewInst("new");
                    }

                    else
                    {
                        testInst.SetNewInst("old");
                    }

                    // The notice is modal, so the serial-number request below is sent only after
                    // the user closes it.
                    FeatureNotice fn = new FeatureNotice();
                    fn.StartPosition = FormStartPosition.CenterParent;
                    fn.ShowDialog();
                    fn.Dispose();

                    testInstrumentState = TestStates.GET_RANGES;
                    testInst.AskSerialNumber();
                    break;

                case TestStates.GET_RANGES:
                    testInstrumentState = TestStates.CONFIG1;
                    testInst.AskRanges();
                break;

                // Starts configuration by filename. An exact "Instrument Configured\r\n" reply
                // finishes at once and saves cal data. "No Configuration" sets the error state,
                // and Next runs that step immediately without waiting for an instrument event. Any
                // other reply leaves CONFIG2 to poll.
                case TestStates.CONFIG1:
                    testInstrumentState = TestStates.CONFIG2;

                    tempString = testInst.ConfigInstrument("BY FILENAME");

                    if (tempString == "Instrument Configured\r\n")
                    {
                        testInstrumentState = TestStates.UPLOAD_COMPLETE;
                        testInst.SaveCalData();
                    }

                    if (tempString == "No Configuration")
                    {
                        testInstrumentState = TestStates.UPLOAD_ERROR;
                        Next();
                    }
                    break;

                // Calls ConfigInstrument("") again on each completion event until the reply
                // contains "Instrument Configured", adding 2 to progress per round; e.g. ten
                // rounds move it from 0 to 20.
                case TestStates.CONFIG2:
                    tempString = testInst.ConfigInstrument("");
                    progressBarValue += 2;

                    if (tempString.Contains("Instrument Configured"))
                    {
                        testInstrumentState = TestStates.UPLOAD_COMPLETE;
                        testInst.SaveCalData();
                    }
                    break;

                // Reached on the completion event that follows SaveCalData. It ends the transfer
                // and unhooks the events and the timer feed, so later instrument events no longer
                // step this machine.
                case TestStates.UPLOAD_COMPLETE:
                    _controller.MAINFORM.UpdateStatus("Writing complete");
                    progressBarValue = 200;
                    _controller.MAINFORM.EnableButtons();
                    _controller.MAINFORM.ResetProgressBar();
                    UnsubscribeInstrumentHandlers();
                    UnsubscribeInstrumentTimer();
                break;

                case TestStates.UPLOAD_ERROR:
                    _controller.MAINFORM.UpdateStatus("Error");
                    _controller.MAINFORM.EnableButtons();
                    _controller.MAINFORM.ResetProgressBar();
                    UnsubscribeInstrumentHandlers();
                    UnsubscribeInstrumentTimer();
                break;
            }
        }
        /// <summary>
        /// Same structure as the write routine but it neither sets the time nor shows the notice,
        /// and it ends by polling a configuration read instead of a write. OnAction also uses it
        /// for PRINT.
        /// </summary>
        private void DownloadFromInstrument(int trigger)
        {
            _controller.MAINFORM.DisableButtons();
            _controller.MAINFORM.UpdateStatusBar(progressBarValue);

            switch (testInstrumentState)
            {
                case TestStates.PREPARE_INST:
                    _controller.MAINFORM.UpdateStatus("Reading configuration");
                    testInstrumentState = TestStates.GET_NAME;
                    testInst.Initialise(false);
                    SubscribeInstrumentHandlers();
                    subscribeInstrumentTimer();
                    testInst.PrepareInstrument();
                    break;

                case TestStates.GET_NAME:
                    testInstrumentState = TestStates.GET_SWV;
                    testInst.AskInstrumentName();
                    break;

                case TestStates.GET_SWV:
                    testInstrumentState = TestStates.GET_SERNO;
                    testInst.AskSoftwareVersion();
                    break;

                case TestStates.GET_SERNO:
                    newinst = true;	// assume instrument is new
                    softwareVersion = testInst.GetSoftwareVersion();

                    if (softwareVersion.Contains("-1") || softwareVersion.Contains(".1") ||
                        softwareVersion.Contains("-0") || softwareVersion.Contains(".0") ||
                        softwareVersion.Contains("-2") || softwareVersion.Contains(".2") ||
						softwareVersion.Contains("-3") || softwareVersion.Contains(".3"))
                    {
                        newinst = false;        // instrument is old
                    }

                    if (Properties.Settings.Default.PS245 == "Y")
                    {
                        h2s500ppm = true;
                    }
                    else
                    {
                        h2s500ppm = false;
                    }
                    testInst.Seth2s500ppm(h2s500ppm);

                    if (newinst)
                    {
                        testInst.SetNewInst("new");
                    }

                    else
                    {
                        testInst.SetNewInst("old");
                    }

                    testInstrumentState = TestStates.GET_RANGES;
                    testInst.AskSerialNumber();
                    break;

                case TestStates.GET_RANGES:
                    testInstrumentState = TestStates.UPLOADCONFIG1;
                    testInst.AskRanges();
                    break;

                // Starts the read by filename; the next completion event moves to UPLOADCONFIG2.
                case TestStates.UPLOADCONFIG1:
                    testInstrumentState = TestStates.UPLOADCONFIG2;
                    tempString = testInst.StartUploadConfig("BY FILENAME");
                    break;

                // Each completion event either finishes, when GetUploadConfig returns "Done", or
                // asks for more with AskUploadConfig, and progress rises by 2 either way. On
                // "Done", Next runs the UPLOAD_COMPLETE step at once, so the buttons are restored
                // without another instrument event.
                case TestStates.UPLOADCONFIG2:
                    progressBarValue += 2;
                    if(testInst.GetUploadConfig() == "Done")
                    {
                        testInstrumentState = TestStates.UPLOAD_COMPLETE;
                        _controller.MAINFORM.UpdateStatus("Reading complete");
                        progressBarValue = 200;
                        Next();
                    }
                    else
                    {
                        testInst.AskUploadConfig();
                    }

                    break;

                case TestStates.UPLOAD_COMPLETE:
                    _controller.MAINFORM.EnableButtons();
                    _controller.MAINFORM.ResetProgressBar();
                    UnsubscribeInstrumentHandlers();
                    UnsubscribeInstrumentTimer();
                    break;
            }

        }

        /// <summary>
        /// Runs the following step synchronously, for cases where a step decides the outcome itself
        /// and no instrument event will arrive.
        /// </summary>
        void Next()
        {
            OnEventOk(this, new EventArgs());
        }

        void SubscribeInstrumentHandlers()
        {
            testInst.InstComplete += OnEventOk;
            testInst.InstFail += OnEventFail;
            testInst.InstBusy += OnEventStillWorking;
        }

        void UnsubscribeInstrumentHandlers()
        {
            testInst.InstComplete -= OnEventOk;
            testInst.InstFail -= OnEventFail;
            testInst.InstBusy -= OnEventStillWorking;
        }

        /// <summary>
        /// Adds testInst.OnTimer as a second tick handler beside aTimer_Tick, so the instrument is
        /// polled on the same 100 ms timer only during a transfer.
        /// </summary>
        void subscribeInstrumentTimer()
        {
            aTimer.Tick += testInst.OnTimer;
        }

        void UnsubscribeInstrumentTimer()
        {
            aTimer.Tick -= testInst.OnTimer;
        }

        public void OnEventOk(object sender, EventArgs e)
        {
            OnAction();
        }

        public void FindEventOk(object sender, EventArgs e)
        {
            currentAction = nextAction;
            _controller.MAINFORM.UpdateStatus("Instrument Connected");
            OnAction();
        }
        /// <summary>
        /// After the sixth failure the find is abandoned and the port dialog opens. nextAction and
        /// testInstrumentState are kept, so choosing a different port restarts the find and then
        /// the pending action from its first step.
        /// </summary>
        public void FindEventFail(object sender, EventArgs e)
        {
            failCounter++;
            if (failCounter < 6)
            {
                finder.AskInstrumentOn();
            }
            else
            {
                currentAction = Actions.IDLE;
                _controller.MAINFORM.UpdateStatus("Ensure instrument is connected and select action");
                SelectPortToOpen();
            }
        }

        /// <summary>
        /// Dispatch point for every step of a transfer. IDLE and FIND run nothing, and PRINT runs
        /// the same read sequence as DOWNLOAD.
        /// </summary>
        private void OnAction()
        {
            switch (currentAction)
            {
                case Actions.UPLOAD:
                UploadToInstrument(1);
                break;
                case Actions.DOWNLOAD:
                DownloadFromInstrument(1);
                break;
                case Actions.PRINT:
                DownloadFromInstrument(1);
                break;
            }

        }
        /// <summary>
        /// The instrument failed: the transfer ends as an error does and nothing is left to resume,
        /// so a port chosen next only finds the instrument and a new action can start.
        /// </summary>
        public void OnEventFail(object sender, EventArgs e)
        {
            _controller.MAINFORM.UpdateStatus("Error");
            currentAction = Actions.IDLE;
            nextAction = Actions.IDLE;
            _controller.MAINFORM.EnableButtons();
            _controller.MAINFORM.ResetProgressBar();
            UnsubscribeInstrumentHandlers();
            UnsubscribeInstrumentTimer();
        }

        /// <summary>
        /// Busy notifications from the instrument are received but do not advance the state
        /// machine.
        /// </summary>
        public void OnEventStillWorking(object sender, EventArgs e)
        {

        }
    }
}
