using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;

/// <summary>
/// Instances and manages leaderboard rows.
/// </summary>
public class LeaderboardTableUI : UIBase
{
    public GameObject leaderboardTableRowPrefab;
    /// <summary>
    /// Row objects are created once in Awake. Leaderboard entries beyond this count are never
    /// displayed.
    /// </summary>
    private int _leaderboardRowCount = 6;
    private List<LeaderboardRowUI> _leadboardRows;

    private void Awake()
    {
        CreateRows();
    }

    /// <summary>
    /// Setups the leaderboard
    /// </summary>
    /// <param name="parameters">Leaderboard server data ref.</param>
    public void Setup(LeaderboardServerData parameters)
    {
        bool grayColour = false;

        bool prevToBreak = false;
        int lastRank = 0;
        for (int i = 0; i < _leadboardRows.Count; i++)
        {
            if (i < parameters.leaderboard.Count)
            {
                bool isSameRank = parameters.leaderboard[i].rank == lastRank;
                // A break line marks a jump of more than one rank, unless this row or the previous
                // one is a tie. Ranks 1,2,3,7 put a break on 7. Ranks 1,2,2,5 put none on 5. A
                // first row ranked 5 gets one, because lastRank starts at 0.
                parameters.leaderboard[i].is_break_row = (!prevToBreak && !isSameRank && !(parameters.leaderboard[i].rank - lastRank == 1));
                prevToBreak = isSameRank;

                lastRank = parameters.leaderboard[i].rank;

                _leadboardRows[i].Setup(parameters.leaderboard[i], grayColour, isSameRank);
                // Backgrounds alternate: rows 0, 2, 4 are white and rows 1, 3, 5 are light grey.
                grayColour = !grayColour;
            }
            else
            {
                // Rows with no data are reset so a later Show skips them.
                _leadboardRows[i].Reset();
                _leadboardRows[i].Hide(0);
            }
        }
    }

    public void Show(float delay = 0)
    {
        iTween.MoveBy(this.gameObject, iTween.Hash("time", delay, // only delay initial event
           "oncomplete", (Action<object>)((newMoveRate) =>
           {
           })));

        for (int i = 0; i < _leadboardRows.Count; i++)
        {
            _leadboardRows[i].Show(delay);
            // Staggers the rows. From delay 0 they start at 0, 0.1, 0.2 … 0.5 seconds.
            delay += 0.1f;
        }
    }

    public void Hide(float delay = 0)
    {
        for (int i = 0; i < _leadboardRows.Count; i++)
        {
            _leadboardRows[i].Hide(delay);
            delay += 0.03f;
        }
    }

	/// <summary>
	/// Creates all leaderboard rows and caches references.
	/// </summary>
	private void CreateRows()
	{
		_leadboardRows = new List<LeaderboardRowUI>();						// create new list to store components
		// Row i sits at y = -110 * i, so six rows span 0 to -550.
		float yGap = 110f;														// y axis offset per item
		float yOffset = 0f;													// position offset per item, decrements by gap each time
		
		for (int i = 0; i < _leaderboardRowCount; i++)						// Loop through the amount of items desired
		{
			GameObject tempRow = (GameObject) Instantiate(leaderboardTableRowPrefab, new Vector3 (0, 0, 0), Quaternion.identity );	// Create an instance of the row prefab
			tempRow.transform.SetParent(this.gameObject.transform);							// Set the parent object of the instances
			tempRow.transform.localPosition = new Vector3 (0f, yOffset, 0f);	// Set the local position of of the instance to be offset by yOffset
			tempRow.transform.localScale = new Vector3 (1f, 1f, 1f);			// Set the local scale of the instances to 1:1:1
			_leadboardRows.Add(new LeaderboardRowUI(tempRow));						// Add components of created instance to the list
			yOffset = yOffset - yGap;											// Move the offset down by yGap to create space
		}
	}
}
