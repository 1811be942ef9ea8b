/*
 * Answers every request at once without storing anything: an empty path, an empty file list,
 * success for delete and write, and an empty stream for reads.
 */
using System;
using System.IO;

public class FileHandlerXBoxOne : FileHandlerAsync
{
	public override string GetFullPath(string relativePath, string fileName)
	{
		return string.Empty;
	}

	public override void GetFiles(string relativePath, string searchPattern, Action<string[]> onComplete)
	{
		onComplete?.Invoke(new string[0]);
	}

	public override void DeleteFile(string relativePath, string fileName, OperationCompleteDelegate onComplete = null)
	{
		onComplete?.Invoke(success: true);
	}

	public override void WriteStreamToFile(MemoryStream stream, string relativePath, string fileName, OperationCompleteDelegate onComplete = null)
	{
		onComplete?.Invoke(success: true);
	}

	public override void ReadFileToStream(string relativePath, string fileName, Action<MemoryStream> onComplete)
	{
		// Unlike the PS4 handler, a read here gives a non-null empty stream.
		onComplete?.Invoke(new MemoryStream());
	}
}
