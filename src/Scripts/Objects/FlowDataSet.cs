using System.Collections.Generic;
using System.IO;
using UnityEngine;

// A commodity's flow events, read from the set VersionManager keeps at <commodity>_flow.json (the records
// and their wrapper are in FlowData.cs). An event's id is its place in the set. Each event is drawn once
// a round, until all have been; Reset starts a round.
public class FlowData
{
	private List<FlowDataObject> _data;
	private List<int> _unusedIds;

	public FlowData(string path)
	{
		_data = JsonUtility.FromJson<FlowDataWrapper>(File.ReadAllText(path)).data;
		Reset();
	}

	public void Reset()
	{
		_unusedIds = new List<int>();
		for (int i = 0; i < _data.Count; i++)
		{
			_unusedIds.Add(i);
		}
	}

	// The id of the event at forceIndex, or, when it is -1, of a random event not yet drawn this round.
	public int GetID(int forceIndex = -1)
	{
		if (_unusedIds.Count == 0)
		{
			Reset();
		}
		int id = forceIndex >= 0 ? forceIndex : Tools.RandomListInt(_unusedIds);
		_unusedIds.Remove(id);
		return id;
	}

	public FlowDataObject GetEvent(int id)
	{
		return _data[id];
	}
}
