/*
 * Builds a row of order icons from MetaData.cylevexOrderRequiredBalls, plays them in one by one,
 * then sends copies flying into the HUD. Start fills itemsRoot with one item per required ball
 * type. ShowWokaItems triggers each child's "play" animation in turn, then triggers "close" on
 * this object's own Animator. StartFlyingItems spawns up to five flying copies per type under the
 * HUD and hands every copy, and the original, to ChallangeItemAnim. ChallangeItemAnim finds each
 * icon's target slot from the name given here, minus its last character.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ChallangeAnim : MonoBehaviour {

	public GameObject prefabItem;
	public Transform itemsRoot;
	public GameObject particleText;

	// Use this for initialization
	void Start () {
		SetWokaOrderItems();
	}

	void SetWokaOrderItems()
	{
		// One item per dictionary entry: the key is the ball type and the value is the required
		// count shown on the label.
		foreach(var pair in MetaData.cylevexOrderRequiredBalls)
		{
			CreateItem(pair.Key, pair.Value, itemsRoot, new Vector3(0,0,0));
		}
	}

	public void ShowWokaItems()
	{
		StartCoroutine(ShowItems());
	}

	IEnumerator ShowItems()
	{
		foreach (Transform child in itemsRoot)
		{
			child.GetComponent<Animator>().SetTrigger("play");
			// Items start 0.2 s apart, so with three items "close" fires 1.6 s after the first
			// "play" (three 0.2 s waits plus 1 s).
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(1f);
		
		GetComponent<Animator>().SetTrigger("close");
	}

	GameObject CreateItem(string ballName, int amount, Transform parent, Vector3 position)
	{
		GameObject ball = Instantiate(prefabItem);
		ball.SetActive(true);
		ball.transform.SetParent(parent);
		ball.transform.position = position;

		// The first grandchild holds the ball Image and the second the count Text, and the later
		// code relies on this prefab layout.
		ball.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = TextureResources.instance.GetSpriteByBallType("ball_" + ballName);
		// SetParent keeps the world scale by default, so the local scale is forced back to one
		// after reparenting.
		ball.transform.localScale = new Vector3(1,1,1);
		
		ball.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "x" + amount;

		// The bare ball type is used as the name so StartFlyingItems can look the count up in
		// MetaData.
		ball.name = ballName;
		
		return ball;
	}

	public void StartFlyingItems()
	{
		// Getting all transforms from itemsRoot
		var itemsTransform = new System.Collections.Generic.List<Transform>();
		// The children are copied into a list first because the loop below reparents each one to
		// the HUD, which would change itemsRoot's children while iterating.
		foreach(Transform child in itemsRoot)
		{
			itemsTransform.Add(child);
		}

		for(int i = 0; i < itemsTransform.Count; i++)
		{
			int full_number = MetaData.cylevexOrderRequiredBalls[itemsTransform[i].name];
			int icons_number = full_number;
			// The number of flying icons is capped while the label keeps the real count: a type
			// needing 8 balls gets 5 icons.
			if(icons_number > 5)
				icons_number = 5;

			for(int j = 0; j < icons_number; j++)
			{
				var ball = CreateItem(itemsTransform[i].name, full_number, HUD.instance.transform, itemsTransform[i].position);
				// Copies get suffixes 1 to 5 and the original gets 0, so each suffix stays one
				// digit and ChallangeItemAnim can strip exactly one character to find the HUD
				// slot.
				ball.name = "ball_" + itemsTransform[i].name + (j+1);

				// Hide number text
				ball.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
				ball.GetComponent<Animator>().SetTrigger("idle");

				// Delay is j times a random 0.05 to 0.13 s, so copy 0 leaves at once and copy 4
				// waits 0.2 to 0.52 s.
				ball.GetComponent<ChallangeItemAnim>().StartFly(j*GetRandomDelayTime());
			}

			itemsTransform[i].SetParent(HUD.instance.transform);
			itemsTransform[i].name = "ball_" + itemsTransform[i].name + "0";
			// Hide number text
			itemsTransform[i].transform.GetChild(0).GetChild(1).gameObject.SetActive(false);

			itemsTransform[i].GetComponent<ChallangeItemAnim>().StartFly(0);

			Destroy(itemsTransform[i].gameObject);
		}
	}

	float GetRandomDelayTime()
	{
		return UnityEngine.Random.Range(0.05f, 0.13f);
	}

	public void DestroyChallange()
	{
		Main.instance.PlayStartAnimation();
		Destroy(gameObject);
	}

	public void animPlayParticle(){
		particleText.SetActive (true);
		SingletoneFXManager.instance.PlayVO ("vo_challenge");
	}
}
