/*
 * Holds one application login, optionally linked to an employee record through PersonID, and
 * supplies its display text and sort order. ToString returns the name for linked users and the
 * login otherwise. CompareTo sorts by that same text, and Details combines it with the employee's
 * details looked up through Lohn24.Instance.
 */
using System;
using System.Management;
using System.Timers;
using System.Xml.Serialization;
using System.Net.Mail;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Lanravan.Lohn24.Properties;
using Lanravan.Lohn24.UI;

namespace Lanravan.Lohn24
{
	public class LoginUser : IComparable
	{
		#region Variablendeklaration

		public string Login;
		public string Password;
		public string Name;
		public int? PersonID;
		public List<int?> PrevIDs;
		public bool IsAnon;
		public string SalaryNumber;

		#endregion

		#region Eigenschaften

		/// <summary>
		/// [read-only] Gibt einige Details zum Login-User zurück
		/// </summary>
		public string Details
		{
			get
			{
				// A null PersonID skips the lookup, so the text then reports that no employee
				// details exist.
				Employee employee = PersonID == null ? null : Lohn24.Instance.GetEmployee((int)PersonID);
				return "Name: " + Name + "\r\n" +
				"Login: " + (string.IsNullOrEmpty(Login) ? "---" : Login) + "\r\n" +
				"Arbeitnehmerdetails:\r\n" +
				"--------------------\r\n" +
				(employee == null ? "nicht vorhanden" : employee.Details);
			}
		}

		#endregion

		#region Implementierung von IComparable

		/// <summary>
		/// Vergleicht den Login-User mit einem anderen Objekt. Verwendet dabei den Anzeigenamen.
		/// </summary>
		public int CompareTo(object obj)
		{
			// obj must be a LoginUser; any other type throws InvalidCastException.
			LoginUser other = (LoginUser)obj;
			return ToString().CompareTo(other.ToString());
		}

		#endregion

		#region Überschriebene Methoden

		public override string ToString()
		{
			return PersonID == null ? Login : Name;
		}

		#endregion
	}
}
