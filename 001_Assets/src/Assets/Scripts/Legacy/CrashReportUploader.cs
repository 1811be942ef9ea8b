using System;
using System.Collections;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;

/// <summary>
/// This class, when active, finds debug files produced by BugReporter.cs and sends them up to the crash report server. These files may be helpful in debugging errors on the field.
/// </summary>
public class CrashReportUploader : MonoBehaviour {


    /// <summary>
    /// Starts one upload coroutine per report folder one level above the Data folder. Any exception
    /// here is swallowed and nothing is reported.
    /// </summary>
    public void UploadCrashReport() {
        try {
            if (SystemInfo.operatingSystem.Contains("Windows 8")) {
                return;
            }

            //Our root directory should be one folder up from the Data folder
            var datapath = string.Format(@"{0}/../", Application.dataPath);

            //Get the subfolders with the date/time to see if errors have been recorded
            var subDirectories = System.IO.Directory.GetDirectories(datapath, "20*", System.IO.SearchOption.TopDirectoryOnly);
            if (subDirectories.Length > 0) {
                PDLogger.LogAlways(this, "Crash Uploader-Found Debug Files to Upload");
            }
            else {
                return;
            }

            for (int i = 0; i < subDirectories.Length; i++) {
                var loopSubDirectory = subDirectories[i];
                PDLogger.LogAlways(loopSubDirectory);
                // Each folder gets its own coroutine, so folders upload at the same time.
                this.StartCoroutine(UploadCrashReport_Coroutine(loopSubDirectory));
            }
        }
        catch {
            //Nope, not writable or doesn't exist. Quit
            return;
        }
    }

    private IEnumerator UploadCrashReport_Coroutine(string directory) {
        //just wait a bit first, because it seems to help with running this at game start
        yield return new WaitForSeconds(2.0f);

        //Find all the files
        string[] fileNames = { };

        try {
            fileNames = System.IO.Directory.GetFiles(directory);

            //Sort alphabetically to be as close to log order as possible (errors will be last)
            System.Array.Sort(fileNames);
        }
        catch {
            fileNames[0] = string.Empty;
        }

        // One guid per folder, so every file sent from the same folder carries the same value.
        var guid = Guid.NewGuid().ToString();

        for (int i = 0; i < fileNames.Length; i++) {
            var fileName = fileNames[i];
            var justFileName = string.Empty;

            try {
                justFileName = System.IO.Path.GetFileName(fileName);
            }
            catch {
            }

            // Only these three files are sent. Other files are skipped but still removed with the
            // folder at the end.
            if (justFileName != "crash.dmp" && justFileName != "error.log" && justFileName != "output_log.txt") {
                continue;
            }

            var localFile = new WWW(("file:///" + fileName));
            yield return localFile;

            if (localFile.error == null) {
                PDLogger.LogAlways("Crash Uploader-Loaded file successfully");
            }
            else {
                PDLogger.LogAlways("Crash Uploader-Open file error: " + localFile.error);
                // This exits the whole coroutine, so the remaining files, the folder delete and
                // the final log are all skipped and the folder stays on disk.
                yield break;
            }

            //Make the POST request
            var postForm = new WWWForm();
            postForm.AddField("OS", SystemInfo.operatingSystem);
            postForm.AddField("gfxMemSize", SystemInfo.graphicsMemorySize.ToString());
            postForm.AddField("MemSize", SystemInfo.systemMemorySize.ToString());
            postForm.AddField("is32bit", BradaNo.Tools.PlatformExtensions.IsWindows32(Application.platform).ToString());
            postForm.AddField("guid", guid);
            postForm.AddField("steamID", SteamManager.UserID.ToString());
            postForm.AddBinaryData("theFile", localFile.bytes, fileName, "text/plain");

            var upload = new WWW((System.Environment.GetEnvironmentVariable("RR_WEB_SERVER") ?? "https://crash-uploads.example") + "/roadRedemptionDebugUpload.php", postForm);
            yield return upload;

            // A failed upload is only logged. The loop goes on and the folder is still deleted
            // afterwards.
            if (upload.error == null) {
                PDLogger.LogAlways("Crash Uploader-Upload done: " + upload.text);
            }
            else {
                PDLogger.LogFormat("Crash Uploader-Error during upload.\nError: '{0}'\nText: '{1}'", upload.error, upload.text);
            }
        }

        //Now clean up all the debug files since we no longer need them
        try {
            // Recursive, so the folder goes with every file in it, sent or not.
            System.IO.Directory.Delete(directory, true);
        }
        catch {
        }

        PDLogger.LogAlways("Crash Uploader-All Debug file uploads complete");
    }
}
