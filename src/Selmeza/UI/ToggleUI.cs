/*
 * Implements a two-state switch. Awake finds the "On" and "Off" children, applies defaultState and
 * registers a click listener. Each click flips the state, shows only the matching child, and posts
 * a "SwitchToggleState" notification. That notification carries a ToggleEventData with the
 * toggle's id and its new state.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Toggle event data.
/// </summary>
public class ToggleEventData
{
	public ToggleIDS id;
	public ToggleState state;

	public ToggleEventData(ToggleIDS _id, ToggleState _state)
	{
		id = _id;
		state = _state;
	}
}

/// <summary>
/// Represents a toggle controller component. Manages state and
/// posts state change events.
/// </summary>
public class ToggleUI : MonoBehaviour
{
    public ToggleState defaultState;
	public ToggleIDS toogleID;

    private ToggleState _state;
    private Transform _onState;
    private Transform _offState;

    void Awake()
    {
        _onState = this.transform.Find("On");
        _offState = this.transform.Find("Off");

        // Runs after both children are found, because UpdateDisplay needs them.
        SetState(defaultState);

		Tools.AddClickListener(this.gameObject, OnToggleClick);
    }

    /// <summary>
    /// Sets the state of the toggle.
    /// </summary>
    /// <param name="state">State to set.</param>
    public void SetState(ToggleState state)
    {
        _state = state;
        UpdateDisplay();
    }

    private void OnToggleClick(BaseEventData eventData = null)
    {
        // A state other than ON or OFF is left unchanged, but the notification below is still
        // posted.
        if (_state == ToggleState.ON)
        {
            SetState(ToggleState.OFF);
        }
		else if (_state == ToggleState.OFF)
		{
            SetState(ToggleState.ON);
		}

		// Posted after SetState, so listeners receive the new state.
		EventHandler.PostNotification("SwitchToggleState",
			 new ToggleEventData(toogleID, _state), true);
    }

    /// <summary>
    /// If the state is neither ON nor OFF, neither child is changed.
    /// </summary>
    private void UpdateDisplay()
    {
        if (_state == ToggleState.ON)
        {
            _onState.gameObject.SetActive(true);
            _offState.gameObject.SetActive(false);
        }
        else if (_state == ToggleState.OFF)
        {
            _onState.gameObject.SetActive(false);
            _offState.gameObject.SetActive(true);
        }
    }
}
