using System;
using System.Collections.Generic;
using System.Text;
using ITestAnythingLib;
using System.IO.Ports;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using EncodedFileLib;
using VisaTimeLib;
using DefinitionsLib;
using IPortOperationLib;
using InstrumentCommsLib;
using TestListLib;


namespace TestPS200CMLib
{
    public class TestPS200CM : ITestAnything
    {
        public enum AskFors
        {
            INSTNAME,
            SWVERSION,
            DEFAULTID,
            SERNO,
            GETMAXSENS,
            WARMUP,
            SENSORTYPE,
            GASREADING,
            CALGAS,
            LEL100PC,
            SETCALDUE1,
            SETSERDUE1,
            SETBUMPDUE1,
            PUMPED,
            UPLOADING,
            CAL_DUE_DATE,
            BUMP_DUE_DATE,
            ZEROWAIT,
        };

        
        // Deceleration of private enum 
        private enum Actions
        {
            IDLE,
            UPLOADING_DRIVER,
            READING_NAME,
            READING_SERNO,
            CHECKING_WARMUP,
            READING_SWV,
            READING_DID,
            SWITCH_OFF,
            INST_NAME,
            ASK_WARMUP,
            START_PUMP,
            STOP_PUMP,
            SETZERORANGE,
            SETZEROING,
            SETTARGET,
            SETRANGE,
            SETCAL,
            ASK_CAL_STATUS,
            SETCALDUE,
            SETSERDUE,
            SAVENV,
            SETTIME,
            STARTDEFAULT,
            CONFIG,
            NV_CLEAR,
            BUMP_READING,
            BUMP_RANGE_RESULT,
            BUMP_RESULT,
            BUMP_DUE_DATE,
            BUMP_FAIL_TIME,
            BUMP_SERIAL_PASS_LIMIT,
            BUMP_SERIAL_FAIL_LIMIT,
        }

       
        private Comms comms1 = new Comms();                               // Instance of Comms class
        private TestList testListPS200 = new TestList();                  // Instance of TestList class
        private VisaTime vTime = new VisaTime();                          // Instance of VisaTime class
        private const int NUMSENSORS = 5;                               // Need 5 sensors for PS200
        EncodedFile initFile = new EncodedFile();                         // Instance of EncodedFile class

        private SerialPort pSerialPort;
        private IPortOperations PortOps1;                   // Instance of PortOperation class

        // The delegates
        public event EventHandler InstComplete;                                 //<-- declare event that has same signature as EventHandler delegate (EventHandler is part of .NET Framework class library)
        public void SetPortOps(ref IPortOperations PO1) { PortOps1 = PO1; }
       
        // Device info variables
        private string[] rangeNames = new string[NUMSENSORS];                     // Stores the complete name including sensor type
        private int[] sensorType = new int[32];                              // Stores the sensor type for each sensor
        private char[] sensorPresent = new char[NUMSENSORS];                // Stores whether each sensor is present or not
        private int serialNumber = 1;                                        // Stores the serial number of the device
        private string instrumentName = "Unknown";                          // Stores the name of the device
        private string softwareVersion = "";                                    // Stores the software version of the device

        private int driverUploadFail = 0;

        // General variables                                         
        private string strToInst;                                                   // String to instrument
        private string gasReadingStr;                                           // Displayed gas reading
        private float gasReading;                                                // Holds the gas reading in float format (same as int)
        private float extendedGasReading;                                        // Not required by PS200 - set to zero
        private int workingRange;                                               // The range that is being read
        private int spanRange;                                                  // The range being calibrated
        private string textFromGDU;
        private int i;				// An index to go through arrays;
        private int maxSensors;                                            // Stores maximum number of sensors that can be fitted to driver
        private int defaultID;                                              // Stores default ID of device
        private string uploadFileName;                                      // The file to store the device setting in (for upload config)
        private string extractedFileName;                                      // The file to store the device setting in (for upload config)
        private string uploaded;                                            // The string to be written to the instrument settings file
        /// <summary>
        /// The vB command values are the vA values shifted up eight bits.
        /// </summary>
        const int STARTCALvA = ((0x20) & 0xFF);                                // v1.07 / 3.07 Commands
        const int STARTZEROvA = ((0x10) & 0xFF);
        const int MULTIRANGEvA = ((0x08) & 0xFF);
        const int STARTCALvB = ((0x2000) & 0xFFFF);
        const int STARTZEROvB = ((0x1000) & 0xFFFF);
        const int MULTIRANGEvB = ((0x0800) & 0xFFFF);
        private readonly int CAL_PASSED = 2;                                // Calibration passed
        private int thisSensor;                                             // Calibrate multi channels
        private string line;                                                // Used in config
        private string testName;                                            // Used in config
        private string lastTestName;                                        // Used in config
        private char testVersion;                                           // Used in config
        private string lastRange;                                           // Used in config
        private string thisRange;                                           // Used in config
        private int sensorIndex;                                            // Used in config
        private float newValue;
        private int remainderStore;
        private string newString;
        private int NVClearCnt;                                                    // Used in config
        
        // Private state variables
        private Actions action = Actions.IDLE;                              // Currently what the module is doing (Actions)
        private string inst;                                                // Whether a new device or an old device
        private bool deadbands;                                             // If the new device has deadbands
        private bool remainders;                                            // If the new device has remainders
        private bool h2s500ppm;                                             // If the device is 500ppm H2S
        private  string defID;                                              // Initial default ID test value

        private string configString;                                        // String representing configuration result
        private string lastConfigString;                                    // String representing configuration result

         // Used by ITestAnything
        private string thisDriverInfo;                                      // Hold uploaded driver module
        private int thisDriverLength;                                       // Hold uploaded driver module
        private bool warmupDoneFlag;                                        // Whether warmup is done
        private float lel100Pc;  
        private bool uploading;                                             // Uploading flag
        public AskFors askedFor;                                    // What has just been asked for
        private int zeroWait;
        
        private int calGasID;
        private int CalTimer;                                       // Timer used for cal
        private readonly int STILL_CALIBRATING;                              // Cal not yet finished
        private bool isValue;
        private bool byFilename;
        private long calDueDate;
        private long bumpDueDate;

        
        //v1.0 add events              
        public event EventHandler InstFail;                                     //<-- declare event that has same signature as EventHandler delegate 
        public event EventHandler InstBusy;                                     //<-- declare event that has same signature as EventHandler delegate (EventHandler is part of .NET Framework class library)

        //v1.0 add InitialiseTests

        /// <summary>
        //<param id="firstTime"> true first time called - false for subsequent times</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns> void </returns>
        //<purpose>sets up  PS200 settings</purpose></purpose>
        public void Initialise(bool firstTime)                                 //<-- call Initialise(true) first time, Initialise(false) after that
        {
            comms1.InitCom();
            comms1.setPortOperations(ref PortOps1);
            comms1.SetTestList(ref testListPS200);

            testListPS200.InitTestList();
            testListPS200.SetSensorNumber(1);
            testListPS200.ReadDriver(null);
            driverUploadFail = 0;
            // Handlers are attached only on the first call. OnDataFail calls Initialise(false) so
            // that no handler is subscribed twice.
            if (firstTime == true)
            {
                comms1.OnDataReady += new System.EventHandler(this.OnDataReady);
                comms1.OnDataInFile += new System.EventHandler(this.OnDataInFile);
                comms1.OnDataSent += new System.EventHandler(this.OnDataSent);
                comms1.OnDataFail += new System.EventHandler(this.OnDataFail);

                testListPS200.DriverUploadFail += new System.EventHandler(this.testListPS200_DriverUploadFail);
            }
            textFromGDU = null;
        }

        private void testListPS200_DriverUploadFail(object sender, EventArgs e)
        {
            driverUploadFail++;
            // Four failed driver reads trigger a retry. The fifth raises InstFail.
            if (driverUploadFail >= 5)
                this.InstFail(this, new EventArgs());
            else
            {
                // Re-reads the driver and starts the upload again.
                testListPS200.ReadDriver(null);
                this.PrepareInstrument();
            }
        }
        
        //v1.0 add OnTimer

        /// <summary>
        //<param id="source"> Not used </param>
        //<param id="e">Not used</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void </returns>
        //<purpose>timer call back; gets info from gdu to gdTestLib</purpose></purpose>
        public void OnTimer(System.Object source, EventArgs e) 
        {
            // Anything from instrument request
            try
            {
                textFromGDU = Encoding.ASCII.GetString(PortOps1.ReadFromInstrument());
            }
            catch (IOException)
            {
                textFromGDU = "";       // A port that fails (instrument gone) reads as no reply, so the reply timer runs out
            }

            // Comms may fill strToInst with the next command. It is sent and cleared at once, so
            // each command goes out only once.
            comms1.OnProcess(textFromGDU,ref strToInst);                                 // Process what's been read
            textFromGDU = "";
            // Anything to go to instrument
            if (strToInst != null)                                                      // Must be a command to process
            {
                PortOps1.sendToInstrument(strToInst);                                          // So send it
                strToInst = null;                                                          
            }
            //v3.50 clear NVClearCnt after 1 second
            if (NVClearCnt != 0)
                NVClearCnt++;
        }

        //v1.0 add PrepareInstrument

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void </returns>
        //<purpose>uploads driver into PS200</purpose></purpose>
        public void PrepareInstrument()
        {
            testListPS200.FindTest("Upload flag");              // Upload code
            // After this write, OnDataSent in UPLOADING_DRIVER returns the state machine to IDLE.
            comms1.Set(0x000A);                                 // 10 decimal
            action = Actions.UPLOADING_DRIVER;                  // Turn control over to instrument                             
        }

        //v1.0 add OnDataInFile

        /// <summary>
        //<param id="sender"> Not used </param>
        //<param id="e">Not used</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void </returns>
        //<purpose>called in response to "OnInData" event -> which tells us that we have something from instrument</purpose></purpose>
        public void OnDataInFile(object sender, EventArgs e)               //<-- This is an event handler
        {
            // Uploading driver
            comms1.GetUploadedData(ref thisDriverInfo,ref thisDriverLength);
            testListPS200.ReadDriver(thisDriverInfo);             
            this.FireTestOpComplete();
        }

        //v1.0 add OnDataReady

        /// <summary>
        //<param id="sender"> Not used </param>
        //<param id="e">Not used</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void </returns>
        //<purpose>called in response to "OnDataReady" event -> which tells us that we have something from instrument</purpose></purpose>
        public void OnDataReady(object sender, EventArgs e)                 //<-- This is an event handler
        {
            switch (askedFor)                                           // Find out what was asked for
            {
                case AskFors.INSTNAME:                      // Instrument Name
                    instrumentName = comms1.GetNewString();
                    this.FireTestOpComplete();
                    action = Actions.READING_NAME;                              // Let instrument control
                    break;

                case AskFors.SERNO:                         // Serial Number
                    // A reply of 0 keeps the serial number that was already stored.
                    if (comms1.GetNewValue() != 0)          // If 0 then old PS200 prior to software 3.5
                        serialNumber = (int)comms1.GetNewValue();
                    // For sensor upgrade - testListPS200 FindFirst comes through here
                    if (testListPS200.FindTest("Maximum Sensors") == '0')
                    {
                        maxSensors = 4;
                        this.FireTestOpComplete();
                        action = Actions.READING_SERNO;                             // Let instrument control
                    }
                    else
                    {
                        askedFor = AskFors.GETMAXSENS;
                        testListPS200.SetSensorNumber(1);
                        comms1.Ask(true, 0);
                    }
                    break;
                
                case AskFors.GETMAXSENS:
                    maxSensors = (int)comms1.GetNewValue();
                    this.FireTestOpComplete();
                    action = Actions.READING_SERNO;                             // Let instrument control
                    break;

                case AskFors.WARMUP:                        // Warmup
                    // Warmup is over once bit 7 (value 128) of the reply is set. warmupDoneFlag
                    // only ever goes true here and is cleared by AskWarmup.
                    if ((comms1.GetNewValue() & 128) == 128)       // This replaces ((comms1.GetNewValue() & 2) == 0) in ITestAnything.cs v1.01
                    {                                       // If last alarm status is not fault - Must have finished warmup
                        warmupDoneFlag = true;              // One off flag 
                    }
                    this.FireTestOpComplete();
                    action = Actions.CHECKING_WARMUP;                           // Let instrument control                    
                    break;

                case AskFors.SENSORTYPE:                    // Sensor Types
                    switch (testListPS200.GetSensorNumber())
                    {
                        case 1:
            		            // The type code indexes the range tables. 255 means no sensor is
            		            // fitted, and such sensors are stored as type -1 so that later
            		            // lookups skip them.
            		            if ((sensorType[0] = (int)comms1.GetNewValue()) != 255)
				            {
					            rangeNames[0] = PS200RangeInfo.rangeTypes[comms1.GetNewValue()] +
                                    PS200RangeInfo.allRangeNames[comms1.GetNewValue()];
					            sensorPresent[0] = '1';
				            }
				            else
				            {
					            sensorPresent[0] = '0';
					            sensorType[0] = -1;
				            }
                            testListPS200.SetSensorNumber(2);
                            comms1.Ask(true, 0);        // Ask sensor 2            
                            // Marks that the next Ask is made from inside this handler. Each reply
                            // asks for the following sensor until the last one, and then raises
                            // InstComplete.
                            comms1.askInDataReady = 1;
                            break;
                        case 2:
            		            if ((sensorType[1] = (int)comms1.GetNewValue()) != 255)
				            {
					            rangeNames[1] = PS200RangeInfo.rangeTypes[comms1.GetNewValue()] +
                                    PS200RangeInfo.allRangeNames[comms1.GetNewValue()];
					            sensorPresent[1] = '1';
				            }
				            else
				            {
					            sensorPresent[1] = '0';
					            sensorType[1] = -1;
				            }
                            testListPS200.SetSensorNumber(3);
                            comms1.Ask(true, 0);        // Ask sensor 3                           
                            comms1.askInDataReady = 1;
                            break;
                        case 3:
            		            if ((sensorType[2] = (int)comms1.GetNewValue()) != 255)
				            {
					            rangeNames[2] = PS200RangeInfo.rangeTypes[comms1.GetNewValue()] +
                                    PS200RangeInfo.allRangeNames[comms1.GetNewValue()];
					            sensorPresent[2] = '1';
				            }
				            else
				            {
					            sensorPresent[2] = '0';
					            sensorType[2] = -1;
				            }
                            testListPS200.SetSensorNumber(4);
                            comms1.Ask(true, 0);        // Ask sensor 4                           
                            comms1.askInDataReady = 1;
                            break;
                        case 4:
                            // Slot 5 starts out as absent so that four-sensor instruments leave it
                            // marked '0'.
                            sensorPresent[4] = '0';
		                    if ((sensorType[3] = (int)comms1.GetNewValue()) != 255)
				            {
					            rangeNames[3] = PS200RangeInfo.rangeTypes[comms1.GetNewValue()] +
                                    PS200RangeInfo.allRangeNames[comms1.GetNewValue()];
					            sensorPresent[3] = '1';
				            }
				            else
				            {
					            sensorPresent[3] = '0';
					            sensorType[3] = -1;
				            }
                            // A fifth sensor is read only when the instrument reported five
                            // maximum sensors.
                            if (maxSensors == NUMSENSORS)
                            {
                                testListPS200.SetSensorNumber(5);
                                comms1.Ask(true, 0);        // Ask sensor 5
                                comms1.askInDataReady = 1;
                            }
                            else
                            {
                                sensorType[4] = -1;
                                comms1.askInDataReady = 0;
                                this.FireTestOpComplete();
                            }
                            break;
                        case 5:
            		            if ((sensorType[4] = (int)comms1.GetNewValue()) != 255)
				            {
					            rangeNames[4] = PS200RangeInfo.rangeTypes[comms1.GetNewValue()] +
                                    PS200RangeInfo.allRangeNames[comms1.GetNewValue()];
					            sensorPresent[4] = '1';
				            }
				            else
				            {
					            sensorPresent[4] = '0';
					            sensorType[4] = -1;
				            }
                            comms1.askInDataReady = 0;
                            this.FireTestOpComplete();
                            break;
                    }
                    break;

                case AskFors.GASREADING:                    // Gas Reading
                    // The raw count is divided by the sensor type's scale, and the scale chooses
                    // how many decimals are shown. For example 209 with a scale of 10 gives 20.9
                    // and "20.9".
                    gasReading = (float)comms1.GetNewValue() / PS200RangeInfo.scales[sensorType[workingRange]];                
                    if (PS200RangeInfo.scales[sensorType[workingRange]] == 1)
                        gasReadingStr = string.Format("{0:F0}", gasReading);
                    else if (PS200RangeInfo.scales[sensorType[workingRange]] == 10)
                        gasReadingStr = string.Format("{0:F1}", gasReading);
                    else
                        gasReadingStr = string.Format("{0:F2}", gasReading);
                    this.FireTestOpComplete();
                    break;

                case AskFors.CALGAS:                       // LEL Conversion LPG Gas reading
                    calGasID = (int)comms1.GetNewValue();
                    this.FireTestOpComplete();
                    break;

                case AskFors.LEL100PC:                       // LEL Conversion LPG Gas reading
                    // The reply is in tenths. For example 500 gives 50.0.
                    lel100Pc = comms1.GetNewValue() / 10f;    
                    this.FireTestOpComplete();
                    break;

                case AskFors.SWVERSION:                    // PS200 Software Version
                    softwareVersion = comms1.GetNewString();
                    this.FireTestOpComplete();
                    action = Actions.READING_SWV;                               // Let instrument control
                    break;

                case AskFors.DEFAULTID:                   // Default ID
                    defaultID = (int)comms1.GetNewValue();
                    this.FireTestOpComplete();
                    action = Actions.READING_DID;                               // Let instrument control
                    break;

                case AskFors.SETCALDUE1:                    // Ask if its Days or Months cal due date
                    SetCalDue2((int)comms1.GetNewValue());
                    break;

                case AskFors.SETSERDUE1:                    // Ask if its Days or Months ser due date
                    SetSerDue2((int)comms1.GetNewValue());
                    break;

                case AskFors.SETBUMPDUE1:                    // Ask if its Days or Months bump due date
                    SetBumpDueDate2();
                    break;

                case AskFors.UPLOADING:                     // Upload config
                    this.FireTestOpComplete();
                    break;

                 case AskFors.ZEROWAIT:
                     if (zeroWait == 0)
                         this.FireTestOpComplete();
                     else
                     {
                         zeroWait--;
                         comms1.Ask(true, 0);
                     }
                     break;

                case AskFors.CAL_DUE_DATE:                  // Calibration Due Date
                    calDueDate = comms1.GetNewValue();
                    this.FireTestOpComplete();
                    break;

                case AskFors.BUMP_DUE_DATE:                  // Bump Due Date
                    bumpDueDate = comms1.GetNewValue();
                    this.FireTestOpComplete();
                    break;
            }
        }

        //v1.0 add OnDataSent

        /// <summary>
        //<param id="sender"> Not used </param>
        //<param id="e">Not used</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void </returns>
        //<purpose>called in response to "OnDataSent" event -> which tells us that we have sent something to instrument</purpose></purpose>
	    public void OnDataSent(object sender, EventArgs e)                  //<-- This is an event handler
        {
		    switch (action)                                             // Find out what was last thing set
	        {
		        case Actions.SETZERORANGE:                  // If set zero range (nothing to check against)
                    // The driver's "Calibration Flags" test chooses the command layout: 'A' uses
                    // the single-byte bits, anything else uses the same bits shifted up one byte.
                    if (testListPS200.FindTest("Calibration Flags") == 'A')
                    {
                        comms1.Set(STARTZEROvA);                            // CAL_CMD_ZEROAIN 0x10 - want to do zero
                    }
                    else
                    {
                        comms1.Set(STARTZEROvB);
                    }
                    testListPS200.SetSensorNumber(1);
                    action = Actions.SETZEROING;
                    break;

                case Actions.SETZEROING:                    // If set zero range
                    // The zero is held for 11 replies: ZEROWAIT counts 10 down to 0 and then
                    // raises InstComplete.
                    zeroWait = 10;
                    askedFor = AskFors.ZEROWAIT;
                    comms1.Ask(true, 0);
                    break;

                case Actions.SETTARGET:                     // If set target
                    testListPS200.FindTest("Range To Cal");
                    testListPS200.SetSensorNumber(1);
                    comms1.Set((uint)spanRange);            // Tells which range is being calibrated
                    // Tells Comms that the next Set is issued from inside the data-sent handler.
                    // It is cleared again at the next step.
                    comms1.setInDataSent = 1;
                    action = Actions.SETRANGE;              // Move on to set the cal range
				    break;

                case Actions.SETRANGE:                      // If set range
                    comms1.setInDataSent = 0;
                    if (testListPS200.FindTest("Calibration Flags") == 'A')     // v1.07 Cal
                    {
                        comms1.Set(STARTCALvA);
                    }
                    else
                    {
                        comms1.Set(STARTCALvB);
                    }
                    testListPS200.SetSensorNumber(1);
                    action = Actions.SETCAL;                // Then do the cal
			        break;

                case Actions.UPLOADING_DRIVER:              // Uploading driver
		            action = Actions.IDLE;                  // Let instrument control                    
			        break;

                case Actions.SETCALDUE:
                    this.FireTestOpComplete();
                    break;

                case Actions.CONFIG:
                    lastConfigString = configString;
                    configString = "";
                    FireTestOpComplete();
                    break;

                case Actions.NV_CLEAR:
                    FireTestOpComplete();
                    break;

                default:
                    this.FireTestOpComplete();
                    break;
            }
        }


        //v1.0 add AskSerialNumber

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>short </returns>
        //<purpose>Actions instrument to send its serial number</purpose></purpose>
        public short AskSerialNumber()                                      //<-- see p110 of .Net doc "serial number"
        {
            askedFor = AskFors.SERNO;                                           // Let pna know what's being asked for
            testListPS200.FindTest("Instrument Serial Number");                 // Choose a test
            comms1.Ask(true, 0);                                                // Ask for serial number
            return (0);                                                         // No errors
        }

        //v1.0 add GetSerialNumber

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>int </returns>
        //<purpose>returns the serial number to harness</purpose></purpose>
        public long GetSerialNumber()                                   //<-- p110 of .Net doc
        {
            return (serialNumber);                                              // Just return this
        }

        //v1.0 add SwitchOff

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>                        
        //<returns>short return 0 </returns>
        //<purpose>Switches off the instument via PS200Tester driver</purpose></purpose>
        public short SwitchOff()                                        //<-- p110 of .Net doc - sets up a command to pna
        {
            testListPS200.FindTest("Switch Off");                               // Choose a test
            comms1.Set(0x0001);                                                 // And prepare to write 0x0001
            action = Actions.SWITCH_OFF;                                        // Switch off command
            return (0);                                                         // No errors
        }

        //v1.0 add GetInstrumentName

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>string </returns>
        //<purpose>returns instument name to harness</purpose></purpose>
        public string GetInstrumentName()                               //<-- p110 - gets the instrument name for pna to consult
        {
            return (instrumentName);                                            // Just return this
        }

        //v1.0 add AskInstrumentName

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>raises "InstComplete" event (via FireTestOpComplete method)to signal pna that its data is ready</returns>
        //<purpose>Actions packet driver/gdu to send name to pna</purpose></purpose>
        public bool AskInstrumentName()                                     //<-- p110 - gets pna to ask gdu for name
        {
            askedFor = AskFors.INSTNAME;                                 // So knows what is to be stored when comms finished
            testListPS200.FindTest("Instrument Name");                      // So tells driver what table and data to be read from
            // Twelve characters are read for the name. AskSoftwareVersion reads eight.
            comms1.SetStringLength(12);                                 // Device name size
            comms1.Ask(true, 0);                                        // So gets the info from analyzer
            action = Actions.INST_NAME;                                 // Sets up state - represents is status in state machine                                               
            return (true);                                              // No problem - seems bogus as always does it.
        }

        //v1.0 add GetSoftwareVersion
        public string GetSoftwareVersion()                              //<-- p110 - software version stored in gdTestLib
        {
            return (softwareVersion);                                           // Just return this
        }

        //v1.0 add AskSoftwareVersion

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>raises "InstComplete" event (via FireTestOpComplete method)to signal pna that its data is ready</returns>
        //<purpose>Actions packet driver/gdu to send push software version gdu to pna</purpose></purpose>
        public bool AskSoftwareVersion()                                    //<-- p110 - stores the software version in "version" to be read by pna
        {
            askedFor = AskFors.SWVERSION;                                // So knows what is to be stored when comms finished
            testListPS200.FindTest("Software Version");                     // One of the test - from the driver file
            comms1.SetStringLength(8);                                      // Gets information from instrument - formats it
            comms1.Ask(true, 0);                                            // So gets the info from analyzer
            action = Actions.READING_SWV;                                   // Sets up state - represents is status in state machine
            return (true);                                                  // No problem
        }

        //v1.0 add GetDefaultID

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>int </returns>
        //<purpose>returns the default ID to harness</purpose></purpose>
        public int GetDefaultID()                                   //<-- p110
        {
            return (defaultID);                                             // Just return this
        }

        //v1.0 add AskDefaultID

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>raises "InstComplete" event (via FireTestOpComplete method)to signal pna that its data is ready</returns>
        //<purpose>Actions packet driver/gdu to send push defaultID gdu to pna</purpose></purpose>
        public bool AskDefaultID()                                  //<-- p110 - find pna asking for default ID
        {
            askedFor = AskFors.DEFAULTID;                        // So knows what is to be stored when comms finished
            testListPS200.FindTest("Default ID");                   // One of the test - from the driver file
            comms1.Ask(true, 0);                                    // So gets the info from analyzer
            action = Actions.READING_DID;                           // Sets up state - represents is status in state machine
            return (true);                                          // No problem
        }

        //v1.0 add AskWarmup

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>raises "InstComplete" event (via FireTestOpComplete method)to signal pna that its data is ready</returns>
        //<purpose>Actions packet driver/gdu to send alarm status gdu to pna, to determine the warmup state of the instrument</purpose></purpose>
        public bool AskWarmup()                                     //<-- p110 - asks if its in warmup
        {
            askedFor = AskFors.WARMUP;                           // So knows what is to be stored when comms finished
            warmupDoneFlag = false;                                 // Not done
            testListPS200.FindTest("Warmup Flags");                 // One of the test - from the driver file
            comms1.Ask(true, 0);                                    // So gets the info from analyzer
            action = Actions.ASK_WARMUP;                            // Sets up state - represents is status in state machine
            return (true);                                          // No problem
        }

        //v1.0 add WarmupDone

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>bool </returns>
        //<purpose>yes if instrument is warmed up, no if still warming up</purpose></purpose>
        public bool WarmupDone()                                    //<-- p110 - answers the question of how is the warmup
        {
            return (warmupDoneFlag);                                        // No if low alarm, yes if low alarm cleared
        }

        //v1.0 add AskRanges

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>raises "InstComplete" event (via FireTestOpComplete method)to signal pna that its data is ready</returns>
        //<purpose>Actions packet driver/gdu to send sensor type gdu to pna, to determine the range of gases available</purpose></purpose>
        public bool AskRanges()                                     //<-- p110 - ask all the ranges available
        {
            for (int i = 0; i != NUMSENSORS; i++)
                rangeNames[i] = "";                                  // Start of, no ranges
            askedFor = AskFors.SENSORTYPE;                      // So knows what is to be stored when comms finished
            testListPS200.FindTest("Sensor Type");                  // One of the test - from the driver file
            testListPS200.SetSensorNumber(1);                       // Sensor one is connected to driver
            comms1.Ask(true, 0);                                    // So gets the info from analyzer
            // Sensors are done in OnDataReady
            return (true);                                          // No problem
        }

        //v1.0 add GetRanges

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>string </returns>
        //<purpose>returns the ranges in as WEB command to pna via harness (used in single range calibration setup)</purpose></purpose>
        public string GetRanges()                                   //<-- p110 - read the values of all the ranges available
        {

            // Each name sits between two bars, and an absent sensor gives an empty field.
            string str = "|" + rangeNames[0] + "||" +
                               rangeNames[1] + "||" +
                               rangeNames[2] + "||" +
                               rangeNames[3] + "||" +
                               rangeNames[4] + "|";
            return (str);                                           // Returns as "|O2 |Hyd|LEL|CO |Ben|"
        }

        //v1.0 add AskLEL100Pc

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>raises "InstComplete" event (via FireTestOpComplete method)to signal pna that its data is ready</returns>
        //<purpose>Actions packet driver/gdu to send push LEL 100% to pna</purpose></purpose>
        ///////////////////////////////////////////////////////////////////////////////
        public bool AskLEL100Pc()                                  //<-- SMS used only locally
        {                                                       // Needs to resolve the gas first
                                                                // Make a string that the instrument will understand.
            testListPS200.FindTest("Lel Conversion " + ClassDefines.PS200CalGasNames[calGasID]);
            comms1.Ask(true, 0);                                    // And where value is
            askedFor = AskFors.LEL100PC;                            // So knows what is to be stored when comms finished
            return (true);               
        }

        //v1.0 add GetLEL100Ps

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>float </returns>
        //<purpose>returns the LEL 100PC reading to harness via pna</purpose></purpose>
        public float GetLEL100Ps()                                  //<-- p110 - instruments gas reading resolve
        {                                                       // for PS200, only does LEL
            return (lel100Pc);                                     // Just returns the reading
        }

        //v1.0 add AskGasReading

        /// <summary>
        //<param id="rangeName">Specific sensor</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>raises "InstComplete" event (via FireTestOpComplete method)to signal pna that its data is ready</returns>
        //<purpose>Actions packet driver/gdu to send gas reading gdu to pna</purpose></purpose>
        public bool AskGasReading(string rangeName)                 //<-- p110 - read back what the instrument is seeing
        {                                                           // Sensors can identified by combination of the following
            // 2 letters O2" "H2 " "LEL" " CO" "H2S" "PID" ie must include spaces

            // Check ranges as you cant be sure of the order being asked for

            askedFor = AskFors.GASREADING;                       // So knows what is to be stored when comms finished
            testListPS200.FindTest("Gas Reading");                  // Test file to read from
            // Only the first four sensors are searched. If nothing matches, the sensor and
            // workingRange from the previous call are used.
            for (int i = 0; i != NUMSENSORS - 1; i++)
            {
                if ((rangeNames[i] == rangeName)  && (rangeName != ""))    // Its in the known ranges
                {
                    workingRange = i;                               // Save for future reference
                    testListPS200.SetSensorNumber(i + 1);           // Tell driver which sensor
                    break;
                }
            }

            comms1.Ask(true, 0);                                    // So gets the info from analyzer
                                                                    // This will be answered by a OnDataReady
            return (true);                                          // No problem
        }
        
        //v1.0 add GetGasReadingStr

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>string </returns>
        //<purpose>returns the gas reading to harness via pna</purpose></purpose>
        public string GetGasReadingStr()                            //<-- p110 - returns a formatted gas reading with decimal points
        {
            return (gasReadingStr);
        }

         //v1.0 add GetGasReading

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>float </returns>
        //<purpose>returns the gas reading to harness via pna</purpose></purpose>
        public float GetGasReading()                            //<-- p110 - at same time as filling gasReadingStr - but in numeric format
        {
            return (gasReading);
        }

        //v1.0 add GetExtendedGasReading

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>float</returns>
        //<purpose> N/A</purpose></purpose>
        public float GetExtendedGasReading()                        // and the same in another format for meter measurement
        {
            return (extendedGasReading);
        }

        //v1.0 add StartPump

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>bool</returns>
        //<purpose> N/A</purpose></purpose>
        public bool StartPump()                                 //<-- can be used with ext pump; SMS doesnt use (yes)
        {
            this.FireTestOpComplete();                          // Dud - there is no pump
            return (true);      
        }

        //v1.0 add StopPump

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>bool</returns>
        //<purpose>sets up the instrument to stop the pump via pna</purpose></purpose>
        public bool StopPump()                                  //<-- can be used with ext pump; SMS doesnt use (yes) 
        {
            this.FireTestOpComplete();                          // Dud - there is no pump
            return (true);                                      
        }

        //v1.0 add SetSerialPort
    
        /// <summary>
        //<param id="pPort"> serail port in use </param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>sets the current serial port </purpose></purpose>
        public void SetSerialPort(ref SerialPort pPort)
        {
            pSerialPort = pPort;
        }

        //v1.0 add AskCalStatus

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>bool</returns>
        //<purpose>if data has been received by instrument, that the instrument's reading has returned to "normal"</purpose></purpose>
        public bool AskCalStatus()                         //<-- SMS used locally only. PS200 can't process cal yet - returns immediately (almost)
        {                                               // for PS200 - can't do what PNA wants
            this.FireTestOpComplete();
            return (true);
        }

        //v1.0 add GetCalStatus

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>bool </returns>
        //<purpose>returns "passed" to harness eventually - no error/warnings return</purpose></purpose>
        public short GetCalStatus()                         
        {
            // GetCalStatus has to be polled 25 times after CalibrateGasRange resets CalTimer
            // before it reports CAL_PASSED. STILL_CALIBRATING is readonly and is never assigned,
            // so it returns 0.
            if (CalTimer < 25)                                 // Give module time to allow for not immediate timing
            {
                CalTimer++;                                 // Started of in AskCalStatus
                return ((short)STILL_CALIBRATING);                  // Tell PNA that were not ready
            }
            return ((short)CAL_PASSED);                           // PS200 can only pass or fail ie no warnings & errors
        }

        //v1.0 add CalibrateGasRange

        /// <summary>
        //<param id="range"> which gas to be calibrate</param>
        //<param id="setPoint"> at what level</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>bool </returns>
        //<purpose>x</purpose></calibrate a up to 4 ranges - sets up driver to perform the calibration</purpose></purpose>
        public bool CalibrateGasRange(string range, float setPoint)   //<-- p110
        {
            uint calcVal = 0;          // Value to be sent to instrument
            CalTimer = 0;                                       // Start over
            for (int i = 0; i != NUMSENSORS; i++)               // 5
            {
                if (range == rangeNames[i])                     // Must be a known sensor - because its on right instrument
                {
                    // Converts the setpoint to the instrument's integer units. For example 50 with
                    // a scale of 10 sends 500. If several entries match, the last one wins. If
                    // none match, 0 is sent and spanRange keeps its previous value.
                    calcVal = (uint)(setPoint * PS200RangeInfo.scales[sensorType[i]]);              // Scale it appropriately for the instrument
                    spanRange = i;                              // Save the sensor number
                }
            }
            testListPS200.FindTest("Calibration Target");           // Find out what it can do
            comms1.Set(calcVal);                                    // Send it there
            // Each write moves one step on in OnDataSent: target, then range (SETTARGET), then
            // start calibration (SETRANGE), then SETCAL. SETCAL reaches the default case and
            // raises InstComplete.
            action = Actions.SETTARGET;                             // Tell it what to do next
            return (true);                      
        }

        //v1.0 add SetCalDue                                    // Sets the date that next cal due submitted in days

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>bool </returns>
        //<purpose>x</purpose></purpose>
        public bool SetCalDue(int days)
        {                                       // converted to ticks on the pna - it knows days, not months
            if (days == -1)                                     // -1 indicates don't want a service 
            {
                SetCalDue2(-1);         // Set to 2008
            }
            else
            {
                // When the driver has a validity period test, it is read first. The reply comes
                // back through SETCALDUE1 to SetCalDue2, and the instrument's own value is used in
                // place of the days argument.
                if (testListPS200.FindTest("Cal Validity Period") != '0') // Able to set days
                {
                    comms1.Ask(true, 0);
                    askedFor = AskFors.SETCALDUE1;                  // Need to know whether it is days or months
                }
                else
                {
                    // Integer division: 60 gives 2 months, 90 gives 3, 182 gives 6 and 365 gives
                    // 12.
                    int months = days / 30;     // Convert to months - days should be 60, 90, 182 or 365
                    SetCalDue2(months);
                }
            }
            return (true);
        }

        //v1.0 add SetCalDue2                                    // Sets the date that next cal due submitted in days

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>x</purpose></purpose>
        public void SetCalDue2(int months)
        {              // Converted to ticks on the pna - it knows days, not months
            action = Actions.SETCALDUE;                             // Tell it what to do next
            if (months == -1)                                       // -1 indicates don't want a service 
            {
                // When no service is wanted, a fixed date is written in place of a date in the
                // future.
                System.DateTime fixedDate = new DateTime(2008, 1, 1, 0, 0, 0);
                long thisTime = vTime.ConvertToVisaTime(fixedDate);
                testListPS200.FindTest("Cal Due Date");
                // Only the upper bits of the converted time are sent (thisTime >> 16).
                // GetCalDueDate shifts them back, so the low 16 bits always come back as zero.
                comms1.Set((uint)(thisTime >> 16));
            }
            else
            {
                System.DateTime nowTime = System.DateTime.Now;                // Get the time now
                nowTime = nowTime.AddMonths(months) ;           // And add add the cal validity period 
                long thisTime = vTime.ConvertToVisaTime(nowTime);               // And convert it
                testListPS200.FindTest("Cal Due Date");                         // And find the correct driver table
                comms1.Set((uint)(thisTime >> 16));                             // Shifting it so as to lose some precision and have a degree of robustness to the clock
            }
        }

        //v1.0 add SetSerDue

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>bool</returns>
        //<purpose>x</purpose></purpose>
        public bool SetSerDue(int months)                                  // Sets the date that next service cycle submitted in months
        {
            if (testListPS200.FindTest("Ser Validity Period") != '0')    // Able to set days
            {
                comms1.Ask(true, 0);
                askedFor = AskFors.SETSERDUE1;                   // Need to know whether it is days or months
            }
            else
                SetSerDue2(months);                             // Go set it
            // Returns true whether the due date is set here or after the period has been read.
            return (true);
        }

        //v1.0 add SetSerDue2

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>x</purpose></purpose>
        public void SetSerDue2(int months)                                  // Sets the date that next service cycle submitted in months
        {
            System.DateTime nowTime = System.DateTime.Now;                // Get the time now
            nowTime = nowTime.AddMonths(months);           // And add add the cal validity period 
            long thisTime = vTime.ConvertToVisaTime(nowTime);               // And convert it
            testListPS200.FindTest("Ser Due Date");                         // And find the correct driver table
            comms1.Set((uint)(thisTime >> 16));                             // Shifting it so as to lose some precision and have a degree of robustness to the clock
            // SAVENV is not handled in OnDataSent, so the default case raises InstComplete once
            // the write is acknowledged.
            action = Actions.SAVENV;                                        // When finished go to next thing needed
        }

        //v1.0 add SaveCalData

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>bool </returns> 
        //<purpose>tell the instrument to write the location in flash which will cause the instrument to reset</purpose></purpose>
        public bool SaveCalData()                                   // Tells the instrument to write the locations out
        {
            testListPS200.FindTest("NV Save Flag");                 // Get to the test information
            comms1.Set(0x0001);                                     // Tell it to reset
            action = Actions.SAVENV;                                // When finished go to next thing needed
            return (true);                                          // No difficulty - need to revisit
        }

        //v1.0 add ProcessAndSend

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>method to send whats in gdTestLib for instruments to decipher</purpose></purpose>
        public void ProcessAndSend()                                //<-- p110
        {
            // Comms fills strToInst and it is sent straight away, outside the timer.
            comms1.PassStringToSend(ref strToInst);                             // So have strToInst contain the correct string
            PortOps1.sendToInstrument(strToInst);                                      // Send it
        }        
    
        //v1.0 add OnNoReply

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>method to tell pna that have not received an answer to a request</purpose></purpose>
        public void OnNoReply()                                 //<-- p110 - give up request - ie no response from instrument possibly in bootstrap
        {
            this.FireCommsLost();
        }

        //v1.0 add ZeroRange

        /// <summary>
        //<param id="rangeName"> name of the sensor in which to zero</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>bool</returns>
        //<purpose>Timed out waiting for a reply</purpose></purpose>
        public bool ZeroRange(string rangeName)                     //<-- p110 - rangeName is what it is
        {
            testListPS200.FindTest("Range To Cal");                 // Start off finding out what it has
            // After the range number is written, OnDataSent sends the start-zero command and then
            // polls ZEROWAIT.
            action = Actions.SETZERORANGE;                          // Will want to set the range next
            for (uint i = 0; i != NUMSENSORS; i++)                  // As instructor has a single zero routine for each sensor
            {
                if (rangeName == rangeNames[i])                     // On its current set
                {
                    // Every matching sensor is written. If no name matches, nothing is sent and
                    // the state machine waits for a reply that never comes.
                    comms1.Set(i);                                  // Send the range number
                }
            }
            return (true);                                          // No errors
        }

        //v1.0 add FireTestOpComplete

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>Timed out waiting for a reply</purpose></purpose>
        public void FireTestOpComplete()                                    
        {
            this.InstComplete(this, new EventArgs());
        }

        public void OnDataFail(object sender, EventArgs e)                 //<-- This is an event handler
        {

            DateTime thisTime = System.DateTime.Now;
            WriteToFile(String.Format("Comms error - {0} {1}", thisTime.ToShortDateString(), thisTime.ToShortTimeString()));
            // Resets comms and the test list before the harness is told about the failure.
            Initialise(false);
            this.InstFail(this, new EventArgs());
        }

        //v1.0 add FireCommsLost

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>Timed out waiting for a reply</purpose></purpose>
        public void FireCommsLost()                                 //<-- p110 - fire "InstFail" event so harness knows about comms failure
        {
            this.InstFail(this, new EventArgs());
        }

        //v1.0 add AskAdc

        /// <summary>
        //<param id="range"> not used </param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>method to inform pna that harness does not use this functionality</purpose></purpose>
        public void AskAdc(string range)                            //<-- p110 - SMS doesnt use (no)
        {
            this.FireTestOpComplete();                              // Dud                                         
        }

        //v1.0 add getAdc

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>int </returns>
        //<purpose>method to inform pna that harness does not use this functionality</purpose></purpose>
        public int getAdc()                                         //<-- SMS doesnt use (no)
        {
            return (0);                                             // Dud                                      
        }

        //v1.0 add GetExpectedAdc

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>int </returns>
        //<purpose>method to inform pna that harness does not use this functionality</purpose></purpose>
        public int GetExpectedAdc(string applied,string range)      //<-- p110 - SMS doesnt use (a priori)
        {
            return (0);                                             // Dud                                      
        }

        //v3.75 Handle Sensor Upgrades - change above to new PS200RangeInfo.cs

        //v1.0 add AskCalGas

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>x</purpose></purpose>
        public bool AskCalGas()
        {
            // currently used to find out the LEL gas...PS200 stuff
            testListPS200.FindTest("Working Flammable Gas ID");    // Find our 'note book page'
            comms1.Ask(true, 0);                            // Get the data
            askedFor = AskFors.CALGAS;                       // Let it be know where this is to be found
            return (true);
        }

        //v1.0 add GetCalGas

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>string </returns>
        //<purpose>send calibration gas in use to web harness to pna</purpose></purpose>
        public string GetCalGas()                           //<-- p110
        {
            // calGasID indexes the gas name table, so AskCalGas should have completed first.
            return ClassDefines.PS200CalGasNames[calGasID];       // Return it
        }

        //v1.0 add AskPumped

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>bool</returns>
        //<purpose> N/A</purpose></purpose>
        public bool AskPumped()                                 // Leak check asks for it - pumped
        {   
            FireTestOpComplete();
            // PS200 never pumped
            return (true);                                      
        }

        //v1.0 add GetPumped

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>bool</returns>
        //<purpose> N/A</purpose></purpose>
        public bool GetPumped()                                 //<-- p110 - change of gas flow rate 
        {                                                       // Flow sensor required for this (no pump at AS100)
            // PS200 never pumped
            return (false);                                      
        }

        //v1.0 add ConfigInstrument

        /// <summary>
        //<param id="str">not used</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>x</purpose></purpose>
        public string ConfigInstrument(string str)
        {
            // Call initFile.Open with the correct name
            // Then call Config to process the file
            string fileName = string.Empty;
            action = Actions.CONFIG;
            // Sets the CONFIG state first, so every OnDataSent during configuration moves
            // configString into lastConfigString and raises InstComplete.
            if (str == "")                         // Default ConfigInstrument
            {
                Config();                          // Get the next thing to send
                // With an empty argument this only moves on to the next entry of the file already
                // open. The value returned is the text from the previous write.
                return (lastConfigString);         // So that the lastConfiString is not null (and doesn't exit immediately
            }
            else
            {
                lastConfigString = "";
                str = str.ToUpper();
                if (str == "BY SERIAL NUMBER")     // By Serial Number
                {
                    // The folder is grouped by serial number / 100. Serial 123456 gives
                    // ..\PS200\PS200Init1234\Init123456.vsi.
                    fileName = string.Format("..\\PS200\\PS200Init{0:d4}\\Init{1:d6}.vsi",
                        serialNumber / 100,serialNumber);
                    str = fileName;
                }
                 else if (str.Contains ("BY FILENAME"))
                 {
                     OpenFileDialog openFil = new OpenFileDialog();
                     openFil.InitialDirectory = "C:\\FENDALIO\\PS200 Set-up\\PS200 Setups";
                     openFil.Filter = "vsi files |*.vsi";
                     if (openFil.ShowDialog() == DialogResult.OK)
                     {
                         fileName = openFil.FileName;
                     }
                     else
                     {
                         // Returned when the dialog is cancelled, before any file is opened.
                         return ("No Configuration");
                     }
                    str = fileName;
                 }
                    configString = "";
                // Any file still open from an earlier configuration is closed before the new one
                // is opened.
                if (initFile.reader != null) {initFile.reader.Close ();}
                if (initFile.Open(str))            // If the file can be opened
                {
                    deadbands = false;
                    remainders = false;
                    // This first pass only sets the deadbands and remainders flags and captures
                    // the Remainders value. The file is then reopened below so that Config
                    // starts from the first line again.
                    while (initFile.ReadLine(ref line) != "")       // As long as not end of file
                    {
                        if (line.Contains("DeadBand"))
                            deadbands = true;
                        else if (line.Contains("Remainders"))
                        {
                            remainders = true;
                            // Extract also sets thisRange, sensorIndex and the sensor number in
                            // the test list, as a side effect of reading this line.
                            Extract(ref line);
                            if (isValue == true)
                                remainderStore = (int)newValue;
                        }
                    }
                    initFile.Close();
                    initFile.Open(str);
                    Config();                           // Get the next thing to send
                    return ("");
                }
                else
                    return("No Configuration");
            }
        }

        //v1.0 add Config

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>method to tell the instrument what the setting are in the format its expect</purpose></purpose>
        public void Config()                                        // Called from harness after ConfigInstrument or in response to an load file
        {
            // If its not a new PS200i then skip all the alterable == false ones
            // If it is a new PS200i then make the ones that apply to it alterable==true
            // Read a line
            // If end of file close file and exit
            // Check for range - goodbye if not H2S for an example 
            // If file test is not there exit
            // If not an alterable test read next line
            // If range and required range is not 'H2S' read next line
            // Send and write test and value

            // Read a line from the initialisation file - if hasn't got a $ sign then its prob the field tech
            // text information
            // We are only here because the instrument has a test that we read later
            try
            {
                do
                {
                    if (initFile.ReadLine(ref line) != "")           // As long as not end of file
                    {
                        // An entry without a '$' ends the configuration pass. InstComplete is
                        // raised with no further write.
                        if (!line.Contains("$"))                    // The range is the only one that doesnt
                        {                                           // Contain the $ so the $ separates
                            this.FireTestOpComplete();              // Exit
                            return;
                        }
                        testName = line;                            // Taken off by Extract
                        // Extract splits "name$value" at the '$'. A numeric value goes to newValue
                        // with isValue true; any other text goes to newString with isValue false.
                        // When there is no '$', isValue keeps the value it had from the previous
                        // line.
                        Extract(ref testName);                      // Will extract all the relavant information
                        // The first character of each file entry is a one-letter test version, and
                        // the rest is the test name. The character is stored and then removed, so
                        // the name can be looked up in the driver test list.
                        testVersion = char.Parse(testName.Substring(0, 1));       // The instrument variable - 3 characters represent sensor - Old and New
                        testName = testName.Remove(0, 1);           // Take off the old and new
                    }
                    else
                    {
                        // End of file: close it, add the completion line to lastConfigString and
                        // signal the harness.
                        initFile.Close();
                            lastConfigString += "Instrument Configured\r\n";
                            this.FireTestOpComplete();              // Exit
                        return;                                 // No - it cant be an empty line by definition - open is not false
                    }

                    testListPS200.FindTest(testName);
		            // Only the next assignment depends on this test. The Contains checks after it
		            // run on every line, so those names are blanked even when the test is
		            // alterable.
		            if (!testListPS200.GetAlterable())      // If it cant be altered
			            testName = "";
			            if (testName.Contains ("LEL Sensor Type")) testName = "";
			            if ((thisRange.Contains ("O2")) && testName.Contains ("Sub Sensor")) testName = "";
			            if ((thisRange.Contains ("O2")) && testName.Contains ("DeadBand")) testName = "";
                        if (testName.Contains ("Sensor Gain")) testName = "";
                        if (testName.Contains("Auto Span Settings")) testName = "";
                        if (testName.Contains("Sensor Zero")) testName = "";                        // not needed on PS200i
                }
                while (testListPS200.FindTest(testName) == '0');    // Read the next line until a valid test is found
            }
            catch (Exception)
            {
                return;
            }

            // A repeat of the same test on the same range is not written again. OnDataSent in the
            // CONFIG state moves configString to lastConfigString and raises InstComplete, so the
            // harness goes straight on to the next line.
            if ((lastTestName == testName) && (lastRange == thisRange))  // Have done this, go to next
            {
                OnDataSent(this, new EventArgs());
                configString = "";
                return ;
            }

            // A range-qualified entry is written only if one of the fitted sensors has that range.
            // The first three characters are compared with the sensor's range name, and absent
            // sensors (type -1) are skipped.
            if (thisRange != "")      // Where the range has been encoded in the initialisation file
            {
                // And not present in the driver information then dont process on variable tests
                for (i = 0; i != NUMSENSORS; i++)   // Will cover every possible sensor position
                {
                    if ((sensorType[i] != -1) &&
                        (thisRange.Substring(0, 3) == PS200RangeInfo.allRangeNames[sensorType[i]]))
                        break;
                }
                // The loop ran off the end without a match, so the entry is skipped in the same
                // way as a repeat.
                if (i == NUMSENSORS)     // No corresponding sensor found 3/3/4
                {
                    OnDataSent(this, new EventArgs());
                    configString = "";
                    return ;
                }
            }

            lastTestName = testName;
            lastRange = thisRange;  

            // The Default ID bits are forced to match the 500ppm H2S setting before any other
            // adjustment. The same masks are used when the ID is uploaded.
            if (isValue)
            {
                if (testName.Contains("Default ID"))
                {
                    if (h2s500ppm)
                    {
                        // Clears bit 7 and sets bit 6. For example 133 becomes (133 & 127) | 64 =
                        // 69.
                        newValue = (((int)newValue & 127) | 64);
                    }
                    else
                    {
                        // Clears bit 6 and sets bit 7. For example 69 becomes (69 & 191) | 128 =
                        // 133.
                        newValue = (((int)newValue & 191) | 128);
                    }
                }


                if (deadbands || remainders || (inst != "old"))
                {
                    // Each H2S limit gains one more decimal digit, taken from a fixed place in
                    // remainderStore. Example: remainderStore 1234567 and High Alarm 5 gives 5*10
                    // + (1234567/1000)%10 = 54.
                    if (deadbands && remainders && (inst == "new") && (!h2s500ppm))
                    {
                        if (thisRange.Contains("H2S"))
                        {
                            if (testName.Contains("High Alarm")) 
                                newValue = newValue * 10 + (remainderStore / 1000) % 10;
                            if (testName.Contains("Warning Level")) 
                                newValue = newValue * 10 + (remainderStore / 10000) % 10;
                            if (testName.Contains("STEL Alarm")) 
                                newValue = newValue * 10 + (remainderStore / 100000) % 10;
                            if (testName.Contains("LTEL Alarm")) 
                                newValue = newValue * 10 + (remainderStore / 1000000) % 10;
                            if (testName.Contains("Bump Pass Limit")) 
                                newValue = newValue * 10 + ((remainderStore / 10) % 10);
                            if (testName.Contains("Bump Fail Limit")) 
                                newValue = newValue * 10 + ((remainderStore / 100) % 10);
                        }
                    }
                    else if (deadbands && remainders && (inst == "old") && (!h2s500ppm))
                    {
                        // Bump Validity Period is capped at 30.
                        if (testName.Contains("Bump Validity Period") && newValue > 30)   {	// 8/8/5
                            newValue = 30;
                        }

                        // The value is treated as a count times 8 plus a low three-bit part. The
                        // count is capped at 30 (240 = 30*8) and the low bits are kept. For
                        // example 300 becomes 240 + 300%8 = 244.
                        if (testName.Contains("Cal Due Operation") && ((int)newValue / 8) > 30)   {	// 16/9/5
                            newValue = 240 + ((int)newValue % 8);
                        }
                    }
                    else if (deadbands && !remainders && (inst == "new") && (h2s500ppm))
                    {
                        // In this case H2S limits and deadband are divided by 10, for example 350
                        // becomes 35.
                        if (thisRange.Contains("H2S"))
                        {
                            if (testName.Contains("High Alarm"))
                                newValue /= 10;
                            if (testName.Contains("Warning Level"))
                                newValue /= 10;
                            if (testName.Contains("STEL Alarm"))
                                newValue /= 10;
                            if (testName.Contains("LTEL Alarm"))
                                newValue /= 10;
                            if (testName.Contains("Bump Pass Limit"))
                                newValue /= 10;
                            if (testName.Contains("Bump Fail Limit"))
                                newValue /= 10;
                            if (testName.Contains("DeadBand"))
                                newValue /= 10;
                        }
                    }
                    else if (!deadbands && !remainders && (inst == "new") && (!h2s500ppm))
                    {
                        // In this case H2S limits are multiplied by 10, for example 35 becomes
                        // 350.
                        if (thisRange.Contains("H2S"))
                        {
                            if (testName.Contains("High Alarm"))
                                newValue *= 10;
                            if (testName.Contains("Warning Level"))
                                newValue *= 10;
                            if (testName.Contains("STEL Alarm"))
                                newValue *= 10;
                            if (testName.Contains("LTEL Alarm"))
                                newValue *= 10;
                            if (testName.Contains("Bump Pass Limit"))
                                newValue *= 10;
                            if (testName.Contains("Bump Fail Limit"))
                                newValue *= 10;
                        }
                    }
                    else if (deadbands && !remainders && (inst == "old"))
                    {
                        if (testName.Contains("Bump Validity Period") && newValue > 30)   {	// 8/8/5
                            newValue = 30;
                        }

                        if (testName.Contains("Cal Due Operation") && ((int)newValue / 8) > 30)   {	// 16/9/5
                            newValue = 240 + ((int)newValue % 8);
                        }
                        if (thisRange.Contains("H2S"))
                        {
                            // The alarm limits are one else-if chain and the bump limits are a
                            // separate chain. A name matching one entry in each chain is divided
                            // twice.
                            if (testName.Contains("High Alarm"))
                                newValue = (newValue / 10) ;
                            else if (testName.Contains("Warning Level"))
                                newValue = (newValue / 10) ;
                            else if (testName.Contains("STEL Alarm"))
                                newValue = (newValue / 10) ;
                            else if (testName.Contains("LTEL Alarm"))
                                newValue = ((newValue / 10) );
                            if (testName.Contains("Bump Pass Limit"))
                                newValue = (newValue / 10) ;
                            else if (testName.Contains("Bump Fail Limit"))
                                newValue = (newValue / 10) ;
                        }
                    }
                }
                // Only values below 0x10000 are written. Larger ones are skipped by going through
                // OnDataSent as if they had been sent.
                if ((int)newValue < 0x010000)
                {
                    comms1.Set((uint)newValue);
                    configString = (testName + "\r\n");
                }
                else
                {
                    this.configString = "";
                    this.OnDataSent(this, new System.EventArgs());
                }
            }
            else            // Send string
                if (!string.IsNullOrEmpty(newString))
                {
                    comms1.Set(newString);
                    configString = (testName + "\r\n");
                }
                else
                {
                    configString = "";
                    this.OnDataSent(this, new System.EventArgs());
                }
        }

        //v1.0 add Extract

        /// <summary>
        //<param id="TN">test name</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>extract test and range information</purpose></purpose>
        public void Extract(ref string TN)                          // Extract the stored information
        {
            thisRange = "";
            char[] sep =new char[1];
            sep[0] = '$';

            sensorIndex = -1;
            // Uses the field i, which Config also uses for its sensor search.
            for (i = 0; i != NUMSENSORS - 1; i++)        // Range and number of sensors constant finite
            {
                // Only the first four rangeNames entries are searched. On a match the first four
                // characters of the text are taken as the range and removed from the name, and the
                // sensor is selected in the test list.
                if (rangeNames[i].Contains(TN.Substring(0,3)))      // Not the whole name - could be pumped, probe, etc
                {
                    sensorIndex = -2;                               // -1 is test that doesnt apply to any sensor. So need to get different (done to reduce amount of editing of this module              
                    thisRange = TN.Substring(0, 4);
                    TN = TN.Remove(0, 4);                          // Remove the range from the test string
                    sensorIndex = i;                                    // Let caller know which one was identified
                    testListPS200.SetSensorNumber(i + 1);
                    break;
                }
            }
            // Reset before parsing, so a line without a '$' leaves newValue at -1 and newString
            // empty.
            newValue = -1;
            newString = String.Empty;
            
            // Remove the actual value used for writing;
            // The strings in the test file are made so that just a '$' separates the name and value
            // If there is a deadband for example then value will be -1
            if (TN.Contains("$"))
            {
                string[] values = TN.Split(sep);
                // Example: "High Alarm$35" gives newValue 35, isValue true and TN "High Alarm".
                if (float.TryParse(values[1], out newValue))
                    isValue = true;
                else
                {
                    newString = values[1];
                    isValue = false;
                }
                TN = values[0];
            }
        }
        
        // Instrument Time routines

        //v1.0 add AskIstrumentTime

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>bool </returns>
        //<purpose> N/A</purpose></purpose>
        public bool AskIstrumentTime()
        {
            return (true);
        }

        //v1.0 add GetInstrumentTime

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>DataTime </returns>
        //<purpose> N/A</purpose></purpose>
        public System.DateTime GetInstrumentTime()
        {
            return System.DateTime.Now;                                 // This routine is not used anyway
        }

        //v1.0 add SetInstrumentTime

        /// <summary>
        //<param id="theTime"> DateTime time of the instrument</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>bool </returns>
        //<purpose> N/A</purpose></purpose>
        public bool SetInstrumentTime(System.DateTime theTime)                  // Minutes since 1-1-2000
        {
            testListPS200.FindTest("Time");
            // Writes the time now rather than theTime.
            comms1.Set(vTime.ConvertToVisaTime(System.DateTime.Now));
            action = Actions.SETTIME;
            return (true);                                                          // Its always the case
        }

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>string </returns>
        //<purpose> N/A</purpose></purpose>
        public string StartSetToDefault()
        {
            testListPS200.FindTest("NV init to default");
            comms1.Set(0x0001);
            action = Actions.STARTDEFAULT;
            return ("");
        }

        //v1.0 add AskSetToDefault

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose> N/A</purpose></purpose>
        public void AskSetToDefault()
        {
            this.FireTestOpComplete();                      
        }
        
        //v1.0 add StartHardwareZero

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>string </returns>
        //<purpose> N/A</purpose></purpose>
        public string StartHardwareZero()
        {
            this.FireTestOpComplete();
            return "Done";
        }

        //v1.0 add StartUploadConfig

        /// <summary>
        //<param id="fileName"> filename for the data to be store</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>x</purpose></purpose>
        public string StartUploadConfig(string fileName)          // Uploaded config instrument filename
        {
            uploadFileName = fileName;
            uploadFileName = uploadFileName.ToUpper();
            if (uploadFileName == "BY SERIAL NUMBER")      // By serial number
            {
                byFilename = false;
                // The per-hundred folder is created before the file paths are built. Serial 123456
                // gives ..\PS200\PS200Init1234\Uploaded123456.vsi and Config123456.vsi.
                uploadFileName = string.Format("..\\PS200\\PS200Init{0:D4}",
                serialNumber / 100);
                Directory.CreateDirectory(uploadFileName);
                uploadFileName = string.Format("..\\PS200\\PS200Init{0:D4}\\Uploaded{1:D6}.vsi",
                    serialNumber / 100, serialNumber);
                extractedFileName = string.Format("..\\PS200\\PS200Init{0:D4}\\Config{1:D6}.vsi",
                    serialNumber / 100, serialNumber);
            }
            else if (uploadFileName.Contains("BY FILENAME"))
            {
                byFilename = true;
            }
            uploading = true;
            comms1.SetStringLength(12);                 // The walk's string, Instrument Name, is 12 characters
            // The file starts with the five stored type codes, with -1 for an absent sensor.
            uploaded = "Sensor Types : " + sensorType[0].ToString() + " " + sensorType[1].ToString() + " " +
                        sensorType[2].ToString() + " " + sensorType[3].ToString() + " " + sensorType[4].ToString() + "\r\n";

            // The driver decides the order of the upload walk, starting from the first test that
            // FindFirst finds with both the non-volatile and the alterable flag.
            testName = testListPS200.FindFirst(Definitions.NONVOLATILE | Definitions.ALTER);    // This is the one that tells the device downloaded to the instrument
                                                                                                // a5  is live only, c0 is default
                                                                                                // The LiveEnable test has more information contained within it.

            testListPS200.FindTest(testName);
            // Per-sensor tests are read once for each fitted sensor for which CheckValid allows
            // that test. thisSensor tracks the position between replies.
            if (testListPS200.GetTestSensor() == true)       // Some tests are separated by sensor type
            {
                thisSensor = 0;                         // Start at zero
                while (thisSensor < NUMSENSORS)
                {
                    if ((sensorPresent[thisSensor] == '1') && (CheckValid(testName, sensorType[thisSensor])))   // Skip if no sensor
                    {
                        testListPS200.SetSensorNumber(thisSensor + 1);        // Start the lot off
                        comms1.Ask(true, 0);                                 // Get first one
                        break;
                    }
                    thisSensor ++;
                }
            }
            else
            {
                testListPS200.SetSensorNumber(1);       // Start the lot off
                comms1.Ask(true, 0);                   // Get first one
            }
            askedFor = AskFors.UPLOADING;               // So knows what is to be stored when it has been read from instrument
            return extractedFileName;
        }

        //v1.0 add CheckValid

        /// <summary>
        //<param id="tName">test name</param>
        //<param id="rge"> range name - O2,H2,LEL,CO,H2S,PID as we only use 5 sensor types </param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>method to determine which tests are appropriate to the currently configured instrument</purpose></purpose>
        public bool CheckValid(string tName, int rge)     // Used as only some tests apply to some sensor types
        {
            // Type 0 gets no Low, STEL or LTEL alarm, and type 1 gets no STEL or LTEL alarm. Every
            // other type gets no Low Alarm.
            int i = rge;
            //Iterate through all the types, ignore all types with custom named ranges.
            switch (i)
            {
                case 0:	// O2
                    if (tName == "Low Alarm" || tName == "STEL Alarm" || tName == "LTEL Alarm")
                        return false;
                    break;
                case 1:	// Hydrogen
                    if (tName == "STEL Alarm" || tName == "LTEL Alarm")
                        return false;
                    break;
                default:
                    if (tName == "Low Alarm")
                        return false;
                    break;
            }
            return true;
        }

        //v1.0 add AskUploadConfig

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>x</purpose></purpose>
        // And until all are concated. Only InstNameIdent stored as part of string minus $
        // Basically a loop and dictated by the test definitions
        public void AskUploadConfig()                       // Called to upload more information
        {

            string extra = "";

            // Per-sensor lines are prefixed with three characters taken from the sensor's range
            // name, starting at offset 4.
            if (testListPS200.GetTestSensor() == true)       // Where the test list is by sensor type
			    uploaded = uploaded + rangeNames[thisSensor].Substring(4,3) + " ";

	        uploaded = uploaded + testListPS200.GetTestVersion() + testName;

            // Type bits 1 and 4 both set mark a text value. Every other test is written as a
            // number after " $".
            if ((testListPS200.GetTestType() & Definitions.STRING) == Definitions.STRING)      // String test
            {
                extra = (string.Format(" ${0}\r\n", comms1.GetNewString()));
            }
            else if (testName.Contains("Default ID"))
            {
                defaultID = (int)comms1.GetNewValue();      // The value just read
                if (h2s500ppm == true)
                {
                    // Uploaded IDs get the same bit forcing as Config applies on write, so saved
                    // files round-trip.
                    extra = (string.Format(" ${0}\r\n", (defaultID & 127) | 64));
                }
                else
                {
                    extra = (string.Format(" ${0}\r\n", (defaultID & 191) | 128));
                }
            }
            else
            {
                extra = (string.Format(" ${0}\r\n", comms1.GetNewValue()));
            }
            uploaded += extra;

            // Read it from the uploaded wizard stuff - 
            // The return string from vsi holds the test and value that will be sent back to the instrument
            if (testListPS200.GetTestSensor() == true)       // Where the test list is by sensor type
            {
                // Moves to the next fitted sensor that is valid for this test before going on to
                // the next test.
                thisSensor++;
                while (thisSensor < NUMSENSORS)
                {
                    if ((sensorPresent[thisSensor] == '1') && (CheckValid(testName, sensorType[thisSensor])))   // Skip if no sensor
                    {
                        testListPS200.SetSensorNumber(thisSensor + 1);        // Start the lot off
                        comms1.Ask(true, 0);                                 // Get first one
                        return;
                    }
                    thisSensor ++;
                }
            }
            // If we are here there's no test by sensor type or are on second time with empty sensor
            while (true)
            {
                testName = testListPS200.FindNext();
                // The driver list is exhausted. Uploading is cleared so that GetUploadConfig
                // reports "Done", and the file is written and handed to the extractor with the
                // serial number and path.
                if (testName == "not found")        // Out of while
                {
                    uploading = false;              // End of - 1 pass through all tests
                    if (byFilename == true)
                    {
                        SaveFileDialog s = new SaveFileDialog();
                        s.Filter = "vsi files |*.vsi";
                        s.InitialDirectory = "C:\\FENDALIO\\PS200 Set-up\\PS200 Setups";
                        s.FileName = String.Format("{0:D6}.vsi", serialNumber);
                        if (s.ShowDialog() == DialogResult.OK)
                            uploadFileName = s.FileName;
                    }
                    // When the save dialog is cancelled, uploadFileName still holds the "BY
                    // FILENAME" request, so nothing is written.
                    if (!(uploadFileName.Contains("BY FILENAME")))
                    {
                        initFile.OpenWrite(uploadFileName, uploaded, "ENCODING_KEY_PLACEHOLDER");           // Write the file
                        string fname = Application.StartupPath + "\\Extract PS200 Config.exe";
                        Process p = new Process();
                        p.StartInfo.FileName = fname;
                        p.StartInfo.Arguments = serialNumber.ToString() + " \"" + uploadFileName + "\"";
                        p.Start();
                    }
                    this.FireTestOpComplete();
                    return;
                }
                testListPS200.FindTest(testName);                                               // Test Name seems to be a varient of FindNext
                                                                                                // Doesnt have to be say what's next as long as it carries on to the end

                if (testListPS200.GetTestSensor() == true)       // Where the test list is by sensor type
                {
                    thisSensor = 0;
                    while (thisSensor < NUMSENSORS)
                    {
                        if ((sensorPresent[thisSensor] == '1') && (CheckValid(testName, sensorType[thisSensor])))   // Skip if no sensor
                        {
                            testListPS200.SetSensorNumber(thisSensor + 1);        // Start the lot off
                            comms1.Ask(true, 0);                                 // Get first one
                            return;
                        }
                        thisSensor ++;
                    }
                }
                else
                    break;
            }
            // A test that is not per sensor is always read as sensor 1.
            testListPS200.SetSensorNumber(1);  
            comms1.Ask(true, 0);                                                               // Set to first gas type just in case; driver required all tests prefixed by $v .. v is A to C
        }

        //v1.0 add GetUploadConfig

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>string </returns>
        //<purpose>a method to dis/en-able the query/reply loop with the instrument</purpose></purpose>
        public string GetUploadConfig()                         // Used to disable/enable the loop between query's
        {
            if (uploading == true)
                return ("");
            return ("Done");
        }

        //v1.0 add StartClearDatalogs

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>method to inform instrument to clear its datalog NV</purpose></purpose>
        public void StartClearDatalogs()
        {
            if (testListPS200.FindTest("NV Clear flag") != '0')
            {
                comms1.Set(0x01);
                // Starts the tick count that GetClearDatalogs polls.
                NVClearCnt = 1;
                action = Actions.NV_CLEAR;
            }
            else
                this.FireTestOpComplete();          // No test for clear datalogs
        }

        //v1.0 add AskClearDatalogs

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose> N/A</purpose></purpose>
        public void AskClearDatalogs()
        {
            this.FireTestOpComplete();

        }

        //v1.0 add GetClearDatalogs

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>string </returns>
        //<purpose>method to disable loop query tight loop</purpose></purpose>
        public string GetClearDatalogs()
        {
            // "Done" is reported once the count reaches 100. OnTimer increments the count on every
            // tick once StartClearDatalogs has set it to 1.
            if (NVClearCnt >= 100)
                return ("Done");
            else
                return ("Busy");
        }

        //v1.0 add AskCalDueDate

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>method to inform the instrument of the calibration due date in response to back end request</purpose></purpose>
        public void AskCalDueDate()
        {
            testListPS200.FindTest("Cal Due Date");
            comms1.Ask(true, 0);                // So gets the info from analyzer
            askedFor = AskFors.CAL_DUE_DATE;                 // Questions for the instrument
        }

        //v1.0 add GetCalDueDate

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>DateTime </returns>
        //<purpose>returns the calibration due date recieved from the instrument to the back end(AS-100) to format as appropriate to pass onward to the pna via the harness</purpose></purpose>
        public DateTime GetCalDueDate()
        {
            // Reverses the >> 16 used when the date was set. calDueDate holds the value read back
            // from the instrument.
            return vTime.CovertFromVisaTime((uint)this.calDueDate << 16);
        }
        
        //v1.0 add GetFamilyName

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>string</returns>
        //<purpose>method to query the instrument for its family name to the back end (ie. AS-100/AS-300) internally. Called from the harness to instantiate the appropriate back end</purpose></purpose>
        public string GetFamilyName()
        {
            //PS200 is moved to from an AS200i master.
            return ("PS200");
        }

        //v1.0 add WriteToFile

        ////////////////////////////////////////////////////////////////////////////////
        // The following code is ported from InstrumentCommsLib to aid debugging
        ////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        //<param id="reading"> String to debug </param>
        //<history>
        //2.00    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>Allows entries to be written to a file for debugging purposes</purpose></purpose>               
        public void WriteToFile(string reading)
        {
            string fileName = "InstCommsLog.txt";
            if (!File.Exists(fileName))                             // If the file doesn't yet exist
            {
                StreamWriter logWriter = File.CreateText(fileName); // Create and open it
                logWriter.Close();                                  // Close it
            }
            StreamWriter writer = File.AppendText(fileName);        // Open it so as to write to it
            writer.WriteLine(reading + "\r\n");                     // Write to it
            writer.Close();                                         // Close it
        }

        //v1.0 add TakeDisplay

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>short </returns>
        //<purpose> N/A</purpose></purpose>
        public short TakeDisplay(bool take)
        {
            this.FireTestOpComplete();
            return 1;
        }

        //v1.0 add UpdateDisplay

        /// <summary>
        //<param id="displayType"> </param>
        //<param id="info"> </param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose> method to the display if required, this task is managed internally on the instrument</purpose></purpose>
        public void UpdateDisplay(int displayType, Object info)
        {
            this.FireTestOpComplete();
        }

        //v1.0 add GetSetToDefault

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>string </returns>
        //<purpose> N/A</purpose></purpose>
        public string GetSetToDefault()
        {
            return ("Done");
        }

        //v1.0 add AskHardwareZero

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose> N/A</purpose></purpose>
        public void AskHardwareZero()
        {
            this.FireTestOpComplete();
        }

        //v1.0 add GetHardwareZero

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose> N/A</purpose></purpose>
        public string GetHardwareZero()
        {
            return "Done";
        }

        //v1.0 add SetdefaultID

        /// <summary>
        //<param id="dIDvalue"> default ID to store</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose> N/A</purpose></purpose>
        public void SetdefaultID(int dIDvalue)
        {
            defaultID = dIDvalue;
        }


        //v1.0 add Seth2s500ppm

        /// <summary>
        //<param id="h5pvalue"> bool value made available to back end (or internal) task to detirmine that machine is 500ppm or otherwise</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose> Method only of use to these back ends - not pna or harness</purpose></purpose>
        public void Seth2s500ppm(bool h5pvalue)
        {
            h2s500ppm = h5pvalue;
        }

        //v1.0 add SetNewInst

        /// <summary>
        //<param id="NIvalue"> when comms receives this is knows if this is a newly manufactured or an old instrument</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose> Method only of use to these back ends - not pna or harness</purpose></purpose>
        public void SetNewInst(string NIvalue)
        {
            inst = NIvalue;
        }

        //v1.0 add SetBumpRangeResult

        /// <summary>
        //<param id="rangeName"> Specific sensor</param>
        //<param id="result"> bool for pass or fail</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>bool</returns>
        //<purpose>this is a call down the pna doing a bump test - true</purpose></purpose>
        public bool SetBumpRangeResult(string rangeName, int result)
        {

            action = Actions.BUMP_RANGE_RESULT;
            testListPS200.FindTest("Bump Range Result");                  // So tells driver what table and data to be read from
            // Only the first four sensors are searched. With no match, the sensor selected earlier
            // is used.
            for (int i = 0; i != NUMSENSORS - 1; i++)
            {
                if (rangeNames[i] == rangeName)    
                {
                    workingRange = i;                               // Save for future reference
                    testListPS200.SetSensorNumber(i + 1);           // Tell driver which sensor
                    break;
                }
            }
            comms1.Set((uint)result);
            return (true);
        }

        //v1.0 add SetBumpReading

        /// <summary>
        //<param id="rangeName"> Specific sensor</param>
        //<param id="value"> the test value</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>bool</returns>
        //<purpose>this is a call down the pna doing a bump test - true</purpose></purpose>
        public bool SetBumpReading(string rangeName, float value)
        {
            action = Actions.BUMP_READING;
            testListPS200.FindTest("Bump Reading");                  // So tells driver what table and data to be read from
            for (int i = 0; i != NUMSENSORS - 1; i++)
            {
                if (rangeNames[i] == rangeName)    
                {
                    workingRange = i;                               // Save for future reference
                    testListPS200.SetSensorNumber(i + 1);           // Tell driver which sensor
                    break;
                }
            }
            // The cast to uint truncates any fraction, so 20.9 is written as 20.
            comms1.Set((uint)value);
            return (true);
        }

        //v1.0 add SetBumpResult

        /// <summary>
        //<param id="type"> bump type - </param>
        //<param id="failedTest"> bool of pass or fail</param>
        //<param id="alarms"> bump alarms</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>bool</returns>
        //<purpose>this is a call down the pna doing a bump test - true</purpose></purpose>
        public bool SetBumpResult(int type, bool failedTest, bool alarms)
        { 
            action = Actions.BUMP_RESULT;
            uint result;

            // The result byte always has 128 and 16 set. 4 is added when alarms is set, and then 2
            // for a fail or 1 for a pass. For example a failed test with alarms gives 128+16+4+2 =
            // 150.
            result = 128;
            result += 16;

            if (alarms)
                result += 4;
            if (failedTest)
            {
                result += 2;
            }
            else
                result += 1;
            testListPS200.FindTest("Bump Result");
            comms1.Set(result);
            return (true);
        }

        //v1.0 add SetBumpDueDate

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>this is a call down the pna doing a bump test to update the bump due date </purpose></purpose>
        public void SetBumpDueDate()                                  // Sets the date that next bump check is due
        {
            if (testListPS200.FindTest("Bump Validity Period") != '0')    // Able to set days
            {
                comms1.Ask(true, 0);
                askedFor = AskFors.SETBUMPDUE1;                   // Need to know whether it is days or months
            }
            else
                this.FireTestOpComplete();
        }

        /// <summary>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>Private method foe SetBumpDueDate</purpose></purpose>
        private void SetBumpDueDate2()
        {
            // Only the date part of now is kept.
            string today = DateTime.Now.ToShortDateString() ;                     // Get the time now
            // Round-tripping the date through a short date string drops the time of day, so the
            // due date falls at midnight.
            DateTime nowTime = System.DateTime.Parse(today);                     // And copy
            int bvp = (int)comms1.GetNewValue();

            // The period read from the instrument is added as whole days. For example 30 on the
            // 1st of a month gives the 31st at 00:00.
            TimeSpan length = new TimeSpan(bvp, 0, 0, 0);
            DateTime Expire = nowTime + length;
            long thisTime = vTime.ConvertToVisaTime(Expire);               // And convert it
            testListPS200.FindTest("Bump Due Date");                                // And find the correct driver table
            // The same upper-bits encoding as the calibration due date.
            comms1.Set((uint)(thisTime >> 16));                             // Shifting it so as to lose some precision and have a degree of robustness to the clock
            action = Actions.BUMP_DUE_DATE;
        }

        //v1.0 add SetBumpFailTime

        /// <summary>
        //<param id="fail"> fail bool from pna</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>this is a call down the pna doing setting the bump fail time </purpose></purpose>
        public void SetBumpFailTime(bool fail)
        {
            action = Actions.BUMP_FAIL_TIME;
            uint sendTime;
            if (fail)
            {
                // A pass writes 0. A fail writes the current time in full, without the shift used
                // for the due dates.
                sendTime = vTime.ConvertToVisaTime(System.DateTime.Now);
            }
            else
                sendTime = 0;
            if (testListPS200.FindTest("Bump Fail Time") != '0')
            {
                comms1.Set(sendTime);                                   // No seconds required
            }
            else
                FireTestOpComplete();                                   // Don't want to figure out why - bump won't let it                        
        }

        //v1.0 add SetBumpSerialPassLimit

        /// <summary>
        //<param id="rangeName"> Specific sensor</param>
        //<param id="value"> serial pass limit value</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>this is a call down the pna doing a bump test to set serial pass limit </purpose></purpose>
        public void SetBumpSerialPassLimit(string rangeName, int value)
        {
            if (testListPS200.FindTest("Bump Serial Pass Limit") != '0')
            {
            
                action = Actions.BUMP_SERIAL_PASS_LIMIT;
                for (int i = 0; i != NUMSENSORS - 1; i++)
                {
                    if (rangeNames[i] == rangeName)    
                    {
                        workingRange = i;                               // Save for future reference
                        testListPS200.SetSensorNumber(i + 1);           // Tell driver which sensor
                        break;
                    }
                }
                comms1.Set((uint)value);
            }
            else
                FireTestOpComplete();                                   // Don't want to figure out why - bump won't let it                        
        }

        //v1.0 add SetBumpSerialFailLimit

        /// <summary>
        //<param id="rangeName"> Specific sensor</param>
        //<param id="value"> serial pass limit value</param>
        //<history>
        //v1.0    First Version
        //</history>
        //<returns>void</returns>
        //<purpose>this is a call down the pna doing a bump test to set serial fail limit </purpose></purpose>
        public void SetBumpSerialFailLimit(string rangeName, int value)
        {
            if (testListPS200.FindTest("Bump Serial Fail Limit") != '0')
            {      
                action = Actions.BUMP_SERIAL_FAIL_LIMIT;
                for (int i = 0; i != NUMSENSORS - 1; i++)
                {
                    if (rangeNames[i] == rangeName)    
                    {
                        workingRange = i;                               // Save for future reference
                        testListPS200.SetSensorNumber(i + 1);           // Tell driver which sensor
                        break;
                    }
                }
                comms1.Set((uint)value);
            }
            else
                FireTestOpComplete();                                   // Don't want to figure out why - bump won't let it                        
        }
    }
}
