/*
 * Runs one player's cowboy fighter. Each frame it turns that player's button presses into move
 * coroutines: a single shot, a fan of bullets, a timed block, a reload and a held whip. It sends
 * ammo and focus to the FightManager and lowers focus while idle. Every move coroutine clears
 * canAct, waits until the current clip ends and sets it again. The whip uses readyWhip and
 * whipPrep, which runMoves checks each frame, and while held it weakens an AreaEffector2D as focus
 * grows. Trigger hits tagged bullet or sword subtract damage from this player's HP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Cowboy : MonoBehaviour
{

    //general
    public int Player = 0;

    public FightManager fm = null;

    public AudioSource reload = null;
    public AudioSource block = null;
    public AudioSource whip = null;

    public GameObject timer = null;

    /// <summary>
    /// One shot or one whole fan costs 1 ammo. Reload refills it to maxAmmo, and setFocus keeps
    /// focus between 0 and 5.
    /// </summary>
    public int ammo = 0;
    public int focus = 0;
    public int maxAmmo = 0;
    /// <summary>
    /// counter accumulates held whip time. Every 1.3 s it adds one focus.
    /// </summary>
    float counter = 0f;

    //move5
    bool whipPrep = false;
    /// <summary>
    /// readyWhip keeps doWhip running each frame. whipPrep marks that Action5P2 still has to run
    /// once the whip stops.
    /// </summary>
    bool readyWhip = false;
    float time = 0; //time it takes to reset focus
    /// <summary>
    /// check is true only during the whip wind-up, so a release then sets already and doWhip ends
    /// the whip on its first call.
    /// </summary>
    bool check = false;
    bool already = false;

    //movesets
    string move1 = null;
    string move2 = null;
    string move3 = null;
    string move4 = null;
    string move5 = null;

    /// <summary>
    /// canAct is the lock every move shares. runMoves starts a new move only while it is true.
    /// </summary>
    bool canAct = false;

    //prefabs
    //bullets
    public GameObject bullet1 = null;

    //other
    public Transform shootPoint1 = null;
    public Transform shootPoint2 = null;

    public BoxCollider2D blockBox = null;
    public BoxCollider2D whipBox = null;
    public AreaEffector2D whipEf = null;
    public Animator anim = null;

    void Start()
    {
        fm = GameObject.Find("Fight Manager").GetComponent<FightManager>();

        canAct = true;
        ammo = maxAmmo;
        focus = 0;
        counter = 0f;
        whipPrep = false;
        readyWhip = false;

        setControls();
        setDirection();

        // Both boxes start disabled. Action3 and Action5P1 turn them on only for their active
        // windows.
        blockBox.enabled = false;
        whipBox.enabled = false;

        if (Player == 1)
        {
            // The whip force angle is set per player: 30 degrees for player 1 and 150 degrees,
            // mirrored across the vertical, for player 2.
            whipEf.forceAngle = 30f;
        }
        if (Player == 2)
        {
            whipEf.forceAngle = 150f;
        }

        if (Player == 1)
        {
            // GameObject.Find only sees active objects, so Timer1 or Timer2 must be active when
            // Start runs.
            timer = GameObject.Find("Timer1");
        }
        if (Player == 2)
        {
            timer = GameObject.Find("Timer2");
        }

        already = false;
        check = false;
    }

    void Update()
    {
        // setFocus clamps after the moves have raised focus, and Settimer may lower it after that.
        runMoves();
        tellammo();
        setFocus();
        Settimer();
    }

    void runMoves()
    {
        //move1
        if (Input.GetButtonDown(move1) && canAct && ammo >= 1)
        {
            StartCoroutine(Action1());
        }

        //move2
        if (Input.GetButtonDown(move2) && canAct && ammo >= 1)
        {
            StartCoroutine(Action2());
        }

        //move3
        if (Input.GetButtonDown(move3) && canAct)
        {
            StartCoroutine(Action3());
        }

        //move4
        if (Input.GetButtonDown(move5) && canAct)
        {
            StartCoroutine(Action4());
        }

        //action5
        if (Input.GetButtonDown(move4) && canAct) //whip start
        {
            // The whip needs no ammo. counter is cleared so focus gains are timed from the start
            // of the hold.
            StartCoroutine(Action5P1());
            counter = 0f;
        }
        if (Input.GetButtonUp(move4) && check)
        {
            already = true;
        }
        // doWhip clears readyWhip on release, and whipPrep then starts the wind-down once.
        if (!readyWhip && whipPrep) //whip end
        {
            StartCoroutine(Action5P2());
        }
        if (readyWhip) //whip shoot
        {
            doWhip();
        }
    }

    void tellammo()
    {
        if (Player == 1)
        {
            fm.P1ammo = this.ammo;
        }
        if (Player == 2)
        {
            fm.P2ammo = this.ammo;
        }
    }

    IEnumerator Action1()
    {
        canAct = false;
        anim.Play("Cowboy(4,1)");
        yield return new WaitForSecondsRealtime(0.05f);
        GameObject temp = Instantiate(bullet1, shootPoint1.position, Quaternion.identity);
        temp.GetComponent<BulletType1>().player = Player;
        temp.GetComponent<BulletType1>().speed = 30;
        // The range widens with focus. For example, focus 0 gives 1 to 3, and focus 2 gives -1 to
        // 5.
        temp.GetComponent<BulletType1>().rangeMax = 3 + focus;
        temp.GetComponent<BulletType1>().rangeMin = 1 - focus;
        temp.GetComponent<BulletType1>().strength = 1;
        temp.GetComponent<BulletType1>().damage = 1;

        ammo -= 1;
        focus += 1;

        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.05f);
        time += 1;
        anim.Play("Cowboy(idle)");
        canAct = true;
        yield return null;
    }

    IEnumerator Action2()
    {
        canAct = false;

        anim.Play("Cowboy(4,2)");
        //shoot

        yield return new WaitForSecondsRealtime(0.5f);

        // Integer division sets the fan size. Focus 0 fires i = -3 to 2, which is 6 bullets, and
        // focus 4 or 5 fires i = -1 to 0, which is 2. Each bullet gets equal range bounds of i.
        for (int i = -3 + focus/2; i < 3 - focus/2; i++)
        {
            GameObject temp = Instantiate(bullet1, shootPoint2.position, Quaternion.identity);
            temp.GetComponent<BulletType1>().player = Player;
            temp.GetComponent<BulletType1>().speed = 20;
            temp.GetComponent<BulletType1>().rangeMax = i;
            temp.GetComponent<BulletType1>().rangeMin = i;
            temp.GetComponent<BulletType1>().strength = 1;
            temp.GetComponent<BulletType1>().damage = 1;
            yield return new WaitForSecondsRealtime(0.03f);
        }

        focus += 1;
        // The whole fan costs a single ammo, however many bullets it fires.
        ammo -= 1;

        // The remaining wait is the current clip's length minus 0.8 s.
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.8f);
        time += 1;
        anim.Play("Cowboy(idle)");
        canAct = true;
        yield return null;
    }

    IEnumerator Action3()
    {
        canAct = false;

        anim.Play("Cowboy(4,3)");
        block.Play();
        // The block box is enabled only for the first 0.2 s of the block clip.
        blockBox.enabled = true;

        yield return new WaitForSecondsRealtime(0.2f);
        blockBox.enabled = false;

        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.2f);
        time += 1;
        anim.Play("Cowboy(idle)");
        canAct = true;
        yield return null;
    }

    IEnumerator Action4()
    {
        canAct = false;
        //reload
        anim.Play("Cowboy(4,4)");
        reload.Play();

        yield return new WaitForSecondsRealtime(0.1f);
        // Ammo is refilled 0.1 s into the clip. This move also adds to time, so Settimer restarts
        // its countdown afterwards.
        ammo = maxAmmo;

        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.1f);
        time += 1;
        anim.Play("Cowboy(idle)");
        canAct = true;
        yield return null;
    }

    IEnumerator Action5P1()
    {
        canAct = false;
        check = true;
        anim.Play("Cowboy(5,1)");

        yield return new WaitForSecondsRealtime(0.5f);
        // The whip box is turned on 0.5 s into the wind-up and stays on until Action5P2 runs.
        whipBox.enabled = true;

        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.5f);
        focus += 1;
        // Both flags are set together: readyWhip starts doWhip, and whipPrep ensures the wind-down
        // runs later.
        readyWhip = true;
        whipPrep = true;
        anim.Play("Cowboy(5,2)");
        whip.Play();
        check = false;
        yield return null;
    }

    void doWhip()
    {
        // This uses a release that happened during the wind-up.
        if (already)
        {
            readyWhip = false;
            already = false;
        }
        counter += Time.deltaTime;
        if (counter >= 1.3f)
        {
            focus += 1;
            counter = 0;
        }

        // The force falls by 38 per focus point. For example, focus 0 gives 238 and focus 5 gives
        // 48.
        whipEf.forceMagnitude = 238 - focus*38;

        if (Input.GetButtonUp(move4))
        {
            readyWhip = false;
        }
    }

    IEnumerator Action5P2()
    {
        // whipPrep is cleared first so the runMoves check starts this coroutine only once.
        whipPrep = false;

        anim.Play("Cowboy(5,3)");
        whipBox.enabled = false;
        

        yield return new WaitForSecondsRealtime(0.3f);
        // The whip sound, started in Action5P1, is stopped 0.3 s into the wind-down.
        whip.Stop();

        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.3f);
        anim.Play("Cowboy(idle)");
        canAct = true;
        yield return null;
    }


    //controls and direction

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
            // For player 2, move1 and move3 read P2move3 and P2move1.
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
            // Player 2 is mirrored through a negative x scale, which also flips the child shoot
            // points and boxes.
            this.gameObject.transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    void setFocus()
    {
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

    /// <summary>
    /// Example: after an action, time is over 0.6, so the first idle frame resets it. Focus then
    /// drops by 1 after every 0.45 s spent idle. The timer object is shown only while canAct is
    /// true.
    /// </summary>
    void Settimer()
    {
        time += Time.deltaTime;

        if (canAct)
        {
            timer.SetActive(true);
            if (time > 0.6f)
            {
                time = 0;
            }
            if (time >= 0.45f)
            {
                focus -= 1;
                time = 0;
            }
        }
        else
        {
            timer.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // The damage comes from the other collider: BulletType1 for bullets and BulletType2 for
        // swords.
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
