/*
 * A Unity component whose constructor, Start and Update are all empty, so it does nothing.
 */
using UnityEngine;

public class LevelSerializer : MonoBehaviour
{
    public LevelSerializer()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
