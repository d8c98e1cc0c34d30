/*
 * On the first frame, removes featured-car panels whose Carenagem flag is false, numbers the kept
 * ones one after another from carrosFeaturedStartPanelIndex, and records each kept panel's old
 * index in the static carenagemID.
 */
using UnityEngine;

public class ArrumaPaineisCarros : MonoBehaviour {
    public static int[] carenagemID;
    public UIPanelManager panelManager;
	public UIPanel[] carrosFeatured;
    public int carrosFeaturedStartPanelIndex;

    private bool runOnce = true;
	
	void Update () {
        if(runOnce)
        {
            carenagemID = new int[carrosFeatured.Length];
            int newIndex = carrosFeaturedStartPanelIndex;
		    for ( int i = 0; i < carrosFeatured.Length; i++){
                // Panel i reads flag start+i-1: with start 5 and flags 4 true, 5 false, 6 true,
                // panel 0 gets index 5, panel 1 is destroyed and panel 2 gets index 6.
                if (MainScript.Carenagem[carrosFeaturedStartPanelIndex + i - 1])
                {
                    carenagemID[newIndex - carrosFeaturedStartPanelIndex] = carrosFeatured[i].index;
                    carrosFeatured[i].index = newIndex++;
                } 
                else
                {
                    panelManager.RemoveChild(carrosFeatured[i].gameObject);
                    Destroy(carrosFeatured[i].gameObject);
                }
		    }

            runOnce = false;
        }
	}
}
