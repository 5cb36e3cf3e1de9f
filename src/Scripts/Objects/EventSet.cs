using System.Collections.Generic;
using System.IO;
using UnityEngine;

// A commodity's events of one kind, read from the set VersionManager keeps in persistentDataPath. An
// event's id is its place in the set. Each event is drawn once a round, until all have been; Reset starts
// a round.
public class EventSet<T>
{
	private List<T> _data;
	private List<int> _unusedIds;

	protected EventSet(List<T> data)
	{
		_data = data;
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

	public T GetEvent(int id)
	{
		return _data[id];
	}
}

// The flow events, from <commodity>_flow.json (the records and their wrapper are in FlowData.cs).
public class FlowData : EventSet<FlowDataObject>
{
	public FlowData(string path) : base(JsonUtility.FromJson<FlowDataWrapper>(File.ReadAllText(path)).data)
	{
	}
}

// The macro events, from <commodity>_macro.json.
public class MacroData : EventSet<MacroDataObject>
{
	public MacroData(string path) : base(JsonUtility.FromJson<MacroDataWrapper>(File.ReadAllText(path)).data)
	{
	}
}
