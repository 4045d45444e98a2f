/*
 * Exports genotype and intensity data from the host report framework into separate DSF files, one
 * per data type the user picks, plus a samples file. GenerateReport first collects the distinct
 * chromosomes of included SNPs and the included samples, then shows the options dialog.
 * getSnpColList then fixes the export row order (selected chromosomes, then ascending position)
 * and builds a reverse index from host SNP index to export row. Each builder is then filled sample
 * by sample, with markers as rows, and closed after its marker map is written. The static marker
 * count is reset and then filled by getSnpColList, and every later array size depends on it. The
 * host's report file is always rewritten with a status or error text.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using Illumina.GenomeStudio.Reports;
using System.Windows.Forms;
using ElsaLin.DSF;
using System.Data;
namespace ElsaLin.Plugins {
	/// <summary>
	/// A report plugin whose GenerateReport is the entry point; the private static helpers below
	/// share the numMarkers count and the strandT buffer.
	/// </summary>
	public class DsfReportPlugin : Illumina.GenomeStudio.Reports.ReportPlugin {
		/// <summary>
		/// Number of exported markers (included SNPs on selected chromosomes). GenerateReport sets
		/// it to 0, getSnpColList adds to it, and buffer sizes, byte counts and progress buckets
		/// elsewhere are all derived from it.
		/// </summary>
		private static int numMarkers;

		/// <summary>
		/// Orders chromosome names so that numeric names come first in numeric order and the rest
		/// follow in string order. For example, "10", "2", "X", "MT" sorts to "2", "10", "MT", "X".
		/// </summary>
		private class ChromoComparator : IComparer {
			int IComparer.Compare(object x, object y) {
				string chromNameX = (string)x;
				string chromNameY = (string)y;

				char firstCharX = chromNameX[0];
				char firstCharY = chromNameY[0];

				// Both names start with a digit, so the whole names are parsed as integers; this
				// keeps "2" before "10", which a string comparison would reverse.
				if (( Char.IsDigit(firstCharX) && Char.IsDigit(firstCharY)) ) {
					int chromIndexX = Convert.ToInt32(chromNameX);
					int chromIndexY = Convert.ToInt32(chromNameY);

					if (chromIndexX < chromIndexY)
						return -1;
					else if (chromIndexX == chromIndexY)
						return 0;
					else
						return 1;
				}

				//Digits should sort before letters
				if (Char.IsDigit(firstCharX) && Char.IsLetter(firstCharY))
					return -1;
				if (Char.IsLetter(firstCharX) && Char.IsDigit(firstCharY))
					return 1;

				// Reached when both names start with letters, or when either starts with something
				// that is neither a digit nor a letter.
				return chromNameX.CompareTo(chromNameY);
			}
		}

		/// <summary>
		/// One exported SNP: its host SNP index plus its location. It sorts by position only, which
		/// is enough because each list being sorted holds a single chromosome.
		/// </summary>
		private class SnpData : IComparable {
			public readonly string chromosome;
			public readonly int position;
			public readonly int index;
			public SnpData(int index, string chromosome, int position) {
				this.index = index;
				this.chromosome = chromosome;
				this.position = position;
			}
			/// <summary>
			/// Ascending by position; equal positions compare as 0, so their relative order after
			/// ArrayList.Sort is not fixed.
			/// </summary>
			int IComparable.CompareTo(object obj) {
				SnpData sd = (SnpData)obj;
				if ( position < sd.position )
					return -1;
				else if ( position > sd.position )
					return 1;
				else
					return 0;
			}
		}

		public override string Author {
			get {
				return "";
			}
		}

		public override string Company {
			get {
				return "ElsaLin Inc.";
			}
		}

		public override string CreateDate {
			get {
				return "Mar 23, 2010";
			}
		}

		public override string Description {
			get {
				return "Export to a DSF file which can be imported into ElsaLin's SNP & Variation Suite";
			}
		}

		public override string Name {
			get {
				return "ElsaLin DSF Export";
			}
		}

		public override string Url {
			get {
				return "http://elsalin.com";
			}
		}

		public override string Version {
			get {
				return "4.1";
			}
		}

		/// <summary>
		/// Display label of a data type, used in dataset descriptions and the status text; any
		/// value not listed yields an empty string.
		/// </summary>
		public string asString(OutputData outputData) {
			switch (outputData) {
				case OutputData.SNP:
					return "Genotype";
				case OutputData.LogR:
					return "LogR";
				case OutputData.BAllele:
					return "B Allele";
				case OutputData.CNV:
					return "CNV";
				case OutputData.XY:
					return "XY";
				case OutputData.XYRaw:
					return "XY Raw";
			}
			return "";
		}
		/// <summary>
		/// File name suffix of a data type, e.g. "B Allele" becomes "BAllele" and "XY Raw" becomes
		/// "XYRaw", giving names like proj_BAllele.dsf.
		/// </summary>
		public string asSuffix( OutputData outputData ) {
			return asString( outputData ).Replace( " ", "" );
		}
		/// <summary>
		/// Runs the whole export. It deletes and later rewrites the host's report file, writes one
		/// DSF per chosen data type and one samples DSF, and on any exception rolls back the
		/// per-type builders and writes the error into the report file instead.
		/// </summary>
		public override void GenerateReport(IReportInformation reportData) {
			string reportOutputPath = reportData.Filename;
			// Drops the last four characters (the extension and its dot) so the result can be used
			// as a prefix. For example, C:\out\proj.txt gives C:\out\proj.
			string initialOutputPath = reportData.Filename.Substring(0, reportData.Filename.Length - 4);

			string outputPrefix;
			// projName is the bare file name without folder or extension; with C:\out\proj.txt,
			// fileNameStart points after the last backslash and projName is "proj".
			int fileNameStart = reportData.Filename.LastIndexOf('\\') + 1;
			int nameLength = reportData.Filename.Substring(fileNameStart).Length - 4;
			string projName = reportData.Filename.Substring(fileNameStart, nameLength);
			
			ArrayList allChromosomes = getAllChromosomes(reportData);
			// The host gives chromosomes in Hashtable key order, which is unordered, so they are
			// sorted before the dialog lists them.
			allChromosomes.Sort(new ChromoComparator());

			int numSamples;
			int numMales;
			int numFemales;
			int numUnknown;
			ArrayList includedSamples = getSampleList(reportData, out numSamples, out numMales, out numFemales, out numUnknown);
			
			// The same form object serves as the concrete dialog and as IReportDialog, which is
			// used to read the output name and the chosen chromosomes.
			OutputOptions form = new OutputOptions(allChromosomes);
			IReportDialog reportDialog = form;
			form.setSampleString(string.Format("{0} samples. {1} males. {2} females. {3} unknown", numSamples, numMales, numFemales, numUnknown));
			reportDialog.setOutputFileName(initialOutputPath);
			DialogResult result = form.ShowDialog();

			//Doesn't seem like GenomeStudio deletes the report file so do this manually
			if (File.Exists(reportOutputPath)) {
				File.Delete(reportOutputPath);
			}

			// A cancelled dialog still leaves a report file, holding only the cancellation
			// message.
			if (result.Equals(DialogResult.Cancel)) {
				writeReport(reportOutputPath, "Export Cancelled by User");
				return;
			}

			try {
				int index = initialOutputPath.LastIndexOf('\\');
				outputPrefix = initialOutputPath.Substring(index + 1);
			} catch ( Exception e ) {
				MessageBox.Show("Error: " + e.Data + " " + e.Message);
				writeReport(reportOutputPath, "Error: " + e.Data + " " + e.Message);
				return;
			}

			reportData.UpdateProgressMessage("Preparing markers for export to " + outputPrefix);
			
			//Get Snp specific profile data: chrom, position, snpName
			IGenomeStudioTable studioTable = reportData.GetTableInformation();
			
			//Two tables to access data
			string snpTableKey = "Full Data Table";
			string sampleTableKey = "Sample Table";
			
			//Independent Columns Indices
			studioTable.IndependentColumnIndex(snpTableKey, "Chr");
			int genderSampLevelIdx = studioTable.IndependentColumnIndex(sampleTableKey, "Gender");
			studioTable.IndependentColumnIndex(sampleTableKey, "Call Rate");
			
			//Sub Column Indices
			int logRSubColIdx = studioTable.SubColIndex(snpTableKey, "Log R Ratio");
			studioTable.SubColIndex(snpTableKey, "Theta");
			studioTable.SubColIndex(snpTableKey, "R");
			int gType = studioTable.SubColIndex(snpTableKey, "GType");
			int X = studioTable.SubColIndex(snpTableKey, "X");
			int Y = studioTable.SubColIndex(snpTableKey, "Y");
			int rawX = studioTable.SubColIndex(snpTableKey, "X Raw");
			int rawY = studioTable.SubColIndex(snpTableKey, "Y Raw");
			//BeadChip v3 columns
			int bAlleleSnpLevelIdx = studioTable.SubColIndex(snpTableKey, "B Allele Freq");
			int cnvSnpLevelIdx = studioTable.SubColIndex(snpTableKey, "CNV Value");
			
			// Sample columns are addressed as i + superColIndex, so sample row i is taken to sit i
			// super columns after the first one.
			string superKey = studioTable.SuperColumnNames(snpTableKey)[0];
			int superColIndex = studioTable.SuperColumnIndex( snpTableKey, superKey );
						
			// Names of the 2-bit genotype codes 0 to 3 returned by determineGenotype, so code 1
			// reads as "A_B".
			string[] gNames = { "A_A", "A_B", "B_B", "?_?" };

			ArrayList exportDataList = new ArrayList();
			try {
				ArrayList selectedChromosomes = reportDialog.getWantedChromosomes();
				// Must be reset before getSnpColList, which only adds to it.
				numMarkers = 0;

				// Filled by getSnpColList so that each host SNP index maps to its row in the
				// sorted export: chromosomes in selection order, then ascending position. Excluded
				// SNPs and those of other chromosomes map to -1 and are skipped.
				int[] reverseIndex;		//(SNP Index of entire set) = index into array of values to output
				string[] snpNames;
				Hashtable buckets = getSnpColList(reportData, selectedChromosomes, out reverseIndex, out snpNames);
				// Genotypes pack four 2-bit codes per byte, so this is the ceiling of
				// numMarkers/4. For example, 10 markers need 2 + 1 = 3 bytes.
				int numMarkerBytes = numMarkers/4 + (numMarkers%4 == 0 ? 0 : 1);

				byte[] genotypes = null;
				float[] logRs = new float[numMarkers];
				float[] bAlleleFreqs = new float[numMarkers];
				int[] xRaw = null;
				int[] yRaw = null;
				// Replaced by each builder's own missing value below; NaN readings are written as
				// this value.
				float missingValueFloat = float.MinValue;

				reportData.UpdateProgressMessage("Writing output to " + outputPrefix);

				// Opens one builder per chosen data type. Each gets the same marker row labels in
				// export order, and any existing file of the same name is deleted first.
				foreach (OutputData datatype in form.exportList()) {
					ExportData data = new ExportData();
					data.output = datatype;
					data.fileName = initialOutputPath + "_" + asSuffix( datatype ) + ".dsf";
					if ( File.Exists(data.fileName) ) {
						File.Delete(data.fileName);
					}

					string dsfDescription = projName + " " + asString(datatype);
					data.builder = new DsfBuilder();
					data.builder.type = DsfBuilder.DsfType.DsfThree;
					data.builder.orientSamplesAsRows = false;
					data.builder.startDataset( data.fileName, dsfDescription, numMarkers );
					data.builder.addRowLabels( "Markers", snpNames );

					// Overwritten on each pass, so the value from the last builder opened is the
					// one used for all types.
					missingValueFloat = data.builder.missingValueFloat();

					exportDataList.Add(data);
					
					// Only the types that need their own buffers allocate them; the float types
					// share logRs (and bAlleleFreqs for Y).
					if ( datatype == OutputData.SNP )
						genotypes = new byte[numMarkerBytes];
					if ( datatype == OutputData.XYRaw ) {
						xRaw = new int[numMarkers];
						yRaw = new int[numMarkers];
					}
				}

				snpNames = null;	//Save some memory

				reportData.UpdateProgressPercent(0);
				// One progress step per sample and data type. For example, 50 samples and 3 types
				// give 150 steps, and after 75 of them the bar reads 50.
				int totalOperations = ( numSamples * exportDataList.Count );
				int current = 0;
				int lastPercentageRecorded = 0;

				// Outer loop over samples, inner over data types, so each builder receives one
				// column per sample (two for XY and XY Raw) in the same sample order.
				foreach (int i in includedSamples) {
					string sampleName = reportData.GetSampleData(i).SampleID;
					
					foreach (ExportData data in exportDataList) {
						if (data.output == OutputData.SNP) {
							// The returned array is indexed by host SNP index j. reverseIndex maps
							// j to its export row, and -1 skips SNPs that are excluded or on
							// unselected chromosomes.
							string[] genotypeString = (string[]) studioTable.SubColumnValue(snpTableKey, i + superColIndex, gType);
							
							//Clear this2bit position before we try to set it as it would otherwise keep any value it had set before
							//when we only change the bot bit below
							genotypes[numMarkerBytes - 1] = 0;
						
							// Every export row is the target of exactly one host index, so the
							// packed buffer is fully rewritten for each sample before it is added.
							for (int j = 0; j < genotypeString.Length; j++) {
								if ( reverseIndex[j] < 0 )
									continue;
								int correctedSnpIndex = reverseIndex[j];
								data.builder.setStr4Value( genotypes, correctedSnpIndex, determineGenotype(genotypeString[j]) );
							}
							data.builder.addStr4Column( sampleName, genotypes, gNames, null );
						}
						
						if (data.output == OutputData.LogR) {
							float[] logRFloats = (float[]) studioTable.SubColumnValue(snpTableKey, i + superColIndex, logRSubColIdx);

							for (int j = 0; j < logRFloats.Length; j++) {
								if ( reverseIndex[j] < 0 )
									continue;
								int correctedSnpIndex = reverseIndex[j];
								
								if ( !Single.IsNaN( logRFloats[j] ) )
									logRs[correctedSnpIndex] = logRFloats[j];
								else
									logRs[correctedSnpIndex] = missingValueFloat;
							}
							data.builder.addFloatColumn( sampleName, logRs );
						}
						// Reuses the logRs buffer; this is possible because every export row is
						// overwritten before addFloatColumn copies the values out.
						if (data.output == OutputData.BAllele) {
							float[] bAlleleFloats = (float[]) studioTable.SubColumnValue(snpTableKey, i + superColIndex, bAlleleSnpLevelIdx);

							for (int j = 0; j < bAlleleFloats.Length; j++) {
								if ( reverseIndex[j] < 0 )
									continue;
								int correctedSnpIndex = reverseIndex[j];
								
								if ( !Single.IsNaN( bAlleleFloats[j] ) )
									logRs[correctedSnpIndex] = bAlleleFloats[j];
								else
									logRs[correctedSnpIndex] = missingValueFloat;
							}
							data.builder.addFloatColumn( sampleName, logRs );
						}
						if (data.output == OutputData.CNV) {
							float[] cnvFloats = (float[]) studioTable.SubColumnValue(snpTableKey, i + superColIndex, cnvSnpLevelIdx);

							for (int j = 0; j < cnvFloats.Length; j++) {
								if ( reverseIndex[j] < 0 )
									continue;
								int correctedSnpIndex = reverseIndex[j];
								
								if ( !Single.IsNaN( cnvFloats[j] ) )
									logRs[correctedSnpIndex] = cnvFloats[j];
								else
									logRs[correctedSnpIndex] = missingValueFloat;
							}
							data.builder.addFloatColumn( sampleName, logRs );
						}
						// Writes two columns per sample under the same sample name, X first and
						// then Y, using logRs and bAlleleFreqs as the two buffers.
						if (data.output == OutputData.XY) {
							float[] xFloats = (float[]) studioTable.SubColumnValue(snpTableKey, i + superColIndex, X);
							float[] yFloats = (float[]) studioTable.SubColumnValue(snpTableKey, i + superColIndex, Y);

							for (int j = 0; j < xFloats.Length; j++) {
								if ( reverseIndex[j] < 0 )
									continue;
								int correctedSnpIndex = reverseIndex[j];

								if ( !Single.IsNaN( xFloats[j] ) )
									logRs[correctedSnpIndex] = xFloats[j];
								else
									logRs[correctedSnpIndex] = missingValueFloat;

								if ( !Single.IsNaN( yFloats[j] ) )
									bAlleleFreqs[correctedSnpIndex] = yFloats[j];
								else
									bAlleleFreqs[correctedSnpIndex] = missingValueFloat;
							}
							data.builder.addFloatColumn( sampleName, logRs );	//X
							data.builder.addFloatColumn( sampleName, bAlleleFreqs ); //Y
						}
						// Raw intensities are integers and are copied as they are, with no
						// missing-value substitution.
						if (data.output == OutputData.XYRaw) {
							int[] xRawInts = (int[])studioTable.SubColumnValue(snpTableKey, i + superColIndex, rawX);
							int[] yRawInts = (int[])studioTable.SubColumnValue(snpTableKey, i + superColIndex, rawY);
							for (int j = 0; j < xRawInts.Length; j++) {
								if (reverseIndex[j] < 0)
									continue;
								int correctedSnpIndex = reverseIndex[j];
								xRaw[correctedSnpIndex] = xRawInts[j];
								yRaw[correctedSnpIndex] = yRawInts[j];
							}
							data.builder.addIntColumn(sampleName, xRaw);
							data.builder.addIntColumn(sampleName, yRaw);
						}

						current++;
                        // The percentage is recomputed after every step; with
                        // lastPercentageRecorded staying at 0, an update is sent whenever the
                        // ratio is above 0.
                        if ( (((double) current)/((double) totalOperations)*100 > lastPercentageRecorded) ) {
							reportData.UpdateProgressPercent((int) ((((double) current)/((double) totalOperations))*100.0));
                        }
					}
				}

				//Output marker map
				reportData.UpdateProgressMessage("Writing Marker Map...");
				reportData.UpdateProgressPercent(0);

				// Chromosome and position arrays are built in the same order getSnpColList used
				// for reverseIndex and snpNames, so map entry k describes row k of every file.
				string[] mapChroms = new string[numMarkers];
				int[] mapPositions = new int[numMarkers];
				int mapIndex = 0;
				foreach (string chrom in selectedChromosomes) {
					ArrayList snpList = (ArrayList)buckets[chrom];
					foreach (SnpData snp in snpList) {
						mapChroms[mapIndex] = snp.chromosome;
						mapPositions[mapIndex] = snp.position;
						mapIndex++;
					}
				}
				// Genotype files also get three strand fields, each entry in the form "[A/G]" from
				// addStrandInfo. Every builder then gets the marker map and is closed with
				// endDataset.
				foreach (ExportData data in exportDataList) {
					if (data.output == OutputData.SNP) {
						string[] mapTopStrand = new string[numMarkers];
						string[] mapFwdStrand = new string[numMarkers];
						string[] mapDesignStrand = new string[numMarkers];
						mapIndex = 0;
						foreach (string chrom in selectedChromosomes) {
							ArrayList snpList = (ArrayList)buckets[chrom];
							foreach (SnpData snp in snpList) {
								LocusReportData snpReport = reportData.GetSNPData(snp.index);
								addStrandInfo(snpReport, mapIndex, mapTopStrand, mapFwdStrand, mapDesignStrand);
								mapIndex++;
							}
						}
						data.builder.addMMField("Top Strand", mapTopStrand);
						data.builder.addMMField("Forward Strand", mapFwdStrand);
						data.builder.addMMField("Design Strand", mapDesignStrand);
				   	}
					data.builder.addMarkerMap(mapChroms, mapPositions);
					data.builder.endDataset();
				}

				//Output Samples
				string samplesDsfFname = initialOutputPath + "_Samples.dsf";
				if ( File.Exists( samplesDsfFname ) ) {
					File.Delete( samplesDsfFname );
				}
				DsfBuilder samplesBuilder = new DsfBuilder();
				samplesBuilder.type = DsfBuilder.DsfType.DsfThree;
				// Unlike the data files, this file has samples as rows and a single gender column.
				samplesBuilder.orientSamplesAsRows = true;
				
				samplesBuilder.startDataset( samplesDsfFname, projName + " Samples", numSamples );

				string[] sampleLabels = new string[includedSamples.Count];
				// The same ceiling-of-quarter byte count, now for samples. For example, 5 samples
				// need 2 bytes.
				numMarkerBytes = numSamples/4 + (numSamples%4 == 0 ? 0 : 1);

				byte[] sampleGender = new byte[numMarkerBytes];
				sampleGender[numMarkerBytes - 1] = 0;
				{
					int index = 0;
					foreach (int i in includedSamples) {
						sampleLabels[index] = reportData.GetSampleData(i).SampleID;

						// Only the first letter of the gender value is checked, upper-cased, so
						// "male" and "M" both give M.
						string gender = ((string) studioTable.IndependentColumnValue(sampleTableKey, i, genderSampLevelIdx)).Substring(0, 1).ToUpper();
						int genderCode;
						// The codes 0, 1 and 2 index into genderNames below, giving "M", "F" and "?".
						if (gender == "M")
							genderCode = 0;
						else if (gender == "F")
							genderCode = 1;
						else
							genderCode = 2;
						samplesBuilder.setStr4Value(sampleGender, index, genderCode);
						index++;
					}
				}
				string[] genderNames = {"M","F","?"};
				
				samplesBuilder.addRowLabels("Samples", sampleLabels);
				samplesBuilder.addStr4Column("Gender", sampleGender, genderNames, null);
				samplesBuilder.endDataset();
			}
			catch (Exception e) {
				// Undoes the per-type builders; this is also reached for a DataException thrown by
				// determineGenotype on an unknown genotype.
				foreach (ExportData data in exportDataList) {
					if (data.builder != null) {
						data.builder.rollback();
					}
				}
				MessageBox.Show("Error: " + e.Message);
				writeReport(reportOutputPath, "Error: " + e.Data + " " + e.Message);
				return;
			}

			//Write final output information
			string files = "";
			string status = "";
			// Builds one success line per file written, plus a comma-separated list of the file
			// names for the final progress message.
			foreach (ExportData data in exportDataList) {
				status += string.Format("Successfully exported {0} markers and {1} samples to {2} with {3} data.\r\n", numMarkers, includedSamples.Count, data.fileName, asString(data.output));
				if (files.Length > 0)
					files += ", ";
				files += data.fileName;
			}
			status += "\r\n\r\nYou can open this file from SVS by using the \"Import->ElsaLin DSF\" menu from the project window.";
			writeReport(reportOutputPath, status);
			reportData.UpdateProgressMessage("Done writing output to " + files);
		}

		/// <summary>
		/// Replaces the whole file content with the given text, because append is false.
		/// </summary>
		private static void writeReport(string filename, String output) {
			using (TextWriter writer = new StreamWriter(filename, false) ) {
				writer.WriteLine(output);
			}
		}

		/// <summary>
		/// Collects the distinct chromosome names of included SNPs, using the Hashtable keys as a
		/// set. The order of the returned list is not fixed, so callers sort it.
		/// </summary>
		private static ArrayList getAllChromosomes(IReportInformation reportData) {
			Hashtable allChromes = new Hashtable();
			for (int i = 0; i < reportData.NumberOfSNPs; i++) {
				if (reportData.SNPIncluded(i) && !allChromes.Contains(reportData.GetSNPData(i).Chromosome))
					allChromes.Add(reportData.GetSNPData(i).Chromosome, 0);
			}
			return new ArrayList(allChromes.Keys);
		}

		/// <summary>
		/// Groups included SNPs of the wanted chromosomes into one list per chromosome, sorted by
		/// position, and adds their count to numMarkers. It also outputs reverseIndex (host SNP
		/// index to export row, or -1) and snpNames in export order. For example, if chromosome "1"
		/// holds SNPs 7 at position 500 and 3 at position 900, and "2" holds SNP 5, the results are
		/// reverseIndex[7]=0, [3]=1 and [5]=2. A chromosome listed twice makes Hashtable.Add throw.
		/// </summary>
		private static Hashtable getSnpColList(IReportInformation reportData, ArrayList wantedChromoList, out int[] reverseIndex, out string[] snpNames) {
			Hashtable buckets = new Hashtable();
			Hashtable goodChromIndicator = new Hashtable();
			foreach (string chrom in wantedChromoList) {
				ArrayList snpList = new ArrayList();
				buckets.Add(chrom, snpList);
				goodChromIndicator.Add(chrom, 0);
			}

			// Excluded SNPs and SNPs on unselected chromosomes are never bucketed, so they keep -1
			// in reverseIndex.
			for (int i = 0; i < reportData.NumberOfSNPs; i++) {
				if ( !reportData.SNPIncluded(i) )
						continue;
				LocusReportData locusData = reportData.GetSNPData(i);
				if (goodChromIndicator.Contains(locusData.Chromosome)) {
					SnpData snpData = new SnpData(i, locusData.Chromosome, locusData.ChromosomePosition);
					ArrayList snpList = (ArrayList)buckets[locusData.Chromosome];
					snpList.Add(snpData);
					numMarkers++;
				}
			}
		
			//Sort all the lists
			foreach (string chrom in wantedChromoList) {
				ArrayList snpList = (ArrayList)buckets[chrom];
				snpList.Sort();
			}
			
			//build the inverse of this array index function, snp index to export array index function
			reverseIndex = new int[reportData.NumberOfSNPs];
			for (int i = 0; i < reverseIndex.Length; i++)
				reverseIndex[i] = -1;
			snpNames = new string[numMarkers];
			int mappedIndex = 0;
			foreach (string chrom in wantedChromoList) {
				ArrayList snpList = (ArrayList)buckets[chrom];
				foreach (SnpData snp in snpList) {
					LocusReportData snpReport = reportData.GetSNPData(snp.index);
					snpNames[mappedIndex] = snpReport.Name;
					reverseIndex[snp.index] = mappedIndex++;
				}
			}

			return buckets;
		}
		
		/// <summary>
		/// Returns the host row indices of included samples, in row order, and counts them by the
		/// first letter of their gender: M, F, or anything else as unknown.
		/// </summary>
		private static ArrayList getSampleList(IReportInformation reportData, out int numSamples, out int numMales, out int numFemales, out int numUnknown) {
			numSamples = 0;
			numMales = 0;
			numFemales = 0;
			numUnknown = 0;

			string sampleTableKey = "Sample Table";
			IGenomeStudioTable studioTable = reportData.GetTableInformation();
			ISampleTable sampleTable = reportData.GetSampleTableInformation();
		
			//Independent Columns Indices
			int genderSampLevelIdx = studioTable.IndependentColumnIndex(sampleTableKey, "Gender");
			ArrayList includedSamples = new ArrayList();

			for (int j = 0; j < sampleTable.NumberOfRows(); j++) {
				if ( !reportData.SampleIncluded(j) )
					continue;
				includedSamples.Add(j);
				numSamples += 1;
				string genderTemp = ((string) studioTable.IndependentColumnValue(sampleTableKey, j, genderSampLevelIdx)).Substring(0, 1).ToUpper();
				if (genderTemp == "M") {
					numMales += 1;
				}
				else if (genderTemp == "F") {
					numFemales += 1;
				}
				else {
					numUnknown += 1;
				}
			}
			return includedSamples;
		}

		/// <summary>
		/// Writes Log R values with one column per marker, named after the SNP and holding a value
		/// for each included sample. NaN is replaced by the builder's missing value.
		/// </summary>
		private static void outputLogRData(IReportInformation reportData, DsfBuilder builder, ArrayList includedSamples, Hashtable buckets, ArrayList wantedChromoList) {
			IGenomeStudioTable snpTableInfo = reportData.GetSNPTableInformation();
			float score;
			float bucketSize = numMarkers / 100.0f;
			float currentCount = 0;
			float[] fscores = new float[includedSamples.Count];

			IGenomeStudioTable tableFull = reportData.GetTableInformation();

			int [] indSampLocus = new int [includedSamples.Count];
			for (int i = 0; i < includedSamples.Count; i++) {
				// Super columns are looked up by name, with sample numbers counted from 1, so host
				// row 0 is "Sample 1".
				string superColumnName = string.Format("Sample {0}", (int)includedSamples[i] + 1);
				indSampLocus[i] = tableFull.SuperColumnIndex("Full Data Table", superColumnName);
			}
			int subColLocus = tableFull.SubColIndex("Full Data Table", "Log R Ratio");

			foreach (string chrom in wantedChromoList) {
				ArrayList snpList = (ArrayList)buckets[chrom];
				int tempCounter = 0;
				foreach (SnpData snp in snpList) {
					// Post-increment means the check fires on the 101st SNP of each chromosome and
					// then every 101 SNPs. The percent is currentCount / (numMarkers/100); for
					// example, 1000 markers give buckets of 10, so 100 markers done shows 10.
					if (tempCounter++ == 100) {
						reportData.UpdateProgressPercent((int)(currentCount / bucketSize));
						tempCounter = 0;
					}
						
					for (int i = 0; i < includedSamples.Count; i++) {
						score = (float)tableFull.ColumnValue("Full Data Table", snp.index, indSampLocus[i], subColLocus);
						if ( !Single.IsNaN( score ) ) {
							fscores[i] = score;
						} else {
							fscores[i] = builder.missingValueFloat();
						}
					}
					LocusReportData snpReport = reportData.GetSNPData(snp.index);
					builder.addFloatColumn(snpReport.Name, fscores);
					currentCount++;
				}
			}
		}

		/// <summary>
		/// Writes Log R with one column per sample across all markers in export order. The marker
		/// names are collected while the first sample is processed and added as row labels at the
		/// end.
		/// </summary>
		private static void outputLogRDataTransposed(IReportInformation reportData, DsfBuilder builder, ArrayList includedSamples, Hashtable buckets, ArrayList wantedChromoList) {
			int numSamples = includedSamples.Count;
			float score;
			float bucketSize = numMarkers * numSamples / 100.0f;
			float currentCount = 0;
			float[] fscores = new float[numMarkers];
			
			IGenomeStudioTable tableFull = reportData.GetTableInformation();

			int [] indSampLocus = new int [includedSamples.Count];
			for (int i = 0; i < includedSamples.Count; i++) {
				string superColumnName = string.Format("Sample {0}", (int)includedSamples[i] + 1);
				indSampLocus[i] = tableFull.SuperColumnIndex("Full Data Table", superColumnName);
			}
			int subColLocus = tableFull.SubColIndex("Full Data Table", "Log R Ratio");

			string[] snpNames = new string[numMarkers];
			// Marker names repeat for every sample, so they are read only on the first pass.
			bool firstSampleSet = true;
			int sampleIndex = 0;
			
			foreach (int i in includedSamples) {
				int snpIndex = 0;
				foreach (string chrom in wantedChromoList) {
					ArrayList snpList = (ArrayList)buckets[chrom];
					foreach (SnpData snp in snpList) {
						// Progress is updated every 1000 values, counting all sample and marker
						// pairs, out of numMarkers × numSamples.
						if (currentCount % 1000 == 0) {
							reportData.UpdateProgressPercent((int)((currentCount / bucketSize)));
						}
						
						score = (float)tableFull.ColumnValue("Full Data Table", snp.index, indSampLocus[sampleIndex], subColLocus);
						if ( !Single.IsNaN( score ) ) {
							fscores[snpIndex] = score;
						} else {
							fscores[snpIndex] = builder.missingValueFloat();
						}
						
						if (firstSampleSet) {
							LocusReportData snpReport = reportData.GetSNPData(snp.index);
							snpNames[snpIndex] = snpReport.Name;
						}
						currentCount++;
						snpIndex++;
					}
				}
				builder.addFloatColumn(reportData.GetSampleData(i).SampleID, fscores);
				firstSampleSet = false;
				sampleIndex++;
			}
			builder.addRowLabels("Markers", snpNames);
		}

		/// <summary>
		/// Shared template for strand strings; addStrandInfo overwrites positions 1 and 3 before
		/// each use, so "A" and "G" give "[A/G]".
		/// </summary>
		private static char[] strandT = {'[', '_', '/', '_', ']'};

		/// <summary>
		/// Stores the SNP's AB genotype on the top, forward and design strands at position colIdx
		/// of the three arrays, each formatted through strandT.
		/// </summary>
		private static void addStrandInfo(LocusReportData snpData, int colIdx, string[] recodeTop, string[] recodeForward, string[] recodeDesign) {
			string currentGenotype = snpData.GetGenotypeForStrand("AB", LocusReportData.Strand.Top);
			strandT[1] = currentGenotype[0];
			strandT[3] = currentGenotype[1];
			recodeTop[colIdx] = new string(strandT);
			
			currentGenotype = snpData.GetGenotypeForStrand("AB", LocusReportData.Strand.Forward);
			strandT[1] = currentGenotype[0];
			strandT[3] = currentGenotype[1];
			recodeForward[colIdx] = new string(strandT);

			currentGenotype = snpData.GetGenotypeForStrand("AB", LocusReportData.Strand.Design);
			strandT[1] = currentGenotype[0];
			strandT[3] = currentGenotype[1];
			recodeDesign[colIdx] = new string(strandT);
		}

		/// <summary>
		/// Writes genotypes with one packed column per marker across samples. Each column carries
		/// the A and B base letters of the chosen strand as its "ABase"/"BBase" metadata, and the
		/// strand fields are added only when the builder supports them.
		/// </summary>
		private static void outputSnpData(IReportInformation reportData, DsfBuilder builder, ArrayList includedSamples, Hashtable buckets, ArrayList wantedChromoList, LocusReportData.Strand strandType) {
			int numSamples = includedSamples.Count;
			// Declares the two per-column metadata names matched by the two-element map passed to
			// addStr4Column.
			builder.setColumnMetaNames(new string[] {"ABase", "BBase"});

			int numSampleBytes = numSamples/4 + (numSamples%4 == 0 ? 0 : 1);

			float bucketSize = numMarkers / 100.0f;
			float currentCount = 0;
			string[] gNames = { "A_A", "A_B", "B_B", "?_?" };
			int[] intGenotypes = new int[numSamples];

			byte[] byteGenotypes = new byte[numSampleBytes];
			string[] recodeTop = null;
			string[] recodeForward = null;
			string[] recodeDesign = null;
			// Strand arrays exist only when the builder supports marker map fields, and every
			// later use is guarded by the same check.
			if (builder.supportsMM()) {
				recodeTop = new string[numMarkers];
				recodeForward = new string[numMarkers];
				recodeDesign = new string[numMarkers];
			}
			int mappedIndex = 0;
			foreach (string chrom in wantedChromoList) {
				ArrayList snpList = (ArrayList)buckets[chrom];
				int tempCounter = 0;
				foreach (SnpData snp in snpList) {
					if (tempCounter++ == 100) {
						reportData.UpdateProgressPercent((int)((currentCount / bucketSize)));
						tempCounter = 0;
					}
					int index = 0;
					foreach (int sample in includedSamples) {
						GCReportElement genotypes = reportData.GetElementForSNPAndSample(sample, snp.index);
						intGenotypes[index] = determineGenotype(genotypes.Genotype);
						
						index++;
					}
					
					//Clear this2bit position before we try to set it as it would otherwise keep any value it had set before
					//when we only change the bot bit below
					byteGenotypes[numSampleBytes - 1] = 0;

					for (int i = 0; i < numSamples; i++) {
						builder.setStr4Value(byteGenotypes, i, intGenotypes[i] );
					}
					LocusReportData snpReport = reportData.GetSNPData(snp.index);
					
					string currentGenotype = snpReport.GetGenotypeForStrand("AB", strandType);
					// The first and second characters of the AB genotype on the chosen strand
					// become the base letters for alleles A and B.
					string[] map = {char.ToString(currentGenotype[0]) , char.ToString(currentGenotype[1])};

					if (builder.supportsMM()) {
						addStrandInfo(snpReport, mappedIndex, recodeTop, recodeForward, recodeDesign);
					}
					
					builder.addStr4Column(snpReport.Name, byteGenotypes, gNames, map);
					currentCount++;
					mappedIndex++;
				}
			}
			if (builder.supportsMM()) {
				builder.addMMField("Top Strand", recodeTop);
				builder.addMMField("Forward Strand", recodeForward);
				builder.addMMField("Design Strand", recodeDesign);
			}
		}

		/// <summary>
		/// Writes genotypes with one packed column per sample across all markers in export order.
		/// It collects marker names and strand fields during the first sample, then adds them as
		/// row labels "SNPs" and strand fields.
		/// </summary>
		private static void outputSnpDataTransposed(IReportInformation reportData, DsfBuilder builder, ArrayList includedSamples, Hashtable buckets, ArrayList wantedChromoList, LocusReportData.Strand strandType) {
			int numSamples = includedSamples.Count;
			int numMarkerBytes = numMarkers/4 + (numMarkers%4 == 0 ? 0 : 1);
			float bucketSize = numMarkers * numSamples / 100.0f;
			float currentCount = 0;
			string[] gNames = { "A_A", "A_B", "B_B", "?_?" };
			int[] intGenotypes = new int[numMarkers];
			byte[] byteGenotypes = new byte[numMarkerBytes];
			string[] recodeTop = null;
			string[] recodeForward = null;
			string[] recodeDesign = null;
			if (builder.supportsMM()) {
				recodeTop = new string[numMarkers];
				recodeForward = new string[numMarkers];
				recodeDesign = new string[numMarkers];
			}
			string[] snpNames = new string[numMarkers];
			bool firstSampleSet = true;
			foreach (int i in includedSamples) {
				int snpIndex = 0;
				foreach (string chrom in wantedChromoList) {
					ArrayList snpList = (ArrayList)buckets[chrom];
					foreach (SnpData snp in snpList) {
						if (currentCount % 1000 == 0) {
							reportData.UpdateProgressPercent((int)((currentCount / bucketSize)));
						}
						
						GCReportElement genotypes = reportData.GetElementForSNPAndSample(i, snp.index);
						intGenotypes[snpIndex] = determineGenotype(genotypes.Genotype);

						if (firstSampleSet) {
							LocusReportData snpReport = reportData.GetSNPData(snp.index);
							if (builder.supportsMM()) {
								addStrandInfo(snpReport, snpIndex, recodeTop, recodeForward, recodeDesign);
							}
							snpNames[snpIndex] = snpReport.Name;
						}
						currentCount++;
						snpIndex++;
					}
				}
				
				//Clear this2bit position before we try to set it as it would otherwise keep any value it had set before
				//when we only change the bot bit below
				byteGenotypes[numMarkerBytes - 1] = 0;
				for (int j = 0; j < numMarkers; j++) {
					builder.setStr4Value(byteGenotypes, j, intGenotypes[j]);
				}
				builder.addStr4Column(reportData.GetSampleData(i).SampleID, byteGenotypes, gNames, null);
				firstSampleSet = false;
			}
			builder.addRowLabels("SNPs", snpNames);
			if (builder.supportsMM()) {
				builder.addMMField("Top Strand", recodeTop);
				builder.addMMField("Forward Strand", recodeForward);
				builder.addMMField("Design Strand", recodeDesign);
			}
		}

		/// <summary>
		/// Maps a genotype string to its 2-bit code by its first two characters: "AA" is 0, "AB" is
		/// 1, "BB" is 2, and "NC" or null is 3. Any other pair, such as "BA", throws DataException,
		/// which aborts the export.
		/// </summary>
		private static int determineGenotype(string genotype) {
			if ( genotype == null )
				return 3;
            else if (genotype[0] == 'A') {
                if (genotype[1] == 'A') {
                    return 0;
                }
                else if (genotype[1] == 'B') {
                    return 1;
                }
                else {
                    throw new DataException("An error occured while reading the Illumina data. An unsupported genotype was found: (" + genotype + "). The export will not continue.");
                }
            }
            else if (genotype[0] == 'B') {
                if (genotype[1] == 'B') {
                    return 2;
                }
                else {
                    throw new DataException("An error occured while reading the Illumina data. An unsupported genotype was found: (" + genotype + "). The export will not continue.");
                }
            }
            else if (genotype[0] == 'N') {
                if (genotype[1] == 'C') {
                    return 3;
                }
                else {
                    throw new DataException("An error occured while reading the Illumina data. An unsupported genotype was found: (" + genotype + "). The export will not continue.");
                }
            } else {
    			throw new DataException("An error occured while reading the Illumina data. An unsupported genotype was found: (" + genotype + "). The export will not continue.");
    		}
		}
		/// <summary>
		/// Returns the median, or negative infinity for an empty list. It sorts the caller's list
		/// in place; with an even count the two middle values are averaged, so [1,2,3,4] gives
		/// (3+2)/2 = 2.5.
		/// </summary>
		private static float getMedian(ArrayList floatList) {
			int numElts = floatList.Count;
			if ( numElts == 0 ) {
				return float.NegativeInfinity;
			}
			floatList.Sort();
			if ((numElts % 2) == 0)
				return ((float)floatList[numElts/2] + (float)floatList[(numElts/2) - 1])/2.0f;
			else
				return (float)floatList[numElts/2];
		}

		/// <summary>
		/// X = r / (tan θ + 1), with θ in radians as Math.Tan expects. For example, r=2 and θ=π/4
		/// give tan=1, so X=1.
		/// </summary>
		private static float calculateX(float r, float theta) {
			return (float)(r/(Math.Tan(theta) + 1.0));
		}

		/// <summary>
		/// Y = r − X with X as in calculateX, so X + Y = r. For example, r=2 and θ=π/4 give Y=1.
		/// </summary>
		private static float calculateY(float r, float theta) {
			return (float)( r - r/(Math.Tan(theta) + 1.0) ); 
		}
		/// <summary>
		/// Builds chromosome and position arrays in export order (wanted chromosomes, then
		/// ascending position) and adds them as the builder's marker map.
		/// </summary>
		private static void outputMarkerMap(IReportInformation reportData, DsfBuilder builder, ArrayList includedRows, Hashtable buckets, ArrayList wantedChromosomes) {
			reportData.UpdateProgressMessage("Writing Marker Map...");
			reportData.UpdateProgressPercent(0);
			
			string[] mapChroms = new string[numMarkers];
			int[] mapPositions = new int[numMarkers];
			int index = 0;
			foreach (string chrom in wantedChromosomes) {
				ArrayList snpList = (ArrayList)buckets[chrom];
				foreach (SnpData snp in snpList) {
					mapChroms[index] = snp.chromosome;
					mapPositions[index] = snp.position;
					index++;
				}
			}
			builder.addMarkerMap(mapChroms, mapPositions);
		}
	}
}
