namespace Lanravan.Lohn24.HBCI
{
    /// <summary>
    /// A bank contact of the online-banking library, known by its name.
    /// </summary>
    public class FinContact
    {
        public string ContactName;

        public override string ToString()
        {
            return ContactName;
        }
    }
}
