/*
 * Caches panels by name. On the first request it instantiates the Resources prefab of that name
 * under this object and names the copy after it. A cached panel that has been destroyed is created
 * again, and a panel whose type is not T comes back as null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按名字管理面板：第一次用时从 Resources 里的同名预制体创建，之后复用。
/// </summary>
public class UIManager : Singleton<UIManager>
{
    private Dictionary<string, BasePanelUI> panelDic = new Dictionary<string, BasePanelUI>();

    public T GetPanel<T>(string name) where T : BasePanelUI
    {
        BasePanelUI panel;
        if (panelDic.TryGetValue(name, out panel) && panel != null)
        {
            return panel as T;
        }

        GameObject panelObj = Object.Instantiate(Resources.Load<GameObject>(name), transform);
        panelObj.name = name;
        T newPanel = panelObj.GetComponent<T>();
        panelDic[name] = newPanel;
        return newPanel;
    }
}
