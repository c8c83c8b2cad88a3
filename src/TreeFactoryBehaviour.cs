using UnityEngine;

public class TreeFactoryBehaviour : MonoBehaviour
{
    public GameObject greenBugPrefab;

    // Start is called before the first frame update
    void Start()
    {
        // First bug after 15 seconds, then one every 15 seconds at the same fixed position until
        // this object is destroyed.
        InvokeRepeating("SpawnGreenBug", 15.0f, 15.0f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void SpawnGreenBug()
    {
        Instantiate(greenBugPrefab, new Vector3(0, -2.8f, 0), Quaternion.identity);
    }
}
