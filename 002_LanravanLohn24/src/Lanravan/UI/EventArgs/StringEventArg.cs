namespace Lanravan.UI.EventArgs
{
    /// <summary>
    /// Event data that carries one text, e.g. the text a SearchTextBox searches for.
    /// </summary>
    public class StringEventArg : System.EventArgs
    {
        public StringEventArg(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }
}
