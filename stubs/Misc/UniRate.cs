// Stand-in for the UniRate add-on: no store page to open here; it counts events and says when it
// would ask the store.
using UnityEngine;

public class UniRate
{
    public static readonly UniRate Instance = new UniRate();
    public int EventCount;
    public void LogEvent(bool canPromptForRating) { EventCount++; }
    public void RateIfNetworkAvailable() => Debug.Log("UniRate: no network store here, the rating page is not opened");
}
