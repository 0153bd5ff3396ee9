/*
 * Builds and launches a VBScript that removes an installation once the program has stopped
 * running. Run reads the touninstall list beside the assembly, splits it into existing directories
 * and everything else, and passes both to Build with a process name and a registry location. Build
 * writes the script to the temp folder, and wscript runs it apart from this process. The script
 * waits a second, ends the named processes through WMI, deletes the files, deletes only the
 * folders that are empty, removes the registry key and finally deletes itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Installinator
{
	class Uninstaller
	{
		/// <summary>
		/// FluffyApp's /uninstall: a running copy is closed and the script that removes what this
		/// install's touninstall list names and its Add/Remove Programs entry is written and started
		/// with the Windows Script Host.
		/// </summary>
		public static void Run(bool otherInstanceRunning)
		{
			if (otherInstanceRunning)
				Uploadinator.Helpers.CloseOtherInstances();

			// The list holds files first, then folders deepest first, as the installer wrote it.
			var listPath = Path.Combine(Path.GetDirectoryName(typeof(Uninstaller).Assembly.Location), "touninstall");
			// Blank lines are dropped, and a missing list gives an empty one, so the script still
			// ends the process and removes the registry key.
			var entries = File.Exists(listPath) ? File.ReadAllLines(listPath).Where(x => x.Trim() != "").ToList() : new List<string>();
			var scriptPath = Path.Combine(Path.GetTempPath(), "FluffyAppUninstall.vbs");
			// An entry counts as a directory only if it exists as one now; anything else,
			// including a folder already gone, is passed as a file and later skipped by the
			// script's FileExists check.
			Build(scriptPath, "FluffyApp.exe", entries.Where(x => !Directory.Exists(x)).ToList(), entries.Where(Directory.Exists).ToList(),
				"HKEY_CURRENT_USER", @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\Uploadinator");

			try
			{
				// The path is quoted so that a temp path with spaces reaches wscript as one
				// argument.
				Process.Start("wscript.exe", "\"" + scriptPath + "\"");
			}
			catch (Win32Exception ex)
			{
				MessageBox.Show("The uninstall script was written to " + scriptPath + " but couldn't be started: " + ex.Message, "FluffyApp", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public static void Build(string destinationFile, string processToEnd, List<string> filesToRemove, List<string> directoriesToRemove, string registryHKEY, string registryKey)
		{
			// Wraps the single process name in a list and delegates to the list overload.
			Build(destinationFile, new List<string> { processToEnd }, filesToRemove, directoriesToRemove, registryHKEY, registryKey);
		}

		public static void Build(string destinationFile, List<string> processesToEnd, List<string> filesToRemove, List<string> directoriesToRemove, string registryHKEY, string registryKey)
		{
			// Passing false overwrites any earlier script at the same path.
			using (StreamWriter writer = new StreamWriter(destinationFile, false))
			{
				writer.Write(@"
' So you found me. Congratulations. Was it worth it? Because despite your violent behaviour, the only
' thing you've managed to break is my heart. Maybe you could settle for that and we'll just call it a
' day. I guess we both know that isn't going to happen... you chose this path, now I have a surprise
' for you. Deploying surprise in five... four...

' Give time for stuff to shut down
WScript.Sleep(1000)

' I don't know why this is needed but okay
strComputer = "".""

' End process(es) anyway just in case...
Set objWMIService = GetObject(""winmgmts:{impersonationLevel=impersonate}!\\"" _ 
    & strComputer & ""\root\cimv2"")
".TrimStart());
				// The index gives each process its own script variable, e.g. processToKill0 then
				// processToKill1.
				for (int i = 0; i < processesToEnd.Count; i++)
				{
					writer.Write(@"
processToKill{0} = ""{1}""

Set colProcess = objWMIService.ExecQuery _
    (""Select * from Win32_Process Where Name = '"" & processToKill{0} & ""'"")

For Each objProcess in colProcess
    objProcess.Terminate()
Next
", i, processesToEnd[i]);
				}
				writer.Write(@"
Set colProcess = Nothing

' Okay now just delete the stuff one by one
Set objFSO = CreateObject(""Scripting.FileSystemObject"")
");
				foreach (string file in filesToRemove)
				{
					writer.Write(@"
If objFSO.FileExists(""{0}"") Then
    objFSO.DeleteFile ""{0}""
End If
", file);
				}
				// Folder checks come after all file deletes, and the emptiness test runs when the
				// script runs, after the folders earlier in the list have been removed, so a
				// parent can empty out in time.
				foreach (string directory in directoriesToRemove)
				{
					//Only delete the directory if it's empty (it might contain purposeful files, such as the start menu folder)
					writer.Write(@"
If objFSO.FolderExists(""{0}"") Then
    Set objFolder = objFSO.GetFolder(""{0}"")

    If objFolder.Files.Count = 0 And objFolder.SubFolders.Count = 0 Then
        objFSO.DeleteFolder ""{0}""
    End If
End If
", directory);
				}
				// registryHKEY is written as a bare identifier, so it must name one of the two
				// constants declared just above it in the script; the moniker braces are doubled
				// because this Write formats its arguments, unlike the first block.
				writer.Write(@"
' Remove our uninstall registry key
const HKEY_CURRENT_USER = &H80000001
const HKEY_LOCAL_MACHINE = &H80000002
Set objReg = GetObject(""winmgmts:{{impersonationLevel=impersonate}}!\\"" _ 
    & strComputer & ""\root\default:StdRegProv"")
objReg.DeleteKey {0}, ""{1}""
", registryHKEY, registryKey);
				// The script deletes its own file before the closing message box.
				writer.Write(@"
objFSO.DeleteFile WScript.ScriptFullName
Set objFSO = Nothing

' We're outta here!
MsgBox(""Uninstall complete!"")");
			}
		}
	}
}
