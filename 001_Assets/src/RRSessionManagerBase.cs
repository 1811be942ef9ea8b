using BradaNo.Tools;
using BradaNo.Tools.Logging;

/// <summary>
/// Base of the managers that live for the whole session. The <see cref="RROverseer"/> initializes them
/// for the application, for each playthrough and for each scene, and tears them down in the reverse order.
/// </summary>
public class RRSessionManagerBase<T> : Manager<T> where T : RRSessionManagerBase<T>
{
    #region Properties

    public bool IsRRInitializedForApplication { get; private set; }
    public bool IsRRInitializedForPlaythrough { get; private set; }
    public bool IsRRInitializedForScene { get; private set; }

    #endregion

    #region Overridable Functions

    protected virtual bool AttemptToRRInitializeForTheApplication()
    {
        return true;
    }

    protected virtual bool AttemptRRTeardownForApplication()
    {
        return true;
    }

    protected virtual bool AttemptToRRInitializeForPlaythrough()
    {
        return true;
    }

    protected virtual bool AttemptRRTeardownForPlaythrough()
    {
        return true;
    }

    protected virtual bool AttemptToRRInitializeForTheScene()
    {
        return true;
    }

    protected virtual bool AttemptRRTeardownForScene()
    {
        return true;
    }

    #endregion

    #region Interface

    public bool RRInitializeForApplication()
    {
        if (IsRRInitializedForApplication)
        {
            return true;
        }

        IsRRInitializedForApplication = AttemptToRRInitializeForTheApplication();
        if (!IsRRInitializedForApplication)
        {
            PDLogger.LogErrorFormat(this, "Init-{0} failed to initialize for the application.", GetType());
        }
        return IsRRInitializedForApplication;
    }

    public bool RRTeardownForApplication()
    {
        if (!IsRRInitializedForApplication)
        {
            return true;
        }

        if (!RRTeardownForScene() || !RRTeardownForPlaythrough())
        {
            return false;
        }

        IsRRInitializedForApplication = !AttemptRRTeardownForApplication();
        return !IsRRInitializedForApplication;
    }

    public bool RRInitializeForPlaythrough()
    {
        if (IsRRInitializedForPlaythrough)
        {
            return true;
        }

        IsRRInitializedForPlaythrough = AttemptToRRInitializeForPlaythrough();
        if (!IsRRInitializedForPlaythrough)
        {
            PDLogger.LogErrorFormat(this, "Init-{0} failed to initialize for the playthrough.", GetType());
        }
        return IsRRInitializedForPlaythrough;
    }

    public bool RRTeardownForPlaythrough()
    {
        if (!IsRRInitializedForPlaythrough)
        {
            return true;
        }

        IsRRInitializedForPlaythrough = !AttemptRRTeardownForPlaythrough();
        return !IsRRInitializedForPlaythrough;
    }

    public bool RRInitializeForScene()
    {
        if (IsRRInitializedForScene)
        {
            return true;
        }

        IsRRInitializedForScene = AttemptToRRInitializeForTheScene();
        if (!IsRRInitializedForScene)
        {
            PDLogger.LogErrorFormat(this, "Init-{0} failed to initialize for the scene.", GetType());
        }
        return IsRRInitializedForScene;
    }

    public bool RRTeardownForScene()
    {
        if (!IsRRInitializedForScene)
        {
            return true;
        }

        IsRRInitializedForScene = !AttemptRRTeardownForScene();
        return !IsRRInitializedForScene;
    }

    #endregion
}
