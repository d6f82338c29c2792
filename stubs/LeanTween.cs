// Stand-in for the LeanTween tweening library: tweens of an LTRect's place and alpha that run on scaled game time.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTRect
{
	public Rect rect;
	public float alpha = 1;

	public LTRect(float x, float y, float width, float height)
	{
		rect = new Rect(x, y, width, height);
	}
}

/// <summary>
/// Only these two eases exist here, and Update eases only easeOutQuad; LeanTween itself offers many
/// more ease types.
/// </summary>
public enum LeanTweenType { linear, easeOutQuad }

public class LTDescr
{
	public float start, time;
	public Action<float> update;
	public LeanTweenType ease;
	public Action onComplete;

	public virtual LTDescr setEase(LeanTweenType easeType)
	{
		ease = easeType;
		return this;
	}

	public virtual LTDescr setOnComplete(Action action)
	{
		onComplete = action;
		return this;
	}
}

public class LeanTween
{
	public static List<LTDescr> tweens = new List<LTDescr>();

	public static LTDescr move(LTRect ltRect, Vector2 to, float time)
	{
		Rect from = ltRect.rect;
		return Add(time, f => { ltRect.rect.x = from.x + (to.x - from.x) * f; ltRect.rect.y = from.y + (to.y - from.y) * f; });
	}

	public static LTDescr alpha(LTRect ltRect, float to, float time)
	{
		float from = ltRect.alpha;
		return Add(time, f => ltRect.alpha = from + (to - from) * f);
	}

	static LTDescr Add(float time, Action<float> update)
	{
		LTDescr tween = new LTDescr { start = Time.time, time = time, update = update };
		tweens.Add(tween);
		return tween;
	}

	// Called by the engine stand-in once a frame.
	public static void Update()
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			float done = Math.Min(1, (Time.time - tween.start) / tween.time);
			tween.update(tween.ease == LeanTweenType.easeOutQuad ? done * (2 - done) : done);
			if (done < 1) continue;
			tweens.Remove(tween);
			if (tween.onComplete != null) tween.onComplete();
		}
	}
}
