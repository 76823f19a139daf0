using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance { get { throw new NotImplementedException(); } }
	public float BgVolume { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public float EffectVolume { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public void PlayBG(string fileName) { throw new NotImplementedException(); }
	public void PlayBG(string fileName, float startTime) { throw new NotImplementedException(); }
	public void StopBG() { throw new NotImplementedException(); }
	public AudioSource PlayEffectAtPoint(string name, Vector3 point) { throw new NotImplementedException(); }
	public AudioSource Play(string name, Vector3 point, float volume, float pitch, bool loop) { throw new NotImplementedException(); }
	public AudioSource PlayEffectAtPointFullPath(string name, Vector3 point, float durTime, bool loop) { throw new NotImplementedException(); }
}
