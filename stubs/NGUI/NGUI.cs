// Stand-in for the NGUI widgets, button, tweens and EventDelegate that the game uses: called
// members only, written from the game's callers and NGUI's public docs; not NGUI's code.
// Nothing is drawn: widgets keep their size, colour, text and sprite for the host to show.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A method on a target script, called without arguments.</summary>
[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;
	public EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (var d in list.ToArray())
			if (d.target != null) Engine.FindMethod(d.target.GetType(), d.methodName)?.Invoke(d.target, null);
	}
}

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
	public Color color = Color.white;
	public float alpha { get => color.a; set => color.a = value; }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

/// <summary>Runs onClick on a click while it and its collider are enabled.</summary>
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled
	{
		get
		{
			var col = GetComponent<Collider>();
			return enabled && (col == null || col.enabled);
		}
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>Plays from 0 to 1 (forward) or back to 0 (reverse) over duration seconds of unscaled
/// time while enabled and active; at the end it disables itself and calls onFinished.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;
	bool forward = true;

	void Update()
	{
		float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
		factor = Mathf.Clamp01(factor + (forward ? step : -step));
		Sample(factor);
		if (forward ? factor >= 1f : factor <= 0f)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	public void PlayForward() { forward = true; enabled = true; }
	public void PlayReverse() { forward = false; enabled = true; }
	public void ResetToBeginning() { factor = forward ? 0f : 1f; Sample(factor); }
	protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void Sample(float f) => transform.localPosition = Vector3.Lerp(from, to, f);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	protected override void Sample(float f) => transform.localScale = Vector3.Lerp(from, to, f);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	protected override void Sample(float f)
	{
		var w = GetComponent<UIWidget>();
		if (w != null) w.alpha = from + (to - from) * f;
	}
}
