/*
 * Enumerations naming output data kinds, data types, compatibility targets, sample orientation and
 * strand choices.
 */
namespace ElsaLin.Plugins
{
  public enum OutputData {SNP, LogR, BAllele, CNV, RTheta, XY, XYRaw}
  public enum DataType {SNPCall, LogR, None}
  public enum CompatType {SVS, HelixTree}
  public enum OrientationType {SamplesAsRows, SamplesAsCols}
  public enum StrandType {Strand_Top, Strand_Design, Strand_Forward};
}
