/*
 * Shows queued text messages one at a time on a single label, fading each in over 0.3 s, holding
 * it for its duration, and fading it out. Messages sit on a stack, so the most recently pushed one
 * is shown next. Initialize must run before ShowMessage, since it creates the stack and the
 * manually stepped fiber that Update advances.
 */
using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;

public class InGameMessages : MonoBehaviour
{
	public UILabel label;
	
	class Message
	{
		public string message;
		public float Timer;
	}
	
	
	private Stack<Message> messages;
	private Fiber logic;

	public void Initialize(Game game)
	{
		logic = new Fiber(Logic(),FiberBucket.Manual);
		messages = new Stack<Message>();
	}

	IEnumerator Logic()
	{
		while(true)
		{
			// The label is deactivated whenever the stack is empty and reactivated before the next
			// message.
			if (messages.Count > 0)
			{
				label.gameObject.SetActive(true);
				
				yield return ShowMessage(messages.Pop());
			}
			else
			{
				label.gameObject.SetActive(false);
				yield return null;
			}
		}
	}

	private IEnumerator ShowMessage(Message message)
	{
		label.text = message.message;

		yield return FiberAnimations.FadeUILabel(label,0,1,AnimationCurve.EaseInOut(0,0,1,1),.3f);

		yield return FiberHelper.Wait(message.Timer);

		yield return FiberAnimations.FadeUILabel(label,1,0,AnimationCurve.EaseInOut(0,0,1,1),.3f);
	}

	public void ShowMessage(string text, float duration)
	{
		Message message = new Message();
		message.message = text;
		message.Timer = duration;
		messages.Push(message);
	}

	private void Update()
	{
		if (logic != null)
		{
			logic.Step();
		}
	}
}
