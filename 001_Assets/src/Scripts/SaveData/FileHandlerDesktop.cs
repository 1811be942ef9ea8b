/*
 * Keeps save files in a "Road Redemption" folder inside the user's Documents directory and reports
 * every result through the caller's callback before returning. Each path is built by joining the
 * folder, the relative path and the file name as plain text. A write goes through CreateDirectory,
 * then CheckFileAccess, then GetFileStream. A read goes through CheckFileAccess, then
 * GetFileStream. Expected I/O exceptions are logged and turned into a failure result: false, null
 * or an empty array. Exception types not listed are rethrown.
 */
using System;
using System.IO;
using System.Security;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class FileHandlerDesktop : FileHandler
{
	/// <summary>
	/// Backslashes become '/' so that the whole path uses one separator after the strings are
	/// joined.
	/// </summary>
	private static readonly string persistentFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments).Replace('\\', '/') + "/Road Redemption/";

	/// <summary>
	/// No separator is inserted. For example, relativePath "saves/" and fileName "a.save" give
	/// ".../Road Redemption/saves/a.save".
	/// </summary>
	public override string GetFullPath(string relativePath, string fileName)
	{
		return persistentFolderPath + relativePath + fileName;
	}

	/// <summary>
	/// Clears the read-only flag on an existing file first, then decides by mode. Read needs the
	/// file to exist. ReadWrite needs it to exist and be writable. Write passes when the file is
	/// missing or writable.
	/// </summary>
	private bool CheckFileAccess(string path, FileAccess fileAccess)
	{
		try
		{
			FileInfo fileInfo = new FileInfo(path);
			if (fileInfo.Exists && fileInfo.IsReadOnly)
			{
				fileInfo.IsReadOnly = false;
			}
			switch (fileAccess)
			{
			case FileAccess.Read:
				return fileInfo.Exists;
			case FileAccess.ReadWrite:
				return fileInfo.Exists && !fileInfo.IsReadOnly;
			case FileAccess.Write:
				return !fileInfo.Exists || !fileInfo.IsReadOnly;
			default:
				PDLogger.LogErrorFormat("Unimplemented {0}: {1}", fileAccess.GetType(), fileAccess);
				return false;
			}
		}
		catch (Exception e)
		{
			Type type = e.GetType();
			// This is an exact type match, so a derived type such as FileNotFoundException is
			// rethrown rather than shown to the player.
			if (type == typeof(UnauthorizedAccessException) || type == typeof(SecurityException) || type == typeof(IOException))
			{
				PDLogger.LogError("Failed to access file: " + path + "\n\n" + e);
				GUIManager.ConfirmationDialog.Show(4, string.Format(I2.Loc.ScriptLocalization.Misc.UnableToReadWriteFormat, path));
			}
			else
			{
				throw;
			}
		}
		return false;
	}

	/// <summary>
	/// The search pattern is prefixed with "*", so the caller passes a suffix: ".save" matches
	/// every file ending in ".save". A missing directory gives an empty array and logs nothing.
	/// </summary>
	public override void GetFiles(string relativePath, string searchPattern, Action<string[]> onComplete)
	{
		string[] array = new string[0];
		string text = persistentFolderPath + relativePath;
		if (!Directory.Exists(text))
		{
			onComplete(array);
			return;
		}
		try
		{
			array = Directory.GetFiles(text, "*" + searchPattern);
		}
		catch (Exception e)
		{
			Type type = e.GetType();
			if (type == typeof(IOException) || type == typeof(UnauthorizedAccessException) || type == typeof(ArgumentException) || type == typeof(ArgumentNullException) || type == typeof(PathTooLongException) || type == typeof(DirectoryNotFoundException))
			{
				PDLogger.LogError("Failed to get files in directory: " + text + "\n\n" + e);
				onComplete(array);
				return;
			}
			throw;
		}
		for (int i = 0; i < array.Length; i++)
		{
			// Each entry returned by Directory.GetFiles starts with the directory string as it was
			// passed, so cutting text.Length characters leaves the part after the folder. When
			// relativePath ends in '/', that part is just the file name.
			array[i] = array[i].Substring(text.Length);
		}
		onComplete(array);
	}

	public override void DeleteFile(string relativePath, string fileName, OperationCompleteDelegate onComplete = null)
	{
		string text = GetFullPath(relativePath, fileName);
		// A missing file only gives a warning. File.Delete does not throw for a file that does not
		// exist, so the callback still reports success.
		if (!File.Exists(text))
		{
			PDLogger.LogWarning("Attempting to delete a file that doesn't exist or is inaccessible: " + text);
		}
		try
		{
			File.Delete(text);
		}
		catch (Exception e)
		{
			Type type = e.GetType();
			if (type == typeof(ArgumentException) || type == typeof(ArgumentNullException) || type == typeof(DirectoryNotFoundException) || type == typeof(IOException) || type == typeof(NotSupportedException) || type == typeof(PathTooLongException) || type == typeof(UnauthorizedAccessException))
			{
				PDLogger.LogError("Failed to delete file: " + text + "\n\n" + e);
				onComplete?.Invoke(success: false);
				return;
			}
			throw;
		}
		onComplete?.Invoke(success: true);
	}

	/// <summary>
	/// FileMode.Create creates the file or truncates an existing one. MemoryStream.WriteTo copies
	/// the whole buffer whatever the stream's current position is.
	/// </summary>
	public override void WriteStreamToFile(MemoryStream stream, string relativePath, string fileName, OperationCompleteDelegate onComplete = null)
	{
		if (!CreateDirectory(persistentFolderPath + relativePath))
		{
			onComplete?.Invoke(success: false);
			return;
		}
		string path = GetFullPath(relativePath, fileName);
		if (!CheckFileAccess(path, FileAccess.Write))
		{
			onComplete?.Invoke(success: false);
			return;
		}
		using (FileStream fileStream = GetFileStream(path, FileMode.Create))
		{
			// The using statement accepts null, so this check is where a failed GetFileStream is
			// handled.
			if (fileStream == null)
			{
				onComplete?.Invoke(success: false);
				return;
			}
			try
			{
				stream.WriteTo(fileStream);
			}
			catch (Exception e)
			{
				Type type = e.GetType();
				if (type == typeof(ArgumentNullException) || type == typeof(ArgumentException) || type == typeof(ArgumentOutOfRangeException) || type == typeof(IOException) || type == typeof(ObjectDisposedException) || type == typeof(NotSupportedException))
				{
					PDLogger.LogError("Failed to copy MemoryStream to FileStream at path: " + path + "\n\n" + e);
					onComplete?.Invoke(success: false);
					return;
				}
				throw;
			}
		}
		// Success is reported only after the using block has disposed the FileStream, so the file
		// is closed when the callback runs.
		onComplete?.Invoke(success: true);
	}

	/// <summary>
	/// Reads the whole file into one buffer sized to its length and hands a new MemoryStream over
	/// that buffer to the callback. Every failure passes null.
	/// </summary>
	public override void ReadFileToStream(string relativePath, string fileName, Action<MemoryStream> onComplete)
	{
		string path = GetFullPath(relativePath, fileName);
		if (!CheckFileAccess(path, FileAccess.Read))
		{
			onComplete(null);
			return;
		}
		FileStream fileStream = GetFileStream(path, FileMode.Open);
		if (fileStream == null)
		{
			onComplete(null);
			return;
		}
		using (fileStream)
		{
			int num = (int)fileStream.Length;
			byte[] array = new byte[num];
			try
			{
				fileStream.Read(array, 0, num);
			}
			catch (IOException e)
			{
				PDLogger.LogError("Failed to read FileStream at path: " + path + "\n\n" + e);
				onComplete(null);
				return;
			}
			// The callback runs inside the using block, so the file stays open until the callback
			// returns. The MemoryStream it receives does not depend on the file.
			onComplete(new MemoryStream(array));
		}
	}

	/// <summary>
	/// Returns true when the directory already exists or was created. A listed failure is logged
	/// and returns false, which makes WriteStreamToFile report failure.
	/// </summary>
	private bool CreateDirectory(string path)
	{
		if (Directory.Exists(path))
		{
			return true;
		}
		try
		{
			Directory.CreateDirectory(path);
			return true;
		}
		catch (Exception e)
		{
			Type type = e.GetType();
			if (type == typeof(IOException) || type == typeof(UnauthorizedAccessException) || type == typeof(ArgumentException) || type == typeof(ArgumentNullException) || type == typeof(PathTooLongException) || type == typeof(DirectoryNotFoundException) || type == typeof(NotSupportedException))
			{
				PDLogger.LogError("Failed to create directory: " + path + "\n\n" + e);
				return false;
			}
			throw;
		}
	}

	/// <summary>
	/// Returns null instead of throwing for the listed exception types, so callers must check for
	/// null. Any other type is rethrown.
	/// </summary>
	private FileStream GetFileStream(string path, FileMode fileMode)
	{
		try
		{
			return new FileStream(path, fileMode);
		}
		catch (Exception e)
		{
			Type type = e.GetType();
			if (type == typeof(ArgumentException) || type == typeof(NotSupportedException) || type == typeof(ArgumentNullException) || type == typeof(SecurityException) || type == typeof(FileNotFoundException) || type == typeof(IOException) || type == typeof(DirectoryNotFoundException) || type == typeof(PathTooLongException) || type == typeof(ArgumentOutOfRangeException))
			{
				PDLogger.LogError("Failed to create FileStream at path: " + path + "\n\n" + e);
				return null;
			}
			throw;
		}
	}
}
