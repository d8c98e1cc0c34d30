/*
 * Runs in the editor as well, so ticking Executaae makes the next Update switch every loaded
 * UIBtnChangePanel and UIButton to invoke on press.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TRocaCoisadaEZgui : MonoBehaviour {
	public bool Executaae;
 	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (Executaae)
        {
            // The flag is cleared first so the change runs once per tick rather than every frame.
            Executaae = false;
            UIBtnChangePanel[] gos;
            gos = (UIBtnChangePanel[]) FindObjectsOfType(typeof(UIBtnChangePanel));
            foreach (UIBtnChangePanel go in gos)
            {
                go.whenToInvoke = POINTER_INFO.INPUT_EVENT.PRESS;
            }
            UIButton[] bot;
            bot = (UIButton[]) FindObjectsOfType(typeof(UIButton));
            foreach (UIButton go in bot)
            {
                go.whenToInvoke = POINTER_INFO.INPUT_EVENT.PRESS;
            }            
        }
	}
}
