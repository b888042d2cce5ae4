using UnityEngine;

/// <summary>
/// Destroys its object delTime seconds after it starts, and when lookCam is set turns it every
/// frame to face the main camera.
/// </summary>
public class particle_del : MonoBehaviour
{
    public float delTime = 5f;
    public bool lookCam;
    void Start()
    {
        Destroy(this.gameObject, delTime);
    }

    void Update()
    {
        if (lookCam)
        {
            this.transform.LookAt(Camera.main.transform.position);
        }
    }
}
