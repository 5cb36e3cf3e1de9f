/*
 * Reads key/value settings from persistent global.json and converts each value to the requested
 * type using invariant culture.
 */
using System.Collections.Generic;
using UnityEngine;

using System.IO;

public class SettingsManager {

  private List<GlobalDataObject> _data;

  public SettingsManager()
  {
    _LoadDataSet();
  }

  public T GetValue<T>(string refName)
  {
    // Two-character \n sequences in stored text become real line breaks before conversion.
    string v = _GetSettingByRef(refName).value.Replace("\\n", "\n");
    return (T) System.Convert.ChangeType(v, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
  }

  public void updateValues()
  {
    _LoadDataSet();
  }

  private void _LoadDataSet()
  {
    string path = Application.persistentDataPath + "/global.json";
    string jsonString = File.ReadAllText(path);
    _data = JsonUtility.FromJson<GlobalDataWrapper>(jsonString).data;
  }

  private GlobalDataObject _GetSettingByRef(string refName)
  {
    for (int i = 0; i < _data.Count; i++) {
      if(_data[i].refName == refName) return _data[i];
    }
    Debug.Log("NO CMS SETTING VALUE FOR : " + refName);
    // Unknown keys yield a logged fallback object rather than null, so GetValue can still convert
    // a value.
    return new GlobalDataObject() { value = "999" };
  }
}
