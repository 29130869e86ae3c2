/*
 * Moves a straight horizontal projectile for one of two players and destroys it on a sword, wall
 * or player hit, at zero strength, or when its lifetime ends. The danger flag alone decides
 * whether it leaves dust while fast and blood where it strikes a player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletType2 : MonoBehaviour
{
    public Rigidbody2D Rb;
    public int player;
    public int speed;
    public int strength;
    public int damage;
    public Transform point;

    public GameObject blood;
    public GameObject dust;
    public bool danger;
    // Start is called before the first frame update
    void Start()
    {
        if(player == 1)
        {
            Rb.velocity = new Vector3(speed, 0);
        }if(player == 2)
        {
            Rb.velocity = new Vector3(speed * (-1), 0);
        }
        StartCoroutine(lifetime());
    }

    // Update is called once per frame
    void Update()
    {
        Rb.velocity = new Vector3(Rb.velocity.x, Rb.velocity.y);
        checkStrength();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == "bullet")
        {
            strength = strength - 1;
        }
       if (col.tag == "sword")
        {
            Destroy(gameObject);
        }
        if (col.tag == "reflect")
        {
            // A reflect hit reverses the horizontal direction and also clears any vertical speed.
            Rb.velocity = new Vector2(Rb.velocity.x * (-1), 0);
        }
        if(col.tag == "wall")
        {
            Destroy(gameObject);
        }
        if (col.tag == "Player")
        {
            if (danger)
            {
                // Blood appears at point rather than at the bullet's own position, and the bullet
                // is destroyed on a player hit either way.
                Instantiate(blood, point.position, Quaternion.identity);
            }
                Destroy(gameObject);
        }
    }

    void checkStrength()
    {
        if(strength <= 0)
        {
            Destroy(gameObject);
        }
    }

    IEnumerator lifetime()
    {
        // 500 waits of 0.01 s of unscaled time last at least 5 s, and longer at frame rates under
        // 100, since each wait resumes on a frame.
        for (int i = 0; i < 500; i++)
        {
            if(danger == true)
            {
                if (Rb.velocity.x > 2 || Rb.velocity.x < -2)
                {
                    Instantiate(dust, transform.position, Quaternion.identity);
                }
            }
            yield return new WaitForSecondsRealtime(0.01f);
        }
        Destroy(gameObject);
        yield return null;
    }
}
