/*
 * Controls one samurai fighter for player 1 or 2, with the same one-action-at-a-time loop as the
 * pirate but no ammo. Each of its four actions raises focus. They are a BulletType2 shot that
 * slows at high focus, a zero-damage BulletType2 shot whose strength falls with focus, a timed
 * block box, and a six-shot volley whose range widens with focus. Every frame it clamps focus to
 * 0–5, copies it to the fight manager and drains it while idle. Bullet and sword triggers reduce
 * this side's HP in the manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Samurai : MonoBehaviour
{

    public int Player;
    public FightManager fm;
    public AudioSource breath;
    public AudioSource block;
    public int focus = 0;
    /// <summary>
    /// Only four moves. Character id 5 has no ammo, so the manager's HUD shows "!!!" for it.
    /// </summary>
    string move1, move2, move3, move4;
    public GameObject timer;
    float time;
    bool canAct;
    public GameObject bullet1;
    public GameObject bullet2;
    public GameObject bullet3;
    public BoxCollider2D blockBox;
    public Transform shootPoint;
    public Transform shootPoint2;
    public Transform shootPoint3;
    public Animator anim;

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
        if (Player == 2)
        {
            timer = GameObject.Find("Timer2");
        }
    }


    void Update()
    {
        runMoves();
        setFocus();
        Settimer();
    }

    void runMoves()
    {
        // Each action clears canAct before its first yield, so at most one starts per frame.
        if (Input.GetButtonDown(move1) && canAct)
        {
            StartCoroutine(Action1());
        }
        if (Input.GetButtonDown(move2) && canAct)
        {
            StartCoroutine(Action2());
        }
        if (Input.GetButtonDown(move3) && canAct)
        {
            StartCoroutine(Action3());
        }
        if (Input.GetButtonDown(move4) && canAct)
        {
            StartCoroutine(Action4());
        }

    }

    IEnumerator Action1()
    {
        canAct = false;
        anim.Play("Samurai(5,1)");
        yield return new WaitForSecondsRealtime(0.4f);
        GameObject bullet = Instantiate(bullet1, shootPoint.position, Quaternion.identity);
        bullet.GetComponent<BulletType2>().player = Player;
        // Faster at low focus: focus 0 gives 40, focus 5 gives 25.
        bullet.GetComponent<BulletType2>().speed = 40 - focus * 3;
        bullet.GetComponent<BulletType2>().strength = 2;
        bullet.GetComponent<BulletType2>().damage = 2;

        focus += 1;
        // Added before the wait, so the idle timer resets as soon as the action ends.
        time++;
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.4f);
        anim.Play("Samurai(idle)");
        canAct = true;
        yield return null;
    }
    IEnumerator Action2()
    {
        canAct = false;
        anim.Play("Samurai(5,2)");
        yield return new WaitForSecondsRealtime(0.5f);
        GameObject bullet = Instantiate(bullet2, shootPoint.position, Quaternion.identity);
        bullet.GetComponent<BulletType2>().player = Player;
        bullet.GetComponent<BulletType2>().speed = 15;
        // Deals no damage. Strength falls from 10 at focus 0 to 5 at focus 5.
        bullet.GetComponent<BulletType2>().strength = 10-focus;
        bullet.GetComponent<BulletType2>().damage = 0;
        focus += 1;

        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.5f);
        time++;
        anim.Play("Samurai(idle)");
        canAct = true;
        yield return null;
    }
    IEnumerator Action3()
    {
        canAct = false;
        anim.Play("Samurai(5,3)");
        block.Play();
        yield return new WaitForSecondsRealtime(0.25f);
        // The block window opens 0.25s in and closes at 0.65s. The last wait subtracts 0.65 so the
        // action spans the clip.
        blockBox.enabled = true;
        focus += 1;
        yield return new WaitForSecondsRealtime(0.4f);
        blockBox.enabled = false;
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.65f);
        time++;
        anim.Play("Samurai(idle)");
        canAct = true;
        yield return null;
    }

    IEnumerator Action4()
    {
        canAct = false;
        anim.Play("Samurai(5)");
        yield return new WaitForSecondsRealtime(0.3f);

        // Six shots 0.07s apart in scaled time, unlike the real-time waits elsewhere. The first
        // four come from shootPoint2 and the last two from shootPoint3. The opening 0.3s plus six
        // gaps of 0.07s gives 0.72s, close to the 0.7 subtracted afterwards.
        for(int i = 0;i < 6;i++)
        {
            if(i < 4)
            {
            GameObject bullet = Instantiate(bullet3, shootPoint2.position, Quaternion.identity);
                bullet.GetComponent<BulletType1>().player = Player;
                bullet.GetComponent<BulletType1>().speed = 12;
                // Range widens with focus on both sides: focus 1 gives -3 to 4.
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
        // Focus cannot decay while canAct is false, so every shot in the volley uses the focus the
        // action began with; the increase comes only after.
        focus += 1;
        anim.Play("Samurai(idle)");
        canAct = true;
        yield return null;
    }

    void setControls()
    {
        if (Player == 1)
        {
            move1 = "P1move1";
            move2 = "P1move2";
            move3 = "P1move3";
            move4 = "P1move4";
        }
        if (Player == 2)
        {
            // Player 2's move1 and move3 axes are swapped relative to player 1, alongside the
            // mirrored scale from setDirection.
            move1 = "P2move3";
            move2 = "P2move2";
            move3 = "P2move1";
            move4 = "P2move4";
        }
    }

    void setFocus()
    {
        // Clamps focus to 0–5 before publishing it to the manager.
        if (focus > 5)
        {
            focus = 5;
        }
        if(focus < 0)
        {
            focus = 0;
        }
        if (Player == 1)
        {
            fm.P1Focus = focus;
        }
        if (Player == 2)
        {
            fm.P2Focus = focus;
        }
    }

    void setDirection()
    {
        if(Player == 2)
        {
            gameObject.transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    void Settimer()
    {
        time += Time.deltaTime;
        if (canAct == true)
        {
            timer.SetActive(true);
            if (time > 0.6f)
            {
                time = 0;
            }
            // Outside actions, focus drains one point per 0.45s of idle time. The reset above 0.6
            // absorbs the +1 that actions add to time.
            if (time >= 0.45f)
            {
                focus--;
                time = 0;
            }
        }
        else
        {
            timer.SetActive(false);
        }
    }


    void OnTriggerEnter2D(Collider2D col)
    {
        // Damage comes from the colliding projectile's own component; HP may fall below zero,
        // which ends the match in FightManager.
        if (col.tag == "bullet")
        {
            if (Player == 1)
            {
                fm.P1HP -= col.GetComponent<BulletType1>().damage;
            }
            if (Player == 2)
            {
                fm.P2HP -= col.GetComponent<BulletType1>().damage;
            }
        }
        if (col.tag == "sword")
        {
            if (Player == 1)
            {
                fm.P1HP -= col.GetComponent<BulletType2>().damage;
            }
            if (Player == 2)
            {
                fm.P2HP -= col.GetComponent<BulletType2>().damage;
            }
        }
    }
}
