/*
 * Report dialog contract: set an output file name, read back wanted chromosomes as an untyped
 * list.
 */
using System.Collections;

namespace ElsaLin.Plugins
{
  interface IReportDialog
  {
    void setOutputFileName(string filename);
    ArrayList getWantedChromosomes();
  }
}
