/// <summary>
/// 普通 C# 单例（不挂在物体上）。
/// </summary>
public class SingletonBH<T> where T : new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // Built by the parameterless constructor on first access, then the same instance is
            // returned each time.
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
