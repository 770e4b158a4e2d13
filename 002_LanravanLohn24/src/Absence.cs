using System;
using System.Collections.Generic;
using System.Drawing;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24
{
    /// <summary>
    /// An absence of an employee from StartDay to EndDay. StartDayPart and EndDayPart are the parts
    /// of the first and last day (0 and 1 for whole days, 0.5 for a half day). Value is the
    /// counted vacation days where they are counted. DocumentFiles are the names of the absence's
    /// documents in the employee's document folder (DocumentPath\&lt;employee&gt;\).
    /// </summary>
    public class Absence
    {
        /// <summary>
        /// Payroll entries that cut away earlier vacation or illness entries instead of adding
        /// one: the vacation and illness removals (their ChangeType numbers).
        /// </summary>
        public enum OverrideType
        {
            VacationOverride = (int)ChangeType.VacationRemoveChange,
            EmergencyLeaveOverride = (int)ChangeType.IllnessRemoveChange
        }

        public AbsenceType Type;
        public DateTime StartDay;
        public decimal StartDayPart;
        public DateTime EndDay;
        public decimal EndDayPart = decimal.One;
        public decimal? Value;
        public List<string> DocumentFiles = new List<string>();

        public string Memo;
        /// <summary>
        /// The memo goes to the payroll office with the absence's change.
        /// </summary>
        public bool MemoForAccountant;
        public string CustomTitle;
        public Color? CustomColor;
        /// <summary>
        /// The state the payroll office keeps for this kind of absence; an absence that has one
        /// is sent as a change.
        /// </summary>
        public string LohnAbsenceState;
        /// <summary>
        /// Taken over from the payroll data.
        /// </summary>
        public bool FromLohn;
        public bool FirstDayAtWorkIllness;
        public DateTime? VisitDoctorDay;
        /// <summary>
        /// Absences entered together (for several employees or days at once) share a group.
        /// </summary>
        public int GroupID;

        public Absence()
        {
        }

        public Absence(AbsenceType type, DateTime startDay, decimal startDayPart, DateTime endDay, decimal endDayPart, decimal? value, List<string> documentFiles)
        {
            Type = type;
            StartDay = startDay;
            StartDayPart = startDayPart;
            EndDay = endDay;
            EndDayPart = endDayPart;
            Value = value;
            if (documentFiles != null)
            {
                DocumentFiles = documentFiles;
            }
        }

        public bool HasDocuments
        {
            get { return DocumentFiles != null && DocumentFiles.Count > 0; }
        }

        /// <summary>
        /// The name of the absence: the own title of an other absence, else the name of its type.
        /// </summary>
        public string Title
        {
            get
            {
                switch (Type)
                {
                    case AbsenceType.Custom:
                        return CustomTitle ?? "";
                    case AbsenceType.ProfessionalSchool:
                        return "Berufsschule";
                    default:
                        return Resources.ResourceManager.GetString("AbsenceType" + Type.ToString()) ?? Type.ToString();
                }
            }
        }

        /// <summary>
        /// The texts to draw the absence with, longest first: the title and its first letter.
        /// </summary>
        public string[] Descriptions
        {
            get
            {
                string title = Title;
                if (title.Length <= 1)
                {
                    return new string[] { title };
                }
                return new string[] { title, title.Substring(0, 1) };
            }
        }

        /// <summary>
        /// The own colour, else the colour of the type in the attendance grid's legend.
        /// </summary>
        public Color Color
        {
            get
            {
                if (CustomColor.HasValue)
                {
                    return CustomColor.Value;
                }
                switch (Type)
                {
                    case AbsenceType.Illness:
                        return Color.FromArgb(255, 217, 217);
                    case AbsenceType.Vacation:
                        return Color.FromArgb(247, 216, 110);
                    case AbsenceType.VacationPlanned:
                        return Color.FromArgb(237, 243, 254);
                    case AbsenceType.ProfessionalSchool:
                        return Color.FromArgb(48, 108, 242);
                    default:
                        return Settings.Default.CellValueCustomColorDefault;
                }
            }
        }

        /// <summary>
        /// Takes over all values of the other absence; the document list is copied.
        /// </summary>
        public void CopyFrom(Absence other)
        {
            Type = other.Type;
            StartDay = other.StartDay;
            StartDayPart = other.StartDayPart;
            EndDay = other.EndDay;
            EndDayPart = other.EndDayPart;
            Value = other.Value;
            DocumentFiles = other.DocumentFiles == null ? new List<string>() : new List<string>(other.DocumentFiles);
            Memo = other.Memo;
            FirstDayAtWorkIllness = other.FirstDayAtWorkIllness;
            VisitDoctorDay = other.VisitDoctorDay;
            LohnAbsenceState = other.LohnAbsenceState;
            GroupID = other.GroupID;
            CopyExtraPropertiesFrom(other);
        }

        /// <summary>
        /// Takes over what the constructor does not set: the own title and colour, the payroll
        /// origin and whether the memo is for the payroll office.
        /// </summary>
        public void CopyExtraPropertiesFrom(Absence other)
        {
            CustomTitle = other.CustomTitle;
            CustomColor = other.CustomColor;
            FromLohn = other.FromLohn;
            MemoForAccountant = other.MemoForAccountant;
        }

        /// <summary>
        /// Adds the files the absence does not hold yet.
        /// </summary>
        public void AppendDocumentFiles(IEnumerable<string> files)
        {
            if (files == null)
            {
                return;
            }
            if (DocumentFiles == null)
            {
                DocumentFiles = new List<string>();
            }
            foreach (string file in files)
            {
                if (!DocumentFiles.Contains(file))
                {
                    DocumentFiles.Add(file);
                }
            }
        }

        /// <summary>
        /// Adds the other absence's documents and, when this memo does not hold it yet, its memo
        /// on a new line.
        /// </summary>
        public void AppendDocumentAndMemoFrom(Absence other)
        {
            AppendDocumentFiles(other.DocumentFiles);
            if (string.IsNullOrEmpty(other.Memo) || (Memo != null && Memo.Contains(other.Memo)))
            {
                return;
            }
            Memo = string.IsNullOrEmpty(Memo) ? other.Memo : Memo + "\r\n" + other.Memo;
        }
    }
}
