/*
 * Draws emoji pictures inside an NGUI label. preccessSymbols, assigned to the label's
 * processSymbolText, cleans and tokenises the text with TUILex. It records in charMapVerts which
 * glyph quad each character of the cleaned text starts at, and swaps each valid '@' code for a run
 * of underscores wide enough for a picture. SymbolOffset, registered through SetSymbolOffset,
 * reads the label's geometry, clears the colours of those underscore quads and places a sprite or
 * texture widget of SymbolSize over them. Pictures whose textures are not loaded yet wait in
 * mWaitingList, and Update creates their widgets once EmojiTextureManager provides them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs one emotion token with the widget that shows it and the four corners computed by
/// SymbolOffset. Placement reads only v0, the lower-left corner.
/// </summary>
public class EmoTextu
{
    public UIBasicSprite uiTexture;
    public EmoToken token;

    public Vector3 v0;  
    public Vector3 v1;
    public Vector3 v2;
    public Vector3 v3;

    public EmoTextu(EmoToken value)
    {
        token = value;
    }
}

public class TUISymbolView : MonoBehaviour
{

    protected UILabel mLabel;

    /// <summary>
    ///  删除线、下划线、颜色、粗体
    /// </summary>
    private int[] drawStateArr = new int[4];

    protected GameObject mParent;
    protected int mDepth;
    protected int mFontSize;

    public int SymbolSize = 30;

    /// <summary>
    /// _使用这个作为表情占位符
    /// </summary>
    protected string mPlaceHolder = "_";

    /// <summary>
    /// Cleared after the first non-empty text, so the placeholder is measured only once.
    /// </summary>
    private bool isCalcHolder = true;
    
    /// <summary>
    /// 已经渲染的表情
    /// </summary>
    private List<EmoTextu> mETextures;

    /// <summary>
    /// 增加一个等待队列，等待贴图加载完成
    /// </summary>
    private List<EmoTextu> mWaitingList;

    /// <summary>
    /// 解析之后缓存起来
    /// </summary>
    private List<EmoToken> mMatchs;

    /// <summary>
    /// 文本的顶点数据
    /// </summary>
    private short[] charMapVerts;
    /// <summary>
    /// Running count of glyph quads while charMapVerts is filled. charMapVerts holds, for each
    /// character of the cleaned text, the quad where its glyphs start, or -1 when the character
    /// draws none.
    /// </summary>
    private short mVCounter;

    // 缓存处理
    private string inCache;
    /// <summary>
    /// Last input and result of preccessSymbols. An unchanged text returns the cached result and
    /// keeps the existing widgets.
    /// </summary>
    private string outCache;

    /// <summary>
    /// Registers both hooks on the UILabel on the same object. It also takes the depth for atlas
    /// sprites once, from the label's children at this point.
    /// </summary>
    void Awake()
    {
        mLabel = gameObject.GetComponent<UILabel>();
        if (mLabel != null)
        {
            mLabel.processSymbolText = preccessSymbols;
            mLabel.SetSymbolOffset(SymbolOffset);
        }
        else
        {
            Debuger.Log("error: TUISymbolView no reference for a Label.");
        }
        mFontSize = mLabel.fontSize;
        mMatchs = new List<EmoToken>();
        mETextures = new List<EmoTextu>();
        mWaitingList = new List<EmoTextu>();

        mParent = mLabel.transform.gameObject;
        mDepth = NGUITools.CalculateNextDepth(mParent);
    }

    void Start()
    {
    }


    /// <summary>
    /// Polls only while textures are pending. Each waiting entry whose texture has arrived gets its
    /// widget from isTextureReady and drops out; the rest carry over into a new list.
    /// </summary>
    void Update()
    {
        if (mWaitingList.Count > 0)
        {
            EmojiTextureManager.Update();
            List<EmoTextu> list = new List<EmoTextu>();
            for (int i = 0; i < mWaitingList.Count; i++)
            {
                var rel = isTextureReady(mWaitingList[i]);
                if (!rel)
                {
                    list.Add(mWaitingList[i]);
                }
            }
            mWaitingList = list;
        }
    }

    /// <summary>
    /// 计算占位符
    /// </summary>
    private void calcPlaceHolder()
    {
        // Adds one '_' at a time until the placeholder's glyph width reaches at least SymbolSize,
        // so with a 7-wide '_' and SymbolSize 30 it ends at 5 characters, 35 wide.
        mPlaceHolder = "_";
        CharacterInfo pkInfo;
        float fSpace = SymbolSize;
        if (mLabel.bitmapFont != null && mLabel.bitmapFont.dynamicFont != null)
        {
            mLabel.bitmapFont.dynamicFont.RequestCharactersInTexture(
                mPlaceHolder, mLabel.fontSize, mLabel.fontStyle);
            mLabel.bitmapFont.dynamicFont.GetCharacterInfo('_',out pkInfo,
                mLabel.fontSize, mLabel.fontStyle);

            float fHolderWid = pkInfo.width;
            if (fHolderWid > 0)
            {
                while (fSpace > fHolderWid)
                {
                    mPlaceHolder += "_";
                    fHolderWid += pkInfo.width;
                }
                return;
            }
        }

        // 字体大小估算
        if (fSpace >= mFontSize)
        {
            // This fallback is used when no dynamic font width is available. With SymbolSize 30
            // and font size 16, iMax is 2, so one '_' is added, giving "__".
            var iMax = (int)fSpace / mFontSize + 1;
            for (int i = 1; i < iMax; i++)
            {
                mPlaceHolder += "_";
            }
        }
    }

    /// <summary>
    /// 是否激活绘制状态
    /// </summary>
    /// <param name="aType">状态类型</param>
    protected bool isDrawStateActive(SecType aType)
    {
        // Only the three In types map to flags, in slots 0, 1 and 3. Colour and italic always
        // report inactive.
        if (aType == SecType.DelLineIn)
        {
            return drawStateArr[0] == 1;
        }
        else if (aType == SecType.UnderLineIn)
        {
            return drawStateArr[1] == 1;
        }
        else if (aType == SecType.BoldIn)
        {
            return drawStateArr[3] == 1;
        }
        return false;
    }

    /// <summary>
    /// 设置当前的状态
    /// </summary>
    /// <param name="aSect">状态变量</param>
    protected void setCurrState(SecType aSect)
    {
        // Colour tags nest: slot 2 counts open colours, one up per ColorIn and one down per
        // ColorOut. The other styles are on/off flags, so a repeated opening tag changes nothing.
        // Italic has no effect.
        switch (aSect)
        {
            case SecType.ColorIn:
                drawStateArr[2] = ++drawStateArr[2];
                break;
            case SecType.ColorOut:
                drawStateArr[2] = --drawStateArr[2];
                break;
            case SecType.BoldIn:
                drawStateArr[3] = 1;
                break;
            case SecType.BoldOut:
                drawStateArr[3] = 0;
                break;
            case SecType.ItalicIn:
            case SecType.ItalicOut:
                break;
            case SecType.DelLineIn:
                drawStateArr[0] = 1;
                break;
            case SecType.DelLineOut:
                drawStateArr[0] = 0;
                break;
            case SecType.UnderLineIn:
                drawStateArr[1] = 1;
                break;
            case SecType.UnderLineOut:
                drawStateArr[1] = 0;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 计算顶点占用
    /// </summary>
    protected void calcVertPos(string strValue,int index, int length, SecType type)
    {
        // aTicket is the number of quads per visible character. It is 1, doubled while DelLine or
        // UnderLine is active, and multiplied by 4 in bold, so bold with underline counts 8.
        short aTicket = 0;
        short aDrLine = 1;
        short aBlod = 1;
        // 删除线，下划线
        if (isDrawStateActive(SecType.DelLineIn) || isDrawStateActive(SecType.UnderLineIn))
        {
            aDrLine = 2;
        }

        if (isDrawStateActive(SecType.BoldIn))
        {
            aBlod = 4;
        }

        if (type == SecType.Content)
        {
            aTicket = 1;
            aTicket *= (short)(aDrLine * aBlod);

            for (int i = 0; i < length; i++)
            {
                charMapVerts[index + i] = mVCounter;
                mVCounter += aTicket;
            }
        }
        else if (type == SecType.Space)
        {
            // A Space token writes only its first position. It adds 2 quads when a line style is
            // active, otherwise none, whatever the run length.
            aTicket = (short)(aDrLine == 2 ? 2 : 0);
            charMapVerts[index] = mVCounter;
            mVCounter += aTicket;
        }
        else if (type == SecType.Emotion)
        {
            // The code's first character gets the quad of the first placeholder glyph and its last
            // character the quad of the last; the characters between get -1. With a 5-character
            // placeholder, a ticket of 1 and the counter at 10, '@' maps to 10, the last digit
            // maps to 14 and the counter ends at 15.
            aTicket = 1;
            aTicket *= (short)(aDrLine * aBlod);
            charMapVerts[index] = mVCounter;
            for (int i = 1; i < strValue.Length-1; i++)
            {
                charMapVerts[index + i] = -1;
            }
            mVCounter += (short)((mPlaceHolder.Length - 1) * aTicket);
            charMapVerts[index + strValue.Length-1] = mVCounter;
            mVCounter += aTicket;
        }
        else
        {
            // Tags draw no glyphs, so their characters map to -1 and the counter stays put.
            for (int i = 0; i < length; i++)
            {
                charMapVerts[index + i] = -1;
            }
        }
    }

    /// <summary>
    /// Fills charMapVerts in text order and expects the tokens to be sorted by index and not to
    /// overlap. Each gap before a token is counted as plain content, then the token itself. The
    /// style state changes before the token is counted, so an opening bold tag affects only the
    /// text after it. Valid emotion codes also get an EmoTextu here, which SymbolOffset positions
    /// later.
    /// </summary>
    public void analyzeText(string clearStr, List<EmoToken> secMatchs)
    {
        charMapVerts = new short[clearStr.Length];

        int currIndex = 0;
        string str;
        EmoToken curr = null;
        for (int i = 0; i < secMatchs.Count; i++)
        {
            curr = secMatchs[i];
            // 1 先处理匹配之前的文本
            if (currIndex < curr.index)
            {
                int emptyLen = curr.index - currIndex;
                str = clearStr.Substring(currIndex, emptyLen);
                if (str.Length > 0)
                {
                    calcVertPos(str , currIndex, emptyLen, SecType.Content);
                    currIndex = curr.index;
                }
            }

            if (curr.type == SecType.Emotion)
            {
                var value = secMatchs[i];
                if (GameEmojiUtil.isValid(value))
                {
                    EmoTextu newEmo = new EmoTextu(value);
                    mETextures.Add(newEmo);
                }
                currIndex += curr.length;
            }
            else
            {
                currIndex += curr.length;
            }

            setCurrState(curr.type);

            // 2 进行占位处理 (a rejected code stays literal text)
            calcVertPos(curr.value, curr.index, curr.length, curr.type == SecType.Emotion && !GameEmojiUtil.isValid(curr) ? SecType.Content : curr.type);
        }

        // 查看后续部分
        if (currIndex < clearStr.Length - 1)
        {
            str = clearStr.Substring(currIndex);
            if (str.Length > 0)
            {
                calcVertPos(str, currIndex, clearStr.Length - currIndex, SecType.Content);
                currIndex = clearStr.Length - 1;
            }
        }
    }

    private void SymbolOffset()
    {
        BetterList<Vector3> verts = mLabel.geometry.verts;

        var colorSize = Mathf.Abs(mLabel.height / mLabel.fontSize);
        Vector3 CurrPos = new Vector3(0, 0);

        // Uses charMapVerts and mETextures from the latest preccessSymbols call; with no vertices
        // or no pictures it does nothing.
        if (verts.size > 0 && mETextures.Count > 0)
        {
            EmoTextu curr;
            float len;
            float fontW;
            float fontH;
            float currX;
            float currY;
            float offsetX = 0;


            for (int i = 0; i < mETextures.Count; ++i)
            {
                curr = mETextures[i];
                // f0 and f1 are the first vertex of the first and of the last placeholder quad,
                // the quad index times 4. len runs from vertex f0 to vertex f1 + 3, and offsetX
                // centres the picture on that span: a 35-wide span with size 30 gives offsetX 2.5.
                // All four corners start from vertex f0, are shifted by offsetX and are lowered by
                // 2.
                var f0 = charMapVerts[curr.token.index] * 4;
                var f1 = charMapVerts[curr.token.index + curr.token.length - 1] * 4;

                int wIndex = i * 4;
                fontW = SymbolSize;
                fontH = SymbolSize;

                len = Mathf.Abs(verts.buffer[f0].x - verts.buffer[f1 + 3].x);


                currX = Mathf.Abs(fontW - len) / 2;

                currY = Mathf.Abs(verts.buffer[f0].y + verts.buffer[f0 + 1].y) / 2;

                offsetX = (len - fontW) / 2;

                CurrPos.x = currX;

                Vector2 pivotOffset = mLabel.pivotOffset;

                float x = Mathf.Lerp(0f, -NGUIText.rectWidth, pivotOffset.x);
                float y = Mathf.Lerp(NGUIText.rectHeight, 0f, pivotOffset.y);
                y += Mathf.Lerp(mLabel.printedSize.y - NGUIText.rectHeight, 0f, pivotOffset.y);
                x = Mathf.Round(x);
                y = Mathf.Round(y);

                Vector3 pos = new Vector3(0f, 0f, 0f);
				float add0 = 2f;
				curr.v0 = verts.buffer [f0];
				curr.v0.x += offsetX;
				curr.v0.y -= add0;

                wIndex = wIndex + 1;
				curr.v1 = verts.buffer [f0];
				curr.v1.x += offsetX;
				curr.v1.y += fontH - add0;

                wIndex = wIndex + 1;
				curr.v2 = verts.buffer [f0];
				curr.v2.x += offsetX + fontW;
				curr.v2.y += fontH - add0;

                wIndex = wIndex + 1;
				curr.v3 = verts.buffer [f0];
				curr.v3.x += offsetX + fontW;
				curr.v3.y -= add0;


                wIndex = wIndex + 1;

                // 有一个加载队列，加载完成从这里加载进去
                requireSymbol(curr);
                // Makes the placeholder glyphs' vertex colours transparent so only the picture
                // shows. A single-character placeholder has no span to divide, so its one glyph
                // quad is made clear.
                var segment = mPlaceHolder.Length > 1 ? (f1 - f0) / 4 / (mPlaceHolder.Length - 1) : 1;
                // segment is the number of quads per placeholder character. With 5 underscores, f1
                // - f0 is 16 at one quad each, giving 1, and 64 in bold, giving 4. f0 advances as
                // colours are cleared, so each pass clears the next character's quads. A pass is
                // skipped when the colour buffer is too short.
                for (int j = 0; j < mPlaceHolder.Length; j++)
                {
                    if (mLabel.geometry.cols.size >= f0 + 4 * segment)
                    {
                        for (int k = 0; k < 4 * segment; k++)
                        {
                            mLabel.geometry.cols[f0++] = Color.clear;
                        }
                    }
                }
                
            }
        }

    }
    /// <summary>
    /// A different text first destroys all existing picture widgets and resets the quad counter.
    /// Each valid emotion token is then replaced by the placeholder. Replace changes every
    /// occurrence of that code, so a repeated code is already replaced when its later token is
    /// reached.
    /// </summary>
    public string preccessSymbols(string value)
    {
        if (inCache == value) 
        {
            return outCache;
        }
        clear();

        mVCounter = 0;

        if (string.IsNullOrEmpty(value)) 
        {
            inCache = value;
            outCache = string.Empty;
            return outCache;
        }
        if (isCalcHolder)
        {
            calcPlaceHolder();
            isCalcHolder = false;
        }

        if (string.IsNullOrEmpty(value))
        {
            inCache = value;
            outCache = value;
            return value;
        }
        string clearStr=TUILex.clearStr(value);
        mMatchs=TUILex.tokenScanner(clearStr);
        analyzeText(clearStr,mMatchs);

        for (int i = 0; i < mMatchs.Count; i++)
        {
            var token = mMatchs[i];
            if (GameEmojiUtil.isValid(token))
            {
                clearStr = clearStr.Replace(token.value, mPlaceHolder);
            }
        }

        inCache = value;
        outCache = clearStr;
        return clearStr;
    }
    /// <summary>
    /// 请求表情文件
    /// </summary>
    private bool requireSymbol(EmoTextu tu)
    {
        // Numbers below EmojiUtil.EmoCount are textures from EmojiTextureManager, queued when not
        // yet loaded. The next GameEmojiUtil.EmoCount numbers are atlas sprites, looked up after
        // subtracting EmojiUtil.EmoCount. Numbers at or above both counts together show nothing.
        bool rel = false;
        if (tu.token.emoIndex < EmojiUtil.EmoCount)
        {
            rel = isTextureReady(tu);
            if (!rel)
            {
                mWaitingList.Add(tu);
            }
            return rel;
        }
        else if(tu.token.emoIndex < EmojiUtil.EmoCount + GameEmojiUtil.EmoCount)
        {
            return isSpriteReady(tu);
        }
        return false;
    }

    /// <summary>
    /// Once a widget exists it returns true without moving it again. A missing sprite name still
    /// adds an empty sprite, but the call returns false.
    /// </summary>
    private bool isSpriteReady(EmoTextu tu)
    {
        bool rel = false;
        if (tu.uiTexture != null)
        {
            return true;
        }
        string emotionName = GameEmojiUtil.GetEmotionName(tu.token.emoIndex - EmojiUtil.EmoCount);
        if (!string.IsNullOrEmpty(emotionName))
        {
            tu.uiTexture = NGUITools.AddSprite(mParent, GameEmojiUtil.EmoAtlas, emotionName, mDepth);
            rel = true;
        }
        else
        {
            tu.uiTexture = NGUITools.AddSprite(mParent, null, null, mDepth);
        }

        tu.uiTexture.width = SymbolSize;
        tu.uiTexture.height = SymbolSize;
        tu.uiTexture.pivot = UIWidget.Pivot.BottomLeft;
        Vector3 pos = new Vector3(0f, 0f, 0f);

        pos.x = tu.v0.x;
        pos.y = tu.v0.y;
        pos.z = tu.v0.z;
        tu.uiTexture.transform.localPosition = pos ;
        return rel;
    }

    /// <summary>
    /// Called from requireSymbol, then each frame from Update until the texture appears. The widget
    /// is created only once, placed with its bottom-left at v0 and given a depth above the label's
    /// current children.
    /// </summary>
    private bool isTextureReady(EmoTextu tu)
    {
        Texture2D emojiTexture = EmojiTextureManager.GetEmojiTexture(tu.token.emoIndex);
        if (emojiTexture != null)
        {
            if (tu.uiTexture != null)
            {
                return true;
            }
            tu.uiTexture = NGUITools.AddChild<UITexture>(mLabel.transform.gameObject);
            tu.uiTexture.mainTexture = emojiTexture;
            tu.uiTexture.width = SymbolSize;
            tu.uiTexture.height = SymbolSize;
            tu.uiTexture.pivot = UIWidget.Pivot.BottomLeft;
            Vector3 pos = new Vector3(0f, 0f, 0f);

            pos.x = tu.v0.x;
            pos.y = tu.v0.y;
            pos.z = tu.v0.z;
            tu.uiTexture.transform.localPosition = pos;
            tu.uiTexture.depth = NGUITools.CalculateNextDepth(mLabel.transform.gameObject);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clear image cache
    /// </summary>
    public void clear() 
    {
        // Destroys the widgets of pending and placed pictures. It then empties both lists and the
        // token cache and resets every style slot to 0, so the next text starts unstyled.
        for (int i = 0; i < mWaitingList.Count; i++)
        {
            EmoTextu item = mWaitingList[i];
            if (item.uiTexture != null)
            {
                NGUITools.Destroy(item.uiTexture.transform.gameObject);
            }
        }
        mWaitingList.Clear();

        for (int i = 0; i < mETextures.Count; i++)
        {
            EmoTextu item = mETextures[i];
            if (item.uiTexture != null)
            {
                NGUITools.Destroy(item.uiTexture.transform.gameObject);
            }
        }
        mETextures.Clear();
        
        mMatchs.Clear();

        for (int i = 0; i < drawStateArr.Length; i++)
        {
            drawStateArr[i] = 0;
        }
    }
}
