/*
 * Controls one pirate fighter for player 1 or 2. It finds the fight manager and maps its inputs;
 * each frame it may start one action coroutine, reports ammo and clamped focus to the manager, and
 * runs the idle focus decay. The actions are two shots that spend ammo and raise focus, a brief
 * reflect box, a reload, and a drink that heals less at higher focus. Focus climbs while acting
 * and drains while idle, and it widens shot ranges. Incoming bullet and sword triggers subtract
 * their damage from this side's HP in the manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pirate : MonoBehaviour
{
    public int Player;
    public FightManager fm;
    public AudioSource reload;
    public AudioSource block;
    public AudioSource reflect;
    public AudioSource drink;
    public int ammo;
    public int focus = 0;
    public int maxAmmo;
    int hp;
    /// <summary>
    /// Idle clock for focus decay. Most actions add 1 to it, so the first idle frame afterwards
    /// resets it to zero and the decay restarts.
    /// </summary>
    float time;
    public GameObject timer;
    /// <summary>
    /// Axis names filled by setControls. runMoves binds move4 to Action5 and move5 to Action4.
    /// </summary>
    string move1, move2, move3, move4, move5;
    bool canAct;
    public GameObject bullet1;
    public GameObject bullet2;
    public Transform shootPoint1;
    public Transform shootPoint2;
    public BoxCollider2D blockBox;
    public Animator anim;

    void Start()
    {
        fm = GameObject.Find("Fight Manager").GetComponent<FightManager>();
        canAct = true;
        ammo = maxAmmo;
        focus = 0;
        setControls();
        setDirection();
        blockBox.enabled = false;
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
        tellammo();
        setFocus();
        Settimer();
    }

    void runMoves()
    {
        // Each coroutine clears canAct before its first yield. So even if several buttons go down
        // in one frame, only the first matching action starts, and input during an action is
        // dropped.
        if (Input.GetButtonDown(move1) && canAct && ammo >= 1)
        {
            StartCoroutine(Action1());
        }
        if (Input.GetButtonDown(move2) && canAct && ammo >= 1)
        {
            StartCoroutine(Action2());
        }
        if (Input.GetButtonDown(move3) && canAct)
        {
            StartCoroutine(Action3());
        }
        if (Input.GetButtonDown(move5) && canAct)
        {
            StartCoroutine(Action4());
        }
        if (Input.GetButtonDown(move4) && canAct)
        {
            StartCoroutine(Action5());
        }
    }
    void tellammo()
    {
        if (Player == 1)
        {
            // Mirrored into the manager every frame for the HUD ammo text and the reload marker.
            fm.P1ammo = ammo;
        }
        if (Player == 2)
        {
            fm.P2ammo = ammo;
        }
    }

    IEnumerator Action1()
    {
        canAct = false;
        anim.Play("piratemove1");
        // The bullet appears 0.3s into the clip, and the second wait subtracts that 0.3s, so the
        // whole action spans the clip's length.
        yield return new WaitForSecondsRealtime(0.3f);
        GameObject bullet = Instantiate(bullet1, shootPoint2.position, Quaternion.identity);
        bullet.GetComponent<BulletType1>().player = Player;
        bullet.GetComponent<BulletType1>().speed = 35;
        // Range grows with focus: focus 2 gives -2 to 2, focus 0 gives 0 to 0.
        bullet.GetComponent<BulletType1>().rangeMax = focus;
        bullet.GetComponent<BulletType1>().rangeMin = 0 - focus;
        bullet.GetComponent<BulletType1>().strength = 1;
        bullet.GetComponent<BulletType1>().damage = 1;
        ammo -= 1;
        focus += 1;
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.3f);
        time++;
        anim.Play("pirate(idle)");
        canAct = true;
        yield return null;
    }

    IEnumerator Action2()
    {
        canAct = false;
        anim.Play("piratemove2");
        yield return new WaitForSecondsRealtime(0.4f);
        GameObject bullet = Instantiate(bullet2, shootPoint1.position, Quaternion.identity);
        bullet.GetComponent<BulletType1>().player = Player;
        bullet.GetComponent<BulletType1>().speed = 18;
        // Heavier shot whose range runs from 5 up to 6 plus focus, so focus 3 gives 5 to 9.
        bullet.GetComponent<BulletType1>().rangeMax = 6 + focus;
        bullet.GetComponent<BulletType1>().rangeMin = 5;
        bullet.GetComponent<BulletType1>().strength = 3;
        bullet.GetComponent<BulletType1>().damage = 5;
        focus += 1;
        ammo -= 1;
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.4f);
        time++;
        anim.Play("pirate(idle)");
        canAct = true;
        yield return null;
    }


    IEnumerator Action3()
    {
        canAct = false;
        anim.Play("piratemove3");
        reflect.Play();
        // The reflect box stays open for only 0.1s of the clip.
        blockBox.enabled = true;
        yield return new WaitForSecondsRealtime(0.1f);

        blockBox.enabled = false;
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.1f);
        time++;
        anim.Play("pirate(idle)");
        canAct = true;
        yield return null;
    }
    IEnumerator Action4()
    {
        canAct = false;
        anim.Play("piratemove4");
        reload.Play();
        yield return new WaitForSecondsRealtime(0.1f);
        // The refill lands 0.1s in. This action leaves focus and time unchanged.
        ammo = maxAmmo;
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.1f);
        anim.Play("pirate(idle)");
        canAct = true;
        yield return null;
    }

    IEnumerator Action5()
    {
        // HP is sampled before the drink so any damage taken during it cancels the heal.
        if (Player == 1)
        {
            hp = fm.P1HP;
        }
        else if (Player == 2)
        {
            hp = fm.P2HP;
        }
        drink.Play();
        canAct = false;
        anim.Play("pirate(5)");
        yield return new WaitForSecondsRealtime(0.7f);
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.7f);
        if (Player == 1)
        {
            if (fm.P1HP == hp)
            {
                // The heal is (7 - focus) / 2 in integer division: focus 0 or 1 gives 3, focus 2
                // or 3 gives 2, and focus 4 or 5 gives 1. For example, 49 HP at focus 0 would
                // reach 52, so it is capped at HpMax.
                if (fm.P1HP + ((7 - focus) / 2) > fm.HpMax)
                {
                    fm.P1HP= fm.HpMax;
                    block.Play();
                }
                else
                {
                    fm.P1HP += ((7 - focus) / 2);
                    block.Play();
                }
            }
        }
        else if (Player == 2)
        {
            if (fm.P2HP == hp)
            {
                if (fm.P2HP + ((7 - focus) / 2) > fm.HpMax)
                {
                    fm.P2HP= fm.HpMax;
                    block.Play();
                }
                else
                {
                    fm.P2HP += ((7 - focus) / 2);
                    block.Play();
                }
            }
        }
        // Drinking raises focus whether or not the heal applied.
        focus += 1;
        anim.Play("pirate(idle)");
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
            move5 = "P1move5";
        }
        if (Player == 2)
        {
            // Player 2's move1 and move3 axes are swapped relative to player 1, alongside the
            // mirrored scale set in setDirection.
            move1 = "P2move3";
            move2 = "P2move2";
            move3 = "P2move1";
            move4 = "P2move4";
            move5 = "P2move5";
        }
    }

    void setDirection()
    {
        if (Player == 2)
        {
            gameObject.transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    void setFocus()
    {
        // Clamps focus to 0–5, the range the manager's focus bar divides by, then publishes it.
        if (focus > 5)
        {
            focus = 5;
        }
        if (focus < 0)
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


    void Settimer()
    {
        time += Time.deltaTime;
        if (canAct == true)
        {
            timer.SetActive(true);
            // Resetting above 0.6 absorbs the +1 that actions add. Otherwise one point of focus
            // drains per 0.45s of idle time, so focus 5 reaches 0 after about 2.25s.
            if (time > 0.6f)
            {
                time = 0;
            }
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
        // Damage is read from the colliding projectile: BulletType1 for "bullet", BulletType2 for
        // "sword". HP may drop below zero, which FightManager treats as a knockout.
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
        if(col.tag == "sword")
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
