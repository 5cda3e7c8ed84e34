/*
 * Gives any MonoBehaviour subclass a static Instance that finds the scene object of that type on
 * first access and caches it. If no such object exists, it logs an error and returns null.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute
{
}


//MonoBehaviourを継承したクラスに対し、
//Singleton属性を加えたいときは
//このクラスを継承せよ
//そうすればインスタンスには
//XX.Instanceでアクセス可能となる
public class SingletonMonoBehaviour<T> : MonoBehaviour
    where T : MonoBehaviour
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // FindObjectOfType searches the loaded scene, so a cached instance that has been
                // destroyed compares equal to null and triggers a new search.
                instance = (T)FindObjectOfType(typeof(T));
                if (instance == null)
                {
                    Debug.LogError(typeof(T) + "is nothing");
                }
            }

            return instance;
        }
    }


}
