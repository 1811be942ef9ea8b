using BradaNo.Tools;
using BradaNo.Tools.Logging;

/// <summary>
/// Base of the managers that belong to one scene. The <see cref="RROverseer"/> initializes them when their
/// scene is loaded, initializes and actuates them for gameplay, and tears them down before the scene ends.
/// </summary>
public class RRSceneManagerBase<T> : Manager<T> where T : RRSceneManagerBase<T>
{
    #region Properties

    public bool IsRRInitializedForScene { get; private set; }
    public bool IsRRInitializedForGameplay { get; private set; }
    public bool IsRRActuatedForGameplay { get; private set; }

    #endregion

    #region Overridable Functions

    protected virtual bool AttemptToRRInitializeForTheScene()
    {
        return true;
    }

    protected virtual bool AttemptRRTeardownForScene()
    {
        return true;
    }

    protected virtual bool AttemptRRInitializeForGameplay()
    {
        return true;
    }

    protected virtual bool AttemptRRTeardownForGameplay()
    {
        return true;
    }

    protected virtual bool AttemptRRActuateForGameplay()
    {
        return true;
    }

    protected virtual bool AttemptRRDeactuateForGameplay()
    {
        return true;
    }

    #endregion

    #region Interface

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

        if (!RRTeardownForGameplay())
        {
            return false;
        }

        IsRRInitializedForScene = !AttemptRRTeardownForScene();
        return !IsRRInitializedForScene;
    }

    public bool RRInitializeForGameplay()
    {
        if (IsRRInitializedForGameplay)
        {
            return true;
        }

        if (!RRInitializeForScene())
        {
            return false;
        }

        IsRRInitializedForGameplay = AttemptRRInitializeForGameplay();
        if (!IsRRInitializedForGameplay)
        {
            PDLogger.LogErrorFormat(this, "Init-{0} failed to initialize for gameplay.", GetType());
        }
        return IsRRInitializedForGameplay;
    }

    public bool RRTeardownForGameplay()
    {
        if (!IsRRInitializedForGameplay)
        {
            return true;
        }

        if (!RRDeactuateForGameplay())
        {
            return false;
        }

        IsRRInitializedForGameplay = !AttemptRRTeardownForGameplay();
        return !IsRRInitializedForGameplay;
    }

    public bool RRActuateForGameplay()
    {
        if (IsRRActuatedForGameplay)
        {
            return true;
        }

        if (!RRInitializeForGameplay())
        {
            return false;
        }

        IsRRActuatedForGameplay = AttemptRRActuateForGameplay();
        return IsRRActuatedForGameplay;
    }

    public bool RRDeactuateForGameplay()
    {
        if (!IsRRActuatedForGameplay)
        {
            return true;
        }

        IsRRActuatedForGameplay = !AttemptRRDeactuateForGameplay();
        return !IsRRActuatedForGameplay;
    }

    #endregion
}
