using ElsaLin.Plugins;
using System.Windows.Forms;

namespace ElsaLin.Plugins
{
	/// <summary>
	/// Class used to read information from the dialog and pass it back to the plugin.  This will be serviced
	/// and returned back to the plugin.  This information consists of all the information needed in the 
	/// Export:  the DSF builder, the file name, the output class (output.addRow so not to save all
	/// the information in memory), and a way to rollback the export through the builder if it is getting
	/// canceled (such as because of memory).
	/// </summary>
	public class ExportData
	{
		/// <summary>
		/// The builder that writes the file. Its rollback ends the dataset and deletes the file
		/// when the export is cancelled.
		/// </summary>
		public  ElsaLin.DSF.DsfBuilder builder;
		public  string fileName;
		/// <summary>
		/// Rows are handed on through this output one at a time, so the whole export is never held
		/// in memory.
		/// </summary>
		public  OutputData output;
	}
}
