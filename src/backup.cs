/*
 * Drives one samurai fighter: each of four keys per player starts a move coroutine that locks
 * input, plays an animation, and fires projectiles or opens a block window before returning to
 * idle. A focus value rises with each move and shapes the projectiles. It is clamped to 0..5 and
 * copied into the FightManager every frame, and drains by one for every 0.45 s spent idle.
 * Projectile trigger hits subtract their damage from this player's HP in the FightManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class backup : MonoBehaviour
{
    public int Player;
    public FightManager fm;
    public AudioSource breath;
    public AudioSource block;

    /// <summary>
    /// Settimer can leave this at -1 until the next frame's setFocus clamps it back to 0.
    /// </summary>
    public int focus;

    private KeyCode move1;
    private KeyCode move2;
    private KeyCode move3;
    private KeyCode move4;

    public GameObject timer;

    /// <summary>
    /// Seconds counted toward the next idle focus drain; each move adds 1 to it, so the first idle
    /// frame restarts the countdown.
    /// </summary>
    private float time;

    private bool canAct;
    public GameObject bullet1;
    public GameObject bullet2;
    public GameObject bullet3;
    public BoxCollider2D blockBox;
    public Transform shootPoint;
    public Transform shootPoint2;
    public Transform shootPoint3;
    public Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        fm = GameObject.Find("Fight Manager").GetComponent<FightManager>();
        canAct = true;
        blockBox.enabled = false;
        focus = 0;
        setControls();
        setDirection();
        if (Player == 1)
        {
            timer = GameObject.Find("Timer1");
        }
        if(Player == 2)
        {
            timer = GameObject.Find("Timer2");
        }
    }

    // Update is called once per frame
    void Update()
    {
        runMoves();
        setFocus();
        Settimer();
    }

    void runMoves()
    {
        // StartCoroutine runs an Action up to its first yield at once, so canAct is already false
        // for the later checks. Only the first pressed key in move1..move4 order starts a move in
        // a given frame.
        if (Input.GetKeyDown(move1) && canAct)
        {
            StartCoroutine(Action1());
        }if(Input.GetKeyDown(move2) && canAct)
        {
            StartCoroutine(Action2());
        }if(Input.GetKeyDown(move3) && canAct)
        {
            StartCoroutine(Action3());
        }if(Input.GetKeyDown(move4) && canAct)
        {
            StartCoroutine(Action4());
        }
    }

    IEnumerator Action1()
    {
        canAct = false;
        anim.Play("Samurai(5,1)", 0);
        yield return new WaitForSecondsRealtime(0.4f);
        GameObject bullet = Instantiate(bullet1, shootPoint.position, Quaternion.identity);

        bullet.GetComponent<BulletType2>().player = Player;
        // Focus slows the shot: focus 0 gives speed 40 and focus 5 gives 25.
        bullet.GetComponent<BulletType2>().speed = 40 - (focus * 3);
        bullet.GetComponent<BulletType2>().strength = 2;
        bullet.GetComponent<BulletType2>().damage = 2;
        
        focus++;
        time++;
        

        // Waits out the rest of the current clip, subtracting the 0.4 s already spent before the
        // shot.
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.4f);
        anim.Play("Samurai(idle)", 0);
        canAct = true;
        yield return null;
    }

    IEnumerator Action2()
    {
        canAct = false;
        anim.Play("Samurai(5,2)", 0);
        yield return new WaitForSecondsRealtime(0.5f);
        GameObject bullet = Instantiate(bullet2, shootPoint.position, Quaternion.identity);

        bullet.GetComponent<BulletType2>().player = Player;
        bullet.GetComponent<BulletType2>().speed = 15;
        // Higher focus makes this slow shot weaker: focus 3 gives strength 7.
        bullet.GetComponent<BulletType2>().strength = 10 - focus;
        bullet.GetComponent<BulletType2>().damage = 0;

        focus++;
        

        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.5f);
        time++;
        anim.Play("Samurai(idle)", 0);
        canAct = true;
        yield return null;
    }
    IEnumerator Action3()
    {
        canAct = false;
        anim.Play("Samurai(5,3)", 0);
        block.Play();
        yield return new WaitForSecondsRealtime(0.25f);
        // The block collider is active from 0.25 s to 0.65 s into the move, and the final wait
        // subtracts those 0.65 s.
        blockBox.enabled = true;
        focus++;
        yield return new WaitForSecondsRealtime(0.4f);
        blockBox.enabled = false;

        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.65f);
        time++;
        anim.Play("Samurai(idle)", 0);
        canAct = true;
        yield return null;
    }
    IEnumerator Action4()
    {
        canAct = false;
        anim.Play("Samurai(5)", 0);
        yield return new WaitForSecondsRealtime(0.3f);
        // Fires six spread bullets 0.07 s of scaled time apart, four from shootPoint2 and two from
        // shootPoint3. With the 0.3 s windup this takes about 0.72 s, which the final wait
        // subtracts as 0.7.
        for(int i = 0; i < 6; i++)
        {
            if(i < 4)
            {
                GameObject bullet = Instantiate(bullet3, shootPoint2.position, Quaternion.identity);

                bullet.GetComponent<BulletType1>().player = Player;
                bullet.GetComponent<BulletType1>().speed = 12;
                // Focus widens the vertical spread: focus 2 gives rangeMin -4 and rangeMax 5.
                bullet.GetComponent<BulletType1>().rangeMax = 3 + focus;
                bullet.GetComponent<BulletType1>().rangeMin = -2 - focus;
                bullet.GetComponent<BulletType1>().strength = 1;
                bullet.GetComponent<BulletType1>().damage = 1;
            }
            else if(i >= 4)
            {
                GameObject bullet = Instantiate(bullet3, shootPoint3.position, Quaternion.identity);

                bullet.GetComponent<BulletType1>().player = Player;
                bullet.GetComponent<BulletType1>().speed = 12;
                bullet.GetComponent<BulletType1>().rangeMax = 3 + focus;
                bullet.GetComponent<BulletType1>().rangeMin = -2 - focus;
                bullet.GetComponent<BulletType1>().strength = 1;
                bullet.GetComponent<BulletType1>().damage = 1;
            }
            yield return new WaitForSeconds(0.07f);
        }

        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.7f);
        time++;
        focus++;
        anim.Play("Samurai(idle)", 0);
        canAct = true;
        yield return null;
    }

    void setControls()
    {
        if(Player == 1)
        {
            move1 = KeyCode.D;
            move2 = KeyCode.W;
            move3 = KeyCode.A;
            move4 = KeyCode.S;
        }
        if(Player == 2)
        {
            // For player 2, move1 and move3 use the opposite directions from player 1's D and A.
            // Any other Player value leaves every key at KeyCode.None, so no move can start.
            move1 = KeyCode.LeftArrow;
            move2 = KeyCode.UpArrow;
            move3 = KeyCode.RightArrow;
            move4 = KeyCode.DownArrow;
        }
    }

    void setFocus()
    {
        if(focus > 5)
        {
            focus = 5;
        }if(focus < 0)
        {
            focus = 0;
        }
        // Only the clamped value is published, so the FightManager gets focus within 0..5 from
        // this code.
        if(Player == 1)
        {
            fm.P1Focus = focus;
        }
        if(Player == 2)
        {
            fm.P2Focus = focus;
        }
    }

    void setDirection()
    {
        if(Player == 2)
        {
            this.gameObject.transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    void Settimer()
    {
        time += Time.deltaTime;
        if(canAct == true)
        {
            timer.SetActive(true);
            // A value above 0.6, such as after a move adds 1, is reset instead of draining focus;
            // otherwise each 0.45 s of idle time costs one focus.
            if (time > 0.6f)
            {
                time = 0f;
            }
            if(time >= 0.45f)
            {
                focus--;
                time = 0f;
            }
        }
        else
        {
            // While a move runs the timer object is hidden, though time still accumulates.
            timer.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "bullet")
        {
            if (Player == 1)
            {
                // Tag bullet reads damage from BulletType1 and tag sword reads it from
                // BulletType2, so a collider with either tag needs the matching component.
                fm.P1HP = fm.P1HP - col.GetComponent<BulletType1>().damage;
            }
            if (Player == 2)
            {
                fm.P2HP = fm.P2HP - col.GetComponent<BulletType1>().damage;
            }
        }
        if (col.tag == "sword")
        {
            if (Player == 1)
            {
                fm.P1HP = fm.P1HP - col.GetComponent<BulletType2>().damage;
            }
            if (Player == 2)
            {
                fm.P2HP = fm.P2HP - col.GetComponent<BulletType2>().damage;
            }
        }
    }
}
