/*
 * Gathers the distinct material instances of all child renderers and then has FastRealtimeShadow,
 * found on this object or else its parent, refresh its renderers. Change paints one color onto
 * every gathered material, and OnDestroy destroys them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeColor : MonoBehaviour
{
    Renderer[] rds;
    int mtCount;
    Material oldMt;
    Material newMt;
    Material[] mts;
    Dictionary<int, Material> oldMtDic = new Dictionary<int, Material>();
    Dictionary<Material, Material> mtMap = new Dictionary<Material, Material>();
    List<Material> newMtList = new List<Material>();

    void Start()
    {
        rds = gameObject.GetComponentsInChildren<Renderer>();
        for (int i = rds.Length, k = 0; k < i; k++)
        {
            // Renderer.materials returns per-renderer instances, so Change tints only this object
            // and not the shared assets. Any instance already listed is skipped.
            mts = rds[k].materials;
            for (int j = 0; j < mts.Length; j++)
            {
                oldMt = mts[j];
                if (!newMtList.Contains(oldMt))
                {
                    newMtList.Add(oldMt);
                }
            }
        }
        mtCount = newMtList.Count;
        // This needs FastRealtimeShadow on this object or its parent. Otherwise the refresh call
        // fails.
        FastRealtimeShadow fastShadow = gameObject.GetComponent<FastRealtimeShadow>();
        if (fastShadow == null)
        {
            fastShadow = gameObject.transform.parent.gameObject.GetComponent<FastRealtimeShadow>();
        }
        fastShadow.refreshRenderers();
    }

    public void Change(Color color)
    {
        for (int i = 0; i < mtCount; i++)
        {
            newMt = newMtList[i];
            // Skips entries whose material has already been destroyed.
            if (newMt != null)
            {
                newMt.color = color;
            }
        }
    }

    void OnDestroy()
    {
        // Failures while destroying are logged with the object's name instead of being thrown.
        try {
            for (int i = 0; i < mtCount; i++)
            {
                newMt = newMtList[i];
                if (newMt != null)
                {
                    Destroy(newMt);
                }
            }
            newMtList = null;
        }
        catch (System.Exception ex)
        {
            Debuger.LogError("==========================材质报错！！！！" + gameObject.name);
            Debuger.LogException(ex);
        }
    }
}
