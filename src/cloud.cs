using UnityEngine;

public class cloud : MonoBehaviour
{
    Animator anim;
    int rand;
    Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        anim = gameObject.GetComponent<Animator>();
        rb = gameObject.GetComponent<Rigidbody2D>();
        // Integer Random.Range excludes 3, so the animator "type" is 0, 1 or 2.
        rand = Random.Range(0, 3);
        anim.SetInteger("type", rand);
        rb.velocity = new Vector2(Random.Range(1f, 1.4f), 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Clouds only drift in +x, so once past x = 13 they are removed.
        if(transform.position.x >= 13)
        {
            Destroy(gameObject);
        }
    }
}
