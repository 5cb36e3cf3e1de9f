/*
 * Writes one value to PlayerPrefs under a key, choosing the setter from a type string, and then
 * calls PlayerPrefs.Save so each write is flushed. The delete methods remove one key or every
 * stored key.
 */
using UnityEngine;

public static class PlayerPrefsHandler 
{
    public static void SaveData(string name, object value, string type)
    {
        Console.LogMethod("SaveData", name, type);
        if (type == "string")
        {
            PlayerPrefs.SetString(name, value.ToString());
        }
        else if (type == "int")
        {
            // These casts unbox, so the value must be a boxed int here, or a boxed float in the
            // float branch. A long or a double throws InvalidCastException.
            PlayerPrefs.SetInt(name, (int)value);
        }
        else if (type == "bool")
        {
            PlayerPrefsXHandler.SetBool(name, System.Convert.ToBoolean(value));
        }
        else if (type == "float")
        {
            PlayerPrefs.SetFloat(name, (float)value);
        }
        else if (type == "stringArray")
        {
            // The "as" cast yields null for anything that is not a string[], so reading Length on
            // the next line would then throw.
            string[] stringarr = value as string[];
            Console.Log("stringArray", stringarr.Length);
            PlayerPrefsXHandler.SetStringArray(name, stringarr);
        }
        else if (type == "dictionary")
        {
        }
        if (type == "intArray")
        {
            PlayerPrefsXHandler.SetIntArray(name, value as int[]);
        }
        if (type == "boolArray")
        {
            PlayerPrefsXHandler.SetBoolArray(name, value as bool[]);
        }
        // A type string that matches no branch writes nothing, but Save still runs.
        PlayerPrefs.Save();
    }

    public static void DeleteData(string name)
    {
        Console.LogMethod("DeleteData", name);
        PlayerPrefs.DeleteKey(name);
    }

    public static void DeleteAllData()
    {
        Console.LogMethod("DeleteAllData");
        PlayerPrefs.DeleteAll();
    }
}
