namespace ElsaLin.DSF
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Import class for 32 bit calls to dsf2_x32.dll for exporting an dsf version 2 file
    /// </summary>
    public class DsfTwo32
    {
        /// <summary>
        /// Column biallelic constant for dsf2_x32.dll
        /// </summary>
        public const int FormatBiallelic = 0x00000002;

        /// <summary>
        /// Column CNV constant for dsf2_x32.dll
        /// </summary>
        public const int FormatCNV = 0x00000005;

        /// <summary>
        /// Column LOH constant for dsf2_x32.dll
        /// </summary>
        public const int FormatLOH = 0x00000006;

        /// <summary>
        /// Column none constant for dsf2_x32.dll
        /// </summary>
        public const int FormatNone = 0x00000000;

        /// <summary>
        /// Column R constant for dsf2_x32.dll
        /// </summary>
        public const int FormatR = 0x00000003;

        /// <summary>
        /// Column SNP constant for dsf2_x32.dll
        /// </summary>
        public const int FormatSNP = 0x00000001;

        /// <summary>
        /// Column theta constant for dsf2_x32.dll
        /// </summary>
        public const int FormatTheta = 0x00000004;

        /// <summary>
        /// Gets the missing value of floats.
        /// </summary>
        /// <returns>Missing value of floats</returns>
        [DllImport("..\\renvabex\\dsf2_x32.dll", EntryPoint = "missingValueFloat")]
        public static extern float missingValueFloat();

        /// <summary>
        /// Start the data set construction of dsf2_x32.dll, this call is for dsf v2 and must open the
        /// file without a specified number of rows.
        /// </summary>
        /// <param name="fileName">Filename of the destination file</param>
        /// <param name="dataSetName">Name of the dataset</param>
        /// <param name="numRows">Number of rows in the database</param>
        /// <param name="errCallback">Pointer to the callback function</param>
        /// <returns>Pointer to dataset properties struct</returns>
        [DllImport("..\\renvabex\\dsf2_x32.dll", EntryPoint = "startDataset")]
        public static extern IntPtr startDataset(string fileName, string dataSetName, int numRows, IntPtr errCallback);

        /// <summary>
        /// Sets the dataset metadata of dsf2_x32.dll
        /// </summary>
        /// <param name="dsf">Pointer to the dataset properties</param>
        /// <param name="metaNames">Metadata name of the column</param>
        /// <param name="metaValues">Metadata value of the column</param>
        /// <param name="len">Length of the array</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\dsf2_x32.dll", EntryPoint = "setDatasetMetaData")]
        public static extern int setDatasetMetaData(IntPtr dsf, string[] metaNames, string[] metaValues, int len);

        /// <summary>
        /// Sets the column propery metadata of dsf2_x32.dll
        /// </summary>
        /// <param name="dsf">Pointer to the dataset properties</param>
        /// <param name="metaNames">Column Metadata name of the column</param>
        /// <param name="metaValues">Column Metadata value of the column</param>
        /// <param name="len">Length of the array</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\dsf2_x32.dll", EntryPoint = "setColumnPropertyMetaData")]
        public static extern int setColumnPropertyMetaData(IntPtr dsf, string[] metaNames, string[] metaValues, int len);

        /// <summary>
        /// Add a float column to the dataset of dsf2_x32.dll
        /// </summary>
        /// <param name="dsf">Pointer to dataset properties</param>
        /// <param name="name">Name of the dataset</param>
        /// <param name="data">Data values for the floats on column</param>
        /// <param name="format">Float format used</param>
        /// <param name="colPropValues">Metadata values</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\dsf2_x32.dll", EntryPoint = "addFloatColumn")]
        public static extern int addFloatColumn(IntPtr dsf, string name, float[] data, int format, string[] colPropValues);

        /// <summary>
        /// Adds row labels to dsf2_x32.dll
        /// </summary>
        /// <param name="dsf">Pointer to dataset properties</param>
        /// <param name="name">Name of the label column</param>
        /// <param name="labels">List of labels</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\dsf2_x32.dll", EntryPoint = "addRowLabels")]
        public static extern int addRowLabels(IntPtr dsf, string name, string[] labels);

        /// <summary>
        /// Ends the dataset of dsf2_x32.dll
        /// </summary>
        /// <param name="dsf">Pointer to dataset properties</param>
        /// <param name="autoVacuum">Should the datset be autovacuumed</param>
        [DllImport("..\\renvabex\\dsf2_x32.dll", EntryPoint = "endDataset")]
        public static extern void endDataset(IntPtr dsf, int autoVacuum);

        /// <summary>
        /// Create a HM table in the dsf2_x32.dll dataset
        /// </summary>
        /// <param name="dsf">Pointer to dataset properties</param>
        /// <param name="tableName">Table name</param>
        /// <param name="chrNames">Chromosome names</param>
        /// <param name="distance">Distance of the marker</param>
        /// <param name="numRows">Number of rows in the table</param>
        /// <param name="pFunc">Pointer to callback function</param>
        /// <returns>-1 for Fail, and 0 for Success</returns>
        [DllImport("..\\renvabex\\htdsf2_x32.dll", EntryPoint = "createMarkerMapTable")]
        public static extern int createMarkerMapTable(IntPtr dsf, string tableName, string[] chrNames, int[] distance, int numRows, IntPtr pFunc);
    }
}
