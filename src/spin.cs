using UnityEngine;

public class spin : MonoBehaviour
{
    public Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Reset every frame so the spin stays constant despite drag or collisions.
        rb.angularVelocity = 250;
    }
}
