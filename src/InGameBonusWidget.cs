/*
 * Slides a bonus label from an off position to an on position, holds it, then slides it back and
 * deactivates it. All motion runs in a manually stepped fiber that Update advances each frame.
 * Initialize must run before Show, because Show starts that fiber. IsAnimating reports whether the
 * fiber is still running, from Show until the slide-out ends or Reset terminates it. A positive
 * showTimer holds the label for that many seconds; zero or less holds it until Hide.
 */
using System.Collections;
using System.Text;
using Fibers;
using UnityEngine;

public class InGameBonusWidget : MonoBehaviour
{
    public Transform onLocation;
    public Transform offLocation;

	public UILabel label;

	public AnimationCurve wobbleCurve;

	public bool Wobble { get; set; }

	public Transform movePivot;
	public Transform moveOffCurve;

	private AnimationCurve easeCurve;
	private Fiber fiber;

	private bool isVisible;
	private float isVisibleTimer;
	private Vector3 labelSourceScale;

	public bool IsAnimating
	{
		get { return !fiber.IsTerminated; }
	}

	public bool IsVisible
	{
		get { return isVisible; }
	}

	public event System.Action<InGameBonusWidget> OnShown;


	private IEnumerator Animate(float showTimer)
	{
		IEnumerator[] enums = {
			FiberAnimations.MoveLocalTransform(movePivot, offLocation.localPosition, onLocation.localPosition, easeCurve, 0.3f),
		};

		yield return FiberHelper.Compound(enums);

		if(showTimer <= 0)
		{
			while(isVisible)
			{
				// While held, Wobble scales the label by the curve sampled at ten times game time;
				// otherwise the scale eases back toward the size captured in Initialize at a rate
				// of 4 × deltaTime.
				label.transform.localScale = Wobble ? labelSourceScale * wobbleCurve.Evaluate(Time.time * 10) : Vector3.Lerp(label.transform.localScale, labelSourceScale, 4 * Time.deltaTime);
				yield return null;
			}
			// Hide(timer) with a positive timer keeps the label up that many more seconds before
			// it slides out.
			if(isVisibleTimer > 0)
			{
				yield return FiberHelper.Wait(isVisibleTimer);
			}
		}

		else
		{
			yield return new Fiber.Wait(showTimer);
		}
		yield return FiberAnimations.MoveLocalTransform(movePivot, onLocation.localPosition, offLocation.localPosition, easeCurve, 0.3f);
		movePivot.gameObject.SetActive(false);
	}

	public void Hide(float timer = 0)
	{
		isVisible = false;
		Wobble = false;
		isVisibleTimer = timer;
	}

	public void Initialize()
	{
		fiber = new Fiber(FiberBucket.Manual);
		
		// Reset runs after the fiber exists, so the pivot starts hidden and IsAnimating starts
		// false.
		Reset();

		labelSourceScale = label.transform.localScale;
		easeCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
	}


	public void Reset()
	{
		if (fiber != null)
		{
			movePivot.gameObject.SetActive(false);
			Wobble = false;
			fiber.Terminate();
		}
	}

	public void SetTextFromStringBuilder(StringBuilder sb)
	{
		label.text = sb.ToString();
	}

	private void Update()
	{
		if (fiber != null)
		{
			fiber.Step();
		}
	}


	public void Show(float showTimer)
	{

		isVisible = true;

		movePivot.gameObject.SetActive(true);
		fiber.Start(Animate(showTimer));
		
		if (OnShown != null)
		{
			OnShown(this);
		}
	}
}
