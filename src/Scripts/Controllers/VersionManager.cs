/*
 * Keeps local JSON data files in step with the server by comparing per-type version numbers.
 * Construction loads versions.json from persistent storage. On first run it loads from bundled
 * resources instead, which also copies the bundled data files and writes versions.json. It then
 * starts a coroutine that fetches the live version list. Types whose numbers differ are requested
 * from the sync endpoint, each is rewritten to its own persistent file, and the live list is saved
 * as the new local one. Outcomes are posted as VersionDataSyncComplete or VersionDataSyncError
 * notifications.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Edelweiss.Coroutine;

public class VersionManager {

  private bool _waitingForConnection;
  /// <summary>
  /// Starts from the local file and is overwritten by the server's value once the versions response
  /// parses.
  /// </summary>
  private float _appVersionNumber;

  private List<VersionItemData> _localVersionData;
  private List<VersionItemData> _liveVersionData;

  public VersionManager() {
    _LoadLocalVersionsData();
    AppController.instance.StartSafeCoroutine(_GetVersionsJSON());
  }

  public float appVersionNumber {
    get { return _appVersionNumber; }
  }

  /// <summary>
  /// Starts another fetch of the live version list, followed by the same comparison and sync.
  /// </summary>
  public void ResyncCMS()
  {
    AppController.instance.StartSafeCoroutine(_GetVersionsJSON());
  }

  private void _LoadLocalVersionsData()
  {
    string path = Application.persistentDataPath + "/versions.json";
    string resourcePath = "Data/versions";
    string jsonString;
    bool copyDataToPersistent = false;

    if (File.Exists(path))
    {
      jsonString = File.ReadAllText(path);
      Debug.Log("Load from Application.persistentDataPath");
    }
    else
    {
      Debug.Log("Load from Resources.Load");
      TextAsset resourceData = Resources.Load<TextAsset>(resourcePath);
      jsonString = resourceData.text;
      copyDataToPersistent = true;
    }

    VersionServerData data = JsonUtility.FromJson<VersionServerData>(jsonString);
    _localVersionData = data.data;
    _appVersionNumber = data.app_version;

    // Copying happens only when versions.json was absent, so later launches read the persistent
    // files, including those rewritten by syncs.
    if(copyDataToPersistent)
    {
      _CopyResourceDataToPersistent();
      _SaveLocalVersionsData(_localVersionData);
    }

  }

  private void _CopyResourceDataToPersistent()
  {
    // Paired by index with jsonArray, so both arrays must keep the same length and order; e.g.
    // Data/events/oil/macro is written as oil_macro.json, the name _SaveLocalJSON uses for
    // OIL_MACRO.
    string[] pathArray = {
      "Data/global",
      "Data/events/oil/macro",
      "Data/events/oil/flow",
      "Data/events/lng/macro",
      "Data/events/lng/flow"
    };
    string[] jsonArray = {
      "/global",
      "/oil_macro",
      "/oil_flow",
      "/lng_macro",
      "/lng_flow"
    };
    for (int i = 0; i < pathArray.Length; i++) {
      TextAsset resourceData = Resources.Load<TextAsset>(pathArray[i]);
      File.WriteAllText(Application.persistentDataPath + jsonArray[i] + ".json", resourceData.text);
    }
  }

  private void _SaveLocalVersionsData(List<VersionItemData> versionData)
  {
    VersionServerData newVData = new VersionServerData();
    newVData.status = 1;
    newVData.app_version = _appVersionNumber;
    newVData.data = versionData;
    string jsonString = JsonUtility.ToJson(newVData);

    string path = Application.persistentDataPath + "/versions.json";
    File.WriteAllText(path, jsonString);
  }

  IEnumerator _GetVersionsJSON()
  {
    Debug.Log("VersionManager > _GetVersionsJSON() ");
    WWWForm form = new WWWForm();
    string url = Config.SERVER_URL + "versions/";
    WWW www = new WWW(url, form);

    // Any failure after the response, including unparsable text, is caught and reported as a
    // server error.
    yield return www; // Await results

    try {
      VersionServerData data = JsonUtility.FromJson<VersionServerData>(www.text);
      _liveVersionData = data.data;
      _appVersionNumber = data.app_version;
      _CheckJSON();
    } catch (Exception) {
      _ServerError();
    }

  }

  private void _CheckJSON()
  {
    List<string> itemsRequireSyncing = new List<string>();
    // Types present on only one side are skipped; e.g. local OIL_FLOW 3 against live 4 queues
    // OIL_FLOW for syncing.
    _localVersionData.ForEach((VersionItemData version) => {
      VersionItemData live = _GetVersionByType(version.type);
      if(live != null && version.number != live.number) itemsRequireSyncing.Add(version.type);
    });

    if(itemsRequireSyncing.Count == 0)
    {
      Debug.Log("VERSIONS IN SYNC");
      _VersionsInSync();
    }
    else
    {
      AppController.instance.StartSafeCoroutine(_SyncJSONData(itemsRequireSyncing));
    }

  }

  private VersionItemData _GetVersionByType(string type)
  {
    for (int i = 0; i < _liveVersionData.Count; i++) {
      if(_liveVersionData[i].type == type) return _liveVersionData[i];
    }
    return null;
  }

  private IEnumerator _SyncJSONData(List<string> syncItems)
  {
    string queryItems = string.Join(",", syncItems.ToArray());
    WWWForm form = new WWWForm();
    string url = Config.SERVER_URL + "sync/";
    WWW www = new WWW(url, form);

    yield return www; // Await results
    try {
      SyncServerData data = JsonUtility.FromJson<SyncServerData>(www.text);
      _SaveLocalJSON(syncItems, data);
      // Files are written before the version list, so if writing throws, versions.json keeps the
      // old numbers and the next check retries those types.
      _SaveLocalVersionsData(_liveVersionData);
      _VersionsInSync();
      _waitingForConnection = false;
    } catch (Exception e) {
      Debug.Log("ERROR = " + e);
      _ServerError();
    }

  }

  private void _SaveLocalJSON(List<string> syncItems, SyncServerData syncData)
  {
    for (int i = 0; i < syncItems.Count; i++) {
      string type = syncItems[i];
      string jsonString = _GetJSONFromType(type, syncData);

      // Reform JSON string so it deserializes correctly when read later.
      if(type == "OIL_MACRO" || type == "LNG_MACRO")
      {
        // Parses into the typed wrapper and re-serializes it with JsonUtility; any other type is
        // written as received.
        MacroDataWrapper resp = JsonUtility.FromJson<MacroDataWrapper>(jsonString);
        jsonString = JsonUtility.ToJson(resp);
      }
      else if(type == "OIL_FLOW" || type == "LNG_FLOW")
      {
        FlowDataWrapper resp = JsonUtility.FromJson<FlowDataWrapper>(jsonString);
        jsonString = JsonUtility.ToJson(resp);
      }
      else if(type == "GLOBAL")
      {
        GlobalDataWrapper resp = JsonUtility.FromJson<GlobalDataWrapper>(jsonString);
        jsonString = JsonUtility.ToJson(resp);
      }

      // Type names map to file names by lowercasing, e.g. LNG_FLOW becomes lng_flow.json.
      string path = Application.persistentDataPath + "/" + type.ToLower() + ".json";
      File.WriteAllText(path, jsonString);
    }
  }

  private string _GetJSONFromType(string type, SyncServerData syncData)
  {
    for (int i = 0; i < syncData.json_sets.Count; i++) {
      if(syncData.json_sets[i].type == type)
      {
        return syncData.json_sets[i].json;
      }
    }

    // Null when the sync response has no set of that type.
    return null;
  }

  private void _ServerError()
  {
    Debug.Log("VersionManager > _ServerError() ");
    // Only sets the flag and posts the error notification; no retry is scheduled here.
    _waitingForConnection = true;
    EventHandler.PostNotification("VersionDataSyncError");
  }

  private void _VersionsInSync()
  {
    Debug.Log("VersionManager > _VersionsInSync() ");
    EventHandler.PostNotification("VersionDataSyncComplete", false);
  }
}
