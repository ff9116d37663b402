/*
 * Tests an external migrator executable by seeding registry values under the current user, running
 * it under mono and checking what it writes to a temporary key. Each test calls Run, which wipes
 * the parent key first so earlier runs leave no state, then reads results afterwards.
 */
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

public class MigratorTests
{
	const string Source = "Software\\DRADEVIO\\Print Status Notifier";
	const string Temp = "Software\\DRADEVIO\\__Print Status Notifier__temp2";

	// Starts from a clean Software\DRADEVIO, sets the source entries, runs the exe in its own process.
	static int Run(params (string name, object value)[] entries)
	{
		// Passing false suppresses the exception when the key is already absent.
		Registry.CurrentUser.DeleteSubKeyTree("Software\\DRADEVIO", false);
		// A null array skips creating the source key entirely.
		if (entries != null)
			using (var key = Registry.CurrentUser.CreateSubKey(Source))
			{
				foreach (var (name, value) in entries)
					key.SetValue(name, value);
				key.Flush();
			}
		var exe = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "RegistryValueMigrator.exe");
		using (var p = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false }))
		{
			// Waiting lets registry reads follow the child process's writes.
			p.WaitForExit();
			return p.ExitCode;
		}
	}

	static object ReadTemp(string name)
	{
		using (var key = Registry.CurrentUser.OpenSubKey(Temp))
			return key.GetValue(name);
	}

	[Fact]
	public void CopiesBothValues()
	{
		Assert.Equal(0, Run(("Notification", 1), ("ForwardWindow", 7)));
		Assert.Equal(1, ReadTemp("Notification"));
		Assert.Equal(7, ReadTemp("ForwardWindow"));
	}

	[Fact]
	public void WritesMissingValueAsZero()
	{
		Run(("ForwardWindow", 7));
		Assert.Equal(0, ReadTemp("Notification"));
		Assert.Equal(7, ReadTemp("ForwardWindow"));
	}

	[Fact]
	public void WritesNothingWithoutSourceKeyOrForStringValue()
	{
		Assert.Equal(0, Run(null));
		Assert.Null(Registry.CurrentUser.OpenSubKey(Temp));
		// A string "1" instead of an integer still exits 0 but yields no temporary key.
		Assert.Equal(0, Run(("Notification", "1"), ("ForwardWindow", 7)));
		Assert.Null(Registry.CurrentUser.OpenSubKey(Temp));
	}
}
