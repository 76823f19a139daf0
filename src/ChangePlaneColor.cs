/*
 * Works like ChangeColor without the shadow refresh. Start gathers the distinct material instances
 * of all child renderers, Change sets one color on all of them, and OnDestroy destroys them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangePlaneColor : MonoBehaviour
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
            // Reading materials gives this renderer its own instances, so recoloring leaves shared
            // materials untouched. Repeats are skipped.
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
    }

    public void Change(Color color)
    {
        for (int i = 0; i < mtCount; i++)
        {
            newMt = newMtList[i];
            if (newMt != null)
            {
                newMt.color = color;
            }
        }
    }

    void OnDestroy()
    {
        // Errors while destroying the instances are logged with the object's name instead of being
        // thrown.
        try
        {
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
