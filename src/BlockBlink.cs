/*
 * Makes every child renderer pulse between its material's own color and a brightened white, taking
 * MaxTime seconds each way. Start swaps each distinct shared material that has _Color for a copy,
 * and records the original per renderer and the copy's starting color. Update blends all copies
 * together. OnDestroy restores the originals and then destroys the copies. Renderers that share a
 * material share one copy, so they blink in step.
 */
using UnityEngine;
using System.Collections.Generic;


public class BlockBlink : MonoBehaviour
{
    Renderer[] rds;
    int mtCount;
    Material oldMt;
    Material newMt;
    float offT = 0;
    Dictionary<int, Material> oldMtDic = new Dictionary<int, Material>();
    Dictionary<Material, Material> mtMap = new Dictionary<Material, Material>();
    Dictionary<Material, Color> oldColor = new Dictionary<Material, Color>();
    List<Material> newMtList = new List<Material>();

    bool toWhite = true;
    Color white = Color.white;
    float MaxTime = 1;
    void Start()
    {
        rds = gameObject.GetComponentsInChildren<Renderer>();
        for (int i = rds.Length, k = 0; k < i; k++)
        {
            oldMt = rds[k].sharedMaterial;
            if (oldMt == null)
                continue;
            oldMtDic.Add(rds[k].GetInstanceID(), oldMt);
            
            // A material already seen reuses its copy, so each original is copied at most once.
            if (mtMap.ContainsKey(oldMt))
            {
                rds[k].sharedMaterial = mtMap[oldMt];
                continue;
            }
            // Materials without _Color keep their original, get no copy, and don't blink.
            if (!oldMt.HasProperty("_Color"))
            {
                continue;
            }
            newMt = new Material(oldMt.shader);
            newMt.CopyPropertiesFromMaterial(oldMt);
            rds[k].sharedMaterial = newMt;
            newMtList.Add(newMt);
            mtMap.Add(oldMt, newMt);
            oldColor.Add(newMt, oldMt.color);
        }
        mtCount = newMtList.Count;
    }

    void Update()
    {
        if (toWhite)
        {
            offT += Time.deltaTime;
        }
        else
        {
            offT -= Time.deltaTime;
        }
        for (int i = 0; i < mtCount; i++)
        {
            newMt = newMtList[i];
            // offT / MaxTime runs from 0 to 1, so offT 0.5 gives the midpoint. White × 1.3 pushes
            // every channel past 1, so the far end is brighter than plain white.
            newMt.color = Color.Lerp(oldColor[newMt], white * 1.3f, offT / MaxTime);
        }
        // At either end offT is clamped and the direction flips, so the blend bounces between 0
        // and 1 with no pause.
        if (offT >= MaxTime)
        {
            offT = MaxTime;
            toWhite = !toWhite;
        }
        else if (offT <= 0)
        {
            offT = 0;
            toWhite = !toWhite;
        }
    }

    void OnDestroy()
    {
        for (int i = rds.Length, k = 0; k < i; k++)
        {
            // Puts back the saved originals before the copies are destroyed. A renderer that had no
            // material at Start has no entry.
            if (oldMtDic.ContainsKey(rds[k].GetInstanceID()))
                rds[k].sharedMaterial = oldMtDic[rds[k].GetInstanceID()];
        }
        // Copies are destroyed only after every renderer points at its original again.
        for (int i = 0; i < mtCount; i++)
        {
            newMt = newMtList[i];
            if (newMt != null)
            {
                Destroy(newMt);
            }
        }
    }
}
