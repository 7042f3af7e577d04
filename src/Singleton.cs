using UnityEngine;

/// <summary>
/// 场景单例：优先用场景里已有的 T，没有就新建一个挂着 T 的物体。
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // Unity-null check: a destroyed instance (e.g. after a scene load) counts as missing.
            if (instance == null)
            {
                instance = Object.FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject obj = new GameObject(typeof(T).Name);
                    instance = obj.AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
