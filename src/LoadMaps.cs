using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the map segment prefabs ahead of the map scene, one a frame.
/// </summary>
public class LoadMaps : MonoBehaviour
{
    public IEnumerator StartLoading()
    {
        // Part 1 is before the first threshold of mapLevelParts, each threshold starts one more.
        for (int part = 1; part <= GameSettings.mapLevelParts.Count + 1; part++)
        {
            Resources.Load<GameObject>(GameSettings.mapResourceMapSegment + part);
            yield return null;
        }
    }
}
