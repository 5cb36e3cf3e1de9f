/*
 * Keeps one screen-space icon per timeline event block, instantiated from a prefab chosen by
 * commodity and event type. MoveIcon follows a block's projected position, and the focus, show and
 * hide calls scale icons in and out with type-based delays. Removal drops an entry from the list
 * at once and destroys its object when a 0.6-second shrink ends. The list is created in Start, so
 * every call that touches it needs Start to have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// TimelineIconsUI
/// </summary>
public class TimelineIconsUI : UIBase
{
    // Class object array of timeline icons and target gameobjects
    private List<TimelineIcon> __icons;

    /// <summary>
    /// Start
    /// </summary>
    protected override void Start()
    {
        Console.LogMethod("TimelineIconsUI Start");

        __icons = new List<TimelineIcon>();

        Hidden();
    }

    #region public methods

    public void Reset()
    {
        // The panel is reactivated and all instantiated children are destroyed along with their
        // list entries.
        gameObject.SetActive(true);
        SceneTools.DestroyChildren(gameObject);
        __icons.Clear();
    }

    /// <summary>
    /// Adds the icon.
    /// </summary>
    /// <param name="eventBlock">Event block.</param>
    /// <param name="bgroundUIWidth">Background UI width.</param>
    public void AddIcon(SupplyDemandBlock eventBlock, float bgroundUIWidth)
    {
        Console.Log("AddIcon", eventBlock.type);

        string path = null;

        Debug.Log("GameController.instance.activeCommodity.data.type\t:\t" + GameController.instance.activeCommodity.data.type);

        // Oil uses the oil prefab set and every other commodity uses the LNG set. A supply/demand
        // block that is neither SUPPLY nor DEMAND gets the combined prefab, and an event type not
        // listed leaves path null, so no icon is added.
        if (GameController.instance.activeCommodity.data.type == CommodityType.OIL)
        {
            if (eventBlock.type == TimelineEventType.SUPPLYDEMAND)
            {
                if (eventBlock.supplyDemandType == SupplyDemandType.SUPPLY)
                {
                    path = UIData.timelineIconSupplyOilPrefabPath;
                }
                else if (eventBlock.supplyDemandType == SupplyDemandType.DEMAND)
                {
                    path = UIData.timelineIconDemandOilPrefabPath;
                }
                else
                {
                    path = UIData.timelineIconSupplyDemandOilPrefabPath;
                }
            }
            else if (eventBlock.type == TimelineEventType.VOLITILTY)
            {
                path = UIData.timelineIconVolatilityOilPrefabPath;
            }
            else if (eventBlock.type == TimelineEventType.FLOW)
            {
                path = UIData.timelineIconFlowOilPrefabPath;
            }
            else if (eventBlock.type == TimelineEventType.MACRO)
            {
                path = UIData.timelineIconMacroOilPrefabPath;
            }
        }
        else
        {
            if (eventBlock.type == TimelineEventType.SUPPLYDEMAND)
            {
                if (eventBlock.supplyDemandType == SupplyDemandType.SUPPLY)
                {
                    path = UIData.timelineIconSupplyLNGPrefabPath;
                }
                else if (eventBlock.supplyDemandType == SupplyDemandType.DEMAND)
                {
                    path = UIData.timelineIconDemandLNGPrefabPath;
                }
                else
                {
                    path = UIData.timelineIconSupplyDemandLNGPrefabPath;
                }
            }
            else if (eventBlock.type == TimelineEventType.VOLITILTY)
            {
                path = UIData.timelineIconVolatilityLNGPrefabPath;
            }
            else if (eventBlock.type == TimelineEventType.FLOW)
            {
                path = UIData.timelineIconFlowLNGPrefabPath;
            }
            else if (eventBlock.type == TimelineEventType.MACRO)
            {
                path = UIData.timelineIconMacroLNGPrefabPath;
            }
        }

        if (path != null)
        {
            // Instantiate Object
            GameObject resource = (GameObject)Resources.Load(path);
            GameObject obj = Instantiate(resource);

            // Sets up new transform values
            obj.transform.SetParent(transform);
            // Placed at local x 10000 until MoveIcon sets its real position.
            obj.transform.localPosition = new Vector3(10000, 0, 0);
            obj.transform.localScale = Vector3.one;

            // Specific type icons scale vertically in UI
            if (eventBlock.type == TimelineEventType.VOLITILTY)
            {
                RectTransform grainRect = obj.transform.Find("graphic-grain").gameObject.GetComponent<RectTransform>();
                // The grain graphic is widened to the caller's background width, for example the
                // value from StatUI.GetBackgroundWidth.
                grainRect.SetWidth(bgroundUIWidth);

                RectTransform greyRect = obj.transform.Find("bground-grey").gameObject.GetComponent<RectTransform>();
                // This finds the same "graphic-grain" child as grainRect, so its height is scaled
                // below.
                RectTransform grainRect2 = obj.transform.Find("graphic-grain").gameObject.GetComponent<RectTransform>();

                Vector2 scale = UIController.instance.GetCanvasScale(GetComponentInParent<CanvasScaler>());
                float addedScale = 1f;

                if (UIController.instance.canvasScaleFactor < 1)
                {
                    // Small canvas scales get extra height: a scale factor of 0.8 gives 1 +
                    // 0.2*1.5 = 1.3, which multiplies both heights together with the canvas y
                    // scale.
                    addedScale = 1f + ((1 - UIController.instance.canvasScaleFactor) * 1.5f);
                }

                greyRect.SetHeight(greyRect.GetHeight() * (scale.y * addedScale));
                grainRect2.SetHeight(grainRect2.GetHeight() * scale.y * addedScale);
            }

            // Add to iconArray
            TimelineIcon icon = new TimelineIcon();
            icon.icon = obj;

            // Specific types have inner icon with additional anim
            if (eventBlock.type == TimelineEventType.VOLITILTY)
            {
                // Only volatility icons have an inner icon, and that is what MoveIcon and the
                // focus methods use to tell them apart.
                icon.iconInner = obj.transform.Find("icon").gameObject;
            }

            icon.target = eventBlock.gameObject;
            icon.active = true;

            __icons.Add(icon);
        }
    }

    /// <summary>
    /// Moves the icon.
    /// </summary>
    /// <param name="target">Target.</param>
    public void MoveIcon(GameObject target)
    {
        if (__icons.Count == 0)
        {
            return;
        }
        Vector3 newPos = AppController.instance.sceneCamera.WorldToScreenPoint(target.transform.position);
        Vector3 oldPos = AppController.instance.sceneCamera.WorldToScreenPoint(target.transform.position - target.GetComponent<Renderer>().bounds.extents);

        Transform icon = null;
        bool hasInner = false;
        // With a single icon the target is not checked, so that icon follows any block passed in.
        if (__icons.Count == 1)
        {
            icon = __icons[0].icon.transform;
            if (__icons[0].iconInner != null)
            {
                hasInner = true;
            }
        }
        else
        {

            for (int i = 0; i < __icons.Count; i++)
            {
                if (__icons[i].target == target)
                {
                    icon = __icons[i].icon.transform;
                    if (__icons[i].iconInner != null)
                    {
                        hasInner = true;
                    }
                    break;
                }
            }
        }

        // If no entry matches the target, nothing moves.
        if (icon)
        {
            // Update icon screen position
            icon.position = newPos;
            if (hasInner)
            {
                // Icons with an inner part are placed at the projection of the block's centre
                // minus its extents instead of at the centre.
                icon.position = oldPos;
            }

            // Fix z pos if switching to scroll-view
            icon.localPosition = new Vector3(icon.localPosition.x, 0, 0);
        }
    }

    /// <summary>
    /// Removes the icon.
    /// </summary>
    /// <param name="eventBlock">Event block.</param>
    public void RemoveIcon(SupplyDemandBlock eventBlock)
    {
        // Find index of icon with target and destroy it
        for (int i = __icons.Count - 1; i >= 0; i--)
        {
            // The search runs from the end and stops at the first match, so only one icon per call
            // is removed.
            if (__icons[i].target == eventBlock.gameObject)
            {
                DestroyIcon(__icons[i].icon, i);
                break;
            }
        }
    }

    /// <summary>
    /// Hides every icon without an inner part over 0.8 seconds, leaving volatility icons visible.
    /// </summary>
    public void FocusIcon(SupplyDemandBlock eventBlock)
    {
        for (int i = 0; i < __icons.Count; i++)
        {
            if (__icons[i].iconInner == null)
            {
                HideIcon(__icons[i].icon, 0.8f);
            }
        }
    }

    public void UnFocusIcon(SupplyDemandBlock eventBlock)
    {
        for (int i = 0; i < __icons.Count; i++)
        {
            if (__icons[i].active && __icons[i].iconInner == null)
            {
                // Passing the block lets ShowIcon choose a shorter delay for supply/demand or
                // volatility blocks.
                ShowIcon(__icons[i].icon, eventBlock);
            }
        }
    }

    /// <summary>
    /// Removes all icons.
    /// </summary>
    public void RemoveAllIcons()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("time", 0.4f,
            "oncomplete", new System.Action<object>((object newVal) =>
                                  {
                                      // Runs after a 0.4-second tween; looping backwards keeps
                                      // indices valid while DestroyIcon removes entries.
                                      for (int i = __icons.Count - 1; i >= 0; i--)
                                      {
                                          DestroyIcon(__icons[i].icon, i);
                                      }
                                  })
        ));
    }

    /// <summary>
    /// Hides all icons.
    /// </summary>
    public void HideAllIcons(float delayTime = 0.3f)
    {
        for (int i = 0; i < __icons.Count; i++)
        {
            if (__icons[i].active)
            {
                HideIcon(__icons[i].icon, 0.4f, delayTime);
            }
        }
    }

    /// <summary>
    /// shows all icons
    /// </summary>
    public void ShowAllIcons()
    {
        for (int i = 0; i < __icons.Count; i++)
        {
            if (__icons[i].active)
            {
                ShowIcon(__icons[i].icon);
            }
        }
    }

    #endregion

    #region private methods

    /// <summary>
    /// Scales the icon up from zero over 0.5 seconds. The delay is 1.5 seconds with no block, 0.7
    /// for supply/demand, 0.2 for volatility and 1.1 for any other type.
    /// </summary>
    void ShowIcon(GameObject icon, SupplyDemandBlock eventBlock = null)
    {
        icon.SetActive(true);
        icon.transform.localScale = Vector3.zero;

        float delay = 1.1f;

        if (eventBlock != null)
        {
            if (eventBlock.type == TimelineEventType.SUPPLYDEMAND)
            {
                delay = 0.7f;
            }
            if (eventBlock.type == TimelineEventType.VOLITILTY)
            {
                delay = 0.2f;
            }
        }
        else
        {
            delay = 1.5f;
        }

        iTween.ScaleTo(icon, iTween.Hash("scale", Vector3.one, "time", 0.5f, "delay", delay,
            "oncomplete", new System.Action<object>((object newVal) =>
                                 {

                                 })
        ));
    }

    void HideIcon(GameObject icon, float animTime = 0.8f, float delayTime = 0.0f)
    {
        // Stopping running tweens first keeps a pending show scale from overriding the shrink.
        iTween.Stop(icon);
        iTween.ScaleTo(icon, iTween.Hash("scale", Vector3.zero, "time", animTime, "delay", delayTime,
            "oncomplete", new System.Action<object>((object newVal) =>
                                 {
                                     icon.SetActive(false);
                                 })
        ));
    }

    void DestroyIcon(GameObject icon, int i)
    {
        iTween.Stop(icon);
        // The entry leaves the list right away, while its object is only destroyed when the
        // 0.6-second shrink completes.
        __icons[i].active = false;
        __icons.RemoveAt(i);

        iTween.ScaleTo(icon, iTween.Hash("scale", Vector3.zero, "time", 0.6f, "delay", 0f,
            "oncomplete", new System.Action<object>((object newVal) =>
                                  {
                                      SceneTools.DestroyObject(icon);
                                  })
        ));
    }

    void Hidden()
    {
        gameObject.SetActive(false);
    }

    #endregion
}
