/// <summary>
/// Holds a code, name and generic flag (false by default).
/// </summary>
public class EventPreset {
  public string code;
  public string name;
  public bool isGeneric;

  public EventPreset(string c, string n, bool g = false)
  {
    code = c;
    name = n;
    isGeneric = g;
  }
}
