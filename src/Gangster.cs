using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fighter driven by one player's buttons. Player must be 1 or 2; any other value leaves the button
/// names, timer and fight manager fields unset.
/// </summary>
public class Gangster : MonoBehaviour
{
    //public variables
    public int Player; //tells the script which character it is
    public FightManager fm; //referance to fight manager
    public AudioSource reload; //sound for action 4
    public AudioSource dodge; //sound for action 3
    public int ammo; //amount of ammo charactar has
    public int focus; //how many selections of moves needed before an attack
    public int maxAmmo; //maximum ammo
    //private string variables
    private string move1; //which button for action 1
    private string move2; //which button for action 2
    private string move3; //which button for action 3
    private string move4; //which button for action 4
    private string move5; //which button for action 5
    //public gameobjects
    public GameObject timer; //referance to cooldown timer
    //private variables
    private float time; //time in seconds
    private bool canAct; //whether or not they can move
    //prefabs
    public GameObject bullet1; //for action 1,2 (forward shooting)
    public GameObject bullet2; //for action 5 (shotgun)
    //transform
    public Transform shootPoint; //for action 1,2 sets position of bullet spawn
    public Transform shootPoint2; //for action 5 (shotgun) sets position of bullet spawn
    //animation
    public Animator anim;
    //other components
    public BoxCollider2D hitBox; //referance to the hitbox
    // Use this for initialization
    void Start()
    {
        // Needs a scene object named exactly "Fight Manager" with a FightManager component, or
        // Update fails on every frame.
        fm = GameObject.Find("Fight Manager").GetComponent<FightManager>(); //gets referance to Fight Manager on start
        canAct = true;  //chareacter is able to perform actions from start
        // maxAmmo is read here, so it must be set in the inspector before Start runs.
        ammo = maxAmmo; //fills characters ammo bar at the start
        focus = 0; //focus set to 0
        if (Player == 1) //if its player 1
        {
            // Each player reads its own UI timer, so both "Timer1" and "Timer2" must exist and be
            // active when Start runs; GameObject.Find does not return inactive objects.
            timer = GameObject.Find("Timer1"); //set the players timer
        }
        if (Player == 2) //if its player 2
        {
            timer = GameObject.Find("Timer2"); //set the players timer
        }
        // Must come before the first Update, because Input.GetButtonDown throws on an unset button
        // name.
        setControls(); //sets the controls based off the player value
        setDirection(); //sets the direction of the character based off player value
    }

    // Update is called once per frame
    void Update()
    {
        // Moves run before the reports and the clamp, so focus can briefly go above 5 in the same
        // frame before setFocus pulls it back.
        runMoves(); //runs the actions
        tellammo(); //sends ammo to the Fight Manager
        // Clamping runs every frame because the actions and the timer change focus with no bounds
        // of their own.
        setFocus(); //sets the focus between 0 and 5
        Settimer(); //runs the timer for attacking and focus loss
    }

    //for checking which moves have been executed and starting their courtines
    void runMoves()
    {
        // Each check reads canAct independently. Two buttons pressed on the same frame can both
        // pass, because the coroutines only clear canAct when they start, which is after these
        // checks have run.
        if (Input.GetButtonDown(move1) && canAct == true && ammo >= 1) //if move 1 executed and can act and has enough ammo
        {
            StartCoroutine(Action1()); //run action1
        }
        // Requires 3 ammo because Action2 spends exactly 3.
        if (Input.GetButtonDown(move2) && canAct == true && ammo >= 3) //if move 2 executed and can act and has enough ammo
        {
            StartCoroutine(Action2()); //run action2
        }
        if (Input.GetButtonDown(move3) && canAct == true) //if move 3 executed and can act
        {
            StartCoroutine(Action3()); //run action3
        }
        if (Input.GetButtonDown(move5) && canAct == true) //if move 5 executed and can act
        {
            // Button 5 triggers reload and button 4 triggers the shotgun. Swapping these changes
            // which key reloads.
            StartCoroutine(Action4()); //run action 4 (its keyed to 5 for UI positioning)
        }
        if (Input.GetButtonDown(move4) && canAct == true) //if move 4 executed and can act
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
        // canAct stays false until the coroutine finishes, which blocks new moves and also pauses
        // the idle focus drain in Settimer.
        canAct = false; //sets them to not be able to act, they will be able to act after time is up
        anim.Play("Gangster(1,1)",0); //runs the animation for action 1
        // Realtime waits ignore Time.timeScale, so slowing or pausing the game does not stall the
        // shot.
        yield return new WaitForSecondsRealtime(0.4f); //waits 0.4 seconds for the bullet
        GameObject BT1 = Instantiate(bullet1, shootPoint.position, Quaternion.identity); //instantiates the bullet
        BT1.GetComponent<BulletType1>().player = Player; //sets is so the bullet doesnt hit the person who fired it
        BT1.GetComponent<BulletType1>().speed = 40; //sets its speed
        // Spread is symmetric and grows with focus. At focus 3, the range is -3 to 3.
        BT1.GetComponent<BulletType1>().rangeMax = 0 + focus; //sets the spread of the bullet
        BT1.GetComponent<BulletType1>().rangeMin = 0 - focus; //sets the spread of the bullet
        BT1.GetComponent<BulletType1>().strength = 3; //sets the strength of the bullet (can it block other bullets)
        BT1.GetComponent<BulletType1>().damage = 1; //sets the damage of the bullet
        // Focus rises before the animation wait, so a move pressed in that window still sees the
        // old value, because canAct is false during it.
        focus++; //adds to the focus count of the character
        ammo -= 1; //takes from the amount of ammo the character has
        // The wait is measured from the state at this moment minus the 0.4s already spent. This
        // relies on the animator still being in the action state. A clip shorter than 0.4s gives a
        // negative wait, which ends at once.
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.4f); //waits for the animation to end
        // Adds a full second to the idle timer. That pushes it past 0.6, so the next idle frame
        // resets it to 0 instead of draining focus.
        time++; //adds to the counter, which is the time before your action runs out
        anim.Play("Gangster(idle)", 0); //sets the animation to the first animation (their idle state)
        canAct = true; //sets the character to be able to act again
        yield return null; //exits out of the courtine
    }

    //Rifle shot, more ammo but more focus needed, shoots quickly
    IEnumerator Action2()
    {
        canAct = false; //sets them to not be able to act, they will be able to act after time is up
        anim.Play("Gangster(1,2)",0); //runs the animation for action 2
        yield return new WaitForSecondsRealtime(0.5f); //waits 0.5 seconds to spawn bullet
        GameObject BT1 = Instantiate(bullet1, shootPoint.position, Quaternion.identity); //instantiates the bullet
        BT1.GetComponent<BulletType1>().player = Player; //sets is so the bullet doesnt hit the person who fired it
        BT1.GetComponent<BulletType1>().speed = 30; //sets its speed
        // The first two rounds spread 1 wider than focus on each side. At focus 2, the range is -3
        // to 3.
        BT1.GetComponent<BulletType1>().rangeMax = 1 + focus; //sets the spread of the bullet
        BT1.GetComponent<BulletType1>().rangeMin = -1 - focus; //sets the spread of the bullet
        BT1.GetComponent<BulletType1>().strength = 2; //sets the strength of the bullet (can it block other bullets)
        BT1.GetComponent<BulletType1>().damage = 1; //sets the damage of the bullet
        ammo -= 1; //takes from the amount of ammo the character has
        yield return new WaitForSecondsRealtime(0.075f); //waits 0.075 seconds to spawn bullet
        GameObject BT2 = Instantiate(bullet1, shootPoint.position, Quaternion.identity); //instantiates the bullet
        BT2.GetComponent<BulletType1>().player = Player; //sets is so the bullet doesnt hit the person who fired it
        BT2.GetComponent<BulletType1>().speed = 30; //sets its speed
        BT2.GetComponent<BulletType1>().rangeMax = 1 + focus; //sets the spread of the bullet
        BT2.GetComponent<BulletType1>().rangeMin = -1 - focus; //sets the spread of the bullet
        BT2.GetComponent<BulletType1>().strength = 2; //sets the strength of the bullet (can it block other bullets)
        BT2.GetComponent<BulletType1>().damage = 1; //sets the damage of the bullet
        ammo -= 1; //takes from the amount of ammo the character has
        yield return new WaitForSecondsRealtime(0.075f); //waits 0.075 seconds to spawn bullet
        GameObject BT3 = Instantiate(bullet1, shootPoint.position, Quaternion.identity); //instantiates the bullet
        BT3.GetComponent<BulletType1>().player = Player; //sets is so the bullet doesnt hit the person who fired it
        BT3.GetComponent<BulletType1>().speed = 30; //sets its speed
        // The third round ignores focus and always spreads from -1 to 1.
        BT3.GetComponent<BulletType1>().rangeMax = 1; //sets the spread of the bullet
        BT3.GetComponent<BulletType1>().rangeMin = -1; //sets the spread of the bullet
        BT3.GetComponent<BulletType1>().strength = 2; //sets the strength of the bullet (can it block other bullets)
        BT3.GetComponent<BulletType1>().damage = 1; //sets the damage of the bullet
        ammo -= 1; //takes from the amount of ammo the character has
        // 0.65 is the sum of the earlier waits: 0.5 + 0.075 + 0.075.
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.65f); //waits for the animation to end
        focus++; //adds to the focus count of the character
        time++; //adds to the counter, which is the time before your action runs out
        anim.Play("Gangster(idle)", 0); //sets the animation to the first animation (their idle state)
        canAct = true; //sets the character to be able to act again
        yield return null; //exits out of the courtine
    }

    //dodge roll, lets character pass through bullets
    IEnumerator Action3()
    {
        canAct = false; //sets them to not be able to act, they will be able to act after time is up
        anim.Play("Gangster(1,3)",0); //runs the animation for action 3
        dodge.Play();
        yield return new WaitForSecondsRealtime(0.05f); //waits 0.05 seconds to start the move
        // The hitbox turns off after 0.05s, leaving a short window where the fighter can still be
        // hit at the start of the dodge.
        hitBox.enabled = false; //turns of the hitbox
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.05f); //waits for the animation to end
        time++; //adds to the counter, which is the time before your action runs out
        // If this coroutine is stopped or the object is disabled before this line, the hitbox
        // stays off.
        hitBox.enabled = true; //turns on the hitbox
        anim.Play("Gangster(idle)", 0); //sets the animation to the first animation (their idle state)
        canAct = true; //sets the character to be able to act again
        yield return null; //exits out of the courtine
    }

    //reload, sets ammo to max
    IEnumerator Action4()
    {
        canAct = false; //sets them to not be able to act, they will be able to act after time is up
        anim.Play("Gangster(1,4)",0); //runs the animation for action 4
        reload.Play();
        yield return new WaitForSecondsRealtime(0.1f); //waits 0.1 seconds to reload
        // Refill happens at 0.1s, well before the animation ends, so ammo is full even though the
        // fighter cannot act yet.
        ammo = maxAmmo; //puts character back to max ammo
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 0.1f); //waits for the animation to end
        time++; //adds to the counter, which is the time before your action runs out
        anim.Play("Gangster(idle)", 0); //sets the animation to the first animation (their idle state)
        canAct = true; //sets the character to be able to act again
        yield return null; //exits out of the courtine
    }

    //Shoot shotgun, fewer pellets the more focus you have
    IEnumerator Action5()
    {
        canAct = false; //sets them to not be able to act, they will be able to act after time is up
        anim.Play("Gangster(5)",0); //runs the animation for action 5 (keyed to 4 for ui purposes)
        yield return new WaitForSecondsRealtime(0.6f); //waits 0.6 seconds to shoot
        // Six pellet slots fire 0.07s apart, and skipped slots still wait. The volley always takes
        // 6 × 0.07 = 0.42s.
        for (int i = 0; i < 6; i++) //up to 6 bullets, the more focus you have the fewer are shot
        {
            // While focus is at most 5, 8 - focus is at least 3. The clamp keeps it there, so in
            // practice focus 3 or higher cuts pellets (focus 3 gives 5, focus 5 gives 3) and focus
            // 0 to 2 gives all 6.
            if (i < 8-focus) //if they have enough focus
            {
                GameObject BT3 = Instantiate(bullet2, shootPoint2.position, Quaternion.identity); //instantiates the bullet
                BT3.GetComponent<BulletType1>().player = Player; //sets is so the bullet doesnt hit the person who fired it
                BT3.GetComponent<BulletType1>().speed = 12; //sets its speed
                // The spread range is lopsided, from -1 to 2, and ignores focus.
                BT3.GetComponent<BulletType1>().rangeMax = 2; //sets the spread of the bullet
                BT3.GetComponent<BulletType1>().rangeMin = -1; //sets the spread of the bullet
                BT3.GetComponent<BulletType1>().strength = 1; //sets the strength of the bullet (can it block other bullets)
                BT3.GetComponent<BulletType1>().damage = 1; //sets the damage of the bullet
            }
            yield return new WaitForSecondsRealtime(0.07f); //wait before shooting next bullet
        }
        // 1.1 is roughly the 0.6s windup plus the 0.42s volley. The animation should run longer
        // than that.
        yield return new WaitForSecondsRealtime(anim.GetCurrentAnimatorStateInfo(0).length - 1.1f); //waits for the animation to end
        focus++; //adds to the focus count of the character
        time++; //adds to the counter, which is the time before your action runs out
        anim.Play("Gangster(idle)", 0); //sets the animation to the first animation (their idle state)
        canAct = true; //sets the character to be able to act again
        yield return null; //exits out of the courtine
    }

    //sets the focus of the character
    void setFocus()
    {
        if (focus > 5) //if its over 5
        {
            // The upper limit of 5 is what keeps spread and pellet math within the ranges noted
            // above.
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
            // Player 2 faces left, so the P2 inputs for moves 1 and 3 are swapped to keep the same
            // physical sides.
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
            // Flipping by negative X scale also mirrors the child shoot points to the other side.
            gameObject.transform.localScale = new Vector3(-1, 1, 1); //just flip them
        }
    }

    //simple timer, used for how long before the ui timer considers you waited too long and removes focus
    void Settimer()
    {
        // The actions add a whole 1 to this timer, so it can be far above 0.6 when control
        // returns.
        time += Time.deltaTime; //adds roughly 1 second every second/ with unity framerate
        if (canAct == true) //if your not performing any moves
        {
            timer.SetActive(true); //have the ui popup
            // Any value over 0.6 only resets the timer. This is what an action's time++ lands in,
            // so coming out of a move never costs focus.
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
            // The timer object is hidden during moves. Because Start finds it by name, it must be
            // active when the scene loads.
            timer.SetActive(false); //if your doing moves, remove the ui
        }
    }

    //checks if you've been hit by a bullet
    void OnTriggerEnter2D(Collider2D col)
    {
        // Damage reads the component that matches the tag. A "bullet" without BulletType1 or a
        // "sword" without BulletType2 throws here.
        if (col.tag == "bullet") //if it hits a bullet
        {
            if (Player == 1) //if it hits player 1
            {
                // Each contact subtracts damage again, so re-entering the collider hits again. The
                // projectile's own hit handling and cleanup are outside this class.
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
