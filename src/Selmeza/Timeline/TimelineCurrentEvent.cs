/*
 * Carries one CurrentEventType, returned by the graph manager's HasCurrentEvent.
 */
using UnityEngine;

public class TimelineCurrentEvent   
{
	public CurrentEventType type;
}
