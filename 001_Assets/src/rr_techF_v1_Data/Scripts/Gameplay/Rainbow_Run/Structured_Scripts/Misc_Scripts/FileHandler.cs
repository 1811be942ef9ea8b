/*
 * Defines the file API used by the game, in which every operation reports through a callback and
 * takes an optional path relative to a platform root. The shorter overloads pass an empty relative
 * path to the abstract version. GetFileHandler picks the subclass for the running platform from
 * Application.platform, and returns null with a logged error for any other platform.
 */
using System;
using System.IO;

using UnityEngine;

using BradaNo.Tools;
using BradaNo.Tools.Logging;

public abstract class FileHandler {

    /// <summary>
    /// Reports whether the operation succeeded.
    /// </summary>
    public delegate void OperationCompleteDelegate(bool success);

    public string GetFullPath(string fileName) {
        return GetFullPath(string.Empty, fileName);
    }
    public abstract string GetFullPath(string relativePath, string fileName);

    public abstract void GetFiles(string relativePath, string searchPattern, Action<string[]> onComplete);

    public void DeleteFile(string fileName, OperationCompleteDelegate onComplete = null) {
        DeleteFile(string.Empty, fileName, onComplete);
    }
    public abstract void DeleteFile(string relativePath, string fileName, OperationCompleteDelegate onComplete = null);

    public void WriteStreamToFile(MemoryStream stream, string fileName, OperationCompleteDelegate onComplete = null) {
        WriteStreamToFile(stream, string.Empty, fileName, onComplete);
    }
    public abstract void WriteStreamToFile(MemoryStream stream, string relativePath, string fileName, OperationCompleteDelegate onComplete = null);

    public void ReadFileToStream(string fileName, Action<MemoryStream> onComplete) {
        ReadFileToStream(string.Empty, fileName, onComplete);
    }
    public abstract void ReadFileToStream(string relativePath, string fileName, Action<MemoryStream> onComplete);

    /// <summary>
    /// Optional setup and cleanup hooks that do nothing unless a subclass overrides them.
    /// </summary>
    public virtual void Initialize() { }

    public virtual void Terminate() { }

    public static FileHandler GetFileHandler() {
        var platform = Application.platform;

        // Desktop platforms are matched as a group through IsDesktop; Android, PS4 and Xbox One
        // are matched exactly.
        if (platform.IsDesktop()) {
            return new FileHandlerDesktop();
        }
        if (platform == RuntimePlatform.Android) {
            return new FileHandlerAndroid();
        }
        if (platform == RuntimePlatform.PS4) {
            return new FileHandlerPS4();
        }
        if (platform == RuntimePlatform.XboxOne) {
            return new FileHandlerXBoxOne();
        }

        PDLogger.LogError("Unsupported platform: " + platform);
        return null;
    }
}
