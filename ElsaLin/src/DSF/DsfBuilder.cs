using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Data;
using System.IO;

namespace ElsaLin.DSF
{
	/// <summary>
	/// Manages access to the generic DLLs that deal with DSF tasks.
	/// </summary>
	public class DsfBuilder
	{
		public enum DsfType
		{
			DsfOne,
			DsfTwo,
            DsfThree //Default
		}
		
		/// <summary>
		/// Selects which native library every later call goes to. It must not change between
		/// startDataset and endDataset.
		/// </summary>
		public DsfType type;
		private bool x32;

		public const string DLL_DIR = "..\\ghi";

		// DSF data alignment
		public bool orientSamplesAsRows = true;

        private const string EXPORT_META_NAME = "IlluminaExportVersion";
        private const string EXPORT_META_VALUE = "4";

		// Handle to the dataset being built
		private IntPtr dsf;
		private string dsfFileName;

		/// <summary>
		/// Parallel lists filled by addMMField: entry i of mmFieldNames names the string array at
		/// entry i of mmFieldData. They are only written out by addMarkerMap for DsfThree.
		/// </summary>
		private readonly ArrayList mmFieldNames;
		private readonly ArrayList mmFieldData;

		
		public DsfBuilder()
		{
            type = DsfType.DsfThree;

			// The native writer must match the process bitness: an 8-byte pointer means a 64-bit
			// process and the 64-bit DLL.
			if (IntPtr.Size == 8)
				x32 = false;
			else
				x32 = true;
			
			// Initialize DSF pointer
			dsf = IntPtr.Zero;

			mmFieldNames = new ArrayList ();
			mmFieldData = new ArrayList ();

			dsfFileName = null;
		}

		/// <summary>
		/// 
		/// The dataset begins here.  Each DSF subtype has a single C method with a customized
		/// function name.
		/// <p/>
		/// Within each DLL is a method called startDataset that initializes an empty dataset or Table.
		/// Then all subsequent calls to populate the table will accept the returned pointer.
		/// <p/>
		/// The dataset needs to be completed with endDataset before it can be read or written to later.
		/// </summary>
		/// <param name="fileName">
		/// The path to where the file currently resides.
		/// </param>
		/// <param name="dsfName">
		/// The name
		/// to give to the descriptor file.
		/// </param>
		/// <param name="numRows">
		/// The number of
		/// rows for the DSF.
		/// </param>
		public void startDataset (String fileName, String dsfName, int numRows)
		{
			// Kept so rollback can delete the file even if creation of the handle fails
			// afterwards.
			dsfFileName = fileName;

			if (type == DsfType.DsfOne)
			{
				if (x32)
					dsf = DsfOne32.startDataset(fileName, dsfName, numRows);
				else
					dsf = DsfOne64.startDataset(fileName, dsfName, numRows);	
			}
			else if(type == DsfType.DsfTwo)
			{
				if(x32)
					dsf = DsfTwo32.startDataset(fileName, dsfName, numRows, IntPtr.Zero);
				else
					dsf = DsfTwo64.startDataset(fileName, dsfName, numRows, IntPtr.Zero);
				
			}
			else if(type == DsfType.DsfThree)
			{
				if(x32)
					dsf = DsfThree32.startDataset(fileName, dsfName, numRows, IntPtr.Zero);
				else
					dsf = DsfThree64.startDataset(fileName, dsfName, numRows, IntPtr.Zero);
				
			}

			// All three startDataset variants report failure with a null handle, which is checked
			// once here for every type.
			if(dsf == IntPtr.Zero)
				throw new DataException ("File Error (Check Permissions): Could not create and initialize file " + fileName);

            // DsfOne and DsfTwo take parallel name and value arrays with a count, while DsfThree
            // takes a single pair, so the arrays are only used by the first two branches.
            String [] metaNames = { EXPORT_META_NAME };
            String[] metaValues = { EXPORT_META_VALUE };
			if (type == DsfType.DsfOne)
			{
				if (x32)
				    DsfOne32.setDatasetMetaData (dsf, metaNames, metaValues, 1);
				else
					DsfOne64.setDatasetMetaData(dsf, metaNames, metaValues, 1);
				
			}
			else if(type == DsfType.DsfTwo)
			{
				if(x32)
					DsfTwo32.setDatasetMetaData(dsf, metaNames, metaValues, 1);
				else
					DsfTwo64.setDatasetMetaData(dsf, metaNames, metaValues, 1);
			}
			else if (type == DsfType.DsfThree)
			{
				if (x32)
					DsfThree32.addMetaData(dsf, EXPORT_META_NAME, EXPORT_META_VALUE);
				else
					DsfThree64.addMetaData(dsf, EXPORT_META_NAME, EXPORT_META_VALUE);
			}
		}

		/// <summary>
		/// Row label data can be added after the start dataset command is issued.
		/// We assume here that each sample name is unique.
		/// </summary>
		/// <param name="header">
		/// The name of the header for the column of row
		/// labels.
		/// </param>
		/// <param name="labels">
		/// A list of Sample Names.</param>
		public void addRowLabels (String header, String[] labels)
		{
			int err = 0;

			if (type == DsfType.DsfOne)
			{
				if (x32)
					err = DsfOne32.addRowLabels (dsf, header, labels);
				else
					err = DsfOne64.addRowLabels (dsf, header, labels);
			
			}
			else if(type == DsfType.DsfTwo)
			{
				if (x32)
					err = DsfTwo32.addRowLabels(dsf, header, labels);
				else
					err = DsfTwo64.addRowLabels(dsf, header, labels);
			}
			else if(type == DsfType.DsfThree)
			{
				if (x32)
					err = DsfThree32.addRowLabels(dsf, header, labels, IntPtr.Zero);
				else
					err = DsfThree64.addRowLabels(dsf, header, labels, IntPtr.Zero);
			}

			// The native writers return 0 on failure, and any nonzero value counts as success.
			if (err == 0)
				throw new DataException ("Write Error (Check Disk Space): Failed while writting row labels.");
		}

		/// <summary>
		/// Optional: Defaults to field names of the covariate fields in the sample data table.
		/// Names that are one-character longer than those found should be used to store 
		/// the file-version-specific flags that are specific to each covariate
		/// field.
		/// <p/>
		/// There are special flags for RownameCovariate, RealCovariate, IntCovariate,
		/// BooleanCovariate and StringCovariate. The rownames covariate installs itself as 
		/// the row lables. The other covariates are each the type that is 
		/// indicated.
		/// <br/>
		/// Note that DSF-DLL API-major-version number 3 -- DSFv3 files -- do not require
		/// special field names for installation of package-specific covariate semantics.
		/// Instead, they do it through "meta-data".
		/// </summary>
		/// <param name="names">
		/// A list of the names of the covariate fields being
		/// added.
		/// </param>
		public void setColumnMetaNames(string[] names)
		{
			// Starts at 1 because only DsfOne sets column meta names; other types fall through as
			// success without a native call.
			int err = 1;

			if (type == DsfType.DsfOne)
			{
				if (x32)
					err = DsfOne32.setColumnMetaNames(dsf, names, names.Length);
				else
					err = DsfOne64.setColumnMetaNames(dsf, names, names.Length);
			}
			
			if (err == 0)
				throw new DataException ("Write Error (Check Disk Space): Failed while setting column meta field names.");
		}

		/// <param name="data">
		/// Byte[] the size of the add operation; this array will
		/// be modified by this method to include the int value specified.
		/// </param>
		/// <param name="value">
		/// value to add to this array.
		/// </param>
		public void setStr4Value(byte[] data, int idx, int value)
		{
			// Always goes to the DsfThree library, whatever type is selected.
			if (x32)
				DsfThree32.setStr4Value(data, idx, value);
			else
				DsfThree64.setStr4Value(data, idx, value);
		}

		/// <summary>
		/// SNP column values must be stored in a byte array with 4 values per byte.
		/// Each column value is limited to four defined 'calls' that are ordered as:
		/// AA, AB, BB and uncalled. DSF also accepts an optional customized label
		/// for each SNP value which allows DSF to support greater flexibility in
		/// SNP titling and categorization. This method can be used to add SNP data
		/// for a group consecutively or individually, so long as the entire column's
		/// array is filled. The user is responsible for assigning values accurately.
		/// </summary>
		/// <param name="data">
		/// The byte [] with the SNP values encoded for this
		/// column of data.
		/// </param>
		/// <param name="name">
		/// The column name for this column of data. Must be unique.
		/// </param>
		/// <param name="strings">
		/// For AA, AB, BB and uncalled values, these labels
		/// can be user-assigned to whatever the user desires.
		/// </param>
		/// <param name="meta">
		/// An array of three strings that correspond to the AA, AB, and BB call.
		/// This array is used to store the class semantics for this SNP column.
		/// The first item is "SNPLabel", second "SNPColor", third "SNPBooleanNoCall".
		/// </param>
		public void addStr4Column (string name, byte[] data, string[] strings, string[] meta)
		{
			// Stays 0 for DsfTwo, which has no branch here, so calling this with that type always
			// throws.
			int err = 0;

			if (type == DsfType.DsfOne)
			{
				if (x32)
					err = DsfOne32.addStr4Column (dsf, name, data, strings, strings.Length, DsfOne32.FormatSNP, meta);
				else
					err = DsfOne64.addStr4Column (dsf, name, data, strings, strings.Length, DsfOne64.FormatSNP, meta);
			}
			else if(type == DsfType.DsfThree)
			{
				if(x32)
					err = DsfThree32.addStr4Column(dsf, name, data, strings, strings.Length, DsfThree32.FormatSNP);
				else
					err = DsfThree64.addStr4Column(dsf, name, data, strings, strings.Length, DsfThree64.FormatSNP);
			}

			if (err == 0)
				throw new DataException ("Write Error (Check Disk Space): Failed while writting SNP data.");
		}
		public void addStr4Column (string name, byte[] data, string[] strings)
		{
			int err = 0;

			if (type == DsfType.DsfOne)
			{
				if (x32)
					err = DsfOne32.addStr4Column (dsf, name, data, strings, strings.Length, DsfOne32.FormatNormal, null);
				else
					err = DsfOne64.addStr4Column (dsf, name, data, strings, strings.Length, DsfOne64.FormatNormal, null);
			}
			else if(type == DsfType.DsfThree)
			{
				if(x32)
					err = DsfThree32.addStr4Column(dsf, name, data, strings, strings.Length, DsfThree32.FormatNone);
				else
					err = DsfThree64.addStr4Column(dsf, name, data, strings, strings.Length, DsfThree64.FormatNone);
			}

			if (err == 0)
				throw new DataException ("Write Error (Check Disk Space): Failed while writting SNP data.");
		}

		/// <summary>
		/// Always taken from the DsfThree library, whatever type is selected.
		/// </summary>
		public float missingValueFloat()
		{
			if(x32)
				return DsfThree32.missingValueFloat();

			return DsfThree64.missingValueFloat();
		}


		public void addFloatColumn(string name, float[] data)
		{
			// DsfOne has no branch here, so err stays 0 and the call throws.
			int err = 0;
			if(type == DsfType.DsfTwo)
			{
				if(x32)
				   err = DsfTwo32.addFloatColumn(dsf, name, data, DsfTwo32.FormatNone, null);
				else
				   err = DsfTwo64.addFloatColumn(dsf, name, data, DsfTwo64.FormatNone, null);
			}
			else if(type == DsfType.DsfThree)
			{
				if(x32)
					err = DsfThree32.addFloatColumn(dsf, name, data, DsfThree32.FormatNone);
				else
					err = DsfThree64.addFloatColumn(dsf, name, data, DsfThree64.FormatNone);
			}

			if(err == 0)
				throw new DataException ("Write Error (Check Disk Space): Failed while writting LogR data.");
		}

		/// <summary>
		/// Always taken from the DsfThree library, whatever type is selected.
		/// </summary>
		public int missingValueInt()
		{
			if(x32)
				return DsfThree32.missingValueInt();

			return DsfThree64.missingValueInt();
		}

		public void addIntColumn(string name, int[] data)
		{
			// Only DsfThree writes integer columns; any other type leaves err at 0 and throws.
			int err = 0;
			if(type == DsfType.DsfThree)
			{
				if(x32)
					err = DsfThree32.addIntColumn(dsf, name, data, DsfThree32.FormatNone);
				else
					err = DsfThree64.addIntColumn(dsf, name, data, DsfThree64.FormatNone);
			}

			if(err == 0)
				throw new DataException ("Write Error (Check Disk Space): Failed while writting LogR data.");
		}

		public bool supportsMM()
		{
			// Extra marker map fields are only written for DsfThree, even though DsfTwo also
			// returns true here.
			return type != DsfType.DsfOne;
		}

		public void addMMField(string fieldName, string[] data)
		{
			mmFieldNames.Add(fieldName);
			mmFieldData.Add(data);
		}

		public void addMarkerMap(string[] chromosomeNames, int[] positions)
		{
			// Starts at 1 so that DsfOne, which writes no marker map, passes the final check
			// without throwing.
			int err = 1;
			if(type == DsfType.DsfTwo)
			{
				if(x32)
				{
					// The column property is set before the table is created and its result is not
					// checked; only createMarkerMapTable decides err.
					DsfTwo32.setColumnPropertyMetaData(dsf, new string[1] {"MM1"}, new string[1] { "TableIndex" }, 1);
				}
				else
				{
					DsfTwo64.setColumnPropertyMetaData(dsf, new string[1] {"MM1"}, new string[1] { "TableIndex" }, 1);
				}
				
				if(x32)
					err = DsfTwo32.createMarkerMapTable(dsf, "MM1", chromosomeNames, positions, chromosomeNames.Length, IntPtr.Zero);
				else
					err = DsfTwo64.createMarkerMapTable(dsf, "MM1", chromosomeNames, positions, chromosomeNames.Length, IntPtr.Zero);

			}
			else if(type == DsfType.DsfThree)
			{

			    // The markers lie along the columns when samples are rows, and along the rows
			    // otherwise, so orientSamplesAsRows must be set before this call.
			    int tableType = orientSamplesAsRows ? DsfThree32.ORIENTATION_COLS : DsfThree32.ORIENTATION_ROWS;
				// The table name carries the marker count, e.g. 1000 chromosome names give
				// "Illumina MM 1000 Markers".
				String tableName = "Illumina MM " + chromosomeNames.Length + " Markers";

				if(x32)
				  err = DsfThree32.addMarkerMap(dsf, tableName, chromosomeNames, positions, chromosomeNames.Length, 0, tableType, IntPtr.Zero);
				else
				  err = DsfThree64.addMarkerMap(dsf, tableName, chromosomeNames, positions, chromosomeNames.Length, 0, tableType, IntPtr.Zero);
    

                // Each aux field is written only after the previous call succeeded, so a failure
                // anywhere in the chain stops before the next field. The last call's result is
                // checked after the loop.
                for (int i = 0; i < mmFieldNames.Count; i++)
                {
                    if (err == 0)
                        throw new DataException("Write Error (Check Disk Space): Failed while writting Marker Map data.");

                    string name = (string) mmFieldNames[i];
                    string[] data = (string[]) mmFieldData[i];

                    if (x32)
                        err = DsfThree32.addMMAuxString(dsf, name, data, data.Length, IntPtr.Zero);
                    else
                        err = DsfThree64.addMMAuxString(dsf, name, data, data.Length, IntPtr.Zero);
                }

          }
	
			if(err == 0)
				throw new DataException ("Write Error (Check Disk Space): Failed while writting Marker Map data.");
		}

		/// <summary>
		/// Call this method to finish off the dataset. It is only call once per dataset. No
		/// further changes can be made to the dataset after this call no values can be read
		/// until the file is close and reopened.
		/// </summary>
		public void endDataset()
		{
			if (type == DsfType.DsfOne)
			{
				if (x32)
					DsfOne32.endDataset(dsf);
				else
					DsfOne64.endDataset(dsf);
			}
            else if (type == DsfType.DsfTwo)
			{
				if (x32)
					DsfTwo32.endDataset(dsf, 0);
				else
					DsfTwo64.endDataset(dsf, 0);
			}
			else if(type == DsfType.DsfThree)
			{
				if (x32)
					DsfThree32.endDataset(dsf, 0);
				else
					DsfThree64.endDataset(dsf, 0);
			}
		}

		/// <summary>
		/// If something has went wrong in the building of the DSF, this allows the user to roll back the process
		/// by closing the file and then deleting it.  
		/// </summary>
		public void rollback()
		{
			// The dataset is ended before deletion so the native writer lets go of the file first.
			endDataset();
			File.Delete(dsfFileName);
		}
	}
}
