/*
 * Coordinates a paged scroll. It keeps Index clamped to the range 0 to MaxIndex and pushes each
 * change to the button, content and indicator controllers. Every frame it also exposes Value, the
 * content's progress toward the last page.
 */
using UnityEngine;

public class ScrollController : AdvancedBehaviour
{
    public ScrollButtonController ButtonController;
    public ScrollDefaultContentController ContentController;
    public ScrollCheckController CheckController;

    private int _maxIndex;
    private Transform _content;
    private float _lenght;

    /// <summary>
    /// Setting this also refreshes the scroll length from the content, but only once
    /// ContentController is assigned.
    /// </summary>
    public int MaxIndex
    {
        get { return _maxIndex; }
        set
        {
            _maxIndex = value;
            if (ContentController != null)
                _lenght = -ContentController.Lenght(_maxIndex);
        }
    }

    public float Value { get; private set; }
    public int Index { get; private set; }

    public override void OnLevelLoaded()
    {
        base.OnLevelLoaded();
        _content = ContentController.transform;
        _lenght = -ContentController.Lenght(_maxIndex);
        ButtonController.UpdateView(ScrollButtonController.State.Right);
        CenterOn(Index);
    }

    public void CenterOn(int index)
    {
        // Clamps to [0, MaxIndex], e.g. index 7 with MaxIndex 4 centres on 4 and -1 centres on 0.
        UpdateView(Mathf.Max(0, Mathf.Min(index, _maxIndex)));
    }

    public void Next(bool isReverse)
    {
        // true moves one page forward and false one page back, both clamped at the ends.
        UpdateView(isReverse ? Mathf.Min(Index + 1, _maxIndex) : Mathf.Max(0, Index - 1));
    }

    private void Update()
    {
        if (_content == null)
            return;

        // _lenght is the negated local x of the last page. For example, a last page at x 600 gives
        // -600, so content at x -300 yields Value 0.5.
        Value = _content.localPosition.x / _lenght;
    }

    private void UpdateView(int index)
    {
        Index = index;
        // At the first page only the right arrow shows, at the last page only the left. Index 0 is
        // tested first, so a single page (MaxIndex 0) counts as the first.
        ScrollButtonController.State state = Index == 0
            ? ScrollButtonController.State.Right
            : Index == _maxIndex
                ? ScrollButtonController.State.Left
                : ScrollButtonController.State.Center;
        ButtonController.UpdateView(state);
        ContentController.UpdateView(Index);
        CheckController.UpdateView(Index);
    }
}
