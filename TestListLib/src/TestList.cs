using System;

namespace TestListLib {
	public class TestList {
		public event EventHandler DriverUploadFail;
		public MyDataClass myData = new MyDataClass();
		private string defaultDriverInfo = "V10!AUpload flag!11!129!N!";

		public TestList() {
		}

		/// <summary>
		/// This resets the scalar state only. The per-test arrays keep their old contents until the
		/// next ReadDriver overwrites them.
		/// </summary>
		public void InitTestList() {
			myData.NoBytes = 0;
			myData.TestNumber = "";
			myData.TestType = 0;
			myData.TestSensor = false;
			myData.Alterable = false;
			myData.NV = false; 
			myData.SensorNumber = 0;
			myData.TestIndex = 0;
			myData.InterfaceVersion = 0;
			myData.NumberOfTests = 0;
			myData.LastTest = 0;
			myData.LinePtr = 0;
			myData.FindFlags = 0;
			myData.FindCnt = 0;
			myData.driverInfo = null;
		}	
		
		public int GetNumTests() {
			return myData.NumberOfTests;
		}
		
		public int GetInterfaceVersion() {
			return myData.InterfaceVersion;
		}
		
		public int GetLastTest() {
			return myData.LastTest;
		}

		public string GetTestName(int testNumber) {
			for (int index=0; index<myData.NumberOfTests; index++) {
				// Only the tests of the last load are scanned, not entries left from an earlier,
				// longer one. A non-numeric test number throws FormatException.
				if (myData.TestNumbers[index]!=null && int.Parse(myData.TestNumbers[index])==testNumber)
					return myData.TestNames[index];
			}
			return "No Test Found";
		}
		
		public string FindFirst(int flag) {
			myData.FindFlags=flag;
			myData.FindCnt=0;
			while (myData.FindCnt < myData.NumberOfTests)
			{
				// A test matches only when it has every bit of flag set. A flag of 0 matches the
				// first test.
				if (((byte)myData.TestTypes[myData.FindCnt] & (byte)flag) == flag)
					return myData.TestNames[myData.FindCnt];
				myData.FindCnt++;
			}
			return "not found";
		}

		/// <summary>
		/// This continues from the last match found by FindFirst. It reuses FindFlags and FindCnt,
		/// so any FindFirst call restarts the search.
		/// </summary>
		public string FindNext() {
			myData.FindCnt++;
			while (myData.FindCnt < myData.NumberOfTests)
			{
				if ((myData.TestTypes[myData.FindCnt] & myData.FindFlags) == myData.FindFlags)
					return myData.TestNames[myData.FindCnt];
				myData.FindCnt++;
			}
			return "not found";
		}


		public char FindTest(string testName) {
			// NV is cleared up front because the match below only ever sets it.
			myData.NV = false;
			testName=testName.Trim();
			int index=0;
				for (; index!=myData.NumberOfTests; index++) {
					if (testName==myData.TestNames[index]) {

						if ((myData.TestTypes[index] & 0x40) == 0x40)
							myData.NV = true;

						if ((myData.TestTypes[index] & 0x80) == 0x80)
							myData.Alterable = true;
						else myData.Alterable = false;

						myData.TestNumber=myData.TestNumbers[index];

						// The low five bits select the data type and size: types 2 and 7 use 2
						// bytes; types 3, 5 and 6 use 4 bytes. Anything else is reported as type 1
						// with 1 byte. For example, 129 (0x81) is alterable, type 1, 1 byte.
						if ((myData.TestTypes[index] & 0x1F) ==0x02) {
							myData.TestType=0x02;
							myData.NoBytes=2;
						}
						else if ((myData.TestTypes[index] & 0x1F) ==0x07) {
							myData.TestType=0x07;
							myData.NoBytes=2;
						}
						else if ((myData.TestTypes[index] & 0x1F) == 0x06) {
							myData.TestType = 0x06;
							myData.NoBytes = 4;
						}
						else if ((myData.TestTypes[index] & 0x1F) == 0x05) {
							myData.TestType = 0x05;
							myData.NoBytes = 4;
						}
						else if ((myData.TestTypes[index] & 0x1F) == 0x03) {
							myData.TestType = 0x03;
							myData.NoBytes = 4;
						}
						else {
							myData.TestType = 0x01 ;
							myData.NoBytes = 1;
						}
						myData.TestSensor=myData.TestSensors[index];
						break;
					}
				}
				// No match sets TestNumber to "-1" and returns '0'. TestIndex and the other fields
				// keep their values from the last successful lookup.
				if (index==myData.NumberOfTests) {
					myData.TestNumber="-1";
					return '0';
				}
				myData.TestIndex=index;
				return myData.TestVersion[index];
		}


		public void ReadDriver(string info) {
			try { // parse and read predetermined values into the test object
				string[] splitData;
				char[] splitChar;
				int pos, posIndex;
						
				// A null string loads the built-in single-test description. Only an empty string
				// counts as a load failure.
				if (info==null)
					myData.driverInfo=defaultDriverInfo;
				else if (info=="")
					throw(new Exception()); // empty driver info is an error
				else myData.driverInfo=info;

				splitData=null;
				splitChar = new char[1];
				splitChar[0]='!';
				// The record format is "V<two-digit version>!" followed by four fields per test:
				// version char plus name, number, type flags, and "S" for a sensor. The list must
				// end with an empty field, as the default's trailing "!" provides.
				splitData = myData.driverInfo.Split(splitChar);
				pos=1;
				posIndex=0;
				myData.NumberOfTests=0;
				// Characters 1 and 2 of the first field give the version, so "V10" yields 10. A
				// shorter first field throws and goes to the failure event.
				myData.InterfaceVersion = int.Parse(splitData[0].Substring(1,2));

				// An empty field ends the list. A string ending mid-record throws IndexOutOfRange,
				// and that raises DriverUploadFail. Tests parsed before the error stay counted.
				while (posIndex!=MyDataClass.MAXTESTS && splitData[pos]!="") {
					myData.TestVersion[posIndex]=char.Parse(splitData[pos].Substring(0,1));
					myData.TestNames[posIndex]=splitData[pos].Substring(1);
					pos++;
					myData.TestNumbers[posIndex]= splitData[pos];
					pos++;
					myData.TestTypes[posIndex] = int.Parse(splitData[pos]);
					pos++;
					if (char.Parse(splitData[pos])=='S')
						myData.TestSensors[posIndex] = true;
					else
						myData.TestSensors[posIndex] = false;
					pos++;
					posIndex++;
					myData.NumberOfTests++;
				}
			}
			catch (Exception) {
				EventHandler handler = DriverUploadFail;
				if (handler != null)
					handler(this, new EventArgs());
			}
			
		}

		public char GetTestVersion() {
			// This returns the version for the last test FindTest matched, or slot 0 if none has
			// been matched.
			return myData.TestVersion[myData.TestIndex];
		}
		
		public int GetNumBytes() {
			return myData.NoBytes;
		}
		
		public string GetTestNumber() {
			return myData.TestNumber;
		}
		
		public int GetTestType() {
			return myData.TestType;
		}
		
		public bool GetTestSensor() {
			return myData.TestSensor;
		}
		
		public void SetSensorNumber(int num) {
			myData.SensorNumber = num;
		}
		
		public int GetSensorNumber() {
			return myData.SensorNumber;
		}

		public bool GetAlterable() 
		{
			return myData.Alterable;
		}
		public bool GetNV()
		{
			return myData.NV;
		}
		
	} // end TestList class
	
	public class MyDataClass {
		public const int MAXTESTS = 200;
		
		public int NoBytes;						// number of bytes passed for a command
		public string TestNumber;					// holds the test number for Programmer.TestData function
		public int TestType;						// holds the test for Programmer.TestType function
		public bool TestSensor;						// holds the test for Programmer.TestHasSensor
		public bool Alterable;
		public bool NV;
		public int SensorNumber;					// holds the sensor number associated with a test
		public int TestIndex;						// this is the "dynamic" index into all the arrays and is changed during runtime
		public int InterfaceVersion;		// Interface version the driver file was compatibility with
		public int NumberOfTests;				// The number of tests was in the TLD file

		public int LastTest;						// last selected tests
		public int LinePtr;						// pointer to string in multi-line edit box
		public int FindFlags;						// holds the flags for a find test
		public int FindCnt;							// holds the counter for a find test

		public char[] TestVersion = new char[MAXTESTS];	// "Static" version of the test version number.  Index correlates all items in arrays.
		public int[] TestTypes = new int[MAXTESTS];		// "Static" version of the test types for classification.
		public bool[] TestSensors = new bool[MAXTESTS];	// "Static" version of the indicator for the use of a sensor in the test.
		public string[] TestNames = new string[MAXTESTS];	// "Static" version of the test names.
		public string[] TestNumbers = new string[MAXTESTS];	// "Static" version of  the test numbers.
		public string driverInfo=null;
		

	} // end class MyDataClass
	
} // end namespace
