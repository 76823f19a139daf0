/// <summary>
/// Section kinds: content, space, emotion, and In/Out members per style.
/// </summary>
public enum SecType
{
	Content,
	Space,
	Emotion,
	UnderLineIn,
	UnderLineOut,
	DelLineIn,
	DelLineOut,
	ColorIn,
	ColorOut,
	BoldIn,
	BoldOut,
	ItalicIn,
	ItalicOut,
}
