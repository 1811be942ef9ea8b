/*
 * Android file handler: GetFullPath returns an empty string, and the listing, delete, write and
 * read methods have empty bodies, so none of them touches storage or calls its onComplete
 * callback.
 */
using System;
using System.IO;

using UnityEngine;

using BradaNo.Tools;

public class FileHandlerAndroid : FileHandler {

    public override string GetFullPath(string relativePath, string fileName) {
        return string.Empty;
    }

    public override void GetFiles(string relativePath, string searchPattern, Action<string[]> onComplete) {
    }

    public override void DeleteFile(string relativePath, string fileName, FileHandler.OperationCompleteDelegate onComplete = null) {
    }

    public override void WriteStreamToFile(MemoryStream stream, string relativePath, string fileName, OperationCompleteDelegate onComplete = null) {
    }

    public override void ReadFileToStream(string relativePath, string fileName, Action<MemoryStream> onComplete) {
    }
}
