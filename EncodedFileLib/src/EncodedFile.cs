/*
 * Reads and writes text files whose first line names a scheme. Under "Sula", each character at or
 * above 0x20 is shifted by an offset that alternates 1, 2, 1, 2. Under any other header the text
 * is stored as is. Open reads the header into encoding before ReadLine decodes, and OpenWrite sets
 * encoding before WriteString encodes. The offset lives in codeCount, which persists across calls,
 * so the pattern continues from one line to the next.
 */
using System;
using System.IO;

namespace EncodedFileLib
{
    public class EncodedFile
    {
        public StreamReader reader;
        public StreamWriter writer;
        string line;
        string encoding;
        /// <summary>
        /// Offset for the next shifted character, toggling between 1 and 2. Each open resets it to
        /// 1 so every file starts the pattern fresh.
        /// </summary>
        private int codeCount = 1;

        public EncodedFile()
        {
        }

        public bool Open(string filename)
        {
            try
            {
                reader = new StreamReader(filename);
                // Consumes the header line, so later ReadLine calls never return it.
                GetEncoding();
                codeCount = 1;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool OpenWrite(string filename, string text, string code)
        {
            codeCount = 1;
            try
            {
                writer = new StreamWriter(filename);
                // Only the exact string "Sula" selects shifting; any other code writes an "Igitur"
                // header and plain text.
                if(code == "Sula"){
                    encoding = "Sula";
		writer.WriteLine("Sula"); 
                    writer.Write(WriteString(text));
                writer.Close();
                return true;}
                else {
                encoding ="Igitur";
		writer.WriteLine("Igitur"); 
                writer.Write(WriteString(text));
                writer.Close();
                return true;
                }
		
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void GetEncoding()
        {
            encoding =reader.ReadLine();
        }

        public string ReadLine(ref string reply)
        {
            string str = "";

            // At end of stream, both reply and the result are empty.
            if (reader.Peek() != -1)
            {
                if (encoding == "Sula")
                {
                    line = reader.ReadLine();
                    for (int i = 0; i < line.Length; i++)
                    {
                        if (line[i] >= 0x20)
                        {
                            // Example: "ac" is stored as "be" (a+1, c+2) and read back by
                            // subtracting 1 then 2. Characters below 0x20 are skipped without
                            // toggling.
                            str += (char)(line[i] - codeCount);
                            if (codeCount == 1)
                            {
                                codeCount = 2;
                            }
                            else
                            {
                                codeCount = 1;
                            }
                        }
                    }
                }
                else
                    str = reader.ReadLine();

                reply = str;
                str = "";
                return reply;
            }

            reply = "";
            return "";
        }

        public string WriteString(string lpsz)
        {
            char[] arr = lpsz.ToCharArray();
            
            if (encoding == "Sula")
            {
                for (int i = 0; i < arr.Length; i++)
                {
                    if (arr[i] >= 0x20)
                    {
                        // Toggles in the same order as ReadLine, so decoding the written text from
                        // a fresh count restores it.
                        arr[i] += (char)codeCount;
                        if (codeCount == 1)
                        {
                            codeCount = 2;
                        }
                        else
                        {
                            codeCount = 1;
                        }
                    }

                }

                return new string(arr);
            }
            else
                return lpsz;
        }

        public void Close()
        {
            // Only the reader is closed here; OpenWrite closes its own writer.
            reader.Close();
        }

    }
}
