/*
 * Fills a label with a localized crash-report request that names the player log path for the
 * current platform and a contact address. Enabling the component starts the coroutine through
 * MonoBehaviourProxy. The coroutine waits until the overseer reports it is initialized, records
 * whether the language code contains "ru" or "zh", picks the path and formats the text. Only
 * SpacesInserted reads that language flag.
 */
using System.Collections;
using System.Linq;
using I2.Loc;
using BradaNo.Tools;
using UnityEngine;

public class MainMenuCrashMessage : MonoBehaviour {
    private const string windowsLogPath = "output_log.txt";

    private const string osxLogPath = "~/Library/Logs/Unity/Player.log";

    private const string linuxLogPathFormat = "~/.config/unity3d/{0}/{1}/Player.log";

    [SerializeField]
    private LocalizedString sendCrashReportText;

    [SerializeField]
    private UILabel label;

    private bool usingChineseFont;

    private void OnEnable()
    {
        MonoBehaviourProxy.Execute(Initialize());
    }

    private IEnumerator Initialize()
    {
        while (!Manager<RROverseer>.Instance.IsRRInitializedForApplication)
            yield return null;

        if (LocalizationManager.CurrentLanguageCode.Contains("ru")
            || LocalizationManager.CurrentLanguageCode.Contains("zh"))
        {
            this.usingChineseFont = true;
        }

        RuntimePlatform platform = Application.platform;

        string path;
        if (platform.IsOSX())
            path = osxLogPath;
        else if (platform.IsLinux())
            path = string.Format(linuxLogPathFormat, Application.companyName, Application.productName);
        else
            path = windowsLogPath;

        // The localized text needs {0} for the log path and {1} for the address.
        label.text = string.Format(sendCrashReportText.Value, path, "pr@gamestudio.example");
    }

    private string SpacesInserted(string nospaces)
    {
        string text = nospaces;
        if (this.usingChineseFont)
        {
            // Appends a space after every character, so "ab" becomes "a b " with a trailing space.
            // Without the flag the input comes back unchanged.
            text = nospaces.Aggregate(string.Empty, (string c, char i) => c + i + ' ');
        }
        return text;
    }
}
