namespace Lanravan.Lohn24
{
  /// <summary>
  /// Two working hour modes: Default and Indiviual.
  /// </summary>
  public enum WorkingHourType
  {
    Default,
    Indiviual,
  }
}
