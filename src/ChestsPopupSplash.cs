/*
 * Plays the splash in which bronze, silver and gold chests slide from the popup onto the map or
 * arena. OnEnable shows arena or non-arena chest art by scene name and builds three slide
 * coroutines for chest indices 0, 1 and 2, which SlideBronzeChest, SlideSilverChest and
 * SlideGoldChest start. Each slide eases its chest toward the chest's level button, hides it, and
 * reveals the matching chest on the map or arena; the bronze slide then opens the next screen and
 * destroys this splash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Priverio.WokaDB;
using UnityEngine.SceneManagement;

using System;


public class ChestsPopupSplash : MonoBehaviour {

    public Vector3[] chestsCoord;

    public GameObject[] chestShineArray;

    public GameObject bronzeChestRoot;
    public GameObject silverChestRoot;
    public GameObject goldChestRoot;

    //Sets of opened chests
    public GameObject arenaGold;
    public GameObject arenaSilver;
    public GameObject arenaBronze;

    public GameObject NonArenaGold;
    public GameObject NonArenaSilver;
    public GameObject NonArenaBronze;

    //coroutines
    private IEnumerator bronzeChestSlide;
    private IEnumerator silverChestSlide;
    private IEnumerator goldChestSlide;
    
    public double _pomeraj;
    /// <summary>
    /// Arena art is chosen by the active scene name, while the slides below check
    /// SceneArena.inArenaFlag. In the arena the shine effects are also turned off.
    /// </summary>
    private void OnEnable()
    {
        if (SceneManager.GetActiveScene().name == "SceneArena")
        {
            arenaGold.gameObject.SetActive(true);
            arenaSilver.gameObject.SetActive(true);
            arenaBronze.gameObject.SetActive(true);
            NonArenaGold.gameObject.SetActive(false);
            NonArenaSilver.gameObject.SetActive(false);
            NonArenaBronze.gameObject.SetActive(false);
            for (int i = 0; i < chestShineArray.Length; ++i)
            {
                chestShineArray[i].SetActive(false);
            }
        }
        else
        {
            arenaGold.gameObject.SetActive(false);
            arenaSilver.gameObject.SetActive(false);
            arenaBronze.gameObject.SetActive(false);
            NonArenaGold.gameObject.SetActive(true);
            NonArenaSilver.gameObject.SetActive(true);
            NonArenaBronze.gameObject.SetActive(true);
        }
        // New iterators are made on each enable; each can be started once, since a finished
        // iterator has nothing left to run.
        bronzeChestSlide = SlideChestOnToMap(bronzeChestRoot, 0);
        silverChestSlide = SlideChestOnToMap(silverChestRoot, 1);
        goldChestSlide = SlideChestOnToMap(goldChestRoot, 2);
    }

    public void SlideBronzeChest()
    {
        StartCoroutine(bronzeChestSlide);
    }

    public void SlideSilverChest()
    {
        StartCoroutine(silverChestSlide);
    }

    public void SlideGoldChest()
    {
        StartCoroutine(goldChestSlide);
    }

    IEnumerator SlideChestOnToMap(GameObject chest, int chestIndex)
    {
        // This is the chest's own transform, so each Lerp starts from where the last frame left
        // it: a step covers the fraction _pomeraj of the remaining gap, which gives an easing
        // move.
        Transform currentChestTransform = chest.transform;

        float _elapsedTime = 0f;
        float _time = 1f;

        Vector3 chestCoorinate = new Vector3();
        if (SceneArena.inArenaFlag)
        {

            chestCoorinate = SetTreasureChestsAnimation(myUser.arena.arenaChests.chests[chestIndex].level);
        }
        else
        {
            chestCoorinate = SetTreasureChestsAnimation(myUser.TreasureChests.chests[chestIndex].level);
        }

        // The loop exits once _pomeraj, elapsed time over one second rounded to two places,
        // reaches 0.35, so the slide lasts about 0.35 seconds and the chest stops short of its
        // target before it is hidden.
        while (_elapsedTime <= _time)
        {
            double _pomeraj;
            // A zero target means the chest's level button is not in the current map part, so the
            // chest slides right toward x 900 without shrinking.
            if (chestCoorinate == Vector3.zero)
            {
                CylevexDebug.Log("chestCoorinate == Vector3.zero");
                _pomeraj = Math.Round(_elapsedTime / _time, 2);
                chest.transform.position = Vector3.Lerp(currentChestTransform.position, new Vector3(900f, currentChestTransform.position.y, 0f), (float)_pomeraj);
                _elapsedTime += Time.deltaTime;
                Debug.Log(chest + "Lost chest!");
            }
            else
            {
                CylevexDebug.Log("chestCoorinate != Vector3.zero");
                 _pomeraj = Math.Round(_elapsedTime / _time, 2);
                chest.transform.position = Vector3.Lerp(currentChestTransform.position, new Vector3(chestCoorinate.x, chestCoorinate.y, chestCoorinate.z), (float)_pomeraj);
                chest.transform.localScale = Vector3.Lerp(currentChestTransform.localScale, new Vector3(0f, 0f, 0f), (float)_pomeraj);
                _elapsedTime += Time.deltaTime;
            }
            if (_pomeraj >= 0.35f)
            {
                break;
            }

            yield return null;

        }
        CylevexDebug.Log(chest+"Done!");

        chest.SetActive(false);

        GameObject mapChest = null;
        if (SceneArena.inArenaFlag)
        {
            mapChest = SceneArena._instance.chestsList[chestIndex].gameObject;
        }
        else
        {
            mapChest = Map._instance.chests[chestIndex].gameObject;
        }
        mapChest.SetActive(true);
        mapChest.transform.GetChild(0).gameObject.GetComponent<Animator>().Play("TreasureChestMapAnimation");
        // Only the bronze slide waits one second, then starts the next screen and destroys this
        // object, which also ends any of its slides still running.
        if(chestIndex == 0)
        {
            yield return new WaitForSeconds(1f);
            if (SceneArena.inArenaFlag)
            {
                if (myUser.arena.arenaMode == Arena.ArenaMode.HALLOWEEN)
                {
                    SingletonePopupMain.Instance.ShowHalloweenHowToPopup();
                }
                else
                {
                    SceneArena._instance.LoadLevel(0);
                }
            }
            else
            {
                SingletonePopupMain.Instance.ShowTreasureChestsPopup(0, false, 0, false);
            }
            Destroy(this.gameObject);
        }
    }

    public Vector3 SetTreasureChestsAnimation(int level)
    {
        if (SceneArena.inArenaFlag)
        {
            return GetChestInArena(level);
        }
        return GetChestInMap(level);

    }

    /// <summary>
    /// level is one-based, hence level - 1 into buttonsArena.
    /// </summary>
    private Vector3 GetChestInArena(int level)
    {
        return SceneArena._instance.buttonsArena[level - 1].gameObject.transform.position;
    }
    /// <summary>
    /// Returns the level button's position only when the level's map part matches the current one;
    /// otherwise it returns Vector3.zero, which the slide treats as off-map.
    /// </summary>
    private Vector3 GetChestInMap(int level)
    {
        int curMapPart;
        int levelMapPart;

        curMapPart = Map._instance.GetCurrentMapPart(0);
        levelMapPart = Treasures.GetMapPart(level);

        if (levelMapPart == curMapPart)
        {
            return Map._instance.buttonsMap[level - 1].gameObject.transform.position;
        }
        return Vector3.zero;
    }



}
