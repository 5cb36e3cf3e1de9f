/*
 * Serializable shapes for flow events: FlowDataObject is one story with a headline, three dated
 * story points with images, a duration and its effects. FlowDataWrapper holds a list of them under
 * data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FlowDataObject
{
	public int id;
    public string headline;
    public string story_point_1;
    public string story_point_1_image;
    public string story_point_1_date = "12 Dec";
    public string story_point_2;
    public string story_point_2_image;
    public string story_point_2_date = "13 Dec";
    public string story_point_3;
    public string story_point_3_image;
    public string story_point_3_date = "15 Dec";
	public int impact_duration;
	
	public int duration;
	public float price_effect;
	public int supply_effect;
	public int demand_effect;
	public int volatility_effect;
	public string product_linked;
	public string product_insight;
}

[Serializable]
public class FlowDataWrapper
{
    /// <summary>
    /// Wrapping the list in an object suits serializers such as Unity's JsonUtility, which cannot
    /// read a top-level JSON array.
    /// </summary>
    public List<FlowDataObject> data;
}
