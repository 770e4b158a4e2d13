using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Text;
using ExcelDataReader;

namespace Lanravan.Lohn24.UI.Import.Formate
{
	/// <summary>
	/// Base of the wage file formats: reads the first sheet of an .xlsx file, hands each data row
	/// as one text line (cells joined by Seperator, quoted with TextMarker where needed) to
	/// ParseLine, and keeps the bulk-edit entries the rows filled.
	/// </summary>
	public abstract class StundenParser
	{
		private readonly List<BulkEditEntry> m_Entries = new List<BulkEditEntry>();
		private StringCollection m_Header;

		/// <summary>
		/// The format's name as the import offers it.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The open dialog's filter for the format's files.
		/// </summary>
		public string FileExtension { get; set; }

		/// <summary>
		/// Lines at the top of the sheet that hold no data (the header line among them).
		/// </summary>
		public int SkipFirstXLines { get; set; }

		/// <summary>
		/// Lines at the bottom of the sheet that hold no data, such as sums.
		/// </summary>
		public int SkipLastXLines { get; set; }

		/// <summary>
		/// Number of the line (from 1) holding the column titles; 0: the file has none, and the
		/// columns stand at their default places.
		/// </summary>
		public int HeaderStart { get; set; }

		/// <summary>
		/// True: rows whose staff number matches no employee are offered for assignment to an
		/// employee before they are taken over.
		/// </summary>
		public bool SetEmployeeMapping { get; set; }

		protected char Seperator = ';';
		protected char TextMarker = '"';

		/// <summary>
		/// The entries the last ReadFile filled, marked as imported.
		/// </summary>
		public List<BulkEditEntry> Entries
		{
			get { return m_Entries; }
		}

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Reads the file; false when it cannot be read or a row cannot be parsed.
		/// </summary>
		public virtual bool ReadFile(string strFilename)
		{
			m_Entries.Clear();
			m_Header = null;

			List<string> lines = new List<string>();
			using (FileStream stream = File.Open(strFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
			{
				while (reader.Read())
				{
					string[] cells = new string[reader.FieldCount];
					for (int i = 0; i < reader.FieldCount; i++)
					{
						cells[i] = CellText(reader.GetValue(i));
					}
					lines.Add(JoinLine(cells));
				}
			}

			if (HeaderStart > 0 && HeaderStart <= lines.Count)
			{
				m_Header = new StringCollection();
				SplitLine(lines[HeaderStart - 1], Seperator, TextMarker, m_Header);
			}

			for (int i = SkipFirstXLines; i < lines.Count - SkipLastXLines; i++)
			{
				if (i == HeaderStart - 1 || lines[i].Trim(Seperator, ' ').Length == 0)
				{
					continue;
				}

				BulkEditEntry entry = new BulkEditEntry();
				if (!ParseLine(lines[i], entry))
				{
					return false;
				}
				// A row the format passes over leaves the entry without a wage type.
				if (entry.WageType > 0)
				{
					entry.FromImport = true;
					m_Entries.Add(entry);
				}
			}
			return true;
		}

		protected abstract bool ParseLine(string strLine, BulkEditEntry bulkEditEntry);

		/// <summary>
		/// A cell's value as text: dates as dd.MM.yyyy, numbers without a group separator and with
		/// a point as decimal separator.
		/// </summary>
		private static string CellText(object value)
		{
			if (value == null)
			{
				return "";
			}
			if (value is DateTime)
			{
				return ((DateTime)value).ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
			}
			if (value is double)
			{
				return ((double)value).ToString("0.##########", CultureInfo.InvariantCulture);
			}
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		private string JoinLine(string[] cells)
		{
			StringBuilder line = new StringBuilder();
			string marker = TextMarker.ToString();
			for (int i = 0; i < cells.Length; i++)
			{
				if (i > 0)
				{
					line.Append(Seperator);
				}
				string cell = cells[i];
				if (cell.IndexOf(Seperator) >= 0 || cell.IndexOf(TextMarker) >= 0)
				{
					cell = marker + cell.Replace(marker, marker + marker) + marker;
				}
				line.Append(cell);
			}
			return line.ToString();
		}

		/// <summary>
		/// Splits a line at the separator; a field in text markers may hold the separator, and a
		/// doubled marker inside it stands for one. False when a marker is left open.
		/// </summary>
		protected bool SplitLine(string strLine, char seperator, char textMarker, StringCollection values)
		{
			values.Clear();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < strLine.Length; i++)
			{
				char c = strLine[i];
				if (quoted)
				{
					if (c == textMarker && i + 1 < strLine.Length && strLine[i + 1] == textMarker)
					{
						field.Append(c);
						i++;
					}
					else if (c == textMarker)
					{
						quoted = false;
					}
					else
					{
						field.Append(c);
					}
				}
				else if (c == textMarker)
				{
					quoted = true;
				}
				else if (c == seperator)
				{
					values.Add(field.ToString());
					field.Length = 0;
				}
				else
				{
					field.Append(c);
				}
			}
			values.Add(field.ToString());
			return !quoted;
		}

		protected string GetString(StringCollection values, int index)
		{
			if (index < 0 || index >= values.Count || values[index] == null)
			{
				return "";
			}
			return values[index].Trim();
		}

		/// <summary>
		/// The column with this title in the header line; defaultIndex when the file has no
		/// header line or no such column.
		/// </summary>
		protected int GetColumnIndex(string header, int defaultIndex)
		{
			if (m_Header != null)
			{
				for (int i = 0; i < m_Header.Count; i++)
				{
					if (string.Equals(m_Header[i].Trim(), header, StringComparison.OrdinalIgnoreCase))
					{
						return i;
					}
				}
			}
			return defaultIndex;
		}

		/// <summary>
		/// An amount as 1234.5, 1.234,50 or 12,5 (with or without €); 0 when it is no number.
		/// </summary>
		protected decimal GetBetrag(string text)
		{
			text = (text ?? "").Replace("€", "").Replace(" ", "").Trim();
			if (text.IndexOf(',') >= 0)
			{
				text = text.Replace(".", "").Replace(',', '.');
			}
			decimal value;
			if (decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				return value;
			}
			return 0;
		}

		/// <summary>
		/// The date in the cell (dd.MM.yyyy or the current culture's form); null when it is none.
		/// </summary>
		protected DateTime? GetDate(StringCollection values, int index)
		{
			string text = GetString(values, index);
			DateTime date;
			if (DateTime.TryParseExact(text, new[] { "dd.MM.yyyy", "d.M.yyyy", "dd.MM.yy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
				|| DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
			{
				return date.Date;
			}
			return null;
		}

		/// <summary>
		/// The whole number in the cell; -1 when it is none.
		/// </summary>
		protected int GetInt(StringCollection values, int index)
		{
			int value;
			if (int.TryParse(GetString(values, index), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			{
				return value;
			}
			return -1;
		}
	}
}
