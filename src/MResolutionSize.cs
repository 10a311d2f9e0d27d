/*
 * Fits an orthographic camera to the screen aspect against a 1024x576 design, never below the base
 * size. It then narrows this camera's viewport vertically, or scales this object by the same
 * factor.
 */
using UnityEngine;

public class MResolutionSize : MonoBehaviour {
	public float m_ResolutionX = 1024;	//目標長
	public float m_ResolutionY = 576;	//目標寬
	public float m_OrthographicSize = 5;//目標縮放
	
	void Start()
	{
		//目前螢幕寬高比
		float _Orthographic = (float)Screen.height/(float)Screen.width*m_ResolutionX/m_ResolutionY*m_OrthographicSize;

		//更新攝影機，Is Orthographic - Size
		Camera _Camera = CameraController.Inst.m_Camera != null ? CameraController.Inst.m_Camera : camera;
		// A 4:3 screen gives 0.75 × 1024/576 × 5 ≈ 6.67, and a 16:9 screen gives exactly 5.
		_Camera.orthographicSize = Mathf.Max(_Orthographic,m_OrthographicSize);

		float _ViewScale = 1 / (_Camera.orthographicSize * 0.1999273f);
		Rect m_Rect = new Rect(0,(1 - _ViewScale)/2,1,_ViewScale);

		//有Camera時設定顯示範圍，沒有則縮放物件
		if( camera != null )
		{
			camera.rect = m_Rect;
		}else
		{
			transform.localScale = new Vector3( _ViewScale, _ViewScale, 1 );
		}
	}
	
}
