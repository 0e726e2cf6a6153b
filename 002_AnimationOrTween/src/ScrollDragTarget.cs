/*
 * Drives a paged scroll of a UIPanel by touch. Press records where the container and the finger
 * started, and drag moves the container with the finger. Release advances Index by one page if the
 * move was large enough, then springs the container to that page. OnEnable resets to the first
 * page and flags a rescan. The next Update numbers the active ScrollItemBox items and sets the
 * last valid index in _length.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScrollDragTarget : MonoBehaviour
{
    public bool IsHorizontal;

    private Camera _camera;
    private Transform _container;
    private UIPanel _mask;
    private float _startPosition;
    private float _startLocalPosition;
    private float _startTouchPosition;
    private bool _isDragStarted;


    private bool _isNeedUpdateData;

    private int _length;
    private float _step;
    private float _stepLocal;
    private float _ignor;
    private float _start;
    private Vector3 _scrollPosition;

    [HideInInspector] public int Index;

    private void Awake()
    {
        _container = transform;
        _mask = GetComponent<UIPanel>();
        _camera = FindObjectOfType<UICamera>().camera;
    }

    private void Start()
    {
        UIGrid grid = GetComponentInChildren<UIGrid>();
 
        // _step is the grid cell size scaled by the grid's local scale; _ignor is 20% of it. For
        // example, a step of 100 makes drags under 20 units keep the page.
        _stepLocal = IsHorizontal ? grid.cellWidth : grid.cellHeight;
        _step = _stepLocal * (IsHorizontal ? grid.transform.localScale.x : grid.transform.localScale.y);
        _ignor = _step * 0.2f;

        // Base offset for page 0, half the sum of the clip region's position and softness on the
        // scroll axis.
        _start = (IsHorizontal ? _mask.baseClipRegion.x + _mask.clipSoftness.x : _mask.baseClipRegion.y + _mask.clipSoftness.y) * 0.5f;

        // OnEnable already ran before Start, with _step and _start still zero, so it is called
        // again to spring to page 0 with real values.
        OnEnable();
    }

    private void OnEnable()
    {
        Index = 0;
        _isNeedUpdateData = true;
        StartScroll();
    }

    private void Update()
    {
      
        if (!_isNeedUpdateData)
            return;

        List<ScrollItemBox> listBoxes = GetComponentsInChildren<ScrollItemBox>().ToList();
        listBoxes = listBoxes.FindAll(box => box.IsActive);
        foreach (var box in listBoxes)
        {
            // Each box's index is its position along the scroll axis divided by the unscaled cell
            // size; y is negated because vertical items run downward.
            box.Index = (int)((IsHorizontal ? box.transform.localPosition.x : -box.transform.localPosition.y) / _stepLocal);
        }

        _length = listBoxes.Count - 1;
        _isNeedUpdateData = false;
    }

    public void OnPress(bool pressed)
    {
        // With _length zero, i.e. exactly one active item, there is nowhere to page.
        if (_length == 0)
            return;

        var t = InputUtils.Touches()[0];
		// Start values are recorded only once per drag, so repeated pressed callbacks do not move
		// the anchor.
		if (pressed && !_isDragStarted)
		{
			_startPosition = IsHorizontal ? _container.position.x : _container.position.y;
			_startLocalPosition = IsHorizontal ? _container.localPosition.x : _container.localPosition.y;

            _startTouchPosition = IsHorizontal ? 
                _camera.ScreenToWorldPoint(t.StartPosition).x :
                _camera.ScreenToWorldPoint(t.StartPosition).y;

			_isDragStarted = true;
		}
		
		if (pressed)
			return;
		
		NextIndex();
		StartScroll();
		
		_isDragStarted = false;
    }
	
	public void OnDrag()
	{
		if (!_isDragStarted)
			return;

		// Stops any running spring so it does not pull against the finger.
		DisableSpring();
        // Container start position plus the finger's world-space travel since the press.
        SetPos(_startPosition + GetDeltaTouchPosition());
    }


    private void SetPos(float value)
    {
        var position = _container.position;
        if (IsHorizontal)
        {
            position.x = value;
        }
        else
        {
            position.y = value;
        }
        _container.position = position;
        // The panel sits on the moved object, so its clip offset is set to the negated local
        // position to keep the visible window in place.
        _mask.clipOffset = IsHorizontal ? 
            new Vector2(-_container.localPosition.x, 0) 
            : new Vector2(0, -_container.localPosition.y);
    }

    private void NextIndex()
    {
        // Moves smaller than _ignor in local units leave Index unchanged, and the spring returns
        // to the current page.
        if (Mathf.Abs(
            (IsHorizontal ? _container.localPosition.x : _container.localPosition.y)
             - _startLocalPosition)
             < _ignor)
            return;

        if (IsHorizontal)
        {
            // A leftward drag (negative delta) advances horizontally, while an upward drag
            // (positive delta) advances vertically.
            IndexClamp(GetDeltaTouchPosition() < 0);
        }
        else
        {
            IndexClamp(GetDeltaTouchPosition() > 0);
        }
    }

    private float GetDeltaTouchPosition()
    {
        var t = InputUtils.Touches()[0];
        float result = IsHorizontal ? _camera.ScreenToWorldPoint(t.Position).x : _camera.ScreenToWorldPoint(t.Position).y;
        return result - _startTouchPosition;
    }

	public void IndexClamp(bool condition)
	{		
		// Steps by one and clamps to [0, _length]; e.g. Index 2 with _length 2 stays 2 when
		// stepping forward.
		Index = Mathf.Clamp(Index + (condition ? 1 : -1), 0, _length);
	}

	public void StartScroll()
	{
        if (IsHorizontal)
        {
            // Page position: for example Index 2, step 100 and start 10 give x -190, while
            // vertical pages move up by the same amount.
            _scrollPosition.x = -Index * _step + _start;
        }
        else
        {
            _scrollPosition.y = Index * _step + _start;
        }
		
		SpringPanel.Begin(_container.gameObject, _scrollPosition, 8f);
	}
	
	private void DisableSpring()
	{
		SpringPanel pSpringPanel = GetComponent<SpringPanel>();
		if (pSpringPanel != null)
			pSpringPanel.enabled = false;
	}
}
