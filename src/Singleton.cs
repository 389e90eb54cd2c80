/// <summary>
/// Lazy singleton for plain classes: the first read of Instance constructs T, and later reads
/// return that object.
/// </summary>
public abstract class Singleton<T> where T : Singleton<T>, new()
{
    private static T _instance;

    public static T Instance
    {

        get
        {
            if (_instance == null)
                _instance = new T();
            return _instance;
        }
    }

}
