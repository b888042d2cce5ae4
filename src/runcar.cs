using UnityEngine;

public class runcar : MonoBehaviour
{
    public GameObject cars;
    // Use this for initialization
    void Start()
    {
        // SendMessage reaches WoodCar's private run1 method.
        cars.SendMessage("run1");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
