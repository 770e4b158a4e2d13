/*
 * Separates a Standard archive file from an Abrechnung archive file.
 */
namespace Lanravan.Lohn24
{
  public enum ArchivFileType
  {
    Standard,
    Abrechnung,
  }
}
