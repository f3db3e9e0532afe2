/*
 * Only LogerData is marked Serializable; CountryInfo holds a single countryCode string.
 */
using System;

[Serializable]
public class LogerData {

    public string url;

    public string uId;
}
public class CountryInfo
{
    public string countryCode;
}
