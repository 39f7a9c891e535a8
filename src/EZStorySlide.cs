/*
 * One story slide: a picture button with typed text over a background plane, stepped by Update
 * through fade-in, story, fade-out and done. Init hides everything at zero alpha and must come
 * before BringIn, which makes the slide visible. A press on the picture sets a flag that either
 * finishes the typing or ends the wait. The background alpha is scaled from its original value.
 */
using System;
using UnityEngine;

public class EZStorySlide
{
	private enum SlideState
	{
		FadeIn,
		ShowStory,
		FadeOut,
		Done
	}
	
	/// <summary>
	/// Shared by both fades: it counts from 0 to 3 going in and from 3 back to 0 going out, at
	/// twice the passed delta, so each fade takes 1.5 in timeDelta units.
	/// </summary>
	private float fadeInTimer;
	private float alpha;
	private float textSpeed;
	private float textElapsed;
	
	private string slideText;
	private Renderer textBackgroundRenderer;
	
	private float originalTextBackgroundAlpha;
	
	private float waitToSeeStory;
	
	private int textLength;
	private SlideState current;
	
	private UIButton slideGraphics;
	private GameObject textPlane;
	
	private Color color;
	
	private bool textHasPrinted;
	
	bool playerHasTouched;
	
	AudioPlayQueue audioQueue;

	public void Init( float speed, string text, UIButton graphics, GameObject textPlane, AudioPlayQueue audioQueue )
	{
		this.textPlane = textPlane;
		textBackgroundRenderer = textPlane.renderer;
		this.audioQueue = audioQueue;
		
		textSpeed = speed;
		slideText = text;
		
		textLength = text.Length;
		textElapsed = 0.0f;
		waitToSeeStory = 3.0f;
		
		current = SlideState.FadeIn;
		
		originalTextBackgroundAlpha = textBackgroundRenderer.material.color.a;
		Color c = textBackgroundRenderer.material.color;
		c.a = 0.0f;
		textBackgroundRenderer.material.color = c;
		textBackgroundRenderer.enabled = false;
		
		slideGraphics = graphics;
		textHasPrinted = false;
		playerHasTouched = false;
		
		slideGraphics.enabled = false;
		slideGraphics.controlIsEnabled = false;
		slideGraphics.Hide( true );
		
		color = slideGraphics.color;
		color.a = 0f;
		slideGraphics.color = color;
		
		(slideGraphics as AutoSpriteControlBase).AddInputDelegate(PlayerHasPressedPicture);
	}
	
	private void Fade( bool fadeIn, float timeDelta )
	{
		if ( fadeIn )
		{
			Color c = textBackgroundRenderer.material.color;
			
			fadeInTimer += timeDelta * 2.0f;
			// Alpha runs from 0 to 1 as the timer goes from 0 to 3. For example, a timer of 1.5
			// gives alpha 0.5 and half the original background alpha.
			alpha = fadeInTimer / 3.0f;
			
			c.a = originalTextBackgroundAlpha * fadeInTimer / 3.0f;
			
			if ( fadeInTimer > 3.0f )
			{
				fadeIn = false;
				fadeInTimer = 3.0f;
				
				current = SlideState.ShowStory;
			}
			
			color.a = alpha;
			
			slideGraphics.SetColor( color );
			(slideGraphics as AutoSpriteControlBase).spriteText.SetColor( color );
			
			textBackgroundRenderer.material.color = c;
		}
		else
		{
			Color c = textBackgroundRenderer.material.color;
			
			fadeInTimer -= timeDelta * 2.0f;
			alpha = fadeInTimer / 3.0f;
			
			// Below zero, the slide is hidden and marked Done. Alpha is forced to 0, and the
			// background alpha is computed after the clamp, so both end fully transparent.
			if ( fadeInTimer < 0.0f )
			{
				fadeInTimer = 0.0f;
				alpha = 0.0f;
				
				( slideGraphics as AutoSpriteControlBase ).Hide( true );
				textBackgroundRenderer.enabled = false;
				
				current = SlideState.Done;
			}
			
			c.a = originalTextBackgroundAlpha * fadeInTimer / 3.0f;
			
			color.a = alpha;
			
			slideGraphics.SetColor( color );
			(slideGraphics as AutoSpriteControlBase).spriteText.SetColor( color );
	
			textBackgroundRenderer.material.color = c;
		}
	}
	
	public bool IsDone()
	{
		return current == SlideState.Done;
	}
	
	public bool IsShowingStory()
	{
		return ( SlideState.ShowStory == current );
	}
	
	public void Update( float storyGraphicsSpeed, float timeDelta )
	{
		switch ( current )
		{
		case SlideState.FadeIn:
			{
				Fade( true, timeDelta );
			}
			break;
		case SlideState.ShowStory:
			{
				// After typing ends, the slide waits three seconds or until a press, then fades
				// out; the wait is reset for any later use.
				if ( textHasPrinted )
				{
					waitToSeeStory -= timeDelta;
					
					if ( waitToSeeStory < 0.0f )
					{
						waitToSeeStory = 3.0f;
						
						current = SlideState.FadeOut;
					}
					
					if ( playerHasTouched )
					{
						waitToSeeStory = 3.0f;
						current = SlideState.FadeOut;
						playerHasTouched = false;
					}
					
					break;
				}
				
				if ( !audioQueue.IsPlaying )
				{
					audioQueue.Play();
				}
				else
				{
					audioQueue.Update();
				}
				
				if ( playerHasTouched )
				{
					audioQueue.Stop();
					// A press stops the voice and sets textElapsed to textLength. Since the count
					// below grows with textElapsed / textSpeed, the text finishes in one frame
					// whenever textLength plus the delta exceeds textSpeed.
					textElapsed = textLength;
					playerHasTouched = false;
				}

				textElapsed += timeDelta;
				
				// textSpeed is the time for the whole text. With textSpeed 4, 40 characters and 1
				// second elapsed, 1 / 4 * 40 gives 10 characters shown.
				int iNumChars = (int)(textElapsed / textSpeed * textLength);
	
				// textHasPrinted is set only when the count goes past the length, so the final
				// frame clamps it to the full string. An empty text has nothing to type.
				if ( iNumChars > textLength || textLength == 0 )
				{
					textHasPrinted = true;
					iNumChars = textLength;
				}
				
				string word = slideText.Substring( 0, iNumChars );
	
				(slideGraphics as AutoSpriteControlBase).spriteText.Text = word;
			}
			break;
		case SlideState.FadeOut:
			{
				if ( audioQueue.IsPlaying )
				{
					audioQueue.Stop();
				}
				
				Fade( false, timeDelta );
			}
			break;
		case SlideState.Done:
			break;
		}
	}

	public void Delete()
	{
		slideGraphics.Delete();
		UnityEngine.Object.Destroy( ( slideGraphics as AutoSpriteControlBase ).gameObject );
		UnityEngine.Object.Destroy( textBackgroundRenderer.gameObject );
	}
	
	public void HideSlide( bool status )
	{
		( slideGraphics as AutoSpriteControlBase ).Hide( status );
		textBackgroundRenderer.enabled = !status;
	}
	
	public void BringIn()
	{
		color = slideGraphics.color;
		alpha = 0.0f;
		color.a = alpha;
				
		slideGraphics.SetColor( color );
		(slideGraphics as AutoSpriteControlBase).spriteText.SetColor( color );
		
		( slideGraphics as AutoSpriteControlBase ).Hide( false );
		textBackgroundRenderer.enabled = true;
		slideGraphics.enabled = true;
		slideGraphics.controlIsEnabled = true;
	}
	
	// This method is really only called if the player skipped all the slides and went directly towards the game
	public void PlayerSkipped()
	{
		// A finished slide stays Done. Any other state jumps to FadeOut, which starts from the
		// current timer, so a slide still fading in fades back from where it is.
		if ( current != SlideState.Done )
		{
			current = SlideState.FadeOut;
		}
	}
	
	private void PlayerHasPressedPicture( ref POINTER_INFO ptr )
	{
		// Only PRESS counts as a touch; Update reads and clears the flag in ShowStory.
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS )
		{
			playerHasTouched = true;
		}
	}
}
