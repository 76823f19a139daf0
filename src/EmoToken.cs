///<summary> 聊天EMOJI </summary>
/*
 * 对输入的文字切割成一小段，通过EmoToken标记着这是什么东西
 */
public class EmoToken
{
    public SecType type;
    public string value;
    public int index;
    /// <summary>
    /// GameEmojiUtil.isValid accepts only Emotion tokens whose emoIndex lies within both emoji
    /// counts combined.
    /// </summary>
    public int emoIndex;
    public int length;

    public EmoToken()
    {
    }
}
