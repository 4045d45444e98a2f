namespace ElsaLin.DSF
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Import class for 32 bit calls to dsf1_x32.dll for exporting an dsf version 1.2 file
    /// </summary>
    public class DsfOne32
    {
        /// <summary>
        /// Column format for dsf1_x32.dll
        /// </summary>
        public const int FormatNormal = 0x00000000;

        /// <summary>
        /// Column Format for dsf1_x32.dll
        /// </summary>
        public const int FormatSNP = 0x00000001;

        /// <summary>
        /// Start the data set construction of dsf1_x32.dll, this call is for dsf v1.2 and must open the
        /// file with a specified number of rows.
        /// </summary>
        /// <param name="fileName">Filename of the destination file</param>
        /// <param name="dataSetName">Name of the dataset</param>
        /// <param name="numRows">Number of rows in the database</param>
        /// <returns>Pointer to dataset properties struct</returns>
        [DllImport("..\\renvabex\\dsf1_x32.dll", EntryPoint = "startDataset")]
        public static extern IntPtr startDataset(string fileName, string dataSetName, int numRows);

        /// <summary>
        /// Set the dataset meta data of dsf1_x32.dll
        /// </summary>
        /// <param name="dsf">Dataset properties pointer</param>
        /// <param name="metaNames">Meta names of the column</param>
        /// <param name="metaValues">Meta values of the column</param>
        /// <param name="len">Length of names and values</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\dsf1_x32.dll", EntryPoint = "setDatasetMetaData")]
        public static extern int setDatasetMetaData(IntPtr dsf, string[] metaNames, string[] metaValues, int len);

        /// <summary>
        /// Sets the column metanames of dsf1_x32.dll
        /// </summary>
        /// <param name="dsf">Dataset properties pointer</param>
        /// <param name="metaNames">Column meta names of the column</param>
        /// <param name="len">Length of the metanames</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\dsf1_x32.dll", EntryPoint = "setColumnMetaNames")]
        public static extern int setColumnMetaNames(IntPtr dsf, string[] metaNames, int len);

        /// <summary>
        /// Add a string4 column to dsf1_x32.dll
        /// </summary>
        /// <param name="dsf">Dataset properties pointer</param>
        /// <param name="name">Name of array</param>
        /// <param name="data">Values of the string4 column</param>
        /// <param name="stringValues">List of the encode string values</param>
        /// <param name="len">Length of the string values</param>
        /// <param name="format">Format of the column</param>
        /// <param name="metaValues">The meta values of the column</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\dsf1_x32.dll", EntryPoint = "addStr4Column")]
        public static extern int addStr4Column(IntPtr dsf, string name, byte[] data, string[] stringValues, int len, int format, string[] metaValues);

        /// <summary>
        /// Add a double column to dsf1_x32.dll
        /// </summary>
        /// <param name="dsf">Dataset properties pointer</param>
        /// <param name="name">Name of the array</param>
        /// <param name="data">values of the double column</param>
        /// <param name="len">Length of the data</param>
        /// <param name="metaValues">The meta values of the column</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\dsf1_x32.dll", EntryPoint = "addDoubleColumn")]
        public static extern int addDoubleColumn(IntPtr dsf, string name, double[] data, int len, string[] metaValues);

        /// <summary>
        /// Add row labels to dsf1_x32.dll
        /// </summary>
        /// <param name="dsf">Dataset properties pointer</param>
        /// <param name="name">Name of the array</param>
        /// <param name="labels">the row labels of the dataset</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\dsf1_x32.dll", EntryPoint = "addRowLabels")]
        public static extern int addRowLabels(IntPtr dsf, string name, string[] labels);

        /// <summary>
        /// Clean up the dataset, closes the opended dataset
        /// </summary>
        /// <param name="dsf">Dataset properties pointer</param>
        [DllImport("..\\renvabex\\dsf1_x32.dll", EntryPoint = "endDataset")]
        public static extern void endDataset(IntPtr dsf);
    }
}
