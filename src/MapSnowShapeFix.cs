/*
 * On engine version "5.6.4f1" only, sets the particle shape scale to (x, y, 0), with the object
 * deactivated during the change and reactivated afterward.
 */
using UnityEngine;

public class MapSnowShapeFix : MonoBehaviour
{
    public ParticleSystem particle;
    public float x;
    public float y;
	void Start () {
        if (Application.unityVersion.Equals("5.6.4f1"))
        {
            gameObject.SetActive(false);

            // ShapeModule is a struct, but it is an interface to the system, so setting scale on
            // this copy still changes the particle system.
            ParticleSystem.ShapeModule shapeModule = particle.shape;
            shapeModule.scale = new Vector3(x, y,0);

            gameObject.SetActive(true);
        }
    }

}
