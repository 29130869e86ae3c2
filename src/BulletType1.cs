/*
 * Moves a spread projectile fired by one of two players, leaving dust while it moves fast. It is
 * destroyed on a wall, on a player hit, when its strength runs out, or when its lifetime coroutine
 * ends. Trigger hits lower its strength or flip its direction, and Update checks strength each
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletType1 : MonoBehaviour
{
    public Rigidbody2D Rb;
    public int player;
    public int rangeMax;
    public int rangeMin;
    public int speed;
    public int strength;
    public int damage;
    public GameObject dust;
    public GameObject blood;
    public GameObject chop;
    public GameObject rebound;

    // Start is called before the first frame update
    void Start()
    {
        if (player == 1)
        {
            // Player 1 fires to the right. The vertical speed comes from the integer overload of
            // Random.Range, which excludes its max, so rangeMin -4 and rangeMax 5 give a whole
            // number from -4 to 4.
            Rb.velocity = new Vector3(speed, Random.Range(rangeMin, rangeMax));
        }
        if (player == 2)
        {
             // Player 2 mirrors the shot to the left; any other player value leaves the velocity
             // unset.
             Rb.velocity = new Vector3(speed * (-1), Random.Range(rangeMin, rangeMax));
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
        if (col.tag == "wall")
        {
            Destroy(gameObject);
        }
        if (col.tag == "bullet")
        {
            strength = strength - 1;
        }
        if (col.tag == "sword")
        {
            // A sword hit costs two strength, so a strength-1 bullet drops to -1 and is removed by
            // the next checkStrength call in Update.
            strength = strength - 2;
            Instantiate(chop, transform.position, Quaternion.identity);
        }
        if (col.tag == "reflect")
        {
            Rb.velocity = new Vector2(Rb.velocity.x * (-1), Rb.velocity.y);
            Instantiate(chop, transform.position, Quaternion.identity);
        }
        if (col.tag == "Player")
        {
            if (player == 1)
            {
                GameObject m = Instantiate(blood, transform.position, Quaternion.identity);
                m.transform.localScale = new Vector3(-1, 1, 1);
                Destroy(gameObject);
                
            }
            if (player == 2)
            {
                GameObject m2 = Instantiate(blood, transform.position, Quaternion.identity);
                m2.transform.localScale = new Vector3(1, 1, 1);
                Destroy(gameObject);
            }
        }
    }

    void checkStrength()
    {
        if (strength <= 0)
        {
            Instantiate(rebound, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }

    IEnumerator lifetime()
    {
        // 100 waits of 0.05 s of unscaled time give at least about 5 s of life; dust appears only
        // while horizontal speed exceeds 2 in either direction.
        for (int i = 0; i < 100; i++)
        {
            if (Rb.velocity.x > 2 || Rb.velocity.x < -2)
            {
                Instantiate(dust, transform.position, Quaternion.identity);
            }
            yield return new WaitForSecondsRealtime(0.05f);
        }
        Destroy(gameObject);
        yield return null;
    }
}
