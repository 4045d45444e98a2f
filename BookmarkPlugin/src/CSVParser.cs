using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.IO;

class CSVParser
{
    // An array of our file.
    private byte[] fileData;

    // Hashtable with Keys equal to line #s
    // and Values equalt to first index of a character that is not a newline.
    // Eg: Line 243 is empty, and the index of the next letter is 190
    // Therefor we find (243, 190).
    private Hashtable lineIndexHash;

    /// <summary>
    /// Just calls load.
    /// </summary>
    public CSVParser(string fileName) {
        // The result of load is ignored, so a read failure leaves a partly filled parser.
        load(fileName);
    }

    /// <summary>
    /// Covers the file into a ByteArray, and then fills the Hash of our fileContents.
    /// </summary>
    private bool load(string fileName) {
        // Setup reading from the file.
        FileStream fs = new FileStream(fileName, FileMode.Open);
        BinaryReader r = new BinaryReader(fs);

        lineIndexHash = new Hashtable();
        // The whole file is held in memory; lines are located later by offsets into this array.
        // The extra last byte is a '\n' that ends a last line which has none of its own.
        fileData = new byte[fs.Length + 1];
        fileData[fs.Length] = 10;

        // Key n holds the offset just after the n-th '\n', so line n starts there; line 0 always
        // starts at offset 0 and has no key.
        int curLine = 1;

        try
        {
            // Loop through the file.
            for (int i = 0; i < fs.Length; i++)
            {   
                // Copy a charactor into our fileData byte array.
                fileData[i] = r.ReadByte();

                // If the fileData element is new line character...
                if (fileData[i] == 10)
                {
                    // Put in, at the current line, the index for the next letter in the body.
                    lineIndexHash.Add(curLine, i + 1);

                    // Increment line number.
                    curLine++;
                }
            }

            // A last line with no '\n' of its own is counted as ended by the extra byte.
            if (fs.Length > 0 && fileData[fs.Length - 1] != 10)
                lineIndexHash.Add(curLine, (int)fs.Length + 1);

            // Close the file.
            r.Close();
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the number of ines in our body.
    /// </summary>
    public int getLineNumber() {
        // Equals the number of lines, a last line with no '\n' included.
        return lineIndexHash.Count;
    }

    /// <summary>
    /// Returns a string of characters from the body for A line.
    /// </summary>
    public string getLine(int index) {
        // If we are looking for a line out of bounds, return null.
        if (index >= lineIndexHash.Count)
        {
            return null;
        }

        // Get the starting index for the string.
        int startIndex;
        
        if (index == 0)
        {
            startIndex = 0;
        }
        else
        {
            startIndex = (int)lineIndexHash[index];
        }
       

        // Loop until I hit a newline and count the number of spaces. 
        // This is so that we know how many spaces this line is from
        // the beginning of our data.
        int length = 0;
        // Stops at '\r' as well, so CRLF files give lines without the carriage return. Every
        // counted line ends in '\n', the last one at worst in the extra byte.
        for (int i = startIndex; fileData[i] != 10 && fileData[i] != 13; i++)
        {
            length++;
        }

        // Return a encoded string from the first character of our line
        // to the number of spaces our line is long.
        return System.Text.Encoding.ASCII.GetString(fileData, startIndex, length);
    }

    public string[] getLineElements(int lineIndex, char delimiter) {
        // This is our return array.
        ArrayList lineElements = new ArrayList();

        // If we are looking for a line out of bounds, return null.
        if (lineIndex >= lineIndexHash.Count)
        {
            return null;
        }

        // Get the starting index.
        int startIndex;
        if (lineIndex == 0)
        {
            startIndex = 0;
        }
        else
        {
            startIndex = (int)lineIndexHash[lineIndex];
        }

        int lineStartIndex;

        int i = startIndex;
        // Each pass reads one field. The delimiter ending the previous field is skipped first, so
        // an empty field between two commas is returned as an empty string.
        while (fileData[i] != 10 && fileData[i] != 13)
      {
            if (fileData[i] == delimiter)
                i++;
            int length = 0;

            lineStartIndex = i;
            // Fields are split on every delimiter byte, so quoted fields containing commas are not
            // kept whole.
            for (; fileData[i] != delimiter && fileData[i] != 10 && fileData[i] != 13; i++)
            {
                length++;
            }

            // Return a encoded string from the first character of our line
            // to the number of spaces our line is long.
            lineElements.Add(System.Text.Encoding.ASCII.GetString(fileData, lineStartIndex, length));

        }

        return (string[]) lineElements.ToArray(typeof(string));
        
    }


}
