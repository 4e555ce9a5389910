using System;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using IPortOperationLib;
using TestListLib;

namespace InstrumentCommsLib
{
	/// <summary>
	/// Handles the packet communication with the instrument.
	/// </summary>
	public class Comms
	{
		#region Class Data
		private MyCommsDataClass myData = new MyCommsDataClass();
		private IPortOperationLib.IPortOperations portOps1;
		private const int READING = 0;	// Operation codes
		private const int SETTING = 1;
		private const int IDLE = 2;
		private const int STRING_READ_BUF = 16;		// Max string bytes per read
		private const int MAX_STRING_LENGTH = 32;
		public int askInDataReady = 0;
		public int setInDataSent = 0;
		private string leftoverPacket = "";
		#endregion

		#region Event Stuff
		//******************************************************************************
		/// <summary>
		/// Event related data
		/// </summary>
		//******************************************************************************
		public event System.EventHandler OnDataReady;
		//*************************************************
		public bool OnDataReadyIsNull {
			get { 
				return OnDataReady == null;}
		}
		//*************************************************
		public event EventHandler OnDataInFile;
		//*************************************************
		public bool OnDataInFileIsNull {
			get { 
				return OnDataInFile == null;}
		}
		//*************************************************
		public event EventHandler OnDataSent;
		//*************************************************
		public bool OnDataSentIsNull {
			get { 
				return OnDataSent == null;}
		}
		//*************************************************
		public event EventHandler OnDataFail;
		//*************************************************
		public bool OnDataFailIsNull {
			get { 
				return OnDataFail == null;}
		}
		//*************************************************
	#endregion

	#region Member Functions
		public Comms()
		{
		}
		//*************************************************
		public void SetTestList(ref TestListLib.TestList pTL) {
			this.myData.pTestList = pTL;
		}
		//*************************************************
		public void setPortOperations(ref IPortOperationLib.IPortOperations p1) {
			portOps1 = p1;
			return;
		}
		//*************************************************
		public void setOperation(int value) {
			myData.operation = value;
			return;
		}
		//**************************************************************************
		// Initializes all variables to a known state.
		//**************************************************************************
		public void InitCom() {
			myData.replyTimer = 0;
			myData.operation = Comms.READING;
			myData.lastInstNo = -1;
			myData.askedOffset = 0;
			myData.setNewValue = 0;
			myData.setNewString = "";
			myData.inData = null;
			myData.stringToSend = null;
			myData.restOfString = "";
			myData.pTestList = null;
			myData.newValueBuffer = 0;
			myData.newStringBuffer = "";
			myData.totalReply = "";
			myData.totalReplySoFar = 0;
			myData.pktCount = 0;
			myData.inDataEnd = 0;
			myData.inDataStart = 0;
			myData.setting = false;
			myData.reply = null;
			myData.replyLength = 0;
			myData.packet = null;
			myData.packetLength = 0;
			myData.packetStarted = false;
			myData.packetIndex = 0;
			myData.strSoFar = 0;
			myData.replyToBuffer = false;
			myData.newValue = 0;
			myData.newString = "";
			myData.stringLength = 4;
			myData.more = false;
		}
        //***********************************************
        public void OnProcess(string dataIn, ref string stringOut) {
            System.Char ch;
            int dataLen;

            // Locks on a boxed copy of an int, so each call gets a new object and callers are not
            // serialized by this lock.
            lock ((object)this.myData.operation)
            {
                if (dataIn != null)
                {
                    dataLen = dataIn.Length;
                }
                else
                {
                    dataLen = 0;
                }
                if (myData.packetStarted)
                {
                    myData.inData = dataIn;
                }
                else
                {
                    // Partial header chars kept from the last call are put in front of the new
                    // data, so a header split across calls is still found. Once a packet has
                    // started, its text lives in myData.packet instead.
                    myData.inData = this.leftoverPacket;
                    myData.inData += dataIn;
                    dataLen = myData.inData.Length;
                    leftoverPacket = "";
                }
                myData.inDataStart = 0;
                myData.inDataEnd = dataLen;
                if (!myData.packetStarted)
                {
                    // Two placeholder chars keep the header window at index 0..2 once three real
                    // chars have been appended.
                    myData.packet = "  ";
                }

                if (myData.KbHit())
                {
                    while (myData.KbHit())
                    {
                        if (!myData.packetStarted)
                        {
                            myData.packet += myData.GetCh().ToString();
                            // Header test needs three chars: packet starts as two spaces so the
                            // first appended char makes length 3. Accepts 'Y', a length letter
                            // between 'A' and 'Y', and 'N' (single) or 'M' (more packets follow).
                            // On no match the oldest char is dropped so the window slides by one.
                            if (myData.packet[0] == 'Y' &&
                                (myData.packet[1] > '@' && myData.packet[1] < 'Z') &&
                                (myData.packet[2] == 'N' || myData.packet[2] == 'M'))
                            {	// We have the head of packet, prepare for body
                                // Length letter gives total packet length: 'A' is 1, 'E' is 5, 'Y'
                                // is 25. packetIndex starts at 3 because the header is already
                                // counted.
                                myData.packetLength = (uint)((myData.packet[1] - 'A') + 1);
                                myData.packetStarted = true;
                                myData.packetIndex = (uint)myData.packet.Length;
                            }
                            else
                            {
                                myData.packet = myData.packet.Remove(0, 1);
                            }
                        }
                        else
                        {
                            ch = myData.GetCh();
                            if (ch == '\r' || ch == '\n')
                            {   //Filter out CR and/or LF
                                // CR and LF still advance packetIndex, so they count toward
                                // packetLength even though they are not kept in the packet text.
                                myData.packetIndex++;
                                continue;
                            }
                            myData.packet += ch.ToString();
                            myData.packetIndex++;
                            // Equality test only: if packetIndex ever passes packetLength the
                            // packet is never processed until reset.
                            if (myData.packetIndex == myData.packetLength)
                            {	// We received all that instrument is sent
                                ProcessPacket();
                                // Reset to two spaces so the next header test again sees a
                                // three-char window.
                                myData.packet = "  ";
                            }
                        }
                    }
                }
                // The reply timer counts the calls that bring nothing; the two placeholder chars
                // kept in leftoverPacket are no reply.
                if (String.IsNullOrEmpty(dataIn) && myData.replyTimer != 0)
                {
                    myData.replyTimer--;
                    if (myData.replyTimer == 20)
                    {
                        // Sent once more as it was, without restarting the count.
                        myData.stringToSend = myData.sent;
                    }
                    if (myData.replyTimer == 0)
                    {
                        OnDataFail(this, new System.EventArgs());
                    }
                }
                // Whatever is in packet is saved, including a started body, but it is only reused
                // when packetStarted is false.
                leftoverPacket = myData.packet;

                if (myData.stringToSend != null)
                {
                    // Outgoing text gets three leading spaces added here, on top of the three
                    // already in the formatted command.
                    stringOut = "   ";
                    stringOut = stringOut + myData.stringToSend;
                    myData.stringToSend = null;
                }
                else
                {
                    stringOut = null;
                }
            }
            return;
        }
		//**************************************************************************
		// Builds the received packet.
		//**************************************************************************
		public void ProcessPacket() {
			myData.replyTimer = 0;		// We saw the packet, no timeout
			// Reply payload starts after the 6-char prefix (two placeholder spaces plus the 3-char
			// header and one more char). 'M' packets keep everything after the first three chars
			// and are added to totalReply until a non-'M' packet arrives.
			if(myData.packet[2] != 'M') {
				myData.more = false;
				myData.reply = myData.packet.Substring(6);
				// A Set made while a reply was pending is sent now, string first if one was
				// buffered. The reply itself is not processed in that case.
				if (myData.replyToBuffer ) {
					if (myData.setting == true) {
						if (myData.newStringBuffer != "") {
							this.Set(myData.newStringBuffer);
						} else {
							this.Set(myData.newValueBuffer);
						}
					}
				} else {
						this.ProcessReply();
						myData.reply = "";
				}
			} else {		// we have a multipacket response
				if (myData.more == false) {	// this is the first
					myData.more = true;
					myData.totalReply = "";
					myData.totalReplySoFar = 0;
				}
				myData.totalReply += myData.packet.Substring(3);
			}
			myData.packetIndex = 0;
			myData.packetLength = 0;
			myData.packetStarted = false;
		}
		//**************************************************************************
		public void ProcessReply() {
			switch(myData.operation) {
				#region Asking
				case READING:
					// A '?' in the reply asks again with the same offset.
					if (myData.reply.Contains("?")) {
						this.Ask(true, myData.askedOffset);
					} else {
						if (myData.pTestList.GetTestType() == 2) { //Int
							// Reply holds hex byte pairs separated by one char, low byte first:
							// "34 12" gives 0x1234. Bit 15 set means negative, so the value is
							// sign-extended by ORing the upper bits.
							int value = int.Parse(myData.reply.Substring(0, 2).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
							int lowByte = int.Parse(myData.reply.Substring(3, 2).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
							value = value + lowByte*256;
							myData.newValue = (short)value;
							// The short cast already sign-extends, so this OR only repeats that
							// for the int case.
							if((value & int.Parse("8000", System.Globalization.NumberStyles.AllowHexSpecifier)) == int.Parse("8000", System.Globalization.NumberStyles.AllowHexSpecifier)) {
								// It's negative
								myData.newValue |= long.Parse("ffff0000", System.Globalization.NumberStyles.AllowHexSpecifier);
							}
						} else if (myData.pTestList.GetTestType() == 7) {
							myData.reply = myData.reply.Trim();
							int value = int.Parse(myData.reply.Substring(0, 2).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
							int lowByte = int.Parse(myData.reply.Substring(3, 2).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
							value = value + lowByte*256;
							// Stored as an unsigned int first; the OR below sets every bit above
							// the low 16 for negatives, so the long reads negative too.
							myData.newValue = value;
							if((value & int.Parse("8000", System.Globalization.NumberStyles.AllowHexSpecifier)) == int.Parse("8000", System.Globalization.NumberStyles.AllowHexSpecifier)) {
								// It's negative
								myData.newValue |= long.Parse("ffffffffffff0000", System.Globalization.NumberStyles.AllowHexSpecifier);
							}
						} else if (myData.pTestList.GetTestType() == 3) { //Instremental Version
							int byte1 = int.Parse(myData.reply.Substring(0, 2).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
							int byte2 = int.Parse(myData.reply.Substring(3, 2).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
							int byte3 = int.Parse(myData.reply.Substring(6, 2).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
							int byte4 = int.Parse(myData.reply.Substring(9, 2).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
							// Version bytes are little-endian: byte1 becomes the lowest byte. "01
							// 02 03 04" gives 0x04030201.
							myData.newValue = byte4;
							myData.newValue = (myData.newValue<<8) + byte3;
							myData.newValue = (myData.newValue<<8) + byte2;
							myData.newValue = (myData.newValue<<8) + byte1;
						} else if (myData.pTestList.GetTestType() == 6) { //Timer
							myData.reply = myData.reply.Trim();
							int byte1 = int.Parse(myData.reply.Substring(0, 2).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
							int byte2 = int.Parse(myData.reply.Substring(3, 2).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
							int byte3 = int.Parse(myData.reply.Substring(6, 2).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
							int byte4 = int.Parse(myData.reply.Substring(9, 2).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
							// Timer word order differs: byte3/byte4 are the low word and
							// byte1/byte2 the high word. "01 02 03 04" gives 0x02010403.
							myData.newValue = byte2;
							myData.newValue = (myData.newValue<<8) + byte1;
							myData.newValue = (myData.newValue<<8) + byte4;
							myData.newValue = (myData.newValue<<8) + byte3;
						} else if(myData.pTestList.GetTestType() == 5)
						{ //String
							if (myData.pTestList.GetInterfaceVersion() >= 11) {
								// String length info is no longer included -- we are receiving bytes full of string length now.
								if (myData.stringLength <= STRING_READ_BUF) {
									myData.newString += myData.reply;
									myData.strSoFar += myData.stringLength;	 // We can uplod the rest on next ask
								} else {
									myData.newString = myData.reply;
									myData.strSoFar += STRING_READ_BUF;
									myData.stringLength -= STRING_READ_BUF;
									if (myData.stringLength > STRING_READ_BUF) {
										Ask(false, myData.strSoFar);
										myData.newString += myData.reply;
										myData.strSoFar += STRING_READ_BUF;
										myData.stringLength -= STRING_READ_BUF;
									}
									Ask(false, myData.strSoFar);
									myData.totalReplySoFar = myData.totalReply.Length;
									break;
								}
								// Offset is reset only when the whole string has been received.
								myData.strSoFar = 0;
							} else {
								// Older interface: each reply carries four hex char codes, and
								// asks repeat at offset +4 until stringLength is reached.
								myData.reply = myData.reply.Trim();
								int byte1 = int.Parse(myData.reply.Substring(0, 2).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
								int byte2 = int.Parse(myData.reply.Substring(3, 2).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
								int byte3 = int.Parse(myData.reply.Substring(6, 2).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
								int byte4 = int.Parse(myData.reply.Substring(9, 2).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
								char[] tch = new char[4];
								tch[0] = (char)byte1;
								tch[1] = (char)byte2;
								tch[2] = (char)byte3;
								tch[3] = (char)byte4;
								myData.newString += new string(tch);
								myData.strSoFar += 4;
								if (myData.strSoFar < myData.stringLength) {
									Ask(false, myData.strSoFar);
									break;
								} else {
									myData.strSoFar = 0;
								}
							}
						} else { //Byte
							myData.reply = myData.reply.Trim();
							// A single hex digit is accepted so short replies like "5" still
							// parse.
							if (myData.reply.Length < 2) {
								myData.newValue = int.Parse(myData.reply.Substring(0, 1).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
							} else {
								myData.newValue = int.Parse(myData.reply.Substring(0, 2).Trim(), System.Globalization.NumberStyles.AllowHexSpecifier);
							}
						}
						myData.replyTimer = 0;			// Reply processed, disable timer
						// If askInDataReady is nonzero the operation stays READING, so a later
						// packet is still handled as a read reply.
						if (this.askInDataReady == 0) {
							myData.operation = IDLE;
						}
						this.OnDataReady(this, new System.EventArgs());
					}
					break;
				#endregion
				#region Setting
				case SETTING:
					// Only an exact "?" is treated as a resend request here, unlike the Contains
					// check when reading.
					if (myData.reply == "?") {		//USART error occured, send again
						if (myData.setNewString != "") {
							this.Set(myData.setNewString, myData.setOffset);
						} else {
							this.Set(myData.setNewValue);
						}
					} else if (myData.restOfString == "" || myData.restOfString == null) {
						if (this.setInDataSent == 0) {
							myData.operation = IDLE;
						}
						this.OnDataSent(this, new System.EventArgs());
					} else {						// Send the rest of the string
						this.Set(myData.restOfString, myData.setOffset + 4);
					}
					break;
				#endregion
				#region BadPacket
				// A packet arriving when nothing was asked is reported through OnDataInFile.
				case IDLE:
					this.OnDataInFile(this, new System.EventArgs());
					break;
				#endregion
			}	// End of - switch(myData.operation)
		}
		//**************************************************************************
		// A call from controller screen
		//**************************************************************************
		public bool Ask(bool caller, int offset) {
			string	stringToInst;
			int		testNum;	// if testType is error then -1 else 0 or +.
			int     numBytesToAsk = 0;
			myData.askedOffset = offset;
			myData.setting = false;
			myData.operation = READING;
			// When caller is true, offset is the byte count for the ask and offset is sent
			// unchanged. Otherwise numBytesToAsk is still 0, so the add has no effect.
			if (caller == true ) {
				numBytesToAsk = offset;
			} else {
				offset += numBytesToAsk;
			}
			// Throws if the test number is not a decimal integer; a negative number means no test
			// is selected.
			testNum = int.Parse(this.myData.pTestList.GetTestNumber());
			if ( testNum < 0 ) {
				return false;
			}
			if(true == myData.pTestList.GetTestSensor()) {
				if (myData.pTestList.GetTestType() == 1) {	//Bye
					stringToInst = String.Format("   RL  {0:x2} {1:x2} {2:x2}\r\n",
						testNum, (myData.pTestList.GetSensorNumber() - 1), myData.pTestList.GetNumBytes());
                    this.WriteToInst(stringToInst);
					stringToInst = "";
				} else { //Int
					stringToInst = String.Format("   RL  {0:x2} {1:x2} {2:x2}\r\n",
						testNum, (myData.pTestList.GetSensorNumber() - 1) << 1, myData.pTestList.GetNumBytes());
					this.WriteToInst(stringToInst);
					stringToInst = "";
				}
			} else {
				if (true == (myData.pTestList.GetTestType() == 5 && myData.pTestList.GetInterfaceVersion() >= 11)) {
					// Cap additional asks at the max number of bytes per response to get around problem
					// that we cannot read all bytes of string in one packet if very large
					if (myData.stringLength <= STRING_READ_BUF) {
						stringToInst = String.Format("   TL  {0:x2} {1:x2} {2:x2}\r\n", testNum, offset, myData.stringLength);
						WriteToInst(stringToInst);
						stringToInst = "";
					} else {
						// Ask size is capped at STRING_READ_BUF because a large string will not
						// fit in one reply packet.
						stringToInst = String.Format("   TL  {0:x2} {1:x2} {2:x2}\r\n", testNum, offset, STRING_READ_BUF);
						WriteToInst(stringToInst);
						stringToInst = "";
					}
				} else {
					stringToInst = String.Format("   RL  {0:x2} {1:x2} {2:x2}\r\n",
						testNum, offset, myData.pTestList.GetNumBytes());
					this.WriteToInst(stringToInst);
					stringToInst = "";
				}
			}

			return true;
		}
		//**************************************************************************
		// A call from controller screen, sends the new value to the instrument.
		//**************************************************************************
		public bool Set(uint newValue) {
			string	stringToInst;
			int		testNum;
			myData.pktCount = 0;
			myData.setNewValue = newValue;
			myData.setNewString = "";
			// A nonzero replyTimer means a reply is still expected. The value is only buffered and
			// sent from ProcessPacket when that reply arrives.
			if (myData.replyTimer == 0) {
				myData.operation = SETTING;
				testNum = int.Parse(this.myData.pTestList.GetTestNumber());
				if ( testNum < 0 ) {
					myData.replyTimer = 0;
					return false;
				}
				if(myData.pTestList.GetTestSensor() == true) {
					if (myData.pTestList.GetTestType() == 1) {	//Byte
						stringToInst = String.Format("   WL  {0:x2} {1:x2} {2:x2}\r\n",
							testNum, (myData.pTestList.GetSensorNumber() - 1), (newValue&0x000000ff));
						this.WriteToInst(stringToInst);
						stringToInst = null;
					} else { //Int
						stringToInst = String.Format("   WO  {0:x2} {1:x2} {2:x2} {3:x2}\r\n",
							testNum, (myData.pTestList.GetSensorNumber() - 1) << 1, (newValue&0x000000ff), (newValue&0x0000ff00)>>8);
						this.WriteToInst(stringToInst);
						stringToInst = null;
					}
				} else {
					if (myData.pTestList.GetTestType() == 1) {	//Byte
						stringToInst = String.Format("   WL  {0:x2} {1:x2} {2:x2}\r\n",
							testNum, 0, (newValue&0x000000ff));
						this.WriteToInst(stringToInst);
						stringToInst = null;
					} else if (myData.pTestList.GetTestType() == 6) {	//Timer
						stringToInst = String.Format("   WU  {0:x2} {1:x2} {2:x2} {3:x2} {4:x2} {5:x2}\r\n",
							testNum, 0, 
							(newValue&0x00ff0000)>>16, (newValue&0xff000000)>>24,
							(newValue&0x000000ff), (newValue&0x0000ff00)>>8);
						this.WriteToInst(stringToInst);
						stringToInst = null;
					} else if(myData.pTestList.GetTestType() == 5) {
						stringToInst = String.Format("   WU  {0:x2} {1:x2} {2:x2} {3:x2} {4:x2} {5:x2}\r\n",
							testNum, 0, 
							(newValue&0x000000ff), (newValue&0x0000ff00)>>8,
							(newValue&0x00ff0000)>>16, (newValue&0xff000000)>>24);
						this.WriteToInst(stringToInst);
						stringToInst = null;
					} else {
						stringToInst = String.Format("   WO  {0:x2} {1:x2} {2:x2} {3:x2}\r\n",
							testNum, 0, (newValue&0x000000ff), (newValue&0x0000ff00)>>8);
						this.WriteToInst(stringToInst);
						stringToInst = null;
					}
				}
				myData.replyToBuffer = false;
				return true;
			} else {
				// Reply has not arrived yet. Do not overwrite the instrument buffer.
				// Save the value in a temporary buffer and send it after the reply arrived.
				myData.replyToBuffer = true;
				myData.newValueBuffer = newValue;
				myData.newStringBuffer = "";
				myData.setting = true;
				return false;
			}
		}
		//**************************************************************************
		// Sends a new string to the instrument, from the given offset
		//**************************************************************************
		public bool Set(string newValue, int offset = 0) {
			int		testNum;
			myData.setNewValue = 0;
			myData.setNewString = newValue;
			myData.setOffset = offset;
			myData.pktCount = 0;
			if (myData.replyTimer == 0) {
				myData.operation = SETTING;
				testNum = int.Parse(this.myData.pTestList.GetTestNumber());
				if ( testNum < 0 ) {
					myData.replyTimer = 0;
					return false;
				}
				if (myData.pTestList.GetTestType() == 5)
				{
					if (myData.pTestList.GetInterfaceVersion() >= 11) {
						// Command letter carries the string length: 'J' (74) plus length, so a
						// 5-char string sends "SO".
						String s = "   S" + Convert.ToChar(74 + newValue.Length);
						s += "  " + String.Format("{0:x2} {1:x2} ", testNum, offset);
						s += newValue + "\r\n";
						WriteToInst(s);
					} else {
						if (newValue.Length > 4) {
							// What follows the first four chars is sent next, four chars on.
							myData.restOfString = newValue.Substring(4);
						} else {
							myData.restOfString = "";
						}
						// Padding to at least four chars makes the four index reads below always
						// valid.
						newValue = newValue + "    ";	//Pad the string with blanks
						String s = String.Format("   WU  {0:x2} {1:x2} {2:x2} {3:x2} {4:x2} {5:x2}\r\n",
							testNum, offset, (int)newValue[0], (int)newValue[1], (int)newValue[2], (int)newValue[3]);
						this.WriteToInst(s);
						if (myData.restOfString != "") {
							offset = offset + 4;
						} else {
							offset = 0;
						}
					}
					// Strings for non-string test types still return true without sending
					// anything.
					myData.replyToBuffer = false;
				}
				return true;
			} else {
				// Reply has not arrived yet. Do not overwrite the instrument buffer.
				// Save the value in a temporary buffer and send it after the reply arrived.
				myData.replyToBuffer = true;
				myData.newValueBuffer = 0;
				myData.newStringBuffer = newValue;
				myData.setting = true;
				return false;
			}
		}
		//**************************************************************************
		// Provides the new value to caller.
		//**************************************************************************
		public long GetNewValue() {
			return myData.newValue;
		}
		//**************************************************************************
		// Provides the new string to caller.
		//**************************************************************************
		public string GetNewString() {
			string res = myData.newString;
			// Reading clears the string, so later string reads start from an empty string.
			myData.newString = "";
			return res;
		}
		//**************************************************************************
		// File upload requested.
		//**************************************************************************
		public void SetFileSize(int fileSize, string whichInfo) {
		}

		/// <summary>
		/// Retrieves the uploaded data to be placed in the additional buffer.
		/// </summary>
		/// <param name="otherBuffer">The buffer in which the uploaded data is placed.</param>
		/// <param name="numChars">The number of characters in the uploaded data.</param>
		public void GetUploadedData(ref string otherBuffer, ref int numChars) {
			otherBuffer = myData.totalReply;
			numChars = myData.totalReplySoFar;
		}

		public void SetStringLength(int len) {
			// Lengths outside 1..MAX_STRING_LENGTH are ignored and the previous length stays.
			if(len > 0 && len <= MAX_STRING_LENGTH) {
				myData.stringLength = len;
			}
		}
		//**************************************************************************
		// Returns the reply of the instrument.
		//**************************************************************************
		public string GetReply() {
			return this.myData.reply;
		}
		//**************************************************************************
		// portOps exists only in the main class with TestList and instrumentSpecs.
		// Local pointer can only point to the global address.
		//**************************************************************************
		public void PassStringToSend(ref string text) {
			text = this.myData.stringToSend;
		}
		//**************************************************************************
		public void WriteToInst(string stringToInst) {
			// The line is also kept in sent so OnProcess can send it again when the reply timer
			// reaches 20, and OnDataFail is raised when it reaches 0 with no reply.
			this.myData.stringToSend = stringToInst;
			this.myData.sent = stringToInst;
			this.myData.replyTimer = 40;
		}
		//**************************************************************************
		// Writes the given data to a text file named CommsCapture.txt.
		//**************************************************************************
		private void WriteToFile(string data)
		{
			// Save Capture
			string	fileName = "CommsCapture.txt";

			// Creates the file first, then appends, so every call adds one line.
			if (!File.Exists(fileName)) {
				StreamWriter sWriter = File.CreateText(fileName);
				sWriter.Close();
			}
			StreamWriter file = File.AppendText(fileName);
			file.WriteLine(data);
			file.Close();
		}
		#endregion

	} //End of - public class Comms

	/// <summary>
	/// Container for global data members.
	/// </summary>
	#region MyCommsDataClass Class
	class MyCommsDataClass
	{
		public int replyTimer; // Timers
		public int operation; // Setting or reading
		public int lastInstNo;
		public int askedOffset;
		public int setOffset;
		public uint   setNewValue;
		public string setNewString;
		public char[] replyArray = new char[1000];
		public string inData;
		public string stringToSend; // To instrument
		public string sent = null;
		public string restOfString;
		public TestListLib.TestList pTestList;
		public uint newValueBuffer;
		public string newStringBuffer;

		public string totalReply;
		public int totalReplySoFar;
		public int pktCount;
		public int inDataEnd;
		public int inDataStart;
		public bool setting;
		public string reply = null;
		public byte replyLength;
		public string packet;
		public uint packetLength;
		public bool packetStarted;
		public uint packetIndex;
		public int strSoFar;
		public bool replyToBuffer;
		public long newValue;
		public string newString;
		public int stringLength;
		public bool more;

		/// <summary>
		/// Returns true if there is char in the inData array.
		/// </summary>
		/// <returns>True - if inData string is not empty.</returns>
		public bool KbHit() {
			if (inDataStart < inDataEnd) {
				return true;
			} else {
				return false;
			}
		}
		/// <summary>
		/// Return the char in index inDataStart in inData.
		/// </summary>
		/// <returns>inData[inDataStart].</returns>
		public char GetCh() {
			// Callers must check KbHit first; reading past inDataEnd throws.
			char temp = inData[inDataStart];
			inDataStart++;
			return temp;
		}
		public void CheckInstNum() {
			// Takes the low nibble of three chars, so ASCII digits "123" give 123.
			int instNo = (Convert.ToInt32(GetCh()) & 0x0F)*100;
			instNo = instNo + (Convert.ToInt32(GetCh()) & 0x0F)*10;
			instNo = instNo + (Convert.ToInt32(GetCh()) & 0x0F);
			// lastInstNo starts at -1, so the first number is only kept; a later different one is
			// reported.
			if (lastInstNo >= 0) {
				if (instNo != lastInstNo) {
					MessageBox.Show("Instrument change detected. You must re-establish comms");
				}
			}
			lastInstNo = instNo;
		}
		public void Step() {}
		public void HideUpload() {}
	}	// End of - class MyCommsDataClass
	#endregion	// End of - MyCommsDataClass Class

}	// End of - InstrumentCommsLib
