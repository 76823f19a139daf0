/*
 * Drives a shader-based shadow on a moving object by turning the shadow on in every material of
 * the object's mesh and skinned mesh renderers, then feeding those materials the lowest world y of
 * the renderers' transforms each frame. refreshRenderers gathers the transforms and materials, and
 * must run again after the object's renderers change, because Update works only from the arrays it
 * built. The y value each material held when it was first gathered is kept, so that OnDestroy can
 * write it back before destroying the material.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 动态物体的实时阴影
/// </summary>
public class FastRealtimeShadow : MonoBehaviour
{
    private Material[] mats = null;
    private int yParamID;
    private Transform[] transArr;
    private float lasty = -9999;
    private Dictionary<Material, float> mtsY = new Dictionary<Material, float>();//存储需要reset的材质球此时的y值

    // Use this for initialization
    void Start()
    {
        refreshRenderers();
    }

    /// <summary>
    /// 刷新renderer列表，在物体改变前需要调用
    /// </summary>
    public void refreshRenderers()
    {
        SkinnedMeshRenderer[] smrs = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        MeshRenderer[] mrs = gameObject.GetComponentsInChildren<MeshRenderer>();
        transArr = new Transform[smrs.Length + mrs.Length];
        int count = 0;
        for (int i = 0; i < smrs.Length; i++)
        {
            transArr[count++] = smrs[i].gameObject.transform;
        }
        for (int i = 0; i < mrs.Length; i++)
        {
            transArr[count++] = mrs[i].gameObject.transform;
        }

        int smrMatCount = 0;
        int mrMatCount = 0;
        // When no renderers are found, mats is left as it was, which is null on a first call, and
        // Update then does nothing.
        if (smrs.Length > 0 || mrs.Length > 0)
        {
            for (int i = 0; i < smrs.Length; i++)
            {
                smrMatCount += smrs[i].materials.Length;
            }
            for (int i = 0; i < mrs.Length; i++)
            {
                mrMatCount += mrs[i].materials.Length;
            }

            mats = new Material[smrMatCount + mrMatCount];
            int index = 0;
            for (int i = 0; i < smrs.Length; i++)
            {
                for (int j = 0; j < smrs[i].materials.Length; j++)
                {
                    // Reading materials through the renderer gives each renderer its own material
                    // instances, which is why OnDestroy destroys them.
                    mats[index++] = smrs[i].GetComponent<Renderer>().materials[j];
                }
            }
            for (int i = 0; i < mrs.Length; i++)
            {
                for (int j = 0; j < mrs[i].materials.Length; j++)
                {
                    mats[index++] = mrs[i].GetComponent<Renderer>().materials[j];
                }
            }
        }
        if (mats != null)
        {
            yParamID = Shader.PropertyToID("_objpos_y");
            for (int i = 0; i < mats.Length; i++)
            {
                if (mats[i] == null)
                {
                    Debuger.LogError("！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！材质为空：" + name);
                    continue;
                }
                mats[i].SetInt("_enable_shadow", 1);
                mats[i].SetColor("_shadow_color", new Color(0, 0, 0, 0.4f));
                // Only the first refresh that meets a material records its y, so later refreshes
                // do not replace the original value with one this script wrote.
                if (!mtsY.ContainsKey(mats[i]))
                {
                    if (mats[i].HasProperty(yParamID))
                    {
                        mtsY.Add(mats[i], mats[i].GetFloat(yParamID));
                    }
                    else
                    {
                        Debuger.LogError("！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！没有_objpos_y属性：" + name);
                    }
                }
            }
        }
        // Forces the next Update to push y to the newly gathered materials, unless the lowest
        // renderer sits at exactly 9999.
        lasty = 9999;
    }

    // Update is called once per frame
    void Update()
    {
        if (mats != null)
        {
            // Starts high so any real position wins: with renderers at y 1.5 and 0.2, the result
            // is 0.2.
            float y = 9999;
            int transCount = transArr.Length;
            float temp = 0f;
            for (int i = 0; i < transCount; i++)
            {
                temp = transArr[i].position.y;
                if (temp < y)
                {
                    y = temp;
                }
            }
            // Writing only on change skips the material updates while the object's lowest point
            // stays put.
            if (lasty != y)
            {
                for (int i = 0; i < mats.Length; i++)
                {
                    if (mats[i] != null)
                    {
                        mats[i].SetFloat(yParamID, y);
                    }
                }
                lasty = y;
            }
        }
    }

    void OnDestroy()
    {
        if (mats != null)
        {
            for (int i = 0; i < mats.Length; i++)
            {
                if (mats[i] != null && mtsY.ContainsKey(mats[i]))
                {
                    mats[i].SetFloat(yParamID, mtsY[mats[i]]);
                }
                Destroy(mats[i]);
            }
        }
    }
}
