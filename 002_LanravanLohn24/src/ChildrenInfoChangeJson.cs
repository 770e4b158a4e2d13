/*
 * Holds one entry of NewEmployeeJson.ChildrenInfo as five unvalidated strings, so the birth date
 * stays unparsed text.
 */
namespace Lanravan.Lohn24;

public class ChildrenInfoChangeJson
{
    public string Name { get; set; }
    public string Vorname { get; set; }
    public string GebDatum { get; set; }
    public string StID { get; set; }
    public string Nachweis { get; set; }
}
