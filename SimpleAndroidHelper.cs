/*
 * Keeps one persistent helper that, when Escape is pressed, invokes a stored method by name on a
 * stored MonoBehaviour. SetEscapeMethod replaces the target, and Instance creates the helper on
 * first use.
 */
using UnityEngine;

public class SimpleAndroidHelper : MonoBehaviour
{
	
	static private SimpleAndroidHelper _instance = null;
	
	public MonoBehaviour methodObj;
	public string methodName;
	
	public static SimpleAndroidHelper Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("SimpleAndroidHelper");
				_instance = go.AddComponent<SimpleAndroidHelper>();
				DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}

	void Awake()
	{
		if (_instance != null && _instance != this) 
		{
			// Only the duplicate component is destroyed, not its GameObject.
			Destroy(this);
		}
		else 
		{
			_instance = this;
		}
		
		DontDestroyOnLoad(this);
	}
	
	public static void SetEscapeMethod ( MonoBehaviour _obj, string _method ) {
		
		Instance.methodObj = _obj;
		Instance.methodName = _method;
		
	}
	
	void Update() {
		
		if ( methodObj != null && !string.IsNullOrEmpty( methodName ) && Input.GetKeyDown( KeyCode.Escape ) ) {
			// The target stays set after the call, so each Escape press invokes it again.
			methodObj.Invoke( methodName, 0 );
		}
		
	}
	

}
