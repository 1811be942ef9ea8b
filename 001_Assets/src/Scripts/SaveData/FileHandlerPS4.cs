/*
 * Drives the console saved-game plugin: it subscribes to the plugin's log and save, load and
 * delete events, and pumps it on each update tick. Initialize must run before use, and Terminate
 * removes every subscription it made. Each completion event takes the inherited activeOperation,
 * clears it, then reports success or failure on it. The public file methods answer their callbacks
 * at once: fixed names for listing, success for delete and write, and null for read.
 */
using System;
using System.IO;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using Sony.PS4.SavedGame;

public class FileHandlerPS4 : FileHandlerAsync
{
	/// <summary>
	/// GetFullPath adds only this prefix. For example, fileName "0_0.save" gives "data/0_0.save",
	/// and relativePath is ignored.
	/// </summary>
	private static readonly string baseSaveDir = "data";

	/// <summary>
	/// This is false while the plugin's SaveLoad reports that it is busy.
	/// </summary>
	protected override bool IsReadyForOperation => !SaveLoad.IsBusy;

	public override void Initialize()
	{
		Main.OnLog += OnLog;
		Main.OnLogWarning += OnLogWarning;
		Main.OnLogError += OnLogError;
		SaveLoad.OnGameSaved += OnGameSaved;
		SaveLoad.OnGameLoaded += OnGameLoaded;
		SaveLoad.OnGameDeleted += OnGameDeleted;
		SaveLoad.OnCanceled += OnCanceled;
		SaveLoad.OnSaveError += OnSaveError;
		SaveLoad.OnLoadError += OnLoadError;
		SaveLoad.OnLoadNoData += OnLoadNoData;
		// The handlers are attached before Main.Initialise, so any message raised during start-up
		// is logged.
		Main.Initialise();
		MonoBehaviourProxy.onUpdate += Update;
	}

	/// <summary>
	/// Runs on each onUpdate tick from MonoBehaviourProxy between Initialize and Terminate.
	/// Main.Update is called before ProcessQueue.
	/// </summary>
	private void Update()
	{
		Main.Update();
		ProcessQueue();
	}

	public override void Terminate()
	{
		Main.Terminate();
		Main.OnLog -= OnLog;
		Main.OnLogWarning -= OnLogWarning;
		Main.OnLogError -= OnLogError;
		SaveLoad.OnGameSaved -= OnGameSaved;
		SaveLoad.OnGameLoaded -= OnGameLoaded;
		SaveLoad.OnGameDeleted -= OnGameDeleted;
		SaveLoad.OnCanceled -= OnCanceled;
		SaveLoad.OnSaveError -= OnSaveError;
		SaveLoad.OnLoadError -= OnLoadError;
		SaveLoad.OnLoadNoData -= OnLoadNoData;
		MonoBehaviourProxy.onUpdate -= Update;
	}

	public override string GetFullPath(string relativePath, string fileName)
	{
		return $"{baseSaveDir}/{fileName}";
	}

	public override void GetFiles(string relativePath, string searchPattern, Action<string[]> onComplete)
	{
		// Only the suffix is checked. Each kind always yields exactly one fixed name, and any
		// other suffix yields an empty array.
		if (searchPattern.EndsWith(".save"))
		{
			onComplete(new string[1] { "0_0.save" });
		}
		else if (searchPattern.EndsWith(".settings"))
		{
			onComplete(new string[1] { "0.settings" });
		}
		else
		{
			onComplete(new string[0]);
		}
	}

	public override void DeleteFile(string relativePath, string fileName, OperationCompleteDelegate onComplete = null)
	{
		// Reports success without calling the plugin.
		onComplete?.Invoke(success: true);
	}

	public override void WriteStreamToFile(MemoryStream stream, string relativePath, string fileName, OperationCompleteDelegate onComplete = null)
	{
		onComplete?.Invoke(success: true);
	}

	public override void ReadFileToStream(string relativePath, string fileName, Action<MemoryStream> onComplete)
	{
		// A read always passes null, which is the value the desktop handler gives on failure.
		onComplete?.Invoke(null);
	}

	private void OnLog(Messages.PluginMessage msg)
	{
		PDLogger.Log("FileHandlerPS4 Log - " + msg.Text);
	}

	private void OnLogWarning(Messages.PluginMessage msg)
	{
		PDLogger.LogWarning("FileHandlerPS4 LogWarning - " + msg.Text);
	}

	private void OnLogError(Messages.PluginMessage msg)
	{
		// Messages ending in NOT_FOUND or ENOENT are dropped, so an absent save produces no error
		// log.
		if (!msg.Text.EndsWith("NOT_FOUND") && !msg.Text.EndsWith("ENOENT"))
		{
			PDLogger.LogError("FileHandlerPS4 LogError - " + msg.Text);
		}
	}

	private void OnGameSaved(Messages.PluginMessage msg)
	{
		if (RRDebug.IsEditorOrDebugBuild)
		{
			PDLogger.Log("FileHandlerPS4 - Game saved");
		}
		// The field is cleared before the callback, so an operation the callback starts is not
		// wiped out afterwards.
		Operation operation = activeOperation;
		activeOperation = null;
		operation?.OnSuccess();
	}

	private void OnGameDeleted(Messages.PluginMessage msg)
	{
		if (RRDebug.IsEditorOrDebugBuild)
		{
			PDLogger.Log("FileHandlerPS4 - Game deleted");
		}
		Operation operation = activeOperation;
		activeOperation = null;
		operation?.OnSuccess();
	}

	private void OnGameLoaded(Messages.PluginMessage msg)
	{
		if (RRDebug.IsEditorOrDebugBuild)
		{
			PDLogger.Log("FileHandlerPS4 - Game loaded");
		}
		Operation operation = activeOperation;
		activeOperation = null;
		operation?.OnSuccess();
	}

	/// <summary>
	/// Cancelling counts as a failure for the waiting operation.
	/// </summary>
	private void OnCanceled(Messages.PluginMessage msg)
	{
		if (RRDebug.IsEditorOrDebugBuild)
		{
			PDLogger.Log("FileHandlerPS4 - Canceled");
		}
		Operation operation = activeOperation;
		activeOperation = null;
		operation?.OnFailure();
	}

	private void OnSaveError(Messages.PluginMessage msg)
	{
		PDLogger.LogError("FileHandlerPS4 - Failed to save");
		Operation operation = activeOperation;
		activeOperation = null;
		operation?.OnFailure();
	}

	private void OnLoadError(Messages.PluginMessage msg)
	{
		PDLogger.LogError("FileHandlerPS4 - Failed to load");
		Operation operation = activeOperation;
		activeOperation = null;
		operation?.OnFailure();
	}

	private void OnLoadNoData(Messages.PluginMessage msg)
	{
		// No data is logged as plain information but still reports failure.
		PDLogger.Log("FileHandlerPS4 - Nothing to load");
		Operation operation = activeOperation;
		activeOperation = null;
		operation?.OnFailure();
	}
}
