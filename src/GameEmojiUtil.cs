/*
 * Loads the "Atlas_Word" UIAtlas once in the static constructor, keeps it hidden and alive across
 * scene loads, and adds its sprite count to EmojiUtil.EmoCount to bound emoji indices for tags and
 * tokens.
 */
using UnityEngine;
using System;


public class GameEmojiUtil
{
	public static UIAtlas			EmoAtlas;
	public static int				EmoCount;

	/// <summary>
	/// If loading fails, EmoAtlas stays null and EmoCount 0, so only native emoji indices count as
	/// valid.
	/// </summary>
	static GameEmojiUtil()
	{
		GameObject obj = ResourceManager.LoadGO("Atlas_Word", true, false);
		if (obj == null)
		{
			Debuger.LogError("Load emotions failed");
			return;
		}
		
		UnityEngine.Object.DontDestroyOnLoad(obj);

		EmoAtlas = obj.GetComponent<UIAtlas>();
		obj.SetActive(false);

		if (EmoAtlas != null)
		{
			EmoCount = EmoAtlas.spriteList.Count;
			Debuger.Log("Load emotions ok, count = " + EmoCount);
		}
		else
		{
			Debuger.Log("Load emotions failed: atlas not found");
		}
	}

	public static string getGameStr (int index)
	{
		if (index >= 0 && index < EmojiUtil.EmoCount + EmoCount) {
                // Zero-pads to at least four digits: index 7 gives "@0007", index 12345 gives
                // "@12345".
                return string.Format("@{0:D4}", index);
            }
		return null;
	}

	public static bool isValid(EmoToken token)
	{
		if (token.type != SecType.Emotion) {
            return false;
        }
        if (token.emoIndex < 0 || token.emoIndex >= EmojiUtil.EmoCount + EmoCount ) {
            return false;
        }

		return true;
	}

	/// <summary>
	/// 获取表情的名字，用于与字符串表对比
	/// </summary>
	/// <param name="index">序号</param>
	public static string GetEmotionName(int index)
	{
		if (EmoAtlas == null)
		{
			return null;
		}

		if (index < EmoAtlas.spriteList.Count)
		{
			return EmoAtlas.spriteList[index].name;
		}

		return null;
	}
}
