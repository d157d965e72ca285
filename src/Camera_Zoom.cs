using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world-map camera's zoom and pan. ZoomFactor is the wanted zoom, 0 fully zoomed in and 1
/// fully out; currentZoomFactor follows it smoothly and drives the camera and the size of the
/// objects on the map. The mouse wheel zooms and a left-button drag pans while enabled.
/// </summary>
public class Camera_Zoom : MonoBehaviour
{
	public static Camera_Zoom instance;

	/// <summary>The camera zoomed; the one on this object when left unset.</summary>
	public Camera zoomCamera;

	[Header("Zoom")]
	public float zoomedInSize = 2f;

	public float zoomedOutSize = 6f;

	public float zoomedInFieldOfView = 20f;

	public float zoomedOutFieldOfView = 60f;

	/// <summary>The zoom SetCameraToDefault returns to.</summary>
	public float defaultZoomFactor = 1f;

	/// <summary>Zoom change per unit of mouse wheel.</summary>
	public float wheelSpeed = 0.5f;

	/// <summary>How fast currentZoomFactor follows ZoomFactor, in zoom units per second.</summary>
	public float zoomSpeed = 2f;

	[Header("Pan")]
	public float panSpeed = 0.01f;

	/// <summary>Pointer movement, in pixels, before a press counts as a drag.</summary>
	public float dragThreshold = 5f;

	/// <summary>
	/// How far the camera may move from its default position when fully zoomed in; zoomed fully
	/// out it may not move.
	/// </summary>
	public Vector2 panLimits = new Vector2(8f, 4f);

	private float zoomFactor = 1f;

	private float mCurrentZoomFactor = 1f;

	private Vector3 defaultPosition;

	private UIScrollBar scrollBar;

	private bool pressed;

	private bool dragging;

	private bool draggedThisFrame;

	private Vector3 pressPosition;

	private Vector3 lastPointerPosition;

	/// <summary>The wanted zoom, 0 (in) to 1 (out).</summary>
	public float ZoomFactor
	{
		get
		{
			return zoomFactor;
		}
	}

	/// <summary>The zoom shown now, moving towards ZoomFactor.</summary>
	public float currentZoomFactor
	{
		get
		{
			return mCurrentZoomFactor;
		}
	}

	/// <summary>
	/// True while the map is dragged and on the frame the drag ends, so the release that ends a
	/// drag does not count as a click on a country.
	/// </summary>
	public bool IsScrolling
	{
		get
		{
			return dragging || draggedThisFrame;
		}
	}

	private void Awake()
	{
		instance = this;
		if (zoomCamera == null)
		{
			zoomCamera = GetComponent<Camera>();
		}
		defaultPosition = transform.localPosition;
		zoomFactor = Mathf.Clamp01(defaultZoomFactor);
		mCurrentZoomFactor = zoomFactor;
		ApplyZoom();
	}

	/// <summary>
	/// The scroll bar then shows the zoom; the screen that owns it passes its value back through
	/// SetZoomFactor.
	/// </summary>
	public void RegisterScrollBar(UIScrollBar bar)
	{
		scrollBar = bar;
		UpdateScrollBar();
	}

	public void SetZoomFactor(float factor)
	{
		zoomFactor = Mathf.Clamp01(factor);
	}

	/// <summary>
	/// Jumps back to the default zoom and position, with no easing.
	/// </summary>
	public void SetCameraToDefault()
	{
		zoomFactor = Mathf.Clamp01(defaultZoomFactor);
		mCurrentZoomFactor = zoomFactor;
		transform.localPosition = defaultPosition;
		pressed = false;
		dragging = false;
		draggedThisFrame = false;
		ApplyZoom();
		UpdateScrollBar();
	}

	private void Update()
	{
		draggedThisFrame = false;
		float wheel = Input.GetAxis("Mouse ScrollWheel");
		if (wheel != 0f)
		{
			SetZoomFactor(zoomFactor - wheel * wheelSpeed);
			UpdateScrollBar();
		}
		UpdateDrag();
		if (mCurrentZoomFactor != zoomFactor)
		{
			mCurrentZoomFactor = Mathf.MoveTowards(mCurrentZoomFactor, zoomFactor, zoomSpeed * Time.unscaledDeltaTime);
			ApplyZoom();
			ClampPosition();
		}
	}

	private void UpdateDrag()
	{
		Vector3 pointer = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			pressed = true;
			pressPosition = pointer;
			lastPointerPosition = pointer;
		}
		if (pressed && Input.GetMouseButton(0))
		{
			if (!dragging && (pointer - pressPosition).magnitude > dragThreshold)
			{
				dragging = true;
			}
			if (dragging)
			{
				Vector3 delta = pointer - lastPointerPosition;
				float scale = panSpeed * Mathf.Lerp(zoomedInSize, zoomedOutSize, mCurrentZoomFactor);
				transform.localPosition -= new Vector3(delta.x * scale, delta.y * scale, 0f);
				ClampPosition();
			}
			lastPointerPosition = pointer;
		}
		else if (pressed)
		{
			pressed = false;
			draggedThisFrame = dragging;
			dragging = false;
		}
	}

	/// <summary>
	/// Keeps the camera within the pan limits, which shrink to nothing at full zoom out.
	/// </summary>
	private void ClampPosition()
	{
		float range = 1f - mCurrentZoomFactor;
		Vector3 position = transform.localPosition;
		position.x = Mathf.Clamp(position.x, defaultPosition.x - panLimits.x * range, defaultPosition.x + panLimits.x * range);
		position.y = Mathf.Clamp(position.y, defaultPosition.y - panLimits.y * range, defaultPosition.y + panLimits.y * range);
		transform.localPosition = position;
	}

	/// <summary>
	/// Sets the camera for currentZoomFactor and rescales the map's objects to match.
	/// </summary>
	private void ApplyZoom()
	{
		if (zoomCamera != null)
		{
			if (zoomCamera.orthographic)
			{
				zoomCamera.orthographicSize = Mathf.Lerp(zoomedInSize, zoomedOutSize, mCurrentZoomFactor);
			}
			else
			{
				zoomCamera.fieldOfView = Mathf.Lerp(zoomedInFieldOfView, zoomedOutFieldOfView, mCurrentZoomFactor);
			}
		}
		if (CInterfaceManager.instance != null && CInterfaceManager.instance.mpScaleObjects != null)
		{
			List<ScaleObject> scaleObjects = CInterfaceManager.instance.mpScaleObjects;
			for (int i = 0; i < scaleObjects.Count; i++)
			{
				if (scaleObjects[i] != null)
				{
					scaleObjects[i].SetScaleFactor(mCurrentZoomFactor);
				}
			}
		}
	}

	private void UpdateScrollBar()
	{
		if (scrollBar != null && scrollBar.value != zoomFactor)
		{
			scrollBar.value = zoomFactor;
		}
	}
}
