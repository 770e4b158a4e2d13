namespace Lanravan.Lohn24
{
  /// <summary>
  /// Handling of files on delete: always leave, always delete, or ask.
  /// </summary>
  public enum DeleteFilesOption
  {
    AlwaysLeave,
    AlwaysDelete,
    Ask,
  }
}
