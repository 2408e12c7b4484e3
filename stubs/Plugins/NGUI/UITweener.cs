// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using UnityEngine;
// Base of the tweens: moves a factor from 0 to 1 over duration seconds (after delay) in the frame
// loop and lets the subclass apply it; Once stops at the end (and tells eventReceiver's
// callWhenFinished), Loop starts over, PingPong goes back and forth.
public class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float duration = 1f;
	public float delay = 0f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	bool mStarted = false;
	float mWaited = 0f;
	float mAmountPerDelta = 1f;
	float mFactor = 0f;

	float amountPerDelta
	{
		get
		{
			float step = (duration > 0f) ? 1f / duration : 1000f;
			return (mAmountPerDelta < 0f) ? -step : step;
		}
	}

	void Update()
	{
		// Always scaled game time; NGUI's tweens can use real time through ignoreTimeScale.
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mWaited = 0f;
		}
		if (mWaited < delay)
		{
			mWaited += delta;
			if (mWaited < delay)
				return;
			delta = mWaited - delay;
		}

		mAmountPerDelta = amountPerDelta;
		mFactor += mAmountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f)
				mFactor -= (float)System.Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - (float)System.Math.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= (float)System.Math.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			// Only the SendMessage callback fires; NGUI also calls the onFinished delegate.
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	// Plays forward (from -> to) or backward (to -> from) from where it is.
	public void Play(bool forward)
	{
		mAmountPerDelta = System.Math.Abs(mAmountPerDelta);
		if (!forward)
			mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
	}

	// Back to the start of its direction, waiting for the delay again.
	public void Reset()
	{
		mStarted = false;
		mFactor = (mAmountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn:
				val = 1f - (float)System.Math.Sin(0.5f * System.Math.PI * (1f - val));
				break;
			case Method.EaseOut:
				val = (float)System.Math.Sin(0.5f * System.Math.PI * val);
				break;
			case Method.EaseInOut:
				val = val - (float)(System.Math.Sin(2.0 * System.Math.PI * val) / (2.0 * System.Math.PI));
				break;
			case Method.BounceIn:
				val = Bounce(val);
				break;
			case Method.BounceOut:
				val = 1f - Bounce(1f - val);
				break;
		}
		// When an animationCurve is set, NGUI passes val through it first; this stub has none.
		OnUpdate(val, isFinished);
	}

	static float Bounce(float val)
	{
		if (val < 0.363636f)
			return 7.5685f * val * val;
		if (val < 0.727272f)
		{
			val -= 0.545454f;
			return 7.5625f * val * val + 0.75f;
		}
		if (val < 0.90909f)
		{
			val -= 0.818181f;
			return 7.5625f * val * val + 0.9375f;
		}
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	// Applies the eased factor (0 = from, 1 = to); a plain UITweener tweens nothing.
	protected virtual void OnUpdate(float factor, bool isFinished)
	{
	}
}
