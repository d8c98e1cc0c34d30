/*
 * Builds a row of page marks as children of this object and moves a selector along them to show
 * the current page. init must run first, because selectPage, nextPage and prevPage read the pages
 * array it fills. It sets the selector's local y once; the other methods move only its local x, to
 * the mark of the chosen page.
 */
using UnityEngine;

public class TrackEditorPiecesPaging : MonoBehaviour
{

    //public attributes
    public GameObject pagePrefab;
    public GameObject selector;
    public float pageMarkHei;
    public float pageMarkWid;
    public float spacing;

    //protected attributes
    private GameObject[] pages;
    private int curPage;

    //initialize the paging for this many pages
    public void init(int numOfPages)
    {
        pages = new GameObject[numOfPages];
        float posX;
        // Marks start at world x -225 and step right by half the mark width plus half the spacing.
        // For example, width 40 and spacing 10 give x = -225, -200, -175.
        posX = -225;
        Vector3 newPos = this.transform.position;
        newPos.x = posX;
        for (int i = 0; i < numOfPages; i++)
        {
            pages[i] = (GameObject)Instantiate(pagePrefab, newPos, Quaternion.identity);
            pages[i].transform.position = newPos;
            pages[i].transform.parent = this.transform;
            newPos.x += pageMarkWid * 0.5f;
            newPos.x += spacing * 0.5f;
        }
        // This check keeps pages[0] from being read when there are no pages; the selector then
        // keeps its position.
        if (numOfPages > 0)
        {
            Vector3 t = selector.transform.localPosition;
            t.y = pages[0].transform.localPosition.y;
            selector.transform.localPosition = t;
        }
    }

    //set the paging to this page
    public void selectPage(int aPage)
    {
        // Out-of-range requests are ignored, leaving curPage and the selector unchanged.
        if (aPage < 0 || aPage >= pages.Length)
        {
            return;
        }

        curPage = aPage;
        Vector3 t = selector.transform.localPosition;
        t.x = pages[curPage].transform.localPosition.x;
        selector.transform.localPosition = t;
    }

    //select next page
    //circulate determines if the pointer circles around to 0
    public void nextPage(bool circulate)
    {
        Vector3 t = selector.transform.localPosition;        
        // At the last page without circulate, nothing moves.
        if (curPage < pages.Length - 1)
        {
            curPage++;
            t.x = pages[curPage].transform.localPosition.x;
            selector.transform.localPosition = t;
        }
        else if (circulate)
        {
            curPage = 0;
            t.x = pages[curPage].transform.localPosition.x;
            selector.transform.localPosition = t;
        }
    }

    //select prev page
    //circulate determines if the pointer circles around to end
    public void prevPage(bool circulate)
    {
        Vector3 t = selector.transform.localPosition;
        if (curPage > 0)
        {
            curPage--;
            t.x = pages[curPage].transform.localPosition.x;
            selector.transform.localPosition = t;
        }
        else if (circulate)
        {
            // Wrapping back from page 0 lands on the last mark, index Length - 1.
            curPage = pages.Length - 1;
            t.x = pages[curPage].transform.localPosition.x;
            selector.transform.localPosition = t;
        }
    }
}
