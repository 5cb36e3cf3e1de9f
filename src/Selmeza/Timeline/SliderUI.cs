using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Collections;

/// <summary>
/// Auto-playing slide carousel UI with page markers.
/// </summary>
public class SliderUI : MonoBehaviour
{
    /// <summary>
    /// FLOW uses slidePrefab and FlowSlideUI for every slide. Other types use them for slide 0
    /// only, and macroSecondarySlidePrefab with MacroSlideUI for the rest.
    /// </summary>
    public TimelineEventType type;
    // maximum amount of looping slides
    public int maxItems = 3;

    // prefabs used in slider
    public Transform slidePrefab;
    public Transform macroSecondarySlidePrefab;
    public Transform pageMarkerPrefab;

    // spacing between points
    public float markerSpacing = 30f;

    // auto play slide
    public float autoPlayInterval = 8f;

    public iTween.EaseType slideEaseType = iTween.EaseType.easeOutQuad;
    public float slideTime = 0.7f;

    private int _activeIndex = 0;           // active index of the slide
    private int _activeSlideCount = 0;      // active slide cont, based on how many are configured
    private float _viewableWidth;           // cache width of a slide
    private float _viewableHeight;          // cache height of a slicde
    private RectTransform _rectTransform;
    private CanvasGroup _canvasGroup;

    private Transform _slidesContainer;
    private List<Transform> _slides;

    private Transform _marketContainer;
    private List<Transform> _pageMarkerItems;

    private IEnumerator _autoPlayCourtine;
    private bool _autoPlayActive = true;

    #region Unity cycle

    void Awake()
    {
        _slidesContainer = transform.Find("SlidesContainer");
        _marketContainer = transform.Find("MarkerContainer");


        _rectTransform = gameObject.GetComponent<RectTransform>();
        // Width must be cached before CreateSlides, which spaces the slides by it.
        _viewableWidth  = _rectTransform.GetWidth();
        _viewableHeight = _rectTransform.GetHeight();

        _canvasGroup = gameObject.GetComponent<CanvasGroup>();

        // Slides and markers are created once, so changing maxItems after Awake has no effect.
        CreateSlides();
        CreatePageMarkers();
    }

    void Update()
    {

    }
    #endregion

    /// <summary>
    /// Resets only the index and marker highlight. The container position is reset by
    /// SetIntialState.
    /// </summary>
    public void Reset() {  _activeIndex = 0;  SelectMarkerState(_activeIndex); }

    public void SetIntialState()
    {
        _canvasGroup.alpha = 0;
        Vector3 pos = _slidesContainer.transform.localPosition;
        pos.x = 0;
        _slidesContainer.transform.localPosition = pos;
    }

    public void Show(float delay = 0)
    {
        // Each Show starts again from the first marker.
        Reset();

        // Fade in
        AnimationHandler.SetCanvasGroupAlpha(_canvasGroup.gameObject, 0);
        AnimationHandler.FadeCanvasGroup(_canvasGroup.gameObject, 1f, 0.7f, delay);

        // Restarting gives a full interval before the first automatic advance.
        StartAutoPlay();
    }

	public void Hide(float delay = 0)
	{
        // Fade out
        AnimationHandler.FadeCanvasGroup(_canvasGroup.gameObject, 0f, 0.3f, delay);

        // Clearing the flag ends the AutoPlay loop. The coroutine is also stopped so a pending
        // wait cannot advance the slides.
        _autoPlayActive = false;
        if (_autoPlayCourtine != null) StopCoroutine(_autoPlayCourtine);
        _autoPlayCourtine = null;
	}

    // Update the slides with this flow data
    public void SetFlowSlides(List<MacroFlowBulletPoint> slideData)
    {
        // slideData may hold at most maxItems entries, since only that many slides and markers
        // exist.
        for (int i = 0; i < slideData.Count; i++)
        {
            _slides[i].gameObject.SetActive(true);
            // Must match the choice in CreateSlides so GetComponent finds the component that
            // prefab carries.
            if (i == 0 || type == TimelineEventType.FLOW)
            {
                _slides[i].GetComponent<FlowSlideUI>().SetContent(slideData[i]);
            }
            else
            {
                _slides[i].GetComponent<MacroSlideUI>().SetContent(slideData[i]);
            }
            _pageMarkerItems[i].gameObject.SetActive(true);
        }

        // NextSlide wraps at this count, so hidden slides are never scrolled to.
        _activeSlideCount = slideData.Count;

        for (int i = _activeSlideCount; i < _slides.Count ; i++)
        {
            _slides[i].gameObject.SetActive(false);
            _pageMarkerItems[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Handler for when the slide is clicked. Moves to slide and resets 
    /// animation timer.
    /// </summary>
    public void OnClick()
    {
        NextSlide();
        // Restarting auto play pushes the next automatic advance a full autoPlayInterval past the
        // click.
        StartAutoPlay();
    }

    /// <summary>
    /// Creates all slides for the carousel.
    /// </summary>
    private void CreateSlides()
    {
        _slides = new List<Transform>();
        float xPosition = 0;
        for (int i = 0; i < maxItems; i++)
        {
            Transform newSlide;
            if (i == 0 || type == TimelineEventType.FLOW)
            {
                newSlide = (Transform)Instantiate(slidePrefab, transform.position, Quaternion.identity);
            }
            else
            {
                newSlide = (Transform)Instantiate(macroSecondarySlidePrefab, transform.position, Quaternion.identity);
            }
            newSlide.transform.SetParent(_slidesContainer.transform);
            newSlide.transform.localScale = new Vector3(1f, 1f, 1f);
            newSlide.transform.localPosition = new Vector3(xPosition, 0f, 0f);
            _slides.Add(newSlide);
            // Slides sit side by side one width apart. With a width of 800 they are at x = 0, 800
            // and 1600.
            xPosition += _viewableWidth;
        }
    }

    /// <summary>
    /// Creates page marker indicator objects for the current page of the slider.
    /// </summary>
    private void CreatePageMarkers()
    {
        _pageMarkerItems = new List<Transform>();
        float xPosition = 0;

        // Loop through the amount of pages and add markers
        for (int i = 0; i < maxItems; i++)
        {
            // Create marker instance
            Transform newPageMarker = (Transform)Instantiate(pageMarkerPrefab, transform.position, Quaternion.identity);
            newPageMarker.transform.SetParent(_marketContainer.transform);
            newPageMarker.transform.localScale = new Vector3(1f, 1f, 1f);
            newPageMarker.transform.localPosition = new Vector3(xPosition, 0f, 0f);

            _pageMarkerItems.Add(newPageMarker);
            xPosition += markerSpacing;
        }
    }

    /// <summary>
    /// Scrolls the slide carousel to the specified index.
    /// </summary>
    /// <param name="index">Index number</param>
    private void MoveSlides(int index)
    {

        // animate X position of the slides container
        Vector3 currentPos = _slidesContainer.transform.localPosition;
        // Shifts the container left by whole widths. Index 2 at width 800 gives -1600, which
        // brings slide 2 into view.
        float newTarget = (-1f * (index * _viewableWidth));

        // onupdate writes only x into the position captured here, so y and z keep their values
        // from when the move began.
        iTween.ValueTo(_slidesContainer.gameObject, iTween.Hash("from", currentPos.x, "to", newTarget,
            "time", slideTime, "easeType", slideEaseType, "onupdate", (Action<object>)((newX) =>
            {
                currentPos.x = (float)newX;
                _slidesContainer.transform.localPosition = currentPos;
            })));
    }

    /// <summary>
    /// Selects a sliders page marker and visually displays in UI.
    /// </summary>
    /// <param name="index">Index.</param>
    private void SelectMarkerState(int index)
    {
        for (int i = 0; i < _pageMarkerItems.Count; i ++)
        {
            // Inactive markers are black and the selected one is white. index must be below the
            // marker count.
            if (index != i)
            {
                _pageMarkerItems[i].GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
            }
        }
        _pageMarkerItems[index].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// Starts the auto play slide show.
    /// </summary>
    private void StartAutoPlay()
    {
        // cancel and existing corouting
        if (_autoPlayCourtine != null) StopCoroutine(_autoPlayCourtine);
        // The reference is kept so StopCoroutine can stop this exact instance.
        _autoPlayCourtine = AutoPlay();
        _autoPlayActive = true;
        StartCoroutine(_autoPlayCourtine);
    }
    
    private IEnumerator AutoPlay()
    {
        while (_autoPlayActive)
        {
            // The first advance comes one full interval after starting.
            yield return new WaitForSeconds(autoPlayInterval);
            NextSlide();
        }
    }

    private void NextSlide()
    {
        // increment - if at end, loop back through
        _activeIndex++;
        // Wraps to the start. With 3 active slides the order is 0, 1, 2, 0.
        if (_activeIndex >= _activeSlideCount) _activeIndex = 0;

        SelectMarkerState(_activeIndex);
        MoveSlides(_activeIndex);

        // Wrapping to the start plays its own sound.
        if (_activeIndex == 0)      // swipe back
        {
            AudioController.instance.PlayAudio(UIAudio.UI_TIMELINE_SCROLL_TO_START);
        }
        else
        {
            AudioController.instance.PlayAudio(UIAudio.UI_TIMELINE_SCROLL);
        }
    }
}
