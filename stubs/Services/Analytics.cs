// Stand-in for the analytics services (LANRIDORFlurry, GBNFlurry): each records and prints the
// events it is given and sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour
{
    public List<string> events = new List<string>();

    public void pSetEventKeyVal(string key, string value) { Record(events, key + ": " + value); }
    public void pSetEventStr(string name) { Record(events, name); }

    internal static void Record(List<string> events, string e)
    {
        events.Add(e);
        Debug.Log("Analytics event (not sent): " + e);
    }
}

public class GBNFlurry : MonoBehaviour
{
    public List<string> events = new List<string>();

    public void pSetEventKeyVal(string key, string value) { LANRIDORFlurry.Record(events, key + ": " + value); }
    public void pSetEventStr(string name) { LANRIDORFlurry.Record(events, name); }
}
