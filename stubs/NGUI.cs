// Replacement for the NGUI asset (UI widgets, labels, sprites, progress bar, click listener,
// alpha tween, centre-on-child): not NGUI, small working classes written from the game's calls.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);

	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
	public float fillAmount = 1;
}

public class UIProgressBar : MonoBehaviour
{
	public float value;
}

public class UISpriteAnimation : MonoBehaviour { }

/// <summary>Field type only.</summary>
public class UIGrid : MonoBehaviour { }

/// <summary>A click is the "OnClick" message sent to the object.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}

public class UITweener : MonoBehaviour
{
	public float duration;
	protected float elapsed;
}

/// <summary>Moves the alpha of the object's widget to a value over a duration.</summary>
public class TweenAlpha : UITweener
{
	float from, to;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>();
		if (tween == null) tween = go.AddComponent<TweenAlpha>();
		UIWidget widget = go.GetComponent<UIWidget>();
		tween.from = widget == null ? 1 : widget.alpha;
		tween.to = alpha;
		tween.duration = duration;
		tween.elapsed = 0;
		tween.enabled = true;
		if (duration <= 0) tween.Update();
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float factor = duration <= 0 ? 1 : Mathf.Clamp(elapsed / duration, 0, 1);
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = from + (to - from) * factor;
		if (factor >= 1) enabled = false;
	}
}

/// <summary>Centres one of its children (moves itself so the child sits at its origin) and reports it.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;

	public void CenterOn(Transform target)
	{
		transform.localPosition = new Vector3(-target.localPosition.x, -target.localPosition.y, transform.localPosition.z);
		if (onCenter != null) onCenter(target.gameObject);
	}
}
