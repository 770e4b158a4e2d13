/*
 * Keeps program settings (last login, proxy, scanner options, PDF choice) in private fields
 * mirrored to the "settings" subkey of Lohn24.RegKey. The constructor loads each registry value
 * into the field named "m_" plus that value name, and anything absent keeps its initializer
 * default. Every property setter that changes a value calls Save, which rewrites all non-public
 * fields at once. The registry value names are therefore the field names without "m_". The proxy
 * password field holds a Base64 string of DPAPI-protected bytes rather than the password itself.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace Lanravan.Lohn24
{
	internal class ComputerOptions
	{
		/// <summary>
		/// These initializers are the defaults whenever the registry has no matching value,
		/// including when the settings key does not exist.
		/// </summary>
		private string m_LastLogedInUser = "SYS";
		private string m_LastUsedMandantDB = "";
		private string m_ProxyHost = "";
		private int m_ProxyPort = 0;
		private string m_ProxyUser = "";
		private string m_ProxyPassword = "";
		private int m_ScanColorDepth = 2;
		private bool m_ScanDefaults = false;
		private bool m_ScanDisableAutoFeed = false;
		private bool m_ScanDuplex = false;
		private bool m_ScanFeeder = true;
		private bool m_ScanForceDuplex = false;
		private int m_ScanHeight = 2970;
		private bool m_ScanNoMessages = false;
		private int m_ScanResolution = 100;
		private bool m_ScanSoftware = false;
		private bool m_ScanUseMultipage = false;
		private bool m_ScanUseInches = false;
		private int m_ScanWidth = 2100;
		private string m_ScannerName = "";
		private bool m_UseAlternativePDF = false;


		public ComputerOptions()
		{
			RegistryKey settingskey = Lohn24.RegKey.OpenSubKey("settings");

			// OpenSubKey gives null when the key has never been created; every field then keeps
			// its default.
			if (settingskey == null)
				return;

			// A value name without a matching "m_"-prefixed field is skipped, so stray entries in
			// the key have no effect. Bools are compared as strings because RegistryKey.SetValue
			// stores objects other than integers and strings as their ToString text, e.g. "True";
			// any other text reads back as false.
			foreach( string valuename in settingskey.GetValueNames() )
			{
				// hole Variablen-Referenz
				FieldInfo fieldinfo = GetType().GetField("m_" + valuename, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);

				// die betreffende Komponente gibt es nicht -> überspringen
				if (fieldinfo == null)
					continue;

				// bools müssen konvertiert werden
				if (fieldinfo.FieldType == typeof (bool))
					fieldinfo.SetValue(this,
					                   (string) settingskey.GetValue(valuename, fieldinfo.GetValue(this)) == "True");
				else
					fieldinfo.SetValue(this,
					                   settingskey.GetValue(valuename, fieldinfo.GetValue(this)));
			}
		}

		/// <summary>
		/// Writes each instance and static non-public field under its name minus the two-character
		/// "m_" prefix. Renaming a field therefore renames its registry value and leaves the old
		/// one behind. Every call rewrites the whole set, not just the field that changed.
		/// </summary>
		private void Save()
		{
			RegistryKey settingskey = Lohn24.RegKey.CreateSubKey("settings");

			if (Util.Assert(settingskey != null) || settingskey == null)
				return;

			foreach( FieldInfo fi in GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField | BindingFlags.Static) )
				settingskey.SetValue(fi.Name.Substring(2), fi.GetValue(this));
		}

		#region Properties

		public int ScanColorDepth
		{
			get
			{
				return m_ScanColorDepth;
			}
			set
			{
				// Save runs only when the value really changes, so assigning the current value
				// writes nothing; every setter below follows the same pattern.
				if (m_ScanColorDepth != value)
				{
					m_ScanColorDepth = value;
					Save();
				}
			}
		}

		public bool ScanDefaults
		{
			get
			{
				return m_ScanDefaults;
			}
			set
			{
				if (m_ScanDefaults != value)
				{
					m_ScanDefaults = value;
					Save();
				}
			}
		}

		public bool ScanDisableAutoFeed
		{
			get
			{
				return m_ScanDisableAutoFeed;
			}
			set
			{
				if (m_ScanDisableAutoFeed != value)
				{
					m_ScanDisableAutoFeed = value;
					Save();
				}
			}
		}

		public bool ScanDuplex
		{
			get
			{
				return m_ScanDuplex;
			}
			set
			{
				if (m_ScanDuplex != value)
				{
					m_ScanDuplex = value;
					Save();
				}
			}
		}

		public bool ScanFeeder
		{
			get
			{
				return m_ScanFeeder;
			}
			set
			{
				if (m_ScanFeeder != value)
				{
					m_ScanFeeder = value;
					Save();
				}
			}
		}

		public bool ScanForceDuplex
		{
			get
			{
				return m_ScanForceDuplex;
			}
			set
			{
				if (m_ScanForceDuplex != value)
				{
					m_ScanForceDuplex = value;
					Save();
				}
			}
		}

		public int ScanHeight
		{
			get
			{
				return m_ScanHeight;
			}
			set
			{
				if (m_ScanHeight != value)
				{
					m_ScanHeight = value;
					Save();
				}
			}
		}

		public bool ScanNoMessages
		{
			get
			{
				return m_ScanNoMessages;
			}
			set
			{
				if (m_ScanNoMessages != value)
				{
					m_ScanNoMessages = value;
					Save();
				}
			}
		}

		public int ScanResolution
		{
			get
			{
				return m_ScanResolution;
			}
			set
			{
				if (m_ScanResolution != value)
				{
					m_ScanResolution = value;
					Save();
				}
			}
		}

		public bool ScanSoftware
		{
			get
			{
				return m_ScanSoftware;
			}
			set
			{
				if (m_ScanSoftware != value)
				{
					m_ScanSoftware = value;
					Save();
				}
			}
		}

		public bool ScanUseMultipage
		{
			get
			{
				return m_ScanUseMultipage;
			}
			set
			{
				if (m_ScanUseMultipage != value)
				{
					m_ScanUseMultipage = value;
					Save();
				}
			}
		}

		public bool ScanUseInches
		{
			get
			{
				return m_ScanUseInches;
			}
			set
			{
				if (m_ScanUseInches != value)
				{
					m_ScanUseInches = value;
					Save();
				}
			}
		}

		public int ScanWidth
		{
			get
			{
				return m_ScanWidth;
			}
			set
			{
				if (m_ScanWidth != value)
				{
					m_ScanWidth = value;
					Save();
				}
			}
		}

		public string ScannerName
		{
			get
			{
				return m_ScannerName;
			}
			set
			{
				if (m_ScannerName != value)
				{
					m_ScannerName = value;
					Save();
				}
			}
		}

		public string LastLogedInUser
		{
			get
			{
				return m_LastLogedInUser;
			}
			set
			{
				if (m_LastLogedInUser != value)
				{
					m_LastLogedInUser = value;
					Save();
				}
			}
		}

		public string LastUsedMandantDB
		{
			get
			{
				return m_LastUsedMandantDB;
			}
			set
			{
				if (m_LastUsedMandantDB != value)
				{
					m_LastUsedMandantDB = value;
					Save();
				}
			}
		}

		public string ProxyHost
		{
			get
			{
				return m_ProxyHost;
			}
			set
			{
				if (m_ProxyHost != value)
				{
					m_ProxyHost = value;
					Save();
				}
			}
		}

		public int ProxyPort
		{
			get
			{
				return m_ProxyPort;
			}
			set
			{
				if (m_ProxyPort != value)
				{
					m_ProxyPort = value;
					Save();
				}
			}
		}

		public string ProxyUser
		{
			get
			{
				return m_ProxyUser;
			}
			set
			{
				if (m_ProxyUser != value)
				{
					m_ProxyUser = value;
					Save();
				}
			}
		}

		/// <summary>
		/// Kept protected with the Windows user's key (DPAPI); a value saved in plain text before
		/// is read as it stands.
		/// </summary>
		public string ProxyPassword
		{
			// An empty field means no password. Otherwise the field is Base64-decoded and
			// unprotected for the current Windows user. Data protected under another Windows user
			// also fails to unprotect, and then the stored Base64 text itself is returned.
			get
			{
				try
				{
					return m_ProxyPassword == "" ? "" : Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(m_ProxyPassword), null, DataProtectionScope.CurrentUser));
				}
				catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
				{
					return m_ProxyPassword;
				}
			}
			set
			{
				// The decoded value is compared, not the stored Base64, because DPAPI output
				// differs on each Protect call. Setting "" over a stored password saves a
				// non-empty blob that decodes to "". Setting "" when the field is already "" saves
				// nothing.
				if (ProxyPassword != value)
				{
					m_ProxyPassword = Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser));
					Save();
				}
			}
		}

		public bool UseAlternativePDF
		{
			get
			{
				return m_UseAlternativePDF;
			}
			set
			{
				if (m_UseAlternativePDF != value)
				{
					m_UseAlternativePDF = value;
					Save();
				}
			}
		}

		#endregion
	}
}
