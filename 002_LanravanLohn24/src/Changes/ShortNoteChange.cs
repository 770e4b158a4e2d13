/*
 * Models a reminder note that holds a message and an optional archive reference. The short
 * description puts a fixed reminder label before the message and adds the archive text only when
 * the archive ID is not blank. ToString instead builds lines for the referenced employee, the
 * archive and the status, then fills them into a resource template. Whether the current user may
 * handle the note depends on that user's short-note right.
 */
using Lanravan.Lohn24.Properties;
using System;
using System.Drawing;

namespace Lanravan.Lohn24.Changes
{
  public class ShortNoteChange : Change
  {
    public override ChangeType Type { get { return ChangeType.ShortNoteChange; } }

    public override Bitmap IconNonStatic { get { return ShortNoteChange.Icon; } }

    public static Bitmap Icon
    {
      get
      {
        return Resources.StickyNotePin;
      }
    }

    public override string ShortDescription
    {
      get
      {
        string archiv = "";
        // The test is on the ID, not on ArchivUnderIDText, so a blank ID hides the text even when
        // the text is set.
        if (!string.IsNullOrWhiteSpace(ArchivUnderID))
        {
          archiv = " | Archivierung unter: " + ArchivUnderIDText;
        }

        return "Erinnerung: " + Message + archiv;
      }
    }

    public string ArchivUnderID { get; set; }
    public string ArchivUnderIDText { get; set; }

    public ShortNoteChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
      : base(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate)
    {
    }

    public ShortNoteChange(string message) : base()
    {
      Message = message;
    }

    public override string ToString()
    {
      string changeString = "";

      // The employee line appears only when an employee is attached, so a note can stand without
      // one.
      if (this.Employee != null)
        changeString += string.Format(Resources.IDS_REFERRING_TO, this.Employee.Name) + "\r\n";

      if (!string.IsNullOrWhiteSpace(ArchivUnderID))
        changeString += "Archivierung unter: " + ArchivUnderIDText + "\r\n";

      changeString += GetChangeStatusString();

      return String.Format(Resources.IDS_SHORT_NOTICE_DESCRIPTION, changeString);
    }

    public override bool CurrentUserHasRight()
    {
      return Lohn24.Instance.CurrentUser.RightShortNote;
    }
  }
}
