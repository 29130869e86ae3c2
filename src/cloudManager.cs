using UnityEngine;

public class cloudManager : MonoBehaviour
{
    public GameObject cloud;
    public float Rate;
    private float timer;
    // Start is called before the first frame update
    void Start()
    {
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= Rate)
        {
            // Spawn height varies from -1 to 2.5 around the manager's position.
            Instantiate(cloud, new Vector3(transform.position.x, transform.position.y + Random.Range(-1f, 2.5f), 0), Quaternion.identity);
            // Resetting to 0 rather than subtracting Rate drops the overshoot, so spawns drift
            // slightly slower than Rate.
            timer = 0;
        }
    }
}
