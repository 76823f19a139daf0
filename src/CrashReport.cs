using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Posts every logged error or exception to a URL as a form.
/// </summary>
public class CrashReport : MonoBehaviour {

    static string url = string.Empty;
    // Use this for initialization
    void Awake()
    {
        Application.logMessageReceived += DumpCallBack;
    }

  
    private void DumpCallBack(string condition, string trace, LogType type)
    {
        if (type == LogType.Exception || type == LogType.Error)
        {
            // One coroutine starts per error, so a burst of errors means a burst of requests.
            // The address is config.txt's CrashURL, read here because the config loads after Awake.
            url = HCGlobal.getGlobalValue("CrashURL");
            StartCoroutine(sendCrashInfo(url, condition, trace));
        }
    }

    public  IEnumerator sendCrashInfo(string url , string condition , string trace)
    {
        WWWForm form = new WWWForm();
        form.AddField("time",getcurrentTime());
        form.AddField("serial",GameConfig.getClientSerial());
        form.AddField("condition",condition , System.Text.Encoding.UTF8);
        form.AddField("trace",trace,System.Text.Encoding.UTF8);
        WWW w = new WWW(url,form);
        yield  return w;
        if (w.error != null)
        {
            Debuger.LogFormat("sendCrashInfo error {0}", w.error);
        }
        else
        {
            Debuger.LogFormat("sendCrashInfo succ {0}", w.text);
        }
    }

    public  static string getcurrentTime()
    {
        DateTime dt = DateTime.Now;
        // Fields are not zero-padded, e.g. 5 March at 9:07:03 gives "2024-3-5 9:7:3" style text.
        return dt.Year + "-" + dt.Month + "-" + dt.Day + " " + dt.Hour + ":" + dt.Minute + ":" + dt.Second;
    }

}
