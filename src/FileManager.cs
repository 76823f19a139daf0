/*
 * Tracks which numbered user-action steps have been reported to a tracking address and keeps that
 * list in a cache file. initUserActionData loads the list before any reporting.
 * finishUserActionOneStep sends an HTTP GET through GameMain and passes finishUserActionCallback
 * along to record the step and rewrite the file. The file holds an int count followed by that many
 * int steps. The remaining methods are thin wrappers over FileStream and the project's binary
 * reader and writer.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text;

public class FileManager : MonoBehaviour
{
    public delegate void OnFinishUserActionCallback(int step);

    public const string ACTION_CACHE_NAME = "/userAction.cache";

    public const int USER_ACTION_DATA_STEP1 = 1;
    public const int USER_ACTION_DATA_STEP2 = 2;
    public const int USER_ACTION_DATA_STEP3 = 3;

    /// <summary>
    /// Steps already recorded; loaded by initUserActionData and extended by
    /// finishUserActionCallback.
    /// </summary>
    public static List<int> userActionDataArr = new List<int>();

    /// <summary>
    /// Replaced by a path under GameConfig.cachePath whenever the step list is loaded or saved.
    /// </summary>
    public static string guidePath = Application.dataPath + "/LOPRes/Resources/guide";
    public static string guideConfig = guidePath + "/userAction.cache";

    public static bool fileExists(string fileName)
    {
        return File.Exists(fileName);
    }

    public static FileStream createFileStream(string fileName)
    {
        return new FileStream(fileName, FileMode.Open);
    }

    public static MyBinaryReader createBinaryReader(FileStream fileStream)
    {
        return new MyBinaryReader(fileStream);
    }

    public static MyBinaryWriter createBinaryWriter(FileStream fileStream)
    {
        return new MyBinaryWriter(fileStream);
    }

    public static void closeFileStream(FileStream fileStream)
    {
        if (fileStream != null)
		{
			fileStream.Close ();
		}
    }

    /// <summary>
    /// Reloads the step list from the cache file. If the file does not exist, it first creates one
    /// holding a count of zero, giving an empty list.
    /// </summary>
    public static void initUserActionData()
    {
        userActionDataArr.Clear();
        guideConfig = GameConfig.cachePath + ACTION_CACHE_NAME;
        if (!File.Exists(guideConfig))
        {
            FileStream f = new FileStream(guideConfig, FileMode.CreateNew);
            BinaryWriter bw = new BinaryWriter(f);
            bw.Write(0);
            bw.Close();
            f.Close();
        }
        MemoryStream memoryStream = new MemoryStream(File.ReadAllBytes(guideConfig));
        MyBinaryReader br = new MyBinaryReader(memoryStream);
        int count = br.readInt();
        for (int i = 0; i < count; i++)
        {
            int step = br.readInt();
            userActionDataArr.Add(step);
        }
        br.Close();
    }

    /// <summary>
    /// Reports a step with a GET built from the catrack global value plus action, client serial,
    /// version, platform, phone model and channel parameters.
    /// </summary>
    public static void finishUserActionOneStep(int step, string info = null)
    {
        // Negative steps are ignored while the active scene is LOP.
        if (step < 0)
        {
            if (SceneManager.GetActiveScene().name == "LOP")
            {
                return;
            }
        }
        // Without info, a step already recorded is not sent again and the channel is
        // GameConfig.ChannelCode. With info, the step is always sent and the escaped info is used
        // as the channel.
        if (info == null)
        {
            for (int i = 0; i < userActionDataArr.Count; i++)
            {
                if (step == userActionDataArr[i])
                {
                    return;
                }
            }
        }

        StringBuilder sb = new StringBuilder();
        sb.Append(HCGlobal.getGlobalValue("catrack"));
        sb.Append("&action=");
        sb.Append(step);
        sb.Append("&cid=");
        sb.Append(WWW.EscapeURL(GameConfig.getClientSerial()));
        sb.Append("&version=");
        sb.Append(HCGlobal.getGlobalValue("Version"));
        sb.Append("&model=");
        sb.Append(GameConfig.Platform);
        sb.Append("&pmodel=");
        sb.Append(WWW.EscapeURL(GameConfig.getPhoneModel()));
        if (info == null)
        {
            sb.Append("&channel=");
            sb.Append(GameConfig.ChannelCode);
        }
        else
        {
            sb.Append("&channel=");
            sb.Append(WWW.EscapeURL(info));
        }
        GameMain.Instance.StartCoroutine(GameMain.Instance.httpGet(sb.ToString(), step, new OnFinishUserActionCallback(finishUserActionCallback), (info == null)));
        Debuger.Log(sb);
    }

	/**
     * 步骤完成回调
     */
    public static void finishUserActionCallback(int step)
    {
        // Records a step only once, then deletes and rewrites the whole cache file with the full
        // list; a duplicate step changes nothing.
        for (int i = 0; i < userActionDataArr.Count; i++)
        {
            if (step == userActionDataArr[i])
            {
                return;
            }
        }
        userActionDataArr.Add(step);
        guideConfig = GameConfig.cachePath + ACTION_CACHE_NAME;
        if (File.Exists(guideConfig))
        {
            File.Delete(guideConfig);
        }
        FileStream f = new FileStream(guideConfig, FileMode.CreateNew);
        MyBinaryWriter bw = new MyBinaryWriter(f);
        bw.WriteInt(userActionDataArr.Count);
        for (int i = 0; i < userActionDataArr.Count; i++)
        {
            bw.WriteInt(userActionDataArr[i]);
        }
        bw.Close();
        f.Close();

    }
}
