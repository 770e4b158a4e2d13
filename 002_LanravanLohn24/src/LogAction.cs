namespace Lanravan.Lohn24
{
  /// <summary>
  /// Kinds of logged action: create, send, receive, delete.
  /// </summary>
  public enum LogAction
  {
    Create,
    Send,
    Receive,
    Delete,
  }
}
