using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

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
