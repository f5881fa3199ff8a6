//	RegistryUtils.cs
//
//	This file contains the registry class to access all Registry values for the add-in. 
using System;
using System.Collections;
using Microsoft.Win32;

namespace Jalteren.VisiTools.VisiToolsToolbar_Addin
{
	internal sealed class RegistryUtils
	{
		/// <summary>
		/// The private constructor keeps the class from being created, so every member is used
		/// through the type as a static member or constant.
		/// </summary>
		private RegistryUtils() {}
		public const string regCLSID = "CLSID";
		public const string regLocalServer = "LocalServer";
		public const string regLocalServer32 = "LocalServer32";
		public const string regInProcServer32 = "inProcServer32";

		/// <summary>
		/// These names are matched exactly against the value names of each tool subkey in
		/// GetToolsFromReg. A value with any other name, or with different letter case, falls
		/// through the switch and is ignored.
		/// </summary>
		private const string regValueDescription = "Description";
		private const string regValueExecutionString = "Execution String";
		private const string regValueType = "Type";
		private const string regValueFileName = "FileName";
		private const string regValueToolbars = "Toolbars";
		/// <summary>
		/// This relative path is opened under either HKLM or HKCU, depending on the hive a caller
		/// passes to GetVisiToolBaseKeyName or SetVisiToolBaseKeyName.
		/// </summary>
		private const string visiToolsBaseKeyName = @"Software\Jalteren\VisiTools_2003";

		/// <summary>
		/// Opens Visio's Addins key, first under HKLM and then under HKCU, and opens and closes
		/// each subkey in turn. Each hive is handled in its own try block, so an exception in the
		/// first pass does not stop the second. The method returns true in every case.
		/// </summary>
		public static bool GetVisiToolCOMAddinRegistryInfo()
		{
			//Get all the COM Addin entries that are under HKLM
			RegistryKey comAddinKey = null;
			RegistryKey visioKey = null;
			try
			{
				visioKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Visio");
				comAddinKey = visioKey.OpenSubKey("Addins");
				string[] comAddinSubKeyNames = comAddinKey.GetSubKeyNames();
				for(int i = 0; i <= comAddinKey.SubKeyCount - 1; i++)
				{
					RegistryKey tempKey;
					tempKey = comAddinKey.OpenSubKey(comAddinSubKeyNames[i]);
					if(tempKey == null)
						break;
					if(tempKey.ValueCount > 0)
					{
						for(int j = 0; j <= tempKey.ValueCount - 1; j++)
						{
							//Do nothing
						}
					}
					tempKey.Close();
				}

			}
			catch(Exception)
			{
			}
			finally
			{
				// The finally block closes whichever of the two keys was opened before a step
				// failed.
				if(visioKey != null)
					visioKey.Close();
				if(comAddinKey != null)
					comAddinKey.Close();
			}


			//Get all the COM Addin entries that are under HKCU
			RegistryKey comAddinKey2 = null;
			RegistryKey visioKey2 = null;
			try
			{
				visioKey2 = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Visio");
				comAddinKey2 = visioKey2.OpenSubKey("Addins");
				string[] comAddinSubKeyNames = comAddinKey2.GetSubKeyNames();
				for(int i = 0; i <= comAddinKey2.SubKeyCount - 1; i++)
				{
					RegistryKey tempKey;
					tempKey = comAddinKey2.OpenSubKey(comAddinSubKeyNames[i]);
					if(tempKey == null)
						break;
					if(tempKey.ValueCount > 0)
					{
						for(int j = 0; j <= tempKey.ValueCount - 1; j++)
						{
							//Do nothing
						}
					}
					tempKey.Close();
				}

			}
			catch(Exception)
			{
			}
			finally
			{
				if(visioKey2 != null)
					visioKey2.Close();
				if(comAddinKey2 != null)
					comAddinKey2.Close();
			}
			return true;
		}

		/// <summary>
		/// Fills the list with one VisiToolRegItem for each subkey of the HKLM base key whose
		/// FileName points to an existing file. The parameter is passed by ref so that a caller can
		/// pass null and get a new list back. The method returns false when the base key is absent
		/// or a subkey cannot be opened. It returns true otherwise, including after an exception
		/// has been reported through HandleError.
		/// </summary>
		public static bool GetToolsFromReg(ref ArrayList listOfRegisteredVisiTool)
		{
			RegistryKey visiToolswinKey = null;
			RegistryKey tempKey = null;
			try
			{
				//The list that will contain the registered VisioTools
				if(listOfRegisteredVisiTool == null)
					listOfRegisteredVisiTool = new ArrayList();
				// The list is cleared so that a reused list holds only the tools found by this
				// call.
				listOfRegisteredVisiTool.Clear();

				//Get the base key name
				string keyName = GetVisiToolBaseKeyName(RegistryHive.LocalMachine);
				// An empty name means the base key does not exist in HKLM.
				if(keyName.Length == 0)
					return false;

				//Now get the subkeys
				visiToolswinKey = Registry.LocalMachine.OpenSubKey(keyName);
				if(visiToolswinKey == null)
					return false;

				string[] subKeyNames;
				subKeyNames = visiToolswinKey.GetSubKeyNames();
				for(int i = 0; i <= visiToolswinKey.SubKeyCount - 1; i++)
				{
					tempKey = visiToolswinKey.OpenSubKey(subKeyNames[i]);
					if(tempKey == null)
						return false;

					if(tempKey.ValueCount > 0)
					{
						string[] valueNames;
						valueNames = tempKey.GetValueNames();
						VisiToolRegItem toolRegItem = new VisiToolRegItem();
						for(int j = 0; j <= tempKey.ValueCount - 1; j++)
						{
							// A value missing from a subkey leaves the matching item field at
							// whatever default VisiToolRegItem gives it.
							switch(valueNames[j])
							{
								case regValueDescription:
									toolRegItem.Description = tempKey.GetValue(valueNames[j]).ToString();
									break;
								case regValueExecutionString:
									toolRegItem.ExeString = tempKey.GetValue(valueNames[j]).ToString();
									break;
								case regValueType:
									// Convert.ToInt32 accepts a boxed DWORD or a numeric string. A
									// non-numeric string throws, and control goes to the catch
									// block, which ends the scan.
									toolRegItem.Type = Convert.ToInt32(tempKey.GetValue(valueNames[j]));
									break;
								case regValueFileName:
									toolRegItem.FileName = tempKey.GetValue(valueNames[j]).ToString();
									break;
								case regValueToolbars:
									//This is being obsoleted
									toolRegItem.OldToolbar = Convert.ToInt32(tempKey.GetValue(valueNames[j]));
									// A single Toolbars value fills both toolbar fields with the
									// same number.
									toolRegItem.NewToolbar = Convert.ToInt32(tempKey.GetValue(valueNames[j]));
									break;
							}
						}

						// File.Exists returns false for a null, empty or nonexistent path, so an
						// item without a usable FileName is dropped.
						if(System.IO.File.Exists(toolRegItem.FileName))
							listOfRegisteredVisiTool.Add(toolRegItem);
					}
					if(tempKey != null)
						tempKey.Close();
				}
			}
			catch(Exception exp)
			{
				// The error is reported with captions from the resource strings, and execution
				// then falls through to return true.
				GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("visiTools_ExceptionCaption"), 
					GeneralFunctions.GetResourceString("visiTools_ExceptionDescription"), exp);
			}
			finally
			{
				if(visiToolswinKey != null)
					visiToolswinKey.Close();
				if(tempKey != null)
					tempKey.Close();
			}
			return true;
		}

		/// <summary>
		/// Reads the EnableMenu value from the HKLM base key, where any nonzero number means true.
		/// For example, 1 gives true and 0 gives false. A missing value makes GetValue return null,
		/// Convert.ToInt32(null) turns that into 0, and the result is false.
		/// </summary>
		public static bool GetEnableMenuRegSetting()
		{
			string keyName = RegistryUtils.GetVisiToolBaseKeyName(RegistryHive.LocalMachine);
			if(keyName.Length == 0)
				return false;

			RegistryKey visiToolsBaseRegKey = Registry.LocalMachine.OpenSubKey(keyName);
			if(visiToolsBaseRegKey == null)
				return false;

			int enableMenu = Convert.ToInt32(visiToolsBaseRegKey.GetValue("EnableMenu"));
			visiToolsBaseRegKey.Close();
			return Convert.ToBoolean(enableMenu);
		}

		/// <summary>
		/// Reads EnableToolbar the same way, so a missing key or a missing value both give false.
		/// </summary>
		public static bool GetEnableToolbarRegSetting()
		{
			string keyName = RegistryUtils.GetVisiToolBaseKeyName(RegistryHive.LocalMachine);
			if(keyName.Length == 0)
				return false;

			RegistryKey visiToolsBaseRegKey = Registry.LocalMachine.OpenSubKey(keyName);
			if(visiToolsBaseRegKey == null)
				return false;

			int enableToolbar = Convert.ToInt32(visiToolsBaseRegKey.GetValue("EnableToolbar"));
			visiToolsBaseRegKey.Close();
			return Convert.ToBoolean(enableToolbar);
		}

		/// <summary>
		/// Reads Visio10Compatible with the same rules: nonzero gives true, and absence gives
		/// false.
		/// </summary>
		public static bool GetVisio10CompatibleRegSetting()
		{
			string keyName = RegistryUtils.GetVisiToolBaseKeyName(RegistryHive.LocalMachine);
			if(keyName.Length == 0)
				return false;

			RegistryKey visiToolsBaseRegKey = Registry.LocalMachine.OpenSubKey(keyName);
			if(visiToolsBaseRegKey == null)
				return false;

			int visio10Compatible = Convert.ToInt32(visiToolsBaseRegKey.GetValue("Visio10Compatible"));
			visiToolsBaseRegKey.Close();
			return Convert.ToBoolean(visio10Compatible);
		}

		/// <summary>
		/// Works like the other HKLM flag readers, but the conversion sits inside a try block. A
		/// value that cannot be read as a number, such as "yes", therefore leaves useUIObject at 0
		/// and gives false instead of throwing.
		/// </summary>
		public static bool UseUIObject()
		{
			string keyName = RegistryUtils.GetVisiToolBaseKeyName(RegistryHive.LocalMachine);
			if(keyName.Length == 0)
				return false;

			RegistryKey visiToolsBaseRegKey = Registry.LocalMachine.OpenSubKey(keyName);
			if(visiToolsBaseRegKey == null)
				return false;

			int useUIObject = 0;

			try
			{
				useUIObject = Convert.ToInt32(visiToolsBaseRegKey.GetValue("UseUIObject"));
			}
			catch {}
			visiToolsBaseRegKey.Close();

			return Convert.ToBoolean(useUIObject);
		}

		/// <summary>
		/// Reads ShowWarnings from the per-user base key. When that key does not exist yet, the key
		/// is created with ShowWarnings set to 1 and the method returns true, so warnings start
		/// switched on for a new user. If the key exists but the value is missing, the null
		/// converts to 0 and the method returns false.
		/// </summary>
		public static bool GetShowWarningRegSetting()
		{
			string keyName = RegistryUtils.GetVisiToolBaseKeyName(RegistryHive.CurrentUser);
			if(keyName.Length == 0)
			{
				RegistryUtils.SetShowWarningRegSetting(true);
				return true;
			}

			RegistryKey visiToolsBaseRegKey = Registry.CurrentUser.OpenSubKey(keyName);
			if(visiToolsBaseRegKey == null)
				return true;

			int showWarning = Convert.ToInt32(visiToolsBaseRegKey.GetValue("ShowWarnings"));
			visiToolsBaseRegKey.Close();
			return Convert.ToBoolean(showWarning);
		}

		/// <summary>
		/// Creates the HKCU base key if it is missing, then writes the flag as the string "1" or
		/// "0". The getters read it back through Convert.ToInt32.
		/// </summary>
		public static void SetShowWarningRegSetting(bool newValue)
		{
			string keyName = RegistryUtils.GetVisiToolBaseKeyName(RegistryHive.CurrentUser);
			if(keyName.Length == 0)
				keyName = RegistryUtils.SetVisiToolBaseKeyName(RegistryHive.CurrentUser);

			// The key is opened for writing, because SetValue needs write access.
			RegistryKey visiToolsBaseRegKey = Registry.CurrentUser.OpenSubKey(keyName, true);
			if(visiToolsBaseRegKey == null)
				return;

			visiToolsBaseRegKey.SetValue("ShowWarnings", Convert.ToInt32(newValue).ToString());
			visiToolsBaseRegKey.Close();
		}

		/// <summary>
		/// Returns the constant path only when that key exists in the given hive, and an empty
		/// string otherwise. A hive other than LocalMachine or CurrentUser also gives an empty
		/// string, because baseKey stays null. The key is opened only to test that it exists, and
		/// it is closed at once.
		/// </summary>
		public static string GetVisiToolBaseKeyName(RegistryHive hive)
		{
			RegistryKey baseKey = null;
			string keyName = visiToolsBaseKeyName;
			switch(hive)
			{
				case RegistryHive.LocalMachine:
					baseKey = Registry.LocalMachine.OpenSubKey(visiToolsBaseKeyName);
					break;
				case RegistryHive.CurrentUser:
					baseKey = Registry.CurrentUser.OpenSubKey(visiToolsBaseKeyName);
					break;
			}
			if(baseKey == null)
				keyName = string.Empty;
			else
				baseKey.Close();
			return keyName;
		}

		/// <summary>
		/// Creates the base key in the given hive and returns its path. It returns an empty string
		/// when the registry refuses access, for example when writing to HKLM without elevation.
		/// For any other hive, nothing is created but the path is still returned.
		/// </summary>
		public static string SetVisiToolBaseKeyName(RegistryHive hive)
		{
			string keyName = visiToolsBaseKeyName;
			try
			{
				switch(hive)
				{
					case RegistryHive.LocalMachine:
						Registry.LocalMachine.CreateSubKey(visiToolsBaseKeyName).Close();
						break;
					case RegistryHive.CurrentUser:
						Registry.CurrentUser.CreateSubKey(visiToolsBaseKeyName).Close();
						break;
				}
			}
			//Handle ERROR_ACCESS_DENIED returned when using the Local Machine
			//Hive on Win Vista
			catch(UnauthorizedAccessException){keyName = string.Empty;}

			return keyName;
		}
	}
}
