/*
 * Keeps an element on or off with no animation: Start hides it at once, Show only activates it,
 * and Hide stops any iTween tweens on it and its children before deactivating it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GraphPriceLineUI : UIBase 
{
	#region Inheritance

	protected override void Start() 
	{
		Console.LogMethod("GraphPriceLineUI Start");
		Hide(true);
	}

	public void Reset() 
	{
		gameObject.SetActive(false);
	}

	public void Show(bool instant = false, bool delay = false)
	{
		gameObject.SetActive(true);

		Shown();
	}

	public void Hide(bool instant = false, bool delay = false)
	{
		iTween.Stop(gameObject, true);

		Hidden();
	}

	private void Shown()
	{
		
	}

	private void Hidden()
	{
		gameObject.SetActive(false);
	}
	#endregion
}
