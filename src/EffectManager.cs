/*
 * Pools effect instances per prefab so that finished effects are reused instead of instantiated
 * again. CreateEffect either takes a parked instance from the prefab's pool holder or instantiates
 * a new one. OnFinishedEffect parks an instance back under its holder, and AutoHide's callback
 * links the two.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoSingleton<EffectManager>
{
    private Dictionary<string, GameObject> _dictEffectPool = new Dictionary<string, GameObject>();

    /// <summary>
    /// Effect 오브젝트 생성 요청
    /// </summary>
    public void CreateEffect(string prefabPath, Vector3 position)
    {
        GameObject goEffectPrefab = Resources.Load(prefabPath) as GameObject;
        CreateEffect(goEffectPrefab, position);
    }

    /// <summary>
    /// Effect 오브젝트 생성 요청
    /// </summary>
    public void CreateEffect(GameObject effectPrefab, Vector3 position)
    {
        if (effectPrefab == null)
        {
            return;
        }

        // Effect 리소스 ePool 오브젝트 준비 작업
        string epoolKey = "POOL:" + effectPrefab.name;
        // Parked instances are the holder's children. The first is moved under this manager's
        // parent, placed and activated. A reused instance keeps the AutoHide callback set when it
        // was created.
        if (_dictEffectPool.ContainsKey(epoolKey))
        {
           if (_dictEffectPool[epoolKey].transform.childCount > 0)
           {
               Transform goReusedEffect = _dictEffectPool[epoolKey].transform.GetChild(0);
               goReusedEffect.parent = transform.parent;
               goReusedEffect.position = position;
               goReusedEffect.gameObject.SetActive(true);
               return;
           }
        }
        else
        {
            // The holder is named with the key itself, so the dictionary key and the object name
            // match.
            GameObject goNewEpool = new GameObject(epoolKey);
            goNewEpool.transform.parent = transform;
            _dictEffectPool.Add(goNewEpool.name, goNewEpool);
        }

        GameObject goEffect = Instantiate(effectPrefab);
        goEffect.transform.position = position;
        // Renaming to the prefab name drops Unity's "(Clone)" suffix, so OnFinishedEffect can
        // rebuild the pool key from it.
        goEffect.name = effectPrefab.name;

        // An instance without AutoHide is never returned to the pool.
        if (goEffect.GetComponent<AutoHide>() != null)
        {
            goEffect.GetComponent<AutoHide>()._postEvent = () =>
            {
                OnFinishedEffect(goEffect);
            };
        }
    }

    /// <summary>
    /// 생성 되었던 Effect 오브젝트 제거
    /// </summary>
    public void OnFinishedEffect(GameObject goEffect)
    {
        // Needs an existing pool for the name; an unknown name throws KeyNotFoundException. It
        // only reparents and does not deactivate.
        goEffect.transform.parent = _dictEffectPool["POOL:" + goEffect.name].transform;
    }
}
