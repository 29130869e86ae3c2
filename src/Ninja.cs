using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Melee fighter with no ammo. It has four moves and reports only focus to the fight manager.
/// </summary>
public class Ninja : MonoBehaviour {
    //public variables
    public int Player; //tells the script which character it is
    public FightManager fm; //referance to fight manager
    public AudioSource breath;
    public AudioSource block;
    public int focus; //how many selections of moves needed before an attack
    //private string variables
    private string move1; //which button for action 1
    private string move2; //which button for action 2
    private string move3; //which button for action 3
    private string move4; //which button for action 4
    //private foat varible
    private float time; //how long you have been waiting
    //public gameobjects
    public GameObject timer; //referance to ui timer

    private bool canAct; //whether or not they can move
    //prefabs
    public GameObject bullet1; //for action 2
    public GameObject bullet2; //for action 1
    public GameObject bullet3; //for action 4 (gust)
    //other components
    public BoxCollider2D blockBox; //referance to the block box
    //transform
    public Transform shootPoint; //for action 1,2 sets position of bullet spawn
    //animation
    public Animator anim;
    // Use this for initialization
    void Start () {
        fm = GameObject.Find("Fight Manager").GetComponent<FightManager>(); //gets referance to Fight Manager on start
        canAct = true; //chareacter is able to perform actions from start
        blockBox.enabled = false;
        focus = 0; //focus set to 0
        // The controls are set before the timers are found. Both only need to be done before the
        // first Update.
        setControls(); //sets the controls based off the player value
        setDirection(); //sets the direction of the character based off player value
        if (Player == 1) //if its player 1
        {
            timer = GameObject.Find("Timer1"); //set the players timer
        }
        if (Player == 2) //if its player 2
        {
            timer = GameObject.Find("Timer2"); //set the players timer
        }
    }
	
	// Update is called once per frame
	void Update () {
        runMoves(); //runs the actions
        setFocus(); //sets the focus between 0 and 5
        Settimer(); //runs the timer for attacking and focus loss
    }
    //for checking which moves have been executed and starting their courtines
    void runMoves()
    {
        if (Input.GetButtonDown(move1) && canAct == true) //if move 1 executed and can act
        {
            StartCoroutine(Action1()); //run action1
        }
        if (Input.GetButtonDown(move2) && canAct == true) //if move 2 executed and can act
        {
            StartCoroutine(Action2()); //run action2
        }
        if (Input.GetButtonDown(move3) && canAct == true) //if move 3 executed and can act
        {
            StartCoroutine(Action3()); //run action3
        }
        if (Input.GetButtonDown(move4) && canAct == true) //if move 4 executed and can act
        {
            StartCoroutine(Action4()); //run action4
        }
    }
    //basic sword strike, horizontal slash
    IEnumerator Action1()
    {
        canAct = false; //sets them to not be able to act, they will be able to act after time is up
        anim.Play("ninjamove1",0); //runs the animation for action 1
        yield return new WaitForSecondsRealtime(0.05f); //waits 0.05 seconds before spawning bullet
        // The slash is a BulletType1 prefab, so it hurts opponents under the "bullet" tag. Its
        // spread is focus-symmetric, like the Gangster's.
        GameObject BT1 = Instantiate(bullet2, shootPoint.position, Quaternion.identity); //spawns the bullet
        BT1.GetComponent<BulletType1>().player = Player; //sets is so the bullet doesnt hit the person who fired it
        BT1.GetComponent<BulletType1>().speed = 25; //sets its speed
        BT1.GetComponent<BulletType1>().rangeMax = 0 + focus; //sets the spread of the bullet
        BT1.GetComponent<BulletType1>().rangeMin = 0 - focus; //sets the spread of the bullet
        BT1.GetComponent<BulletType1>().strength = 1; //sets the strength of the bullet (can it block other bullets)
        BT1.GetComponent<BulletType1>().damage = 1; //sets the damage of the bullet
        focus++; //adds to the focus count of the character
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.05f); //waits for the animation to end
        time++; //adds to the counter, which is the time before your action runs out
        anim.Play("ninja(idle)", 0); //sets the animation to the first animation (their idle state)
        canAct = true; //sets the character to be able to act again
        yield return null; //exits out of the courtine
    }

    /// <summary>
    /// Thrown blade using BulletType2, which scores under the "sword" tag.
    /// </summary>
    IEnumerator Action2()
    {
        canAct = false; //sets them to not be able to act, they will be able to act after time is up
        anim.Play("ninjamove2", 0); //runs the animation for action 2
        yield return new WaitForSecondsRealtime(0.2f); //waits 0.2 seconds for the bullet to spawn
        GameObject BT2 = Instantiate(bullet1, shootPoint.position, Quaternion.identity); //spawns the bullet
        BT2.GetComponent<BulletType2>().player = Player; //sets is so the bullet doesnt hit the person who fired it and provents same player from hitting eachother with the same blade
        // Focus 0 gives speed 30. The clamp caps focus at 5, which gives 20, so the speed never
        // reaches 0 or below.
        BT2.GetComponent<BulletType2>().speed = 30 - focus * 2; //sets its speed, the more focus, the slower the bullet
        BT2.GetComponent<BulletType2>().strength = 3; //sets the strength of the bullet
        BT2.GetComponent<BulletType2>().damage = 1; //sets the damage of the bullet
        focus++; //adds to the focus count of the character
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.2f); //waits for the animation to end
        time++; //adds to the counter, which is the time before your action runs out
        anim.Play("ninja(idle)", 0); //sets the animation to the first animation (their idle state
        canAct = true; //sets the character to be able to act again
        yield return null; //exits out of the courtine
    }

    /// <summary>
    /// Short parry, active only between 0.1s and 0.25s. Unlike the Mobster's parry, this one raises
    /// focus.
    /// </summary>
    IEnumerator Action3()
    {
        canAct = false; //sets them to not be able to act, they will be able to act after time is up
        anim.Play("ninjamove3", 0); //runs the animation for action 3
        block.Play();
        yield return new WaitForSecondsRealtime(0.1f); //waits 0.1 seconds to start the parry
        blockBox.enabled = true; //enables the blocking hitbox
        yield return new WaitForSecondsRealtime(0.15f);//waits 0.15 seconds to end the parry
        blockBox.enabled = false; //disables the blocking hitbox
        // 0.25 is the 0.1s delay plus the 0.15s block window.
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.25f); //waits for the animation to end
        focus++; //adds to the focus count of the character
        // A whole second is added so the idle timer skips focus drain right after the move.
        time++;
        anim.Play("ninja(idle)", 0); //sets the animation to the first animation (their idle state
        canAct = true; //sets the character to be able to act again
        yield return null; //exits out of the courtine
    }

    IEnumerator Action4()
    {
        canAct = false; //sets them to not be able to act, they will be able to act after time is up
        anim.Play("ninjamove4", 0); //runs the animation for action 4
        breath.Play();
        yield return new WaitForSecondsRealtime(0.1f); //waits 0.1 seconds for the bullet to spawn
        // The gust spawns at the fighter's own position, not at the shoot point.
        GameObject BT3 = Instantiate(bullet3, transform.position, Quaternion.identity); //instantiates bullet, in this case its a gust against the oponent hence forcing them to wait
        // Focus 0 gives drag 6 and focus 5 gives 1. Because the clamp keeps focus between 0 and 5,
        // drag never goes below 1.
        BT3.GetComponent<AreaEffector2D>().drag = 6 - focus; //the more focus the lower the drag of the gust
        if (Player == 1) //if its player 1
        {
            // Force angles are in world space, so the facing flip doesn't affect them and the
            // direction has to be set per player.
            BT3.GetComponent<AreaEffector2D>().forceAngle = 0f; //force it to go to the right
        }
        else if (Player == 2) //if its player 2
        {
            BT3.GetComponent<AreaEffector2D>().forceAngle = 180f; //force it to go the left
        }
        focus++; //adds to the focus count of the character
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.1f); //waits for the animation to end
        time++;
        anim.Play("ninja(idle)", 0); //sets the animation to the first animation (their idle state)
        canAct = true; //sets the character to be able to act again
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
        }
        if (Player == 2) //if its Player2
        {
            move1 = "P2move3"; //since they are facing the other direction, moves 1-3 are flipped
            move2 = "P2move2"; //this one stays the same, just for value sake
            move3 = "P2move1"; //since they are facing the other direction, moves 1-3 are flipped
            move4 = "P2move4"; //this one stays the same, just for value sake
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
                // Idle drain, the same as the other fighters: 1 focus about every 0.45s, stopping
                // at 0.
                focus--; //remove 1 focus
                time = 0f; //set time to 0
            }
        }
        else
        {
            timer.SetActive(false); //if your doing moves, remove the ui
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
