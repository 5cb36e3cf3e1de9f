/*
 * Carries one LineEventType value for a line event.
 */
using UnityEngine;

public class TimelineLineEvent   
{
	public LineEventType type;
}
