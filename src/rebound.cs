using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class rebound : MonoBehaviour
{
    public float hangtime;
    public Rigidbody2D Rb;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(death());
        // The integer Random.Range gives x in -10..9. The min and max here are passed in
        // descending order.
        Rb.velocity = new Vector3(Random.Range(-10, 10), Random.Range(10, 0));
    }

    // Update is called once per frame
    void Update()
    {
        Rb.velocity = new Vector3(Rb.velocity.x, Rb.velocity.y);
    }

    /// <summary>
    /// Fragment lifetime follows hangtime in scaled time.
    /// </summary>
    IEnumerator death()
    {
        yield return new WaitForSeconds(hangtime);
        Destroy(gameObject);
        yield return null;
    }
}
