using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fighter with a parry and a delayed sniper shot. Player must be 1 or 2, as with the other
/// fighters.
/// </summary>
public class Mobster : MonoBehaviour {
    //public variables
    public int Player; //tells the script which character it is
    public FightManager fm; //referance to fight manager
    public AudioSource reload; //sound for action 4
    public AudioSource breath; //sound for action 3
    public AudioSource snap; //sound for action 5
    public GameObject timer; //referance to cooldown timer
    public int ammo; //amount of ammo charactar has
    public int focus; //how many selections of moves needed before an attack
    /// <summary>
    /// True from the moment the sniper starts until its shot spawns, roughly 2.3s. Only the sniper
    /// checks it, so a second one cannot be queued in that time.
    /// </summary>
    private bool ready;
    public int maxAmmo; //maximum ammo
    private float time; //time in seconds
    //private string variables
    private string move1; //which button for action 1
    private string move2; //which button for action 2
    private string move3; //which button for action 3
    private string move4; //which button for action 4
    private string move5; //which button for action 5

    private bool canAct; //whether or not they can move
    //prefabs
    public GameObject bullet1; //for action 1,2 (forward shooting)
    public GameObject bullet2; //for action 5 (sniper)
    public GameObject target;
    //transform
    public Transform shootPoint; //for action 1,2 sets position of bullet spawn
    public Transform shootPoint2; //for action 5 (sniper) sets position of bullet spawn
    public Transform targetPoint;
    //animation
    public Animator anim;
    //other components
    public BoxCollider2D blockBox; //referance to the block box
    // Use this for initialization
    void Start () {
        fm = GameObject.Find("Fight Manager").GetComponent<FightManager>(); //gets referance to Fight Manager on start
        canAct = true; //chareacter is able to perform actions from start
        ammo = maxAmmo; //fills characters ammo bar at the start
        // The block box starts off and only turns on during the parry window.
        blockBox.enabled = false;
        focus = 0; //focus set to 0
        if (Player == 1) //if its player 1
        {
            timer = GameObject.Find("Timer1"); //set the players timer
        }
        if (Player == 2) //if its player 2
        {
            timer = GameObject.Find("Timer2"); //set the players timer
        }
        ready = false;
        setControls(); //sets the controls based off the player value
        setDirection(); //sets the direction of the character based off player value
    }
	
	// Update is called once per frame
	void Update () {
        runMoves(); //runs the actions
        tellammo(); //sends ammo to the Fight Manager
        setFocus(); //sets the focus between 0 and 5
        Settimer(); //runs the timer for attacking and focus loss
    }

    //for checking which moves have been executed and starting their courtines
    void runMoves()
    {
        if (Input.GetButtonDown(move1) && canAct == true && ammo >= 1) //if move 1 executed and can act and has enough ammo
        {
            StartCoroutine(Action1()); //run action1
        }
        // A burst needs 10 ammo because it spends 10. If maxAmmo is below 10, the burst can never
        // fire.
        if (Input.GetButtonDown(move2) && canAct == true && ammo >= 10) //if move 2 executed and can act and has enough ammo
        {
            StartCoroutine(Action2()); //run action2
        }
        if (Input.GetButtonDown(move3) && canAct == true) //if move 3 executed and can act
        {
            StartCoroutine(Action3()); //run action3
        }
        if (Input.GetButtonDown(move5) && canAct == true) //if move 5 executed and can act
        {
            StartCoroutine(Action4()); //run action 4 (its keyed to 5 for UI positioning)
        }
        if (Input.GetButtonDown(move4) && canAct == true && ready == false) //if move 4 executed and can act
        {
            StartCoroutine(Action5()); //run action5 (its keyed to 4 for UI positioning)
        }
    }

    //tells the fight manager how much ammo the player has
    void tellammo()
    {
        if (Player == 1) //if its player 1
        {
            fm.P1ammo = ammo; //send ammo to fight manager
        }
        if (Player == 2) //if its player 2
        {
            fm.P2ammo = ammo; //send ammo to fight manager
        }
    }

    //basic machine gun, shoots forward
    IEnumerator Action1()
    {
        canAct = false; //sets them to not be able to act, they will be able to act after time is up
        anim.Play("Mobster(2,1)", 0); //runs the animation for action 1
        yield return new WaitForSecondsRealtime(0.4f); //waits 0.4 seconds for the bullet
        GameObject BT1 = Instantiate(bullet1, shootPoint.position, Quaternion.identity); //instantiates the bullet
        BT1.GetComponent<BulletType1>().player = Player; //sets is so the bullet doesnt hit the person who fired it
        BT1.GetComponent<BulletType1>().speed = 35; //sets its speed
        // The spread is fixed from 0 to 2 and ignores focus.
        BT1.GetComponent<BulletType1>().rangeMax = 2; //sets the spread of the bullet
        BT1.GetComponent<BulletType1>().rangeMin = 0; //sets the spread of the bullet
        BT1.GetComponent<BulletType1>().strength = 1; //sets the strength of the bullet (can it block other bullets)
        BT1.GetComponent<BulletType1>().damage = 1; //sets the damage of the bullet
        ammo -= 1; //takes from the amount of ammo the character has
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.4f); //waits for the animation to end
        focus++; //adds to the focus count of the character
        time++; //adds to the counter, which is the time before your action runs out
        anim.Play("Mobster(idle)", 0); //sets the animation to the first animation (their idle state)
        canAct = true; //sets the character to be able to act again
        yield return null; //exits out of the courtine
    }

    //heavy machine gun, shoots quickly, uses a lot of ammo
    IEnumerator Action2()
    {
        canAct = false; //sets them to not be able to act, they will be able to act after time is up
        anim.Play("Mobster(2,2)", 0); //runs the animation for action 2
        yield return new WaitForSecondsRealtime(0.5f); //waits 0.5 seconds to spawn bullet
        for (int i = 0; i < 10; i++) //the for loop, it spawns 10 bullets but waits 0.03 seconds between them
        {
            GameObject BT1 = Instantiate(bullet1, shootPoint.position, Quaternion.identity); //instantiates the bullet
            BT1.GetComponent<BulletType1>().player = Player; //sets is so the bullet doesnt hit the person who fired it
            BT1.GetComponent<BulletType1>().speed = 18; //sets its speed
            // Spread widens with focus and leans upward. At focus 2, the range is -4 to 5.
            BT1.GetComponent<BulletType1>().rangeMax = 3 + focus; //sets the spread of the bullet
            BT1.GetComponent<BulletType1>().rangeMin = -2 - focus; //sets the spread of the bullet
            BT1.GetComponent<BulletType1>().strength = 1; //sets the strength of the bullet (can it block other bullets)
            BT1.GetComponent<BulletType1>().damage = 1; //sets the damage of the bullet
            ammo -= 1; //takes from the amount of ammo the character has
            // This is the only scaled-time wait here. If the game is paused, the burst stops
            // mid-volley while the realtime waits keep running.
            yield return new WaitForSeconds(0.03f); //wait 0.03 seconds before shooting next bullet
        }
        // Focus rises before the final wait. 0.8 is about the 0.5s windup plus 10 × 0.03s.
        focus++; //adds to the focus count of the character
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.8f); //waits for the animation to end
        time++; //adds to the counter, which is the time before your action runs out
        anim.Play("Mobster(idle)", 0); //sets the animation to the first animation (their idle state)
        canAct = true; //sets the character to be able to act again
        yield return null; //exits out of the courtine
    }

    //Parry, lets the user block certain attacks and be invincible to others
    IEnumerator Action3()
    {
        canAct = false; //sets them to not be able to act, they will be able to act after time is up
        anim.Play("Mobster(2,3)", 0); //runs the animation for action 3
        breath.Play();
        yield return new WaitForSecondsRealtime(0.35f); //waits 0.35 seconds to start the parry
        // The block box is active from 0.35s until the animation ends.
        blockBox.enabled = true; //turns on the blockBox
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.35f); //waits for the animation to be over
        blockBox.enabled = false; //turns off the blockBox
        anim.Play("Mobster(idle)", 0); //sets the animation to the first animation (their idle state)
        time++; //adds to the counter, which is the time before your action runs out
        canAct = true; //sets the character to be able to act again
        yield return null; //exits out of the courtine
    }

    //reload, sets ammo to max
    IEnumerator Action4()
    {
        canAct = false; //sets them to not be able to act, they will be able to act after time is up
        anim.Play("Mobster(2,4)", 0); //runs the animation for action 4
        // The sound and the refill come together at 0.3s.
        yield return new WaitForSecondsRealtime(0.3f); //waits 0.3 seconds to reload
        reload.Play();
        ammo = maxAmmo; //puts character back to max ammo
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.3f); //waits for the animation to end
        time++; //adds to the counter, which is the time before your action runs out
        anim.Play("Mobster(idle)", 0); //sets the animation to the first animation (their idle state)
        canAct = true; //sets the character to be able to act again
        yield return null; //exits out of the courtine
    }

    //Sniper scope, shoots a charged bullet after a delay, can miss
    IEnumerator Action5()
    {
        canAct = false; //sets them to not be able to act, they will be able to act after time is up
        anim.Play("Mobster(5)", 0); //runs the animation for action 5
        ready = true;
        yield return new WaitForSecondsRealtime(0.3f);
        // The shot runs in its own coroutine, so it fires about 2s after this action ends and
        // canAct has already come back.
        StartCoroutine(Action5B());
        snap.Play();
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.3f); //waits for the animation to end
        focus++; //adds to the focus count of the character
        time++; //adds to the counter, which is the time before your action runs out
        anim.Play("Mobster(idle)", 0); //sets the animation to the first animation (their idle state)
        canAct = true; //sets the character to be able to act again
        yield return null; //exits out of the courtine
    }

    IEnumerator Action5B()
    {
        // The target marker is spawned but never tracked here, so whatever clears it must live on
        // that prefab.
        Instantiate(target, targetPoint.position, Quaternion.identity); //creates a target expanding outwards
        yield return new WaitForSecondsRealtime(2f);
        // The sniper lock clears when the shot spawns, not when the marker appears.
        ready = false;
        GameObject BT2 = Instantiate(bullet2, shootPoint2.position, Quaternion.identity); //Instantiate the bullet
        BT2.GetComponent<BulletType1>().player = Player; //sets is so the bullet doesnt hit the person who fired it
        BT2.GetComponent<BulletType1>().speed = 45; //sets its speed
        // Focus is read 2s after the trigger, not when it was pressed. Integer halving: at focus
        // 3, the range is -16 to -12.
        BT2.GetComponent<BulletType1>().rangeMax = -15 + focus; //sets the spread of the bullet
        BT2.GetComponent<BulletType1>().rangeMin = -15 - focus / 2; //sets the spread of the bullet
        BT2.GetComponent<BulletType1>().strength = 1; //sets the strength of the bullet (can it block other bullets)
        BT2.GetComponent<BulletType1>().damage = 2; //sets the damage of the bullet
        if (Player == 1) //if its player 1
        {
            // Tilted 19 degrees, with the sign chosen by facing, so the shot heads upward for
            // either player.
            BT2.GetComponent<Transform>().Rotate(0f, 0f, -19f); //rotate the bullet so it shoots upwards
        }
        if (Player == 2) //if its player 2
        {
            BT2.GetComponent<Transform>().Rotate(0f, 0f, 19f); //rotate the bullet so it shoots upwards
        }
        yield return null; //exits out of the courtine
    }
    //sets the controls based off the player value
    void setControls()
    {
        if (Player == 1) //if its Player 1
        {
            move1 = "P1move1"; //sets move 1
            move2 = "P1move2"; //sets move 2
            move3 = "P1move3"; //sets move 3
            move4 = "P1move4"; //sets move 4
            move5 = "P1move5"; //sets move 5
        }
        if (Player == 2) //if its Player2
        {
            move1 = "P2move3"; //since they are facing the other direction, moves 1-3 are flipped
            move2 = "P2move2"; //this one stays the same, just for value sake
            move3 = "P2move1"; //since they are facing the other direction, moves 1-3 are flipped
            move4 = "P2move4"; //this one stays the same, just for value sake
            move5 = "P2move5"; //this one stays the same
        }
    }

    //sets the direction of the character based off the player value
    void setDirection()
    {
        if (Player == 2) //if its player 2
        {
            gameObject.transform.localScale = new Vector3(-1, 1, 1); //just flip them
        }
    }

    //simple timer, used for how long before the ui timer considers you waited too long and removes focus
    void Settimer()
    {
        time += Time.deltaTime; //adds roughly 1 second every second/ with unity framerate
        if (canAct == true) //if your not performing any moves
        {
            timer.SetActive(true); //have the ui popup
            if (time > 0.6f) //if your waiting for more then 0.6 secs
            {
                time = 0f; //set time to 0
            }
            else if (time >= 0.45f) //if time above 0.45 secs
            {
                focus--; //remove 1 focus
                time = 0f; //set time to 0
            }
        }
        else
        {
            timer.SetActive(false); //if your doing moves, remove the ui
        }
    }
    //sets the focus of the character
    void setFocus()
    {
        if (focus > 5) //if its over 5
        {
            focus = 5; //make it 5 as thats the max focus value
        }
        if (focus < 0) //if its under 0
        {
            focus = 0; //make it 0 as thats the lowest focus value
        }
        if (Player == 1) //if its player1
        {
            fm.P1Focus = focus; //send player1's focus to the fight manager
        }
        if (Player == 2) //if its player2
        {
            fm.P2Focus = focus; //send player2's focus to the fight manager
        }
    }

    //checks if you've been hit by a bullet
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "bullet") //if it hits a bullet
        {
            if (Player == 1) //if it hits player 1
            {
                fm.P1HP -= col.GetComponent<BulletType1>().damage; //subtract the damage from player 1's HP
            }
            if (Player == 2) //if it hits player 2
            {
                fm.P2HP -= col.GetComponent<BulletType1>().damage; //subtract the damage from player 2's HP
            }
        }
        if (col.tag == "sword") //if it hits a sword
        {
            if (Player == 1) //if it hits player 1
            {
                fm.P1HP -= col.GetComponent<BulletType2>().damage; //subtract the damage from player 1's HP
            }
            if (Player == 2) //if it hits player 2
            {
                fm.P2HP -= col.GetComponent<BulletType2>().damage; //subtract the damage from player 2's HP
            }
        }
    }
}
