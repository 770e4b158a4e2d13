/*
 * Holds a username and a note as two settable strings, nothing more.
 */
namespace Lanravan.Lohn24;

public class OnlineDocJsonClass
{
    public string username { get; set; }
    public string note { get; set; }
}
