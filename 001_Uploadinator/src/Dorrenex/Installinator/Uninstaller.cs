/*
 * Generates a VBScript uninstaller at destinationFile, overwriting any existing file. The script
 * waits a second, ends each named process through WMI, deletes the listed files that exist and the
 * listed folders that are empty, removes one registry key, then deletes itself. Processes end
 * first so their files are not held open, and files go before folders so those folders can be
 * empty when checked.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;

namespace Dorrenex.Installinator {
    class Uninstaller {
        public static void Build(string destinationFile, string processToEnd, List<string> filesToRemove, List<string> directoriesToRemove, string registryHKEY, string registryKey) {
            // Wraps the single process name in a one-item list and delegates to the list overload.
            Uninstaller.Build(destinationFile, new List<string>() { processToEnd }, filesToRemove, directoriesToRemove, registryHKEY, registryKey);
        }

        public static void Build(string destinationFile, List<string> processesToEnd, List<string> filesToRemove, List<string> directoriesToRemove, string registryHKEY, string registryKey) {
            using (StreamWriter f = new StreamWriter(destinationFile, false)) {
                f.Write(@"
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

                // The index i suffixes each variable, giving processToKill0, processToKill1 and so
                // on.
                for (int i = 0; i < processesToEnd.Count; i++) {
                    f.Write(@"
processToKill{0} = ""{1}""

Set colProcess = objWMIService.ExecQuery _
    (""Select * from Win32_Process Where Name = '"" & processToKill{0} & ""'"")

For Each objProcess in colProcess
    objProcess.Terminate()
Next
", i, processesToEnd[i]);
                }

                f.Write(@"
Set colProcess = Nothing

' Okay now just delete the stuff one by one
Set objFSO = CreateObject(""Scripting.FileSystemObject"")
");
                foreach (string s in filesToRemove)
                    f.Write(@"
If objFSO.FileExists(""{0}"") Then
    objFSO.DeleteFile ""{0}""
End If
", s);

                // Each folder is checked once, in list order, so a parent listed before its own
                // subfolder stays behind.
                foreach (string s in directoriesToRemove)
                    f.Write(@"
If objFSO.FolderExists(""{0}"") Then
    Set objFolder = objFSO.GetFolder(""{0}"")

    If objFolder.Files.Count = 0 And objFolder.SubFolders.Count = 0 Then
        objFSO.DeleteFolder ""{0}""
    End If
End If
", s);


                // Braces are doubled because string.Format reads single braces as placeholders;
                // registryHKEY goes in unquoted, so it must be a VBScript expression such as one
                // of the two constants defined here.
                f.Write(string.Format(@"
' Remove our uninstall registry key
const HKEY_CURRENT_USER = &H80000001
const HKEY_LOCAL_MACHINE = &H80000002
Set objReg = GetObject(""winmgmts:{{impersonationLevel=impersonate}}!\\"" _ 
    & strComputer & ""\root\default:StdRegProv"")
objReg.DeleteKey {0}, ""{1}""
", registryHKEY, registryKey));


                // The running script deletes itself last, after all other cleanup.
                f.Write(@"
objFSO.DeleteFile WScript.ScriptFullName
Set objFSO = Nothing

' We're outta here!
MsgBox(""Uninstall complete!"")");
            }
        }
    }
}
