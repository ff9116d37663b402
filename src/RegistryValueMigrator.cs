using System;
using Microsoft.Win32;

namespace WelriRen
{
	public class RegistryValueMigrator
	{
		private static readonly String RegPath = "Software\\DRADEVIO\\Print Status Notifier";
		private static readonly string _TEMPPATH = "Software\\DRADEVIO\\__Print Status Notifier__temp2";

		private static readonly string Key_TopMost = "ForwardWindow";
		private static readonly string Key_Popup = "Notification";

		private static int ForwordValue = 0;
		private static int notifyValue = 0;
		
		[STAThread]
		private static void Main(string[] args)
		{
			try
			{
				// Any exception, such as a non-integer registry value failing the cast in
				// GetIntToReg, is discarded, so the program exits silently without writing the
				// temporary key.
				RenameRegistryKey();
			}catch(Exception){}
		}

		
		#region レジストリ操作

		/// <summary>
		/// レジストリキー名称変更
		/// </summary>
		private static void RenameRegistryKey()
		{
			// Nothing is copied when the source key under HKEY_CURRENT_USER is absent, and the
			// source key itself is left in place.
			if (ExistRegistory() == false)
				return;

			//変換値の取得
			SetOriginalValue();

			//仮の値に書き込む
			WriteTempValue();
		}
		
		private static bool ExistRegistory()
		{
			bool ret = false;
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(RegPath);

			if (rk != null)
			{
				ret = true;
				rk.Close();
			}
			
			return ret;
		}

		/// <summary>
		/// Each field changes only when its read succeeds, so an absent value keeps the default 0
		/// and is still written as 0.
		/// </summary>
		private static void SetOriginalValue()
		{
			//通知窓
			Int32 value = 0;

			if(GetIntToReg(RegPath, Key_Popup, ref value))
				notifyValue = value;
			
			//手前に強調
			if (GetIntToReg(RegPath, Key_TopMost, ref value))
				ForwordValue = value;
		}

		private static bool WriteTempValue()
		{
			// CreateSubKey opens the key if it already exists, so the two values already there are
			// overwritten.
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(_TEMPPATH);

			if (rk == null)
				return false;

			rk.SetValue(Key_Popup, notifyValue);
			rk.SetValue(Key_TopMost, ForwordValue);

			rk.Close();

			return true;
		}
		
		private static bool GetIntToReg(string path, string entry, ref Int32 intvalue)
		{
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(path);

			if (rk == null)
				return false;

			bool ret = false;

			object val = rk.GetValue(entry);

			if (val != null)
			{
				// Unboxing to int needs a DWORD value, and any other registry type throws here.
				intvalue = (int)val;
				ret = true;
			}
			else
				ret =false;

			rk.Close();

			return ret;
		}
		#endregion
	}
}
