/*
 * On start, the Start coroutine fetches a geolocation lookup over HTTP with WWW, waits for it, and
 * parses the response text with JsonUtility into a local GeoDataObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class GeoDataObjectxx
{
    public const string SuccessResult = "success";
    public string status;
    public string country;
    public string countryCode;
}

public class GeoData : MonoBehaviour
{
    private IEnumerator Start()
    {
        //Send request
        WWW www = new WWW("http://ip-api.com/json");
        yield return www;

        GeoDataObject data = JsonUtility.FromJson<GeoDataObject>(www.text);
    }

    void Update()
    {

    }
}
