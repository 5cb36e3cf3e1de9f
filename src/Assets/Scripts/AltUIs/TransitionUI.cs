/*
 * Fades a full-screen image to cover or uncover a scene change, then tells AppController the
 * transition is done.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransitionUI : UIBase
{
	protected override void Start()
	{
		Console.LogMethod("TransitionUI Start");
	}
	
	public void Show(bool transitionIn, bool instant = false, bool delay = false)
	{
		gameObject.SetActive(true);
		
		iTween.Stop(gameObject, true);

		Image transitionImage = gameObject.GetComponent<Image>();

		float animTime = 0.4f;
		if (instant == true)
		{
			animTime = 0.0f;
		}

		// Fading in starts opaque and clears after 0.4s; fading out starts clear and turns opaque
		// after 0.1s.
		float totalDelay = 0.1f;
		if (transitionIn == true)
		{
			totalDelay = 0.4f;
		}

		if (transitionIn == true)
		{
			transitionImage.CrossFadeAlpha(1.0f, 0.0f, true);

			iTween.ScaleTo(gameObject, iTween.Hash("time", totalDelay, "oncomplete", (System.Action<object>)((newVal) => 
			{
				transitionImage.CrossFadeAlpha(0.0f, animTime, true);
			})));
		}
		else
		{
			transitionImage.CrossFadeAlpha(0.0f, 0.0f, true);

			iTween.ScaleTo(gameObject, iTween.Hash("time", totalDelay, "oncomplete", (System.Action<object>)((newVal) => 
			{
				transitionImage.CrossFadeAlpha(1.0f, animTime, true);
			})));
		}

		//This final invisible move tween gives us a delay that we can hook in to for when the transition is done.
		iTween.MoveTo(gameObject, iTween.Hash("time", animTime + totalDelay, "oncomplete", (System.Action<object>)((newVal) => 
		{
			// For example, with transitionIn and not instant this fires at 0.4 + 0.4 = 0.8s. In
			// the HOME state the overlay is then hidden; otherwise it stays up.
			AppController.instance.SceneTransitionComplete();

			if (AppController.instance.currentAppState == AppState.HOME)
			{
				Hide(true);
			}
		})));
	}

	public void Hide(bool instant = false, bool delay = false)
	{
		iTween.Stop(gameObject, true);

		Hidden();
	}

	void Hidden()
	{		
		gameObject.SetActive(false);
	}
}
