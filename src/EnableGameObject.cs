/*
 * Shows or hides one referenced object, and showing it also plays its particle system if it has
 * one.
 */
using UnityEngine;

public class EnableGameObject : MonoBehaviour
{
    public GameObject obj;

    public void enableObj()
    {
        obj.SetActive(true);
        ParticleSystem ps = obj.GetComponent<ParticleSystem>();
        if(ps){ps.Play();}
    }

    public void disableObj()
    {
        obj.SetActive(false);
    }
}
