/*
 * Runs one player's fighter. Each frame it turns that player's button presses into timed move
 * coroutines, sends ammo and focus to the FightManager, and lowers focus while the fighter is
 * idle. canAct is the lock every move shares. Each coroutine clears it, then waits until the
 * current animation clip ends and sets it again. The charged shot and the held bound move each use
 * a pair of flags that runMoves checks every frame to start their release coroutine. Trigger hits
 * tagged bullet or sword subtract damage from this player's HP in the FightManager.
 */
using UnityEngine;
using System.Collections;

public class Agent : MonoBehaviour
{    

     //general
    public int Player = 0;

    public FightManager fm = null;

    public AudioSource reload = null;
    public AudioSource dodge = null;

    /// <summary>
    /// One ammo is spent per bullet fired, and reload refills it to maxAmmo. setFocus keeps focus
    /// between 0 and 5.
    /// </summary>
    public int ammo = 0;
    public int focus = 0;
    public int maxAmmo = 0;

    public GameObject timer = null;
    /// <summary>
    /// setControls fills these button names. move4 drives the held bound move and move5 drives
    /// reload.
    /// </summary>
    string move1 = null;
    string move2 = null;
    string move3 = null;
    string move4 = null;
    string move5 = null;

    bool canAct = false;

    //move 2
    bool readyShot = false;
    /// <summary>
    /// readyShot is set when the charge clip finishes. ShotPrep stays true while the charge button
    /// is held, so the shot fires on the first frame where readyShot is true and ShotPrep is false.
    /// </summary>
    bool ShotPrep = false;

    //move 5
    bool readyMini = false;
    /// <summary>
    /// readyMini keeps ShootMini running every frame. miniPrep marks that Action5P2 has not yet
    /// run.
    /// </summary>
    bool miniPrep = false;
    /// <summary>
    /// check is true only during the bound wind-up. A release in that window sets already, and
    /// ShootMini reads it on its first call and stops at once.
    /// </summary>
    bool already = false; //for bound
    bool check = false; // for bound
    float counter = 0f; // for bound
    /// <summary>
    /// Actions add 1 here so the next idle frame goes over 0.6 and Settimer restarts the countdown.
    /// </summary>
    float time = 0; //time it takes to reset focus
    
    //bulletprefabs
    public GameObject bullet1 = null; //normal bullets
    public GameObject bullet2 = null; //rifle bullets
    public GameObject bullet3 = null;//minigun bullets

    //other prefabs
    public Transform shootPoint = null;//for rifle
    public Transform shootPoint2 = null;//for non bound
    public Transform shootPoint3 = null;//for minigun

    public Animator anim = null;
    public BoxCollider2D hitBox = null;

    void Start()
    {
        // GameObject.Find returns null when no active object has this name, and the GetComponent
        // call would then throw.
        fm = GameObject.Find("Fight Manager").GetComponent<FightManager>();

        canAct = true;
        ammo = maxAmmo;

        readyShot = false;
        ShotPrep = false;
        readyMini = false;
        miniPrep = false;
        focus = 0;
        counter = 0f;
        already = false;
        check = false;

        // Update reads these button names, so they must be set here first.
        setControls();
        setDirection();

        //settimer
        if(Player == 1)
        {
            // GameObject.Find only sees active objects, so the timer must be active at Start.
            // After that, Settimer toggles it through this stored reference.
            timer = GameObject.Find("Timer1");
        }
        if(Player == 2)
        {
            timer = GameObject.Find("Timer2");
        }
    }

    void Update()
    {
        // setFocus runs after the moves have raised focus, and Settimer may lower it afterwards. A
        // value that drops below 0 is clamped on the next frame.
        runMoves();
        tellammo();
        checkShot();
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
        
        //move5
        if (Input.GetButtonUp(move4) && check) //bound exit
        {
            // This only flags the early release. ShootMini turns the bound off once the wind-up
            // has finished.
            already = true;
        }

        //move2
        if (Input.GetButtonDown(move2) && canAct && ammo >= 1) //charge
        {
            StartCoroutine(Action2P1());
        }
        // Example: a player who lets go during the charge clears ShotPrep through checkShot, so
        // the shot fires on the frame Action2P1 sets readyShot.
        if (!ShotPrep && readyShot) //shoot
        {
            StartCoroutine(Action2P2());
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

        //move5
        if (Input.GetButtonDown(move4) && canAct && ammo >= 1 && ammo >= 1) //bound start
        {
            StartCoroutine(Action5P1());
            counter = 0f;
        }
        // ShootMini clears readyMini when the button is released or ammo runs out. miniPrep then
        // starts the wind-down once.
        if (!readyMini && miniPrep) //bound stop
        {
            StartCoroutine(Action5P2());
        }
        if (readyMini) //shoot loop
        {
            ShootMini();
        }
    }

    //stop charging if button up
    void checkShot()
    {
        if (Input.GetButtonUp(move2) && ShotPrep)
        {
            ShotPrep = false;
        }
    }

    //set ammo for fight manager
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

        anim.Play("Agent(3,1)");
        yield return new WaitForSecondsRealtime(0.4f);

        // This fires up to two rifle bullets. Ammo is checked before each one, so with 1 ammo only
        // one is fired, but focus still rises.
        for (int i = 0; i < 2; i++)
        {
            if (ammo >= 1)
            {
                GameObject temp = Instantiate(bullet2, shootPoint.position, Quaternion.identity);
                temp.GetComponent<BulletType1>().player = Player;
                temp.GetComponent<BulletType1>().speed = 25;
                // The range bounds widen with focus. For example, focus 2 gives rangeMin -2 and
                // rangeMax 3.
                temp.GetComponent<BulletType1>().rangeMax = 1 + focus;
                temp.GetComponent<BulletType1>().rangeMin = 0 - focus;
                temp.GetComponent<BulletType1>().strength = 1;
                temp.GetComponent<BulletType1>().damage = 1;

                yield return new WaitForSecondsRealtime(0.03f);
                ammo -= 1;

            }
        }
        focus += 1;
        time += 1;

        // The remaining wait is the current clip's length minus 0.42 s, so idle starts near the
        // end of the clip.
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.42f);
        anim.Play("Agent(idle)");
        canAct = true;
        yield return null;
    }

    IEnumerator Action2P1()
    {
        canAct = false;

        anim.Play("Agent(3,2,1)");
        ShotPrep = true;
        yield return new WaitForSecondsRealtime(0.1f);
        if (Player == 1)
        {
            // The hitbox shifts 0.25 along x for the charge stance, with the sign set per player.
            // Action2P2 puts it back to zero.
            hitBox.offset = new Vector2(0.25f, 0);
        }
        else if (Player == 2)
        {
            hitBox.offset = new Vector2(-0.25f, 0);
        }

        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.1f);
        focus += 1;
        time += 1;
        anim.Play("Agent(3,2,2)");
        // readyShot is only set after the full charge clip, so a quick tap still waits for the
        // charge to finish before firing.
        readyShot = true;
        yield return null;
    }

    IEnumerator Action2P2()
    {
        anim.Play("Agent(3,2,3)");
        // Both flags are cleared before the first yield so runMoves does not start this coroutine
        // again on the next frame.
        readyShot = false;
        ShotPrep = false;
        yield return new WaitForSecondsRealtime(0.1f);
        GameObject temp = Instantiate(bullet1, shootPoint2.position, Quaternion.identity);
        temp.GetComponent<BulletType1>().player = Player;
        temp.GetComponent<BulletType1>().speed = 55;
        // The range is symmetric, from -focus to focus. For example, focus 3 gives -3 to 3. This
        // shot has strength 3 and damage 2.
        temp.GetComponent<BulletType1>().rangeMax = focus;
        temp.GetComponent<BulletType1>().rangeMin = 0 - focus;
        temp.GetComponent<BulletType1>().strength = 3;
        temp.GetComponent<BulletType1>().damage = 2;

        ammo -= 1;

        yield return new WaitForSecondsRealtime(0.1f);

        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.2f);
        hitBox.offset = new Vector2(0, 0);
        time += 1;
        anim.Play("Agent(idle)");
        canAct = true;
        yield return null;
    }

    IEnumerator Action3()
    {
        canAct = false;

        anim.Play("Agent(3,3)");
        dodge.Play();
        yield return new WaitForSecondsRealtime(0.05f);
        // With the hitbox disabled for most of the dodge clip, OnTriggerEnter2D cannot register
        // bullet or sword hits.
        hitBox.enabled = false;
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.05f);
        time += 1;
        hitBox.enabled = true;
        anim.Play("Agent(idle)");
        canAct = true;
        yield return null;
    }

    IEnumerator Action4()
    {
        canAct = false;

        anim.Play("Agent(3,4)");
        reload.Play();
        yield return new WaitForSecondsRealtime(0.1f);
        // Ammo is refilled 0.1 s into the clip. Unlike the other moves, this one does not add to
        // time.
        ammo = maxAmmo;
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.1f);
        anim.Play("Agent(idle)");
        canAct = true;
        yield return null;
    }

    IEnumerator Action5P1()
    {
        canAct = false;
        // check opens the window in which runMoves records an early release of move4.
        check = true;

        anim.Play("Agent(5,1)");
        yield return new WaitForSecondsRealtime(0.7f);
        if (Player == 1)
        {
            hitBox.offset = new Vector2(0.25f, 0);
        }
        else if(Player == 2)
        {
            hitBox.offset = new Vector2(-0.25f, 0);
        }


        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.7f);
        time += 1;
        // Both flags are set together: readyMini starts ShootMini, and miniPrep ensures Action5P2
        // runs once the shooting stops.
        miniPrep = true;
        readyMini = true;
        anim.Play("Agent(5,2)");
        check = false;
        yield return null;
    }

    void ShootMini()
    {
        // This uses a release that happened during the wind-up and ends the shooting on its first
        // frame.
        if (already)
        {
            readyMini = false;
            already = false;
        }

        counter += Time.deltaTime;
        // Roughly one bullet is fired per 0.07 s of frame time. Each bullet costs one ammo and
        // adds one focus.
        if (counter >= 0.07f && ammo >= 1)
        {
            GameObject temp = Instantiate(bullet3, shootPoint3.position, Quaternion.identity);
            temp.GetComponent<BulletType1>().player = Player;
            temp.GetComponent<BulletType1>().speed = 10;
            // The range narrows as focus rises. For example, focus 0 gives -1 to 1, and focus 1
            // gives 0 to 0.
            temp.GetComponent<BulletType1>().rangeMax = 1 - focus;
            temp.GetComponent<BulletType1>().rangeMin = -1 + focus;
            temp.GetComponent<BulletType1>().strength = 1;
            temp.GetComponent<BulletType1>().damage = 1;

            counter = 0;
            ammo -= 1;
            focus += 1;
        }
        else if (ammo <= 0)
        {
            readyMini = false;
        }

        if (Input.GetButtonUp(move4))
        {
            readyMini = false;
        }
    }

    IEnumerator Action5P2()
    {
        // miniPrep is cleared first so the runMoves check starts this coroutine only once.
        miniPrep = false;
        anim.Play("Agent(5,3)");
        yield return new WaitForSecondsRealtime(0.2f);

        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.2f);
        hitBox.offset = new Vector2(0, 0);
        anim.Play("Agent(idle)");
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
            // For player 2, move1 and move3 read the opposite axes, P2move3 and P2move1.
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
            // Player 2 faces the other way through a negative x scale, which also mirrors the
            // child shoot points.
            this.gameObject.transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    //clamp focus

    void setFocus()
    {
        // Moves add focus without any upper check, so it is clamped here before being sent to the
        // FightManager.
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

    //set timer before focus drops

    void Settimer()
    {
        // Example: after an action, time is over 0.6, so the first idle frame resets it to 0.
        // Focus then drops by 1 after every 0.45 s spent idle, until setFocus holds it at 0.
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
        // The damage comes from the other collider's component: BulletType1 for bullets and
        // BulletType2 for swords.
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
