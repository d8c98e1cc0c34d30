/*
 * Persistent singleton, created on first access, whose ShowIcon moves its icon to z 500 and
 * activates it.
 */
using UnityEngine;

public class MobileSaveIcon : MonoBehaviour
{
    private static MobileSaveIcon instance;
    public static MobileSaveIcon Instance
    {
        get
        {
            // The first access loads the Mobile_Save_Icon prefab from Resources, instantiates it
            // at the origin and keeps it across scene loads; later calls return that same
            // component.
            if (instance == null)
            {
                GameObject pre = (GameObject)Resources.Load("Mobile_Save_Icon");
                GameObject go = (GameObject)Instantiate(pre, Vector3.zero, Quaternion.Euler(Vector3.zero));
                instance = go.GetComponent<MobileSaveIcon>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    public GameObject icone;



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowIcon()
    {
        icone.transform.position = new Vector3(0, 0, 500);
        icone.SetActive(true);
    }
}
