/*
 * Places the fog overlay on the Halloween arena map: SetPostion snaps it to match the number of
 * opened chests, and MoveFog slides it to the position for the player's pumpkin state. The two
 * methods share the same target positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ArenaFogSlider : MonoBehaviour
{
    public RectTransform arenaFogObj;


    public void MoveFog()
    {
        // Only the second and third chest states move the fog; Complete and every other state
        // leave it where it is.
        switch (myUser.PumpkinState)
        {
            case PumpkinState.Complete:
                break;
            case PumpkinState.SecondChest:
                StartCoroutine(FogSlideCoroutine(new Vector3(1963, 47, 0)));                
                break;
            case PumpkinState.ThirdChest:
                StartCoroutine(FogSlideCoroutine(new Vector3(3755, 0, 0)));
                break;
            default:
                break;
        }
    }

    IEnumerator FogSlideCoroutine(Vector3 end)
    {
        Vector3 start = arenaFogObj.anchoredPosition;

        float _time = 3.5f;

        float elapsedTime = 0f;

        float t = 0f;

        while (elapsedTime < _time)
        {
            t = elapsedTime / _time;

            // The smoothstep factor t·t·(3−2t) eases the slide in and out over 3.5 seconds; for
            // example, t = 0.25 gives 0.15625 and t = 0.5 gives 0.5.
            arenaFogObj.anchoredPosition = Vector3.Lerp(start, end, t * t * (3f - 2f * t));

            elapsedTime += Time.deltaTime;

            yield return null;
        }
    }

    public void SetPostion()
    {
        // Two or more opened chests all use the farthest position.
        switch (ArenaTreasures.GetNumberOfOppenedTreasureChests())
        {
            case 0: 
                arenaFogObj.anchoredPosition = new Vector3(862, -19, 0);
                break;
            case 1:
                arenaFogObj.anchoredPosition = new Vector3(1963, 47, 0);
                break;
            default:
                arenaFogObj.anchoredPosition = new Vector3(3755, 0, 0);
                break;
        }
    }
}
