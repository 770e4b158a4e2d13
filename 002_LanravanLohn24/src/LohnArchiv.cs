/*
 * Describes archived documents and the nodes of the archive tree. ArchivFile carries one
 * document's period, parent node path, files and status, and builds a display name from period,
 * date and description. LohnArchivTreeNodes holds a node whose dotted ID ends in its sort number.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanravan.Lohn24
{
    public class ArchivFile
    {
        public int ID;
        public string Month;
        public string Year;
        public string Description;
        public string _parent;

        public string Parent
        {
            get
            {
                return _parent;
            }
            // value must be non-null, since Contains is called on it before anything else.
            set
            {
                if (value.Contains("."))
                {
                    string[] strArrVal = value.Split('.');
                    string parsedStr = string.Empty;

                    foreach (string str in strArrVal)
                    {
                        if (str.Contains("*"))
                            parsedStr = parsedStr + str + ".";
                        else
                            parsedStr = parsedStr + str + ".";
                    }

                    parsedStr = parsedStr.Remove(parsedStr.Length - 1, 1);
                    _parent = parsedStr;
                }
                else
                    _parent = value;
            }
        }

        public int Schleppen;
        public ArchivFilePriorities Priority;
        public ArchivFileType Type;
        public string[] Files;
        public bool Done;
        public string Editor;
        public DateTime Date;
        public DateTime LastChange;
        public string Memo;
        public string FileName;
        public decimal SortID;
        public bool NoD24DirektSend;
        public bool Found;

        public string Name
        {
            get
            {
                // Month must have at least two characters; when the Util.Assert call returns
                // false, a slash is put after the first two, so "0324" becomes "03/24", followed
                // by Date as dd.MM.yy and the description.
                string s = Month;

                if (!Util.Assert(s.Length == 4))
                    s = s.Substring(0, 2) + "/" + s.Substring(2);

                return s + " " + this.Date.ToString("dd.MM.yy") + " " + this.Description;
            }
        }
    }

    public class LohnArchivTreeNodes
    {
        public string ID;
        public string Name { get; set; }
        public string ParentID;
        public bool DocAllowed;
        public int level;
        public bool Ignore;
        /// <summary>
        /// Parses the segment after the last '.', e.g. ID "3.12.7" gives 7; with no dot LastIndexOf
        /// returns -1, so the whole ID is parsed, and a non-numeric segment throws FormatException.
        /// </summary>
        public int SortID
        {
            get
            {
                return int.Parse(this.ID.Substring(this.ID.LastIndexOf('.') + 1));
            }
        }
    }
}
