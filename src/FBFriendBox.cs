/*
 * Polls roughly once per second until the assigned FBUser reports its image loaded, then puts that
 * picture on this box's nested Image and stops polling.
 */
using UnityEngine;
using UnityEngine.UI;

public class FBFriendBox : MonoBehaviour {

    float timer;
    bool isImgLoaded = false;

    public FBUser friend;
	// Use this for initialization
	void Start () {
        timer = 0.0f;
        CheckIsImageLoaded();
	}

    // Update is called once per frame
    void Update()
    {
        if (isImgLoaded == false)
        {
       

            if (timer > 1.0f)
                {
                CheckIsImageLoaded();
                timer = 0.0f;
                }
            timer += Time.deltaTime;
        }
    }

    void CheckIsImageLoaded()
    {



        if (friend != null && friend.isImageLoaded == true)
        {
            isImgLoaded = true;
            // The Image sits on the first child of the first child.
            this.gameObject.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = friend.ProfilePictureSprite;
        }

    }
}
