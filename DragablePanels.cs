/*
 * Lets the user drag the current UIPanelManager panel along one axis by touch or, off mobile, by
 * mouse, and turns a long enough drag into a page change on release. Each frame it measures the
 * pointer's offset from where the press began and places the panel that far from this object's
 * position. It keeps the offset in prevdelta so the release frame can judge the swipe. A leftward
 * or downward swipe calls MoveForward and the opposite calls MoveBack; either may also send a
 * named message to loja.
 */
using UnityEngine;

public class DragablePanels : MonoBehaviour
{
	
	public enum dir
	{
		X,Y
	}
	
	public UIPanelManager manager;
	
	public MonoBehaviour loja;
	
	public dir direcao;
	
	public Collider col;
	
	public Camera cam;
	
	public float speed = 0.4f;
	
	/// <summary>
	/// The release frame judges the swipe from this, the drag offset of the frame before.
	/// </summary>
	float prevdelta;
	
	Vector3 camStart;
	
	public bool move = true;
	
	private Vector3 lastp;
	
	public string metodoParaMoverParaFrente;
	public string metodoParaMoverParaTraz;
		
	// Use this for initialization
	void Start ()
	{
		camStart = this.transform.position;
		manager = this.gameObject.GetComponent<UIPanelManager>();	
	}
	
	private bool lockmove = false;
	
	public bool ignorePanelManager = false;
	
	
	
	// Update is called once per frame
	void Update ()
	{
		
		float delta = 0;
		
		if (Input.touchCount > 0) 
		{
			
			
			Touch t = Input.touches[0];
			// When col is set, input that misses it ends the frame early, so the panel stays put
			// and prevdelta keeps its old value.
			if (col)
			{
				Ray raycast = cam.ScreenPointToRay(t.position);
				
				RaycastHit raycastHit = new RaycastHit();
				
				if (!col.Raycast(raycast, out raycastHit, Mathf.Infinity))
				{
					return;
				}
			}
			
			if (t.phase == TouchPhase.Began)
			{
				lastp = Input.touches[0].position;
			}
			
			if (direcao == dir.X)
			{
				delta = t.position.x - lastp.x;
			}
		
			if (direcao == dir.Y)
			{
				delta = t.position.y - lastp.y;
			}
			// A swipe counts only if the last offset exceeded 30 pixels; e.g. a drag ending at -45
			// moves forward, +45 moves back, and 20 does nothing.
			if(t.phase == TouchPhase.Ended && Mathf.Abs(prevdelta) > 30)
				{
					if(prevdelta < 0)
					{
						
						if (!ignorePanelManager)
						{
							manager.MoveForward();
						}
						
						if (loja)
						{
							loja.SendMessage(metodoParaMoverParaFrente);
						}
						return;
					}
					else
					{
						if (!ignorePanelManager)
						{
							manager.MoveBack();
						}
						
						if (loja)
						{
							loja.SendMessage(metodoParaMoverParaTraz);
						}
						return;
					}
					
				}
			
			
		}
		else
		{
			if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
			{
				if (Input.GetMouseButton(0))
				{

					if(col)
					{
						Ray raycast = cam.ScreenPointToRay(Input.mousePosition);
				
						RaycastHit raycastHit = new RaycastHit();
				
						if (!col.Raycast(raycast, out raycastHit, Mathf.Infinity))
						{
							return;
						}
					}
					if (Input.GetMouseButtonDown(0))
					{
						lastp = Input.mousePosition;
						
					}
					
					
					if (direcao == dir.X)
					{
						delta = Input.mousePosition.x - lastp.x;
					}
			
					else if (direcao == dir.Y)
					{
						delta = Input.mousePosition.y - lastp.y;
					}
					
				}
				else
				{
					// With the button up, the drag origin is cleared.
					lastp = Vector3.zero;
				}
					
				if(Input.GetMouseButtonUp(0) && Mathf.Abs(prevdelta) > 30)
				{
					if(prevdelta < 0)
					{
							if (!ignorePanelManager)
						{
							manager.MoveForward();
						}
						
						if (loja)
						{
							loja.SendMessage(metodoParaMoverParaFrente);	
						}
						return;
					}
					else
					{
						if (!ignorePanelManager)
						{
							manager.MoveBack();
						}
						
						if (loja)
						{
							loja.SendMessage(metodoParaMoverParaTraz);
						}
						return;
					}
					
				}
			}
		}
	
		
		
		
		// The panel is placed relative to this object's position, so a delta of 0 puts it back in
		// line.
		camStart = this.transform.position;
		if (!ignorePanelManager && manager.CurrentPanel)
		{
			// Dragging is blocked when move is false or any transition of the current panel is
			// running.
			lockmove = !move ;
			foreach (EZTransition et in manager.CurrentPanel.Transitions.list)
			{
				if (lockmove)
				{
					break;
				}
				lockmove |= et.IsRunning();
			}
			
			if (!lockmove)
			{
				if (direcao == dir.X)
				{
					manager.CurrentPanel.gameObject.transform.position = new Vector3(camStart.x + delta* speed, camStart.y, camStart.z);
				}
			
				if (direcao == dir.Y)
				{
					// The Y axis uses a fixed 0.4 factor instead of speed.
					manager.CurrentPanel.gameObject.transform.position = new Vector3(camStart.x, camStart.y + delta* 0.4f, camStart.z);
				}
			}
		}
		prevdelta = delta;
	}
}
