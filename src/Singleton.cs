using UnityEngine;

/// <summary>
/// Lazy singleton: it finds an existing T in the scene, or creates one on a new object that
/// persists across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	
	//スレッドロック用のオブジェクト
	private static object _lock = new object();
	
	private static T _instance;
	
	public static T Instance{
		get{
			// Once any instance has been destroyed, Instance returns null for the rest of the run.
			if(applicationIsQuitting) {
				return null;
			}
			
			lock(_lock){
				if (_instance == null) {
					
					_instance = (T) FindObjectOfType(typeof(T));
					
					// When more than one T exists, the first one found is returned and no object
					// is created.
					if (FindObjectsOfType(typeof(T)).Length > 1) {
						return _instance;
					}


					if (_instance == null) {
						GameObject go = new GameObject();
						// The created object is kept with DontDestroyOnLoad so the instance
						// survives scene changes.
						_instance = go.AddComponent<T>() ;
						go.name = "(singleton) " + typeof(T).ToString();

						DontDestroyOnLoad(go);
					}
				}
			
				return _instance;
			}
		}
	}


	private static bool applicationIsQuitting = false;


	/// <summary>
	/// When Unity quits, it destroys objects in a random order.
	/// In principle, a Singleton is only destroyed when application quits.
	/// If any script calls Instance after it have been destroyed, 
	///   it will create a buggy ghost object that will stay on the Editor scene
	///   even after stopping playing the Application. Really bad!
	/// So, this was made to be sure we're not creating that buggy ghost object.
	/// </summary>
	public void OnDestroy () {
		applicationIsQuitting = true;
	}
}
