/*
 * Shows pickup messages as a fixed pool of fading text objects. Init creates the pool from one of
 * two prefabs. AddMessage activates a free text at the start position and pushes every active
 * message down; when no slot is free, the message goes into a queue. A text fades in, and when the
 * fade-in completes it starts a fade-out. The end of the fade-out marks the text free again. Each
 * call to UpdateMessages moves at most one queued message onto the screen and drops at most one
 * finished message from the active list.
 */
using UnityEngine;
using System.Collections.Generic;

public class EZGuiMessageHandler
{
	const float ShowTime = 3.0f;
	// These Variable are used to share the loaded EZContent
	EZGuiContentLoader contentLoader = null;
	
	class GuiMessage
	{
		private SpriteText text;
		
		public GuiMessage()
		{
			
		}

		public bool IsActive {get; set;}
		/// <summary>
		/// The pool's free flag. It is false from activation until the fade-out callback sets it
		/// back to true.
		/// </summary>
		public bool UseAgain {get; set;}
		
		private static float aspectRatio = 1.0f;
		
		public void Set(GameObject gameObject)
		{
			text = gameObject.GetComponent<SpriteText>();
			
			IsActive = false;
			UseAgain = true;
		}
		
		public void Activate(bool status, string pickedUp, Vector3 position)
		{
			text.Hide(false);
            text.transform.position = position;
			IsActive = status;
			
			if (status)
			{
				// We are starting to use this message, so do not use this message again
				UseAgain = false;
			
				text.Text = pickedUp;
				
				// The fade-in's completion callback calls Activate(false), which starts the
				// fade-out. The fade-out's completion then frees the slot.
				FadeText.Do(text, EZAnimation.ANIM_MODE.LoopPingPong, new Color(1,1,1,1),  EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.SinusoidalInOut),
					1.0f, 0.0f, AnimationTest, AnimationFadeInComplete);
			}
			else
			{
				FadeText.Do(text, EZAnimation.ANIM_MODE.LoopPingPong, new Color(0,0,0,0),  EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.SinusoidalInOut),
					1.0f, 0.0f, AnimationTest, AnimationFadeOutComplete);
			}
		}
		
		public void Inactivate()
		{
			if (text != null)
			{
				// Stopping the text's coroutines halts any fade in progress before the text is
				// hidden.
				text.StopAllCoroutines();
				text.Hide(true);
			}
		}
		
		private void  AnimationFadeOutComplete(EZAnimation anim)
		{
			UseAgain = true;
		}
		
		private void AnimationFadeInComplete(EZAnimation anim)
		{
			Activate(false, string.Empty,  text.transform.position);
		}
		
		private void  AnimationTest(EZAnimation anim)
		{

		}
		
		// Use up for now..
		public void MoveUp(int amount)
		{
            // aspectRatio stays at 1, so MoveUp(-2) moves a text down by 2 × 0.7 = 1.4 units.
            text.transform.position += new Vector3(0, amount*aspectRatio*0.7f, 0 );
		}

		public bool UpdateCurrent(float timeDelta)
		{
			// Reports the message as finished once its fade-out has set UseAgain.
			return UseAgain;
		}
	}
	
	List<GuiMessage> activeMessages = new List<GuiMessage>();
	List<string> queMessage = new List<string>();
	
	GuiMessage[] messages;
	int countActiveMessages = 0;
	int messagesMax;
	
	/// <summary>
	/// The next pool index to try. It wraps to 0 once it passes the end of the pool.
	/// </summary>
	int currentActive = 0;
	
	Vector3 start;
	
	/// <summary>
	/// Must run before any other method, because it creates the pool. right picks which prefab
	/// every pooled text is made from.
	/// </summary>
	public void Init(int count, Vector3 start, bool right)
	{
		this.start = start;
		
		contentLoader = LevelSpawnController.EZContentLoader;
		
		messages = new GuiMessage[count];
		
		messagesMax = count;
		
		activeMessages.Clear();
		queMessage.Clear();
		
		for (int i = 0; i < count; ++i)
		{
			messages[i] = new GuiMessage();
			if (right)
			{
				messages[i].Set(GameObject.Instantiate(contentLoader.PickupShow) as GameObject);
			}
			else
			{
				messages[i].Set(GameObject.Instantiate(contentLoader.PickupShow2) as GameObject);
			}
		}
	}
	
	public void Restart()
	{
		activeMessages.Clear();
		queMessage.Clear();
		
		foreach(GuiMessage message in messages)
		{
			message.Inactivate();
		}
	}

	/// <summary>
	/// The search runs only from currentActive up to the end of the pool, so if no slot in that
	/// range is free, the message is queued.
	/// </summary>
	public void AddMessage(string message)
	{
		if (activeMessages.Count < messagesMax)
		{
			// find available
			if (currentActive > messages.Length-1)
			{
				currentActive = 0;
			}
			for (int i = currentActive;i < messages.Length;++i)
			{
				if (messages[i].UseAgain)
				{
					currentActive = i + 1;
					//Make it not "used again"etc..
					messages[i].Activate(true, message, start);
					// The texts already active shift down 1.4 units before the new one joins the
					// list, so the newest text sits at start with older ones below it.
					MoveUpCurrent();
					activeMessages.Add(messages[i]);
					return;
				}
			}
			queMessage.Add(message);
		}
		else
		{
			queMessage.Add(message);
		}
	}
	
	public void MoveUpCurrent()
	{
		for (int l = 0; l < activeMessages.Count; ++l)
		{
			activeMessages[l].MoveUp(-2);
		}
	}
	
	public void AddFromQue()
	{
		// Only the slot at currentActive is tried. If that slot is busy, the queued message waits
		// for a later call. The caller must make sure the queue is not empty.
		if (currentActive > messages.Length-1)
		{
			currentActive = 0;
		}
		
		if (messages[currentActive].UseAgain)
		{
			//Make it not "used again"etc..
			messages[currentActive].Activate(true, queMessage[0], start);
			MoveUpCurrent();
			activeMessages.Add(messages[currentActive]);
			queMessage.Remove(queMessage[0]);
			currentActive++;
		}
	}
	
	public void UpdateMessages(float timeDelta)
	{
		if (queMessage.Count > 0 && activeMessages.Count < messagesMax)
		{
			AddFromQue();
		}
		
		// The loop stops after one removal, so the index shift caused by Remove never skips an
		// entry. Any other finished messages are dropped on later calls.
		for (int i = 0; i < activeMessages.Count; ++i)
		{
			if (activeMessages[i].UpdateCurrent(timeDelta))
			{
				activeMessages.Remove(activeMessages[i]);
				break;
			}
		}
	}
}
