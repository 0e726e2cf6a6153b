/*
 * Base for candy views. A view can hold one other candy view as an aggregated child, which is
 * destroyed along with it. The glow effect is built from a prefab under Resources on the first
 * ShowGlow; later calls reactivate and replay that same instance. By default a view appears
 * through the tween manager. Subclasses can call AppearWithAnimation instead, which plays a legacy
 * Animation and fires the callback through AddLoadAction once the clip is past halfway or has
 * stopped.
 */
using UnityEngine;

public abstract class BaseCandyView : AdvancedBehaviour, ICandyView {
    #region Fields
    protected ICandyView _aggregatedCandy;
    private GlowEffect _glowEffect;
    #endregion

    #region Unity callbacks

    protected void Awake() {
    }
    #endregion

    #region Methods
    public virtual void Clear() {
        _aggregatedCandy = null;
    }
    
    /// <summary>
    /// The field is cleared even when it was already null, so a second call does nothing.
    /// </summary>
    protected void DestroyAggregatedCandy(bool withEffects = true) {
        if (_aggregatedCandy != null)
            _aggregatedCandy.DestroyCandy(withEffects);

        _aggregatedCandy = null;
    }

    public virtual bool UseDefaultMatchEffect {
        get { return true; }
    }

    public virtual void DestroyCandy(bool withEffects = true) {
        DestroyAggregatedCandy(withEffects);
        Destroy(gameObject);
    }

    public virtual void EnableActivatedState() {
        ShowGlow(GlowMode.ShowAndBlink);
    }

    /// <summary>
    /// Reparenting the other view under this transform makes it move with this candy. A previously
    /// aggregated view is only dropped from the field; it is not destroyed here.
    /// </summary>
    public void Aggregate(ICandyView other) {
        _aggregatedCandy = other;
        other.transform.parent = transform;
    }

    /// <summary>
    /// Hiding instead of destroying keeps the glow instance for reuse by the next ShowGlow.
    /// </summary>
    private void OnDisable() {
		HideGlow();
    }

    public void HideGlow() {
        if(_glowEffect != null) 
            _glowEffect.gameObject.SetActive(false);
    }

    public void ShowGlow(GlowMode mode) {
        if(_glowEffect == null) {
            _glowEffect = (Instantiate(Resources.Load(@"Prefabs/Effects/GlowEffect")) as GameObject).GetComponent<GlowEffect>();
            _glowEffect.transform.parent = transform;
            _glowEffect.transform.localPosition = new Vector3(0, 0, -.1f);
        } else {
            _glowEffect.gameObject.SetActive(true);
        }

        _glowEffect.PlayGlow(mode);
    }
    
    public virtual void Appear(System.Action<ICandyView> onComplete)
    {
        GameTweenManager.Instance.AppearCandyTween(this, onComplete);
    }
    
    protected void AppearWithAnimation(System.Action<ICandyView> onComplete, string animationName = null)
    {
        if (animationName != null)
            animation.Play(animationName);
        else
            animation.Play();

        // The second lambda is the condition handed to AddLoadAction along with the callback. It
        // turns true once the named clip passes 0.5 normalized time, or the default clip does when
        // no name was given, or once the animation stops playing.
        AddLoadAction(() => {
						onComplete(this);
					}, 
					() => animation[animationName ?? animation.clip.name].normalizedTime > 0.5f || !animation.isPlaying);
    }
    #endregion

    #region ICandyView methods

    GameObject ICandyView.gameObject {
        get { return gameObject; }
    }

    Transform ICandyView.transform {
        get { return transform; }
    }
    #endregion

}
