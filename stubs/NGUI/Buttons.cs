// Stand-in for NGUI 2.x interaction scripts: checkboxes, sliders, button message, button tween,
// button colour and sound, and the tweens. A click is the OnClick message, as NGUI sends it; the
// game's own additions OnClickPublic, OnHoverPublic and OnPressPublic call the same handlers.
using UnityEngine;

/// <summary>A checkbox: clicking toggles it (a radio group keeps one checked); each change sends
/// its function name with the state to its event receiver, itself when none.</summary>
public class UICheckbox : MonoBehaviour
{
	public static UICheckbox current;
	public UISprite checkSprite;
	public bool startsChecked = true;
	public Transform radioButtonRoot;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	[SerializeField] bool mChecked = true;
	bool mStarted;

	public bool isChecked { get { return mChecked; } set { if (radioButtonRoot == null || value || !mStarted) Set(value); } }

	void Start() {
		mStarted = true;
		mChecked = !startsChecked;
		Set(startsChecked);
	}

	void OnClick() { if (enabled) isChecked = !isChecked; }
	public void OnClickPublic() { OnClick(); }

	void Set(bool state) {
		if (!mStarted) { mChecked = state; startsChecked = state; return; }
		if (mChecked == state) return;
		if (radioButtonRoot != null && state)
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
		mChecked = state;
		if (checkSprite != null) checkSprite.alpha = state ? 1 : 0;
		current = this;
		GameObject target = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName)) target.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A slider: setting the value sends the function name with it to the event receiver.</summary>
public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	[SerializeField] float rawValue = 1;

	public float sliderValue {
		get { return rawValue; }
		set {
			float before = rawValue;
			rawValue = Mathf.Clamp01(value);
			if (before == rawValue) return;
			GameObject target = eventReceiver != null ? eventReceiver : gameObject;
			if (!string.IsNullOrEmpty(functionName)) target.SendMessage(functionName, rawValue, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>Sends its function name (with the button) to its target on the chosen trigger.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
	void OnHover(bool isOver) { if (enabled && trigger == (isOver ? Trigger.OnMouseOver : Trigger.OnMouseOut)) Send(); }
	void OnPress(bool isPressed) { if (enabled && trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send(); }
	public void OnClickPublic() { OnClick(); }

	void Send() {
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject t = target != null ? target : gameObject;
		t.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIButtonSound : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease }
	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	public float volume = 1;
	public float pitch = 1;

	void OnHover(bool isOver) { if (enabled && trigger == (isOver ? Trigger.OnMouseOver : Trigger.OnMouseOut)) NGUITools.PlaySound(audioClip, volume, pitch); }
	void OnPress(bool isPressed) { if (enabled && trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) NGUITools.PlaySound(audioClip, volume, pitch); }
	void OnClick() { if (enabled && trigger == Trigger.OnClick) NGUITools.PlaySound(audioClip, volume, pitch); }
	public void OnClickPublic() { OnClick(); }
	public void OnPressPublic(bool isPressed) { OnPress(isPressed); }
}

/// <summary>Tints its target widget with the hover or pressed colour.</summary>
public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = Color.grey;
	[SerializeField] Color mColor = Color.white;
	[SerializeField] bool mStarted;

	public Color defaultColor {
		get { Init(); return mColor; }
		set { Init(); mColor = value; }
	}
	void Init() {
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		if (w != null) mColor = w.color;
	}
	void Start() { Init(); }
	void Tint(Color c) { Init(); UIWidget w = tweenTarget.GetComponent<UIWidget>(); if (w != null) w.color = c; }
	protected virtual void OnHover(bool isOver) { if (enabled) Tint(isOver ? hover : defaultColor); }
	protected virtual void OnPress(bool isPressed) { if (enabled) Tint(isPressed ? pressed : defaultColor); }
	public void OnHoverPublic(bool isOver) { OnHover(isOver); }
}

public class UIButton : UIButtonColor
{
	public bool isEnabled { get { Collider c = GetComponent<Collider>(); return c == null || c.enabled; } }
}

public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }

/// <summary>Plays the tweens of its group on its target: on click, hover or press as set.</summary>
public class UIButtonTween : MonoBehaviour
{
	public enum Trigger { OnClick, OnHover, OnPress, OnHoverTrue, OnHoverFalse, OnPressTrue, OnPressFalse, OnActivate, OnActivateTrue, OnActivateFalse }
	public enum EnableCondition { DoNothing, EnableThenPlay, IgnoreDisabledState }
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
	public GameObject tweenTarget;
	public int tweenGroup;
	public Trigger trigger = Trigger.OnClick;
	public Direction playDirection = Direction.Forward;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;

	void OnHover(bool isOver) {
		if (!enabled) return;
		if (trigger == Trigger.OnHover || (trigger == Trigger.OnHoverTrue && isOver) || (trigger == Trigger.OnHoverFalse && !isOver)) Play(isOver);
	}
	void OnPress(bool isPressed) {
		if (!enabled) return;
		if (trigger == Trigger.OnPress || (trigger == Trigger.OnPressTrue && isPressed) || (trigger == Trigger.OnPressFalse && !isPressed)) Play(isPressed);
	}
	void OnClick() { if (enabled && trigger == Trigger.OnClick) Play(true); }
	void OnActivate(bool isActive) {
		if (!enabled) return;
		if (trigger == Trigger.OnActivate || (trigger == Trigger.OnActivateTrue && isActive) || (trigger == Trigger.OnActivateFalse && !isActive)) Play(isActive);
	}
	public void OnClickPublic() { OnClick(); }
	public void OnHoverPublic(bool isOver) { OnHover(isOver); }

	public void Play(bool forward) {
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if (!go.activeInHierarchy) {
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			NGUITools.SetActive(go, true);
		}
		foreach (UITweener tw in go.GetComponents<UITweener>()) {
			if (tw.tweenGroup != tweenGroup) continue;
			// Toggle plays towards the end the tween is farther from.
			bool dir = playDirection == Direction.Toggle ? tw.tweenFactor < 0.5f : forward == (playDirection == Direction.Forward);
			tw.disableOwnerWhenFinished = disableWhenFinished != DisableCondition.DoNotDisable && dir == (disableWhenFinished == DisableCondition.DisableAfterForward);
			tw.Play(dir);
		}
	}
}

/// <summary>A tween: plays forward or back over its duration on real time, so menus move while the
/// game is paused, applying its value each frame; played once it then turns itself off, looped it
/// goes on.</summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public Style style = Style.Once;
	public float duration = 1;
	public int tweenGroup;
	[SerializeField] float factor;
	[SerializeField] int direction = 1;
	internal bool disableOwnerWhenFinished;

	public float tweenFactor { get { return factor; } }

	public void Play(bool forward) {
		direction = forward ? 1 : -1;
		enabled = true;
	}
	/// <summary>Back to the start of the current direction.</summary>
	public void Reset() { factor = direction > 0 ? 0 : 1; Sample(factor); }

	void Update() {
		factor += direction * (duration > 0 ? Time.unscaledDeltaTime / duration : 1);
		bool finished = factor >= 1 || factor <= 0;
		if (finished && style != Style.Once) {
			if (style == Style.Loop) factor = Mathf.Repeat(factor, 1);
			else { direction = -direction; factor = Mathf.Clamp01(factor); }
			Sample(factor);
			return;
		}
		factor = Mathf.Clamp01(factor);
		Sample(factor);
		if (!finished) return;
		enabled = false;
		if (disableOwnerWhenFinished) { disableOwnerWhenFinished = false; NGUITools.SetActive(gameObject, false); }
	}

	protected abstract void Sample(float f);
}

public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;
	public float alpha {
		get { UIWidget w = GetComponent<UIWidget>(); if (w != null) return w.alpha; UIPanelAlpha p = GetComponent<UIPanelAlpha>(); return p != null ? p.alpha : 1; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; UIPanelAlpha p = GetComponent<UIPanelAlpha>(); if (p != null) p.alpha = value; }
	}
	protected override void Sample(float f) { alpha = Mathf.Lerp(from, to, f); }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}
