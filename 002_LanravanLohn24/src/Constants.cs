/*
 * Groups shared constants and nested types: a holder pairing a display name with an
 * Employee.AddressType, the German federal states enumeration, and server connection strings. The
 * private constructor means no instance is created outside the class.
 */
using System;

namespace Lanravan.Lohn24
{
	public class Constants
	{
		private Constants()
		{
		}

		/// <summary>
		/// Text-Name-Struct für einen Adress-Typ
		/// </summary>
		public class AddressTypeNameStruct
		{
			private string m_Name;
			private Employee.AddressType m_Type;
			
			public AddressTypeNameStruct(string name, Employee.AddressType type)
			{
				m_Type = type;
				m_Name = name;
			}
			
			public string Name
			{
				get
				{
					return m_Name;
				}
				set
				{
					m_Name = value;
				}
			}
			
			public Employee.AddressType Type
			{
				get
				{
					return m_Type;
				}
				set
				{
					m_Type = value;
				}
			}
		}
		
		/// <summary>
		/// Bundesländer
		/// </summary>
		public enum States
		{
			/// <summary>
			/// Members take implicit values 0 to 16 in this order, so inserting or reordering
			/// members shifts their numeric values.
			/// </summary>
			BadenWuerttemberg,
			Bayern,
			Berlin,
			Brandenburg,
			Bremen,
			Hamburg,
			Hessen,
			MecklenburgVorpommern,
			Niedersachsen,
			NordrheinWestfalen,
			RheinlandPfalz,
			Saarland,
			Sachsen,
			SachsenAnhalt,
			SchleswigHolstein,
			Thueringen,
			BerlinOst
		}

		public const string D24_SERVER_PROTOCOL = "https://";
		public const string UPDATE_SERVER = "update.payroll-host.example";
	}
}
