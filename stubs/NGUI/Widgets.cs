// Stand-in for NGUI 2.x widgets and panels (global namespace, as NGUI is): they hold their state
// (text, colour, alpha, sprite, fill, clip range) and draw nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;
	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }
	/// <summary>The alpha shown: the widget's own times every UIPanelAlpha above it.</summary>
	public float finalAlpha {
		get {
			float a = alpha;
			for (Transform t = transform; t != null; t = t.parent) { UIPanelAlpha p = t.GetComponent<UIPanelAlpha>(); if (p != null) a *= p.alpha; }
			return a;
		}
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
	public string spriteName;
}
public class UISlicedSprite : UISprite { }
public class UIFilledSprite : UISprite
{
	[SerializeField] float mFillAmount = 1;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
	public Transform cachedTransform { get { return transform; } }
}

public class UIPanelAlpha : MonoBehaviour
{
	public float alpha = 1;
}

/// <summary>A scroll view: its panel, the axes it scrolls on and its momentum.</summary>
public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = new Vector3(0, 1, 0);
	public float momentumAmount = 35;
	public Vector3 currentMomentum;
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
}

/// <summary>Moves a panel towards a target position, faster with a higher strength.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength) {
		SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update() {
		transform.localPosition = Vector3.Lerp(transform.localPosition, target, Time.deltaTime * strength);
		if ((transform.localPosition - target).magnitude < 0.01f) { transform.localPosition = target; enabled = false; }
	}
}

/// <summary>A drop-down list: setting the selection tells the event receiver.</summary>
public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	[SerializeField] string mSelection;
	public string selection {
		get { return mSelection; }
		set {
			if (mSelection == value) return;
			mSelection = value;
			GameObject target = eventReceiver != null ? eventReceiver : gameObject;
			if (!string.IsNullOrEmpty(functionName)) target.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public static class NGUITools
{
	/// <summary>Turns the object on, and its children too only when every one of them is off;
	/// turning off touches the object alone.</summary>
	public static void SetActive(GameObject go, bool state) {
		go.SetActive(state);
		if (!state) return;
		foreach (Transform c in go.transform) if (c.gameObject.activeSelf) return;
		foreach (Transform c in go.transform) SetActive(c.gameObject, true);
	}
	public static T FindInParents<T>(GameObject go) where T : Component {
		for (Transform t = go == null ? null : go.transform; t != null; t = t.parent) {
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
	/// <summary>No sound is mixed.</summary>
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch) { return null; }
}
