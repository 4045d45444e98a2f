namespace ElsaLin.DSF
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Import class for 32-bit calls to dsf3_x32.dll for exporting an dsf version 3.2 file
    /// </summary>
    public class DsfThree32
    {
        /// <summary>
        /// Column biallelic constant for dsf3_x32.dll
        /// </summary>
        public const int FormatBiallelic = 0x00000002;

        /// <summary>
        /// Column boolean constant for dsf3_x32.dll
        /// </summary>
        public const int FormatBoolean = 0x00000003;

        /// <summary>
        /// Column none constant for dsf3_x32.dll
        /// </summary>
        public const int FormatNone = 0x00000000;

        /// <summary>
        /// Column SNP constant for dsf3_x32.dll
        /// </summary>
        public const int FormatSNP = 0x00000001;

        /// <summary>
        /// Orientation columns constant for dsf3_x32.dll
        /// </summary>
        public const int ORIENTATION_COLS = 1;

        /// <summary>
        /// Orientation rows constant for dsf3_x32.dll
        /// </summary>
        public const int ORIENTATION_ROWS = 2;

        /// <summary>
        /// Missing value of the integer from dsf3_x32.dll
        /// </summary>
        /// <returns>Missing value of the integer</returns>
        [DllImport("..\\renvabex\\dsf3_x32.dll", EntryPoint = "missingValueInt")]
        public static extern int missingValueInt();

        /// <summary>
        /// Missing value of the double from dsf3_x32.dll
        /// </summary>
        /// <returns>Missing value of the double</returns>
        [DllImport("..\\renvabex\\dsf3_x32.dll", EntryPoint = "missingValueDouble")]
        public static extern double missingValueDouble();

        /// <summary>
        /// Missing value of the float from dsf3_x32.dll
        /// </summary>
        /// <returns>Missing value of the float</returns>
        [DllImport("..\\renvabex\\dsf3_x32.dll", EntryPoint = "missingValueFloat")]
        public static extern float missingValueFloat();

        /// <summary>
        /// Sets the str4 value of the destination array from dsf3_x32.dll
        /// </summary>
        /// <param name="dest">Destination of string4 values</param>
        /// <param name="index">Position in dest array</param>
        /// <param name="value">Value of the string4 byte</param>
        [DllImport("..\\renvabex\\dsf3_x32.dll", EntryPoint = "setStr4Value")]
        public static extern void setStr4Value(byte[] dest, int index, int value);

        /// <summary>
        /// Gets the string4 value from the packedData arrary from dsf3_x32.dll
        /// </summary>
        /// <param name="packedData">packedData array</param>
        /// <param name="index">position in packedData array</param>
        /// <returns>The string4 value of the position in the array</returns>
        [DllImport("..\\renvabex\\dsf3_x32.dll", EntryPoint = "getStr4Value")]
        public static extern int getStr4Value(byte[] packedData, int index);

        /// <summary>
        /// Sets the bit at the given index of the data array from dsf3_x32.dll
        /// </summary>
        /// <param name="data">The data array</param>
        /// <param name="index">The bit index of the array</param>
        [DllImport("..\\renvabex\\dsf3_x32.dll", EntryPoint = "setBit")]
        public static extern void setBit(byte[] data, int index);

        /// <summary>
        /// Clears the bit of the given index position in the data array from dsf3_x32.dll
        /// </summary>
        /// <param name="data">The data array</param>
        /// <param name="index">The bit index of the array</param>
        [DllImport("..\\renvabex\\dsf3_x32.dll", EntryPoint = "clearBit")]
        public static extern void clearBit(byte[] data, int index);

        /// <summary>
        /// Test the bit value of the given index position of the data array from dsf3_x32.dll
        /// </summary>
        /// <param name="data">The data array</param>
        /// <param name="index">The bit index of the array</param>
        /// <returns>0/False or 1/True</returns>
        [DllImport("..\\renvabex\\dsf3_x32.dll", EntryPoint = "testBit")]
        public static extern int testBit(byte[] data, int index);

        /// <summary>
        /// Start the dataset construction of dsf3_x32.dll, this call is for dsf v3.2 and must open the
        /// file without a specified number of rows.
        /// </summary>
        /// <param name="fileName">Filename of the destination file</param>
        /// <param name="dataSetName">Dataset name</param>
        /// <param name="numRows">Number of rows in the dataset</param>
        /// <param name="errCallback">Pointer to the callback function</param>
        /// <returns>Pointer to the dataset properties structure</returns>
        [DllImport("..\\renvabex\\dsf3_x32.dll", EntryPoint = "startDataset")]
        public static extern IntPtr startDataset(string fileName, string dataSetName, int numRows, IntPtr errCallback);

        /// <summary>
        /// Add metadata value to the dataset from dsf3_x32.dll
        /// </summary>
        /// <param name="dsf">Pointer to the dataset properties</param>
        /// <param name="name">Name of the metadata</param>
        /// <param name="value">Metadata string</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\dsf3_x32.dll", EntryPoint = "addMetaData")]
        public static extern int addMetaData(IntPtr dsf, string name, string value);

        /// <summary>
        /// Add a boolean column to the dataset from dsf3_x32.dll
        /// </summary>
        /// <param name="dsf">Pointer to the dataset properties</param>
        /// <param name="name">Name of the boolean column</param>
        /// <param name="data">Data of the column in a boolean array</param>
        /// <param name="format">Column format type</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\dsf3_x32.dll", EntryPoint = "addBoolColumn")]
        public static extern int addBoolColumn(IntPtr dsf, string name, byte[] data, int format);

        /// <summary>
        /// Add a double column to the dataset from dsf3_x32.dll
        /// </summary>
        /// <param name="dsf">Pointer to the dataset properties</param>
        /// <param name="name">Name of the double column</param>
        /// <param name="data">Data of the column in a double array</param>
        /// <param name="format">Column format type</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\dsf3_x32.dll", EntryPoint = "addDoubleColumn")]
        public static extern int addDoubleColumn(IntPtr dsf, string name, double[] data, int format);

        /// <summary>
        /// Add a float column to the dataset from dsf3_x32.dll
        /// </summary>
        /// <param name="dsf">Pointer to the dataset properties</param>
        /// <param name="name">Name of the float column</param>
        /// <param name="data">Data of the column in a float array</param>
        /// <param name="format">Column format type</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\dsf3_x32.dll", EntryPoint = "addFloatColumn")]
        public static extern int addFloatColumn(IntPtr dsf, string name, float[] data, int format);

        /// <summary>
        /// Add a integer column to the dataset from dsf3_x32.dll
        /// </summary>
        /// <param name="dsf">Pointer to the dataset properties</param>
        /// <param name="name">Name of the integer column</param>
        /// <param name="data">Data of the column in a integer array</param>
        /// <param name="format">Colomn format type</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\dsf3_x32.dll", EntryPoint = "addIntColumn")]
        public static extern int addIntColumn(IntPtr dsf, string name, int[] data, int format);

        /// <summary>
        /// Add a string column to the dataset from dsf3_x32.dll
        /// </summary>
        /// <param name="dsf">Pointer to the dataset properties</param>
        /// <param name="name">Name of the string column</param>
        /// <param name="data">Data of the column in a string-integer array</param>
        /// <param name="stringValues">Encode string values</param>
        /// <param name="len">Length array of values</param>
        /// <param name="format">Column format type</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\dsf3_x32.dll", EntryPoint = "addStrColumn")]
        public static extern int addStrColumn(IntPtr dsf, string name, int[] data, string[] stringValues, int len, int format);

        /// <summary>
        /// Add a string4 column to the dataset from dsf3_x32.dll
        /// </summary>
        /// <param name="dsf">Pointer to the dataset properties</param>
        /// <param name="name">Name of the string4 column</param>
        /// <param name="data">Data of the column in a string-integer array</param>
        /// <param name="stringValues">Encode string values</param>
        /// <param name="len">Length array of values</param>
        /// <param name="format">Column format type</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\dsf3_x32.dll", EntryPoint = "addStr4Column")]
        public static extern int addStr4Column(IntPtr dsf, string name, byte[] data, string[] stringValues, int len, int format);

        /// <summary>
        /// Add the rows labels to the dataset from dsf3_x32.dll
        /// </summary>
        /// <param name="dsf">Pointer to the dataset properties</param>
        /// <param name="name">Name of the array</param>
        /// <param name="labels">Array of row labels</param>
        /// <param name="pFunc">Pointer to callback function</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\dsf3_x32.dll", EntryPoint = "addRowLabels")]
        public static extern int addRowLabels(IntPtr dsf, string name, string[] labels, IntPtr pFunc);

        /// <summary>
        /// Ends the DSF file export, closes the dataset from dsf3_x32.dll
        /// </summary>
        /// <param name="dsf">Pointer to the dataset properties</param>
        /// <param name="vacuum">Vacuum the dataset</param>
        [DllImport("..\\renvabex\\dsf3_x32.dll", EntryPoint = "endDataset")]
        public static extern void endDataset(IntPtr dsf, int vacuum);

        /// <summary>
        /// Add a marker map to the dataset from htdsf3_x32.dll
        /// </summary>
        /// <param name="dsf">Pointer to the dataset properties</param>
        /// <param name="mmName">Name of the marker map</param>
        /// <param name="chrNames">Chromosome names</param>
        /// <param name="distance">Distance of the marker</param>
        /// <param name="numRows">Number of rows in the marker map</param>
        /// <param name="dataOffset">Offset of the data</param>
        /// <param name="orientation">Orientation of the marker map</param>
        /// <param name="pFunc">Pointer to callback function</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\htdsf3_x32.dll", EntryPoint = "addMarkerMap")]
        public static extern int addMarkerMap(IntPtr dsf, string mmName, string[] chrNames, int[] distance, int numRows, int dataOffset, int orientation, IntPtr pFunc);

        /// <summary>
        /// Add an auxiliary integer field to the marker map from htdsf3_x32.dll
        /// </summary>
        /// <param name="dsf">Pointer to the dataset properties</param>
        /// <param name="name">Name of the field</param>
        /// <param name="data">Integer values of the field</param>
        /// <param name="len">Length of the data</param>
        /// <param name="pFunc">Pointer to callback function</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\htdsf3_x32.dll", EntryPoint = "addMMAuxInt")]
        public static extern int addMMAuxInt(IntPtr dsf, string name, int[] data, int len, IntPtr pFunc);

        /// <summary>
        /// Add an auxiliary string field to the marker map from htdsf3_x32.dll
        /// </summary>
        /// <param name="dsf">Pointer to the dataset properties</param>
        /// <param name="name">Name of the field</param>
        /// <param name="data">String values of the field</param>
        /// <param name="len">Length of the data</param>
        /// <param name="pFunc">Pointer to callback function</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\htdsf3_x32.dll", EntryPoint = "addMMAuxString")]
        public static extern int addMMAuxString(IntPtr dsf, string name, string[] data, int len, IntPtr pFunc);
    }
}
