/*
 * Describes one timeline event: its graph point and screen position, visibility, event kinds,
 * duration, supply, demand and volatility levels, and target block.
 */
using UnityEngine;

public class TimelineEventConfig   
{
	public int    pointIndex;

	public float  x;
	public float  edgeX;
	public bool   isFullyVisible;

	public float  impact = 0.5f;

	public TimelineEventType  eventType;
	public LineEventType      lineEventType;

	public int id;
	public int durationDays;
	public int durationPoints;
	public float durationWidth;

	public SupplyDemandType supplyDemandType;

	public float supplyLevel;
	public float demandLevel;
	public float volLevel;

	public GameObject targetBlock;

	public bool increaseInsightViewedCount;
}
