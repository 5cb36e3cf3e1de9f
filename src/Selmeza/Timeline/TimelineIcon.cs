/*
 * Holds an icon object, its inner object, an active flag and a target.
 */
using UnityEngine;

public class TimelineIcon
{
	public GameObject icon;
	public GameObject iconInner;
	public bool active;
	public GameObject target;
}
