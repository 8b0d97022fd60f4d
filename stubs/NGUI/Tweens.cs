// Stand-in for the NGUI UI library (not NGUI itself): tweeners and SpringPanel. They move their
// value on simulated time (Time.time / Time.deltaTime) while enabled; nothing is rendered.
using System;
using UnityEngine;

/// <summary>
/// Plays once: after delay the factor runs from 0 to 1 (or back) over duration, the value is
/// applied each frame, and the tweener disables itself at the end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseOut,
	}

	public Method method = Method.Linear;
	public float delay = 0f;
	public float duration = 1f;

	bool mStarted;
	float mStartTime;
	float mDuration;
	float mAmountPerDelta = 1000f;
	float mFactor;

	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Math.Abs(duration > 0f ? 1f / duration : 1000f) * Math.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	protected void Update()
	{
		// As NGUI does, the update that starts the tween does not advance it.
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			delta = 0f;
			mStarted = true;
			mStartTime = Time.time + delay;
		}
		if (Time.time < mStartTime)
			return;

		mFactor += amountPerDelta * delta;
		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Math.Clamp(mFactor, 0f, 1f);
			Sample(mFactor);
			enabled = false;
		}
		else
		{
			Sample(mFactor);
		}
	}

	void Sample(float factor)
	{
		float val = Math.Clamp(factor, 0f, 1f);
		if (method == Method.EaseOut)
			val = (float)Math.Sin(0.5 * Math.PI * val);
		OnUpdate(val);
	}

	protected abstract void OnUpdate(float factor);

	/// <summary>Enables the tweener and plays it towards "to" (forward) or "from".</summary>
	public void Play(bool forward)
	{
		mAmountPerDelta = Math.Abs(amountPerDelta);
		if (!forward)
			mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		Update();
	}

	public void PlayForward()
	{
		Play(true);
	}

	/// <summary>Rewinds to the start of the current direction; the delay counts again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
	{
		var v = new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		v.z = a.z + (b.z - a.z) * t;
		return v;
	}
}

/// <summary>Tweens the alpha of the UIRect (label, sprite, texture, panel) on the same object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;

	protected override void OnUpdate(float factor)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null)
			rect.alpha = from + (1f - from) * factor;
	}
}

/// <summary>Tweens transform.localPosition.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Lerp(from, to, factor);
	}
}

/// <summary>Tweens transform.localRotation; no angles are set here, so it stays unrotated.</summary>
public class TweenRotation : UITweener
{
	protected override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.identity;
	}
}

/// <summary>
/// Springs the object's localPosition towards target a little each frame, then snaps to it and
/// disables itself.
/// </summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	protected void Update()
	{
		float delta = Math.Min(Time.deltaTime, 1f);
		int ms = (int)Math.Round(delta * 1000f);
		float step = Math.Min(0.001f * strength, 1f);
		float factor = 1f - (float)Math.Pow(1f - step, ms);

		Vector3 after = UITweener.Lerp(transform.localPosition, target, factor);
		float dx = after.x - target.x, dy = after.y - target.y, dz = after.z - target.z;
		if (dx * dx + dy * dy + dz * dz < 0.01f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
			sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
