/*
 * Drives up and down buttons and item visibility for the ScrollDragTarget below it. After each
 * enable, the next Update collects the active ScrollItemBox children and records the last index.
 * Every frame it passes the drag target's Index to each box and refreshes the buttons. A button
 * click steps the drag target one page and springs to it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScrollObjectController : MonoBehaviour
{
    [SerializeField] private GameObject _up;
    [SerializeField] private GameObject _down;

    private ScrollDragTarget _dragTarget;
	private UIButton _upBtn;
	private UIButton _downBtn;
    private List<ScrollItemBox> _boxes;

    private EventDelegate _click;


    private int _last;
    private bool _isNeedUpdateData;

    private void Awake()
    {
        _dragTarget = GetComponentInChildren<ScrollDragTarget>();
        _click = new EventDelegate(OnClick);
		_upBtn = _up.GetComponent<UIButton>();
		_downBtn = _down.GetComponent<UIButton>();
        _upBtn.onClick.Add(_click);
        _downBtn.onClick.Add(_click);
    }

    private void OnEnable()
    {
        _isNeedUpdateData = true;
    }

    private void Update()
    {
        if(_isNeedUpdateData)
        {
            // _boxes stays null until this first rescan, and the loop below relies on it being
            // filled.
            _boxes = GetComponentsInChildren<ScrollItemBox>().ToList();
            _boxes = _boxes.FindAll(box => box.IsActive);
            _last = _boxes.Count - 1;
            _isNeedUpdateData = false;
        }

        foreach (var box in _boxes)
        {
            box.Visible(_dragTarget.Index);
        }
        UpdateButtonState();
    }

    private void UpdateButtonState()
    {
        // With zero or one active item there is nothing to page, so both buttons hide.
        if (_boxes.Count <= 1)
        {
            _up.SetActive(false);
            _down.SetActive(false);
            return;
        }

        // Up hides at the last item, and down hides at the first.
        _up.SetActive(_dragTarget.Index != _last);
        _down.SetActive(_dragTarget.Index != 0);
    }

    private void OnClick()
    {
        // Up steps forward (+1) and down steps back, both clamped by the drag target.
        _dragTarget.IndexClamp(UIButton.current == _upBtn);
        _dragTarget.StartScroll();
    }

    private void OnDestroy()
    {
        _upBtn.onClick.Remove(_click);
        _downBtn.onClick.Remove(_click);
        _click = null;
    }
}
