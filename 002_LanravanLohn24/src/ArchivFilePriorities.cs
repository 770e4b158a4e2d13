/*
 * Archive file priority values, declared as None, Optional, View, Print.
 */
namespace Lanravan.Lohn24
{
  public enum ArchivFilePriorities
  {
    None,
    Optional,
    View,
    Print,
  }
}
