/*
 * Sends the character's 2D contacts to the game-mode controller that owns it. Start caches the
 * great-grandparent object, and the name of that object picks the mode. Both contact callbacks
 * sort the other collider by substrings in its name ("Reward"/"reward", "blade"/"Blade",
 * "Box_Collider") and then call giveReward or reduceCharacterHealth on the matching mode. Trigger
 * contacts reach the controllers through their static instance fields, while solid collisions use
 * GetComponent on the cached object. Start must run before any contact arrives, because both
 * callbacks read the cached object.
 */
using UnityEngine;

public class CharacterCollisionScript : MonoBehaviour 
{
	/// <summary>
	/// The object whose name tells which mode is active. It is set once in Start, so renaming or
	/// reparenting that object later has no effect here.
	/// </summary>
	GameObject checkMode;

	// Use this for initialization
	void Start () 
	{
		// Needs at least three ancestor levels. With fewer, one of the parent lookups returns null
		// and this line throws.
		checkMode = transform.parent.parent.parent.gameObject;
	
	}
	
	void OnTriggerEnter2D(Collider2D collider) 
	{
        // All name tests are case-sensitive substring checks, so "Reward" matches "BigReward" but
        // not "reward". The branches are else-if, so only the first matching contact type is
        // handled.
        if (collider.name.Contains("Reward"))
        {
            // The mode is the first substring found in the cached name. A name that contains none
            // of them makes the contact do nothing.
            if (checkMode.transform.name.Contains("GamePlay_Survival"))
            {
                GamePlay_Survival.instance.giveReward();
            }
            else if (checkMode.transform.name.Contains("GamePlay_RapidForce"))
            {
                GamePlay_RapidForce.instance.giveReward();
            }
            else if (checkMode.transform.name.Contains("GamePlay_Transformer"))
            {
                GamePlay_Transformer.instance.giveReward();
            }
            else if (checkMode.transform.name.Contains("GamePlay_BeaKiller"))
            {
                GamePlay_BeaKiller.instance.giveReward();
            }
            else if (checkMode.transform.name.Contains("GamePlay_WrecklessMode"))
            {
                GamePlay_WrecklessMode.instance.giveReward();
            }
        }
        else if (collider.name.Contains("blade") || collider.name.Contains("Blade"))
        {
            if (checkMode.transform.name.Contains("GamePlay_Survival"))
            {
                GamePlay_Survival.instance.reduceCharacterHealth(true);
            }
            else if (checkMode.transform.name.Contains("GamePlay_RapidForce"))
            {
                GamePlay_RapidForce.instance.reduceCharacterHealth(true);
            }
            else if (checkMode.transform.name.Contains("GamePlay_Transformer"))
            {
                GamePlay_Transformer.instance.reduceCharacterHealth(true);
            }
            else if (checkMode.transform.name.Contains("GamePlay_BeaKiller"))
            {
                GamePlay_BeaKiller.instance.reduceCharacterHealth(true);
            }
            else if (checkMode.transform.name.Contains("GamePlay_WrecklessMode"))
            {
                // For a blade trigger, Wreckless mode passes false where every other mode passes
                // true.
                GamePlay_WrecklessMode.instance.reduceCharacterHealth(false);
            }
        }
        else if (collider.name.Contains("Box_Collider"))
        {
            // Box_Collider triggers only affect Wreckless mode, which passes true here; the other
            // modes ignore them.
            if (checkMode.transform.name.Contains("GamePlay_WrecklessMode"))
            {
                GamePlay_WrecklessMode.instance.reduceCharacterHealth(true);
            }
        }
	}

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Logs the other collider's name, despite the label text.
        print("checkMode.transform.name : " + collision.collider.name);
        // Unlike the trigger path, this checks lowercase "reward", and the blade check below is a
        // separate if. A name containing both "reward" and "blade" therefore both rewards and
        // damages.
        if (collision.collider.name.Contains("reward"))
        {
            if (checkMode.transform.name.Contains("GamePlay_Survival"))
            {
                // GetComponent looks only on the cached object itself; if that mode component is
                // not there, it returns null and the call throws.
                checkMode.GetComponent<GamePlay_Survival>().giveReward();
            }
            else if (checkMode.transform.name.Contains("GamePlay_RapidForce"))
            {
                checkMode.GetComponent<GamePlay_RapidForce>().giveReward();
            }
            else if (checkMode.transform.name.Contains("GamePlay_Transformer"))
            {
                checkMode.GetComponent<GamePlay_Transformer>().giveReward();
            }
            else if (checkMode.transform.name.Contains("GamePlay_BeaKiller"))
            {
                checkMode.GetComponent<GamePlay_BeaKiller>().giveReward();
            }
            else if (checkMode.transform.name.Contains("GamePlay_WrecklessMode"))
            {
                checkMode.GetComponent<GamePlay_WrecklessMode>().giveReward();
            }
        }

        if (collision.collider.name.Contains("blade") || collision.collider.name.Contains("Blade"))
        {
            if (checkMode.transform.name.Contains("GamePlay_Survival"))
            {
                checkMode.GetComponent<GamePlay_Survival>().reduceCharacterHealth(true);
            }
            else if (checkMode.transform.name.Contains("GamePlay_RapidForce"))
            {
                checkMode.GetComponent<GamePlay_RapidForce>().reduceCharacterHealth(true);
            }
            else if (checkMode.transform.name.Contains("GamePlay_Transformer"))
            {
                checkMode.GetComponent<GamePlay_Transformer>().reduceCharacterHealth(true);
            }
            else if (checkMode.transform.name.Contains("GamePlay_BeaKiller"))
            {
                checkMode.GetComponent<GamePlay_BeaKiller>().reduceCharacterHealth(true);
            }
            else if (checkMode.transform.name.Contains("GamePlay_WrecklessMode"))
            {
                // In the collision path, Wreckless mode passes true for blades, unlike its trigger
                // counterpart.
                checkMode.GetComponent<GamePlay_WrecklessMode>().reduceCharacterHealth(true);
            }
        }
        else if (collision.collider.name.Contains("Box_Collider"))
        {

        }
    }
}
