/*
 * Lets the user pan, pinch-zoom, slider-zoom and rotate a photo so that it covers a crop frame.
 * SetPhoto sizes the sprite and collider from the texture at 0.01 units per pixel and resets the
 * view. Each frame, Update calls CheckState, which tracks up to two touches that began on this
 * collider and switches between the none, move and zoom states; CheckMove or CheckZoom then
 * applies the gesture. Zoom is clamped between a minimum derived from the photo size and 3, and it
 * stays in step with the slider in both directions. When a gesture ends, CheckImageRect shifts the
 * photo so its corner markers don't fall inside the parent's anchor frame.
 */
using UnityEngine;

public class UIEditorPhoto : MonoBehaviour {
	enum TOUCH_STATE	{
		TS_NONE = -1,
		TS_MOVE,
		TS_ZOOM,
	}

	private const int MAX_TOUCH_COUNT = 2;
	
	private const float Z_POS = 1f;
	
	public SimpleSprite m_sprite;
	
	private TOUCH_STATE m_state = TOUCH_STATE.TS_NONE;

	private Vector3 m_posTouchStart = new Vector3();						//첫터치지점
	private Vector3 m_posImageStart = new Vector3();						//첫이미지위치
	
	private float m_lastLen;
	private float m_zoomRate = 1.0f;
	/// <summary>
	/// Smallest zoom at which the photo still spans the standard photo size on both axes;
	/// CalcZoomInfo recomputes it on each rotation.
	/// </summary>
	private float m_minZoomRate = 1.0f;
	private const float m_maxZoomRate = 3f;
	/// <summary>
	/// Max minus min zoom; used to map the zoom to the slider's 0 to 1 value and back.
	/// </summary>
	private float m_zoomRange;
	
	/// <summary>
	/// Rotation in radians, which is what Quaternion.EulerAngles takes; changed by PI/2 per step.
	/// </summary>
	private float m_degree;
	/// <summary>
	/// Quarter turns from 0 to 3; 1 is one step right (clockwise), 3 one step left.
	/// </summary>
	private int m_rotate;
	
	/// <summary>
	/// For each touch index, whether that touch began on this photo; only these touches count
	/// toward gestures.
	/// </summary>
	private bool[] m_touched	= new bool[MAX_TOUCH_COUNT];

	private UIManager 	m_uiManager;

	/// <summary>
	/// Corner markers: after SetCheckerPos, index 0 sits at the photo's on-screen top-left and
	/// index 1 at its bottom-right, whatever the rotation.
	/// </summary>
	public UnityEngine.Transform[] m_checker		= new UnityEngine.Transform[2];
	
	private Vector2	m_imageSize = new Vector2();

	public UISlider m_zoomSlider;
	
	private Vector3 m_pos = new Vector3();

	public UIPhotoEditor m_parent;

	// Use this for initialization
	void Start ()
	{
		m_zoomSlider.AddValueChangedDelegate(OnZoomScroll);
	}

	void SetState(TOUCH_STATE state)
	{
		m_state = state;	
	}

	public void SetPhoto(Texture2D tex)
	{
		// SetPhoto has to run before Update handles any touch, since CheckState uses this manager.
		m_uiManager = GameObject.Find("UIManager").GetComponent<UIManager>();

		BoxCollider col = transform.GetComponent<BoxCollider>();
		m_sprite = transform.GetComponent<SimpleSprite>();

		for (int i = 0; i < MAX_TOUCH_COUNT; i++)
		{
			m_touched[i] = false;
		}
		
		SetState(TOUCH_STATE.TS_NONE);

		m_sprite.SetTexture(tex);
		Vector2 p1 = new Vector2(0, (tex.height - 1));
		Vector2 p2 = new Vector2((tex.width), (tex.height - 1));
		// At 0.01 units per pixel, an 800 by 600 texture becomes an 8 by 6 unit sprite; the
		// collider below gets the same size, so raycasts can hit the whole photo.
		m_sprite.Setup(tex.width * 0.01f, tex.height * 0.01f, p1, p2);
		m_imageSize.Set(tex.width, tex.height);

		CalcZoomInfo();

	
		col.size = new Vector3(tex.width * 0.01f, tex.height * 0.01f, 0);

		Init();
	}

	public void CalcZoomInfo()
	{
		// The larger of the two ratios is kept so the photo covers the standard size on both axes;
		// after a quarter turn the photo's width lies along the standard height, hence the swapped
		// pairs. Example: a 400 by 300 image against a 200 by 200 standard gives 0.5 and about
		// 0.67, so the minimum is about 0.67 and the range about 2.33.
		switch(m_rotate)
		{
		case 0:
		case 2:
			m_minZoomRate = PhotoInfo.PHOTO_STANDARD_SIZE.x / m_imageSize.x;
			if (m_minZoomRate < PhotoInfo.PHOTO_STANDARD_SIZE.y / m_imageSize.y)
			{
				m_minZoomRate = PhotoInfo.PHOTO_STANDARD_SIZE.y / m_imageSize.y;
			}
			m_zoomRange = m_maxZoomRate - m_minZoomRate;
			break;
		case 1:
		case 3:
			m_minZoomRate = PhotoInfo.PHOTO_STANDARD_SIZE.y / m_imageSize.x;
			if (m_minZoomRate < PhotoInfo.PHOTO_STANDARD_SIZE.x / m_imageSize.y)
			{
				m_minZoomRate = PhotoInfo.PHOTO_STANDARD_SIZE.x / m_imageSize.y;
			}
			m_zoomRange = m_maxZoomRate - m_minZoomRate;
			break;
		}
	}

	public void Init()
	{
		m_zoomRate = 1f;
		m_degree = 0;
		m_rotate = 0;
		CalcZoomInfo();
		
		m_posImageStart = Vector3.zero;

		m_pos.Set(-1000, -1000, Z_POS);		//다음장으로 넘어갈때 거슬리지 않게 숨겨놓기 임시.
		transform.localPosition = m_pos;
		
		// The slider rests at the position that stands for zoom 1; with a minimum of 0.67 and a
		// range of 2.33 that is about 0.14.
		m_zoomSlider.defaultValue = (1f - m_minZoomRate)/m_zoomRange;

		// The zoom is clamped first; DoRotate then applies rotation 0, places the markers and
		// pulls the photo back into the frame with CheckImageRect.
		SetImageZoomRate();
		DoRotate(); 
		SetCheckerPos();
	}

	void Update () 
	{
		CheckState();

		switch(m_state)
		{
		case TOUCH_STATE.TS_NONE:
			break;
		case TOUCH_STATE.TS_MOVE:
			CheckMove();
			break;
		case TOUCH_STATE.TS_ZOOM:
			CheckZoom();
			break;
		}
	}

	private void CheckState()
	{
		int count = Input.touchCount;
		// Only the first two touches are tracked, matching the size of m_touched.
		if (count > MAX_TOUCH_COUNT) count = MAX_TOUCH_COUNT;
		for(int i = 0; i < count; i++)
		{
			// While any pointer is over the UI, every tracked touch is dropped, so using the
			// slider or buttons neither pans nor zooms the photo.
			if (m_uiManager.DidAnyPointerHitUI())
			{
				m_touched[i] = false;
			}
			else
			{
				if(Input.GetTouch(i).phase == TouchPhase.Began)
				{
					Touch touchStart = Input.GetTouch(i);
					Vector3 posTouchStart = touchStart.position;
					Ray ray = Camera.main.ScreenPointToRay(posTouchStart);
					RaycastHit hit;
					
					if (Physics.Raycast(ray, out hit))
					{
						if (hit.collider.gameObject == gameObject)
							m_touched[i] = true;
					}
				}
				else if(Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
				{
					m_touched[i] = false;
				}
			}
		}
		
		int touchedCount = 0;
		for(int i = 0; i < count; i++)
		{
			if (m_touched[i])
			{
				touchedCount++;
			}
		} 

		// From none, one touch starts a pan and two start a pinch; from pan, two touches switch to
		// a pinch and none ends the pan. A pinch ends as soon as the count is not two, and a
		// finger still down then starts a fresh pan next frame with new start points, so the photo
		// does not jump.
		switch(m_state)
		{
		case TOUCH_STATE.TS_NONE:
			switch(touchedCount)
			{
			case 1:
				BeginMove();
				break;
			case 2:
				BeginZoom();
				break;
			}
			break;
		case TOUCH_STATE.TS_MOVE:
			switch(touchedCount)
			{
			case 0:
				EndMove();
				break;
			case 2:
				BeginZoom();
				break;
			}
			break;
		case TOUCH_STATE.TS_ZOOM:
			switch(touchedCount)
			{
			case MAX_TOUCH_COUNT:
				break;
			default:
				EndZoom();
				break;
			}
			break;
		}
	}

	private void SetCheckerPos()
	{
		// Offsets of 0.005 per pixel, half the sprite scale, put the markers on the photo's
		// corners in local space; each case picks the local corners that end up top-left and
		// bottom-right after the rotation. Example: at rotation 1 the photo is turned a quarter
		// clockwise, so local (-x, -y) becomes the top-left.
		switch(m_rotate)
		{
		case 0:
			m_checker[0].localPosition = new Vector3(-m_imageSize.x*0.005f, +m_imageSize.y*0.005f, 0);
			m_checker[1].localPosition = new Vector3(+m_imageSize.x*0.005f, -m_imageSize.y*0.005f, 0);
			break;
		case 1:
			m_checker[0].localPosition = new Vector3(-m_imageSize.x*0.005f, -m_imageSize.y*0.005f, 0);
			m_checker[1].localPosition = new Vector3(+m_imageSize.x*0.005f, +m_imageSize.y*0.005f, 0);
			break;
		case 2:
			m_checker[0].localPosition = new Vector3(+m_imageSize.x*0.005f, -m_imageSize.y*0.005f, 0);
			m_checker[1].localPosition = new Vector3(-m_imageSize.x*0.005f, +m_imageSize.y*0.005f, 0);
			break;
		case 3:
			m_checker[0].localPosition = new Vector3(+m_imageSize.x*0.005f, +m_imageSize.y*0.005f, 0);
			m_checker[1].localPosition = new Vector3(-m_imageSize.x*0.005f, -m_imageSize.y*0.005f, 0);
			break;
		}
	}

	public void OnRotateLeft()
	{
		// Adding 3 mod 4 steps one back without going negative, e.g. 0 becomes 3.
		m_rotate = (m_rotate + 3) % 4;
		m_degree += Mathf.PI / 2f;
		
		DoRotate();
	}

	public void OnRotateRight()
	{
		m_rotate = (m_rotate + 1) % 4;
		m_degree -= Mathf.PI / 2f;
		
		DoRotate();
	}

	private void DoRotate()
	{
		// The rotation and marker placement come first, then the minimum zoom is recomputed for
		// the swapped axes and the zoom re-clamped, so CheckImageRect reads up-to-date corner
		// positions.
		transform.localRotation = Quaternion.EulerAngles(0, 0, m_degree);
		SetCheckerPos();
		CalcZoomInfo();
		SetImageZoomRate();
		CheckImageRect();
	}

	private void BeginMove()
	{
		SetState(TOUCH_STATE.TS_MOVE);

		int touchCount = Input.touchCount;
		// Start points are only recorded when exactly one finger is down and it hits this photo;
		// the state becomes move either way.
		switch(touchCount)
		{
		case 1:
			{
				Vector3 posMoveTouch					= Input.GetTouch(0).position; 		//이동한 좌표

				Ray ray = Camera.main.ScreenPointToRay(posMoveTouch);
				RaycastHit hit;
				
				if (Physics.Raycast(ray, out hit))
				{
					if (hit.collider.gameObject == gameObject)
					{
						SetState(TOUCH_STATE.TS_MOVE);
						m_posTouchStart.Set(posMoveTouch.x, posMoveTouch.y, Z_POS);	//첫터치위치비교값저장
						m_posImageStart.Set(transform.localPosition.x, transform.localPosition.y, Z_POS);	//이미지위치비교값저장
					}
				}
			}
			break;
		}
	}

	private void CheckMove()
	{
		Vector3 posMoveTouch                = Input.GetTouch(0).position;
		// The photo follows the finger at 0.01 units per pixel: if the finger moves 50 pixels
		// right, diff.x is -50 and SetImageLocation puts the photo 0.5 units right of where it
		// started.
		Vector3 diff                        = m_posTouchStart - posMoveTouch;
		
		SetImageLocation(diff);
	}

	private void EndMove()
	{
		Vector3 posMoveTouch                = Input.GetTouch(0).position;
		Vector3 diff                        = m_posTouchStart - posMoveTouch;

		SetImageLocation(diff);

		// Panning itself is not bounded; the photo is pulled back into the frame only when the
		// finger lifts.
		CheckImageRect();

		SetState(TOUCH_STATE.TS_NONE);
	}

	private bool BeginZoom()
	{
		SetState(TOUCH_STATE.TS_ZOOM);
		
		int touchCount = Input.touchCount;
		switch(touchCount)
		{
		case MAX_TOUCH_COUNT:
			{
				RaycastHit[] hit			= new RaycastHit[MAX_TOUCH_COUNT];
				
				Vector3[] posTouch			= new Vector3[MAX_TOUCH_COUNT];
				posTouch[0] = Input.GetTouch(0).position;
				posTouch[1] = Input.GetTouch(1).position;
				
				Ray[] ray = new Ray[MAX_TOUCH_COUNT];
				ray[0] = Camera.main.ScreenPointToRay(posTouch[0]);
				ray[1] = Camera.main.ScreenPointToRay(posTouch[1]);
				
				if (Physics.Raycast(ray[0],out hit[0]) && Physics.Raycast(ray[1],out hit[1]))
				{
					if ( hit[0].collider.gameObject == gameObject && hit[1].collider.gameObject == gameObject)
					{
						SetState(TOUCH_STATE.TS_ZOOM);
						
						// Finger distance at the start of the pinch; CheckZoom compares each
						// frame's distance with the previous frame's.
						m_lastLen = (posTouch[1] - posTouch[0]).magnitude;
					}
				}
			}
			break;
		}
		
		// Returns false on every path.
		return false;
	}
	
	public void OnZoomScroll(IUIObject obj)
	{
		float rate = m_zoomSlider.Value;
		// The slider value from 0 to 1 maps linearly onto the zoom range; with min 0.67 and range
		// 2.33, a value of 0.5 gives about 1.83.
		m_zoomRate = m_minZoomRate + m_zoomRange * rate;
		SetImageZoomRate();

		CheckImageRect();
	}
	
	private void CheckZoom()
	{
		Vector3[] posZoomTouch            = new Vector3[MAX_TOUCH_COUNT];
		posZoomTouch[0] = Input.GetTouch(0).position;
		posZoomTouch[1] = Input.GetTouch(1).position;
		
		float fLenDiff = (posZoomTouch[1] - posZoomTouch[0]).magnitude;
		float fRatio;
		
		// Zoom builds up frame by frame from the ratio of this frame's finger distance to last
		// frame's: fingers moving from 100 to 120 pixels apart multiply the zoom by 1.2. A zero
		// last distance counts as no change, which avoids dividing by zero.
		if (m_lastLen == 0f)
			fRatio = 1;
		else
			fRatio = fLenDiff / m_lastLen;
		
		m_lastLen = fLenDiff;
		
		m_zoomRate *= fRatio;

		SetImageZoomRate();		
	}
	 
	private void EndZoom()
	{
		CheckImageRect();
		
		SetState(TOUCH_STATE.TS_NONE);
	}
	
	private void SetImageZoomRate()
	{
		// Every zoom path ends here: the rate is clamped to between min and 3, then the slider is
		// moved to match and the sprite is scaled.
		if (m_zoomRate < m_minZoomRate)
		{
			m_zoomRate = m_minZoomRate;
		}
		if (m_zoomRate > m_maxZoomRate)
		{
			m_zoomRate = m_maxZoomRate;
		}
		m_zoomSlider.Value = (m_zoomRate - m_minZoomRate) / m_zoomRange;
		m_sprite.transform.localScale = new Vector3(m_zoomRate, m_zoomRate, Z_POS);
	}
	
	private void SetImageLocation(Vector3 deltaPos)
	{
		// Converts pixels to local units at the same 0.01 scale as the sprite.
		deltaPos *= 0.01f;
		m_pos.Set(m_posImageStart.x - deltaPos.x, m_posImageStart.y - deltaPos.y, Z_POS);
		transform.localPosition = m_pos;
	}
	
	public void CheckImageRect()
	{
		// Anchor 0 is the frame's bottom-left and anchor 1 its top-right, matching the capture
		// rect UIPhotoEditor builds from them. Each check finds a photo edge lying inside the
		// frame and shifts m_pos by that gap: left edge right of the frame's left, top below its
		// top, right edge left of its right, bottom above its bottom.
		float checker_tl = m_checker[0].position.x - m_parent.m_anchor[0].position.x;	//planecheck[0]
		if (checker_tl > 0)
		{
			m_pos.Set(m_pos.x - checker_tl, m_pos.y, Z_POS);
		}
		
		float checker_tb = m_checker[0].position.y - m_parent.m_anchor[1].position.y;	//planecheck[0]
		if (checker_tb < 0)
		{
			m_pos.Set(m_pos.x, m_pos.y - checker_tb, Z_POS);
		}
		
		float checker_br = m_checker[1].position.x - m_parent.m_anchor[1].position.x;	//planecheck[1]
		if (checker_br < 0)
		{
			
			m_pos.Set(m_pos.x - checker_br, m_pos.y, Z_POS);
		}
		
		float checker_bt = m_checker[1].position.y - m_parent.m_anchor[0].position.y;	//planecheck[1]
		if (checker_bt > 0)
		{
			m_pos.Set(m_pos.x, m_pos.y - checker_bt, Z_POS);
		}
		
		// All four gaps are measured from the current positions before the corrected position is
		// applied here.
		transform.localPosition = m_pos;
	}

	public void ShowFirst()
	{
		// Moves the photo to z -1 while UploadPhoto captures the screen; ShowOrigin puts it back
		// at z 1.
		m_pos.Set(m_pos.x, m_pos.y, -Z_POS);
		transform.localPosition = m_pos;
	}

	public void ShowOrigin()
	{
		m_pos.Set(m_pos.x, m_pos.y, Z_POS);
		transform.localPosition = m_pos;
	}
}
