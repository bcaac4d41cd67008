using UnityEngine;

/// <summary>
/// 单例基类：第一次 Get 时新建一个以类型命名的物体挂上 T，跨场景保留。
/// 旧实例被销毁后（Unity 中等于 null）再次 Get 会重新创建。
/// </summary>
public class UnityDoDesSingle<T> : MonoBehaviour where T : UnityDoDesSingle<T>
{
    private static T instance;

    public static T Get
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                instance = go.AddComponent<T>();
            }
            return instance;
        }
    }
}
