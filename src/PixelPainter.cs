/*
 * Lets a single finger draw on a Texture2D shown through this object's UITexture. CaptureTouches
 * records the current touch in screen coordinates. While a stroke is active, DrawPixel joins it to
 * the previous point with a Bresenham line of square stamps. Points are converted to offsets from
 * the texture's center in UI-camera space, then scaled to pixel offsets from the image center.
 * Finished strokes are counted, and Save writes the texture as a PNG.
 */
using UnityEngine;
using System.IO;

public class PixelPainter : MonoBehaviour
{
    public int PencilSize = 3;
	public bool isActive;
    public Color BG_Color = new Color(1f, 1f, 1f);
    public Color Pen_Color = new Color(1f, 0f, 0f);
	public int image_width =512;
	public int image_height =512;

    private UITexture tex;
    private Texture2D renderTex;
    private Material renderMat;
	
    private int paint_num;
    private Vector3 lastTouch = Vector3.zero;
    private Vector3 lastPoint = Vector3.zero;
    private bool isDrawing=false;
    private bool isLastPointValid=false;
	private float w_ratio;
	private float h_ratio;
	public void BeginPaint()
	{
		isActive = true;
	}
	public void StopPaint()
	{
		isActive = false;
	}
	/// <summary>
	/// Sets the stroke count to zero and clears the existing texture to BG_Color again; the texture
	/// and material are reused.
	/// </summary>
	public void Reset()
	{
		paint_num = 0;
		Init();
	}
	public int PaintNum {
			get { return paint_num; }
	}
	public void Save(string filename)
	{
		SaveTexture(filename);
	}
	/// <summary>
	/// Init sets tex.material, so a UITexture on the same object is required.
	/// </summary>
	void Awake()
	{
		if(tex == null )
		{
			tex = this.gameObject.GetComponent<UITexture>();
			
			if(tex == null)
			{
				Debug.LogWarning("gameobject not attach to UITexture");
			}
		}
	}
    void Start()
    {
		Init();
    }
    void Update()
    {
		CaptureTouches();
		
		if(isDrawing && isActive)
			DrawPixel();
    }
    void Init()
    {
		lastTouch = Vector3.zero;
		lastPoint = Vector3.zero;
		isDrawing=false;
		isLastPointValid = false;
		if(renderTex == null)
			renderTex = new Texture2D(image_width, image_height);
		if(renderMat == null)
		{
			Shader shader = Shader.Find("Chp/Particles/Additive Tint TwoSide Brighter Simple");
			if(shader)
			{
				renderMat = new Material(shader);
				if(renderMat)
				{
					renderMat.hideFlags = HideFlags.HideAndDontSave;
					renderMat.shader.hideFlags = HideFlags.HideAndDontSave;
				}
			}else{
				Debug.LogWarning("not found shader : Chp/Particles/Additive Tint TwoSide Brighter Simple");
			}
		}
		tex.material = renderMat;
		tex.mainTexture = renderTex;
		
		float texWidth = tex.localSize.x;
		float texHeight = tex.localSize.y;
		// Texture pixels per UI unit. Example: a 512-pixel image on a 256-unit widget gives 2.
		w_ratio = image_width / texWidth;
		h_ratio = image_height / texHeight;
		
		// Sets every pixel to BG_Color one at a time; the Apply call afterwards uploads the
		// result.
		for(int i = 0;i < image_width;i++)
			for(int j =0;j < image_height;j++)
		{
			renderTex.SetPixel(i,j, BG_Color);
		}
		
		
		
        renderTex.Apply();
		
    }
	
	void DrawPixel()
	{
		if(PencilSize < 1)
		{
			Debug.LogWarning("wrong pencil size, only upon 1 worked.");
			return;
		}

		// isLastPointValid is false only until the first draw, which stamps a single point. Later
		// strokes start from the lastPoint that CaptureTouches sets when the stroke begins, so
		// they are not joined to the previous stroke.
		if(!isLastPointValid)
		{
			DrawLine(lastTouch,lastTouch);
		}else
			DrawLine(lastPoint, lastTouch);
		
		lastPoint = lastTouch;
		isLastPointValid = true;
	}
	
	/// <summary>
	/// Both points are placed just past the camera's near plane before conversion. A segment whose
	/// start lies outside the inset border is skipped, and its end is clamped inside, so strokes
	/// stop at the edge.
	/// </summary>
	void DrawLine(Vector3 beginPoint, Vector3 endPoint)
	{
		//fix z value
		float fix_z = UICamera.currentCamera.nearClipPlane+1e-05f ;
		beginPoint.z = fix_z;
		endPoint.z = fix_z;
		
		Vector3 localBeginPoint = GetLocalPosFromUICamera(beginPoint);
		Vector3 localEndPoint = GetLocalPosFromUICamera(endPoint);
		//fix pos to boarder
		if(!IsInPosBoarderByPencilSize(localBeginPoint))
			return;
		CorrectPosBoarderByPencilSize(ref localEndPoint);
		
		int xb = (int)(localBeginPoint.x * w_ratio);
		int yb = (int)(localBeginPoint.y * h_ratio);
		int xe = (int)(localEndPoint.x * w_ratio);
		int ye = (int)(localEndPoint.y * h_ratio);
		
		Bresenham_Line(xb,yb,xe,ye);
		renderTex.Apply();
	}

    void SwapInt(ref int x,ref int y)
    {
        int temp = y;
        y = x;
        x = temp;
    }

    /// <summary>
    /// x and y are offsets from the image center. Each call stamps a square of side 2 × PencilSize
    /// + 1; PencilSize 3 gives 7 × 7 = 49 pixels.
    /// </summary>
    void SetDevicePixel(int x,int y)
    {
		int h_image_width = image_width / 2;
		int h_image_height = image_height / 2;
		
        for (int i = - PencilSize; i <=  PencilSize;++i)
        {
            for (int j = - PencilSize; j <=  PencilSize; ++j)
            {
                renderTex.SetPixel(h_image_width + x + i, h_image_height + y + j, Pen_Color);
            }
        }

    }

    /// <summary>
    /// Steep lines swap x and y so that x is always the major axis, and the endpoints are ordered
    /// left to right. Each column steps y when e is not negative. Example from (0,0) to (4,2): dx2
    /// is 4, dy2 is -4, and e starts at 0, so it plots (0,0), (1,1), (2,1), (3,2) and (4,2).
    /// </summary>
    void Bresenham_Line( int x1 , int y1 , int x2 , int y2 )
    {
        int dx,dy,e,dx2,dy2;
        int steep = (Mathf.Abs (y2-y1)<=Mathf.Abs(x2-x1))?0:1;
   
        if (steep == 1)
        {
            SwapInt(ref x1, ref y1);
            SwapInt(ref x2, ref y2);
        }

        if (x1 > x2)
        {
            SwapInt(ref x1, ref x2);
            SwapInt(ref y1, ref y2);
        }

        dx = Mathf.Abs(x2 - x1);
        dy = Mathf.Abs(y2 - y1);             
        e = 2 * dy - dx;
        dx2 = 2 * dy;
        dy2 = 2 * (dy - dx);

        int curX = x1;
        int curY = y1;

        int dy2s = (y1 < y2) ? 1 :-1;

        while (curX <= x2)
        {
            if (steep == 1)
            {
                SetDevicePixel(curY, curX);
            }else{
                SetDevicePixel(curX, curY);
            }
           
            ++curX;

            if (e < 0)
            {
                e += dx2;
            }else
            {
                e += dy2;
                curY += dy2s;
            }

        }
        
    }
	
	void CorrectPosBoarderByPencilSize(ref Vector3 pos)
	{
		// Example: a 512-pixel image with ratio 2 and PencilSize 3 gives 128 - 3 = 125 units from
		// the center.
		float px = image_width * 0.5f / w_ratio - PencilSize;
		float py = image_height * 0.5f / h_ratio - PencilSize;
		
		pos.x = (pos.x < px) ? pos.x : (px);
		pos.x = (pos.x > -px) ? pos.x : (-px);
		pos.y = (pos.y < py) ? pos.y : (py);
		pos.y = (pos.y > -py) ? pos.y : (-py);
	}
	
	bool IsInPosBoarderByPencilSize(Vector3 pos)
	{
		float px = image_width * 0.5f / w_ratio - PencilSize;
		float py = image_height * 0.5f / h_ratio - PencilSize;
		
		if(pos.x < px && pos.x > -px && pos.y < py && pos.y  > -py)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Both points are multiplied as Vector4 values with w = 0, so the camera's translation is
	/// dropped from each. It would cancel in the subtraction anyway, leaving the offset from the
	/// texture's position in camera-local axes.
	/// </summary>
	Vector3 GetLocalPosFromUICamera(Vector3 point)
	{
		Matrix4x4 worldMat = UICamera.currentCamera.transform.worldToLocalMatrix;
		Vector3 targetPos = UICamera.currentCamera.ScreenToWorldPoint(point); 
		Vector3 worldPos = worldMat * targetPos;
		
		Vector3 localPoint = worldMat * tex.transform.position;
		
		worldPos -= localPoint;
		
		return worldPos;
	}
	
	void CaptureTouches()
	{
	    if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            
			
			// && binds before ||, so this matches Began, or Moved and not Canceled, which is Began
			// or Moved.
			if(touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved && touch.phase != TouchPhase.Canceled)
			{
				Vector3 inputPos =  touch.position;
				
				float fix_z = UICamera.currentCamera.nearClipPlane+1e-05f ;
				inputPos.z = fix_z;
				
				Vector3 localPoint = GetLocalPosFromUICamera(inputPos);
				
				// Touches outside the border neither start nor extend a stroke, but a stroke
				// already in progress stays active.
				if(IsInPosBoarderByPencilSize(localPoint))
				{
					if(!isDrawing)
					{
						isDrawing = true;
						lastPoint = touch.position;
					}
					lastTouch = (Vector3)touch.position;
				}
			}else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {			
				if(isDrawing)
				{
					isDrawing = false;
					paint_num++;
				}
            }
         }	
	}
	/// <summary>
	/// Creates or overwrites the file. Any exception is logged as a warning and is not rethrown.
	/// </summary>
	void SaveTexture(string filename)
	{
		byte[] bytes = renderTex.EncodeToPNG();
		bool hasError = false;
		try{
		
		using(FileStream fs = File.Open(filename,FileMode.Create, FileAccess.Write))
		{
			fs.Write(bytes,0,bytes.Length);
			fs.Close();
		}
		
		}catch(System.Exception e )
		{
			hasError = true;
			Debug.LogWarning(e.Message);
		}
	}
}
