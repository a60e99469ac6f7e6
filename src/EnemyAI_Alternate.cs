/*
 * Controls one NPC that idles or patrols, chases the player once detected, attacks with fists, a
 * melee weapon or a ranged weapon, takes damage and dies. Start caches its components, collects
 * the weapons found under the right forearm, equips one to match the attack type and sets the
 * starting state. FixedUpdate compares the NavMeshAgent's remaining distance with its stopping
 * distance to switch into fight stance or aim, and starts attack coroutines that restart
 * themselves. Animation events open and close the hitting window that HitCheck reads. GetHit
 * lowers the HealthManager's health, triggers detection and partner alerts, and on death updates
 * kill counts, spawns objects, fires events and shuts movement down; PlayerDetected and GetHit use
 * references that Start has cached.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityStandardAssets.Characters.ThirdPerson;
public class EnemyAI_Alternate : MonoBehaviour {

	/// <summary>
	/// Found by the object name "GameManager" in Start; it supplies the player transform and the
	/// kill counters read at death.
	/// </summary>
	private GameManager gameManager;
	private HandToHandCombat hand2handCombat;
	private RangedWeapons rangedWeapons;
	private MeleeWeapons meleeWeapons;

	//AI Settings
	[Header("==================== AI Settings ====================")]
	public NPC_STATE NPCState;
	/// <summary>
	/// When YES, Start makes the rigidbody kinematic and turns off AICharacterControl, the agent
	/// and the animator. PlayerDetected turns only the rigidbody and AICharacterControl back on.
	/// </summary>
	public OPTIMIZED_AI Optimized_AI;
	/// <summary>
	/// Kept in step with NPCState by PlayerDetected and PlayerUnDetected; FixedUpdate only starts
	/// an attack or drops the stance while this is true.
	/// </summary>
	public bool playerDetected = false;
	public AudioClip[] getHitAudio;
	public bool isDead;

	//AI Settings2
	[Header("==================== AI Settings2 ====================")]
	public NPC_TYPE NpcType;
	/// <summary>
	/// Sets whether RootEnemyVision is active after Start, and whether PlayerUnDetected brings it
	/// back.
	/// </summary>
	public bool UseEnemyVision = false;
	public bool isPedestrian;
	/// <summary>
	/// Used as the stopping distance by PlayerDetected, but only when an enabled
	/// PedestrianBehaviour is switched off there.
	/// </summary>
	public float DetectedStoppingDistance;
	public float DetectedSpeed;
	public GameObject RootEnemyVision;
	public GameObject FrontEnemyVisionComponent;
	public GameObject RearEnemyVisionComponent;
	/// <summary>
	/// When true, a dead NPC keeps its tag and is neither disabled nor destroyed.
	/// </summary>
	public bool EnableExtractResources = false;

	//AI Attack Behaviour
	[Header("==================== AI Attack Behaviour ====================")]
	public ATTACK_TYPE Current_Attack_Type;
	public GameObject bloodParticle;
	public GameObject rightforearm;
	public GameObject leftforearm;
	/// <summary>
	/// Set and cleared by animation events. HitCheck reads it and clears it after one landed hit,
	/// so one swing damages at most once.
	/// </summary>
	public bool hitting;
	public AudioClip[] EnemyAttackSounds;

	//Instantiate Settings
	[Header("==================== Instantiate Settings ====================")]
	public GameObject[] instantiateObject;
	/// <summary>
	/// Indexed in step with instantiateObject at death, so it must have at least as many entries.
	/// </summary>
	public EnableAfter[] instantiateAfter;
	/// <summary>
	/// Kill count per spawn entry, used only where instantiateAfter is NumberOfEnemies.
	/// </summary>
	public int[] InstantiateAfter_NoKilled;

	//Do After Killed Settings
	[Header("==================== Do After Killed Settings ====================")]
	[SerializeField] public TriggerEvents ThisKilled;
	[SerializeField] public TriggerEvents AllKilled;
	[SerializeField] public TriggerEvents NoOfKilled;
	/// <summary>
	/// Compared with the game's defeated count at death; NoOfKilled fires when they match.
	/// </summary>
	public int NoKilled;

	//Arrow Update Settings
	[Header("==================== Arrow Update Settings ====================")]
	public bool updateArrow;
	public EnableAfter updateAfter;
	public int numberOfEnemies3;


    //Melee Attack
    private int attackSoundIndex;


    [HideInInspector] public NavMeshAgent nma;
	private Animator animator;
	private HealthManager hm;
	/// <summary>
	/// Set once an attack coroutine has started, so FixedUpdate starts it only once. Nothing in
	/// this class sets it back to false.
	/// </summary>
	public bool inFightingStance;

	//AI Partners Settings
	[Header("===== AI Partners Settings =====")]
    public GameObject[] partners;
	/// <summary>
	/// Once true, PlayerDetected and GetHit no longer call AlertPartners.
	/// </summary>
	public bool partnersAlerted;
	public AlertPartnersAfter alertPartnersAfter = AlertPartnersAfter.None;

	SpriteRenderer MiniMapSprite;
	public Sprite MiniMapSpriteBeforeDeath;
	public Sprite MiniMapSpriteAfterDeath;

	/// <summary>
	/// When not empty, Start plays this animator state and sets StartAnim.
	/// </summary>
	public string startAnim = string.Empty;
	/// <summary>
	/// At removal, true deactivates the object and false destroys it.
	/// </summary>
	public bool Check;
	public bool incrementEnemiesKilled = true;

	/// <summary>
	/// Cleared by SetCanBeHit and set again 0.4 s later by CanBeHit.
	/// </summary>
	[HideInInspector]public bool canBeHit = true;

	private void Start()
	{
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		rangedWeapons = GetComponent<RangedWeapons>();
		meleeWeapons = GetComponent<MeleeWeapons>();
		hand2handCombat = GetComponent<HandToHandCombat>();
         


        // Needs a child named exactly "MiniMapSprite" that has a SpriteRenderer.
        MiniMapSprite = transform.FindChild("MiniMapSprite").GetComponent<SpriteRenderer>();
		MiniMapSprite.sprite = MiniMapSpriteBeforeDeath;

		nma = GetComponent<NavMeshAgent>();
		animator = GetComponent<Animator>();
		hm = GetComponent<HealthManager>();

		// An NPC set to start in the detected state chases at once and alerts its partners.
		if (NPCState == NPC_STATE.Player_Detected) 
		{ 
			PlayerDetected(); 
		}

		if (startAnim != string.Empty)
		{
			animator.SetBool("StartAnim", true);
			animator.Play(startAnim);
		}

        if (Optimized_AI == OPTIMIZED_AI.YES) 
        {
            GetComponent<Rigidbody>().isKinematic = true;
            GetComponent<AICharacterControl>().enabled = false; 
            nma.enabled = false; 
            animator.enabled = false; 
        }

        // Runs before the equip calls below, so the available-weapon lists are filled first.
        InitializeWeapons();

        if (Current_Attack_Type == ATTACK_TYPE.MeleeWeapon) { meleeWeapons.EquipMeleeWeapon(); }
		else if (Current_Attack_Type == ATTACK_TYPE.RangedWeapon) { rangedWeapons.EquipRangedWeapon(); }
		else { nma.stoppingDistance = hand2handCombat.Hand2Hand_AttackRange; }

        if(UseEnemyVision) { RootEnemyVision.SetActive(true); }
        else { RootEnemyVision.SetActive(false); }
        
    }

	/// <summary>
	/// Scans every child of the right forearm, inactive ones included. Transforms without the
	/// component give null and are dropped by the Where. The lists are added to and never cleared,
	/// so a second call adds the same weapons again.
	/// </summary>
	public void InitializeWeapons()
	{
		HitCheck[] hc = rightforearm.GetComponentsInChildren<Transform>(true).Select(t => t.GetComponent<HitCheck>()).Where(t => t).ToArray();
		foreach (HitCheck h in hc) { if (h.Attack_Type == HitCheck.AttackType.MeleeWeapon && h.hasWeapon) { meleeWeapons.AvailableMeleeWeapon.Add(h); } }

		WeaponScript[] ws = rightforearm.GetComponentsInChildren<Transform>(true).Select(t => t.GetComponent<WeaponScript>()).Where(t => t).ToArray();
		foreach (WeaponScript w in ws) { if (w.hasWeapon) { rangedWeapons.AvailableRangedWeapons.Add(w); } }

       
    }

	/// <summary>
	/// Runs only while the agent is enabled. An agent inside stopping distance of a detected player
	/// attacks, and one outside it leaves stance and aim.
	/// </summary>
	private void FixedUpdate()
	{
        if (nma.enabled)
        {
            if (nma.remainingDistance <= nma.stoppingDistance && playerDetected)
            {
                if (Current_Attack_Type == ATTACK_TYPE.HandToHand)
                {
                    animator.SetBool("FightStance", true);
                    if (inFightingStance == false)
                    {
                        // StopCoroutine with a string stops only coroutines started by that same
                        // string, which is how both attack loops are started.
                        StopCoroutine("StartMeleeAttack");
                        StartCoroutine("StartPunching");
                        inFightingStance = true;
                    }
                }
                else if (Current_Attack_Type == ATTACK_TYPE.MeleeWeapon)
                {                 
                    animator.SetBool("FightStance", true);
                    if (inFightingStance == false)
                    {
                        StopCoroutine("StartPunching");
                        StartCoroutine("StartMeleeAttack");
                        inFightingStance = true;
                    }

                    
                }
                else if (Current_Attack_Type == ATTACK_TYPE.RangedWeapon)
                {
                    
                    animator.SetBool("Aim", true);
                    // The player's x and z are used with this NPC's own y, so it turns only about
                    // the vertical axis.
                    transform.LookAt(new Vector3(gameManager.player.transform.position.x, transform.position.y, gameManager.player.transform.position.z));

                    if (rangedWeapons.lookingAtEnemy)
                    {
                        // The weapon's burst counter is spent one shot per physics step while the
                        // NPC looks at the player. From 3 it fires at 3, 2 and 1, starts
                        // ResetBurstLimit on the shot taken at 1, then stops firing at 0.
                        if (rangedWeapons.Current_Equipped_Weapon.attack_Per_Busts > 0)
                        {
                            if (rangedWeapons.Current_Equipped_Weapon.attack_Per_Busts == 1)
                            {
                                // Started on the RangedWeapons component, so that component runs
                                // the coroutine.
                                rangedWeapons.StartCoroutine("ResetBurstLimit");
                            }
                            rangedWeapons.Current_Equipped_Weapon.attack_Per_Busts--;
                            rangedWeapons.FireButton();
                        }
                    }
                    else
                    {
                    }
                }
            }
            else if (nma.remainingDistance > nma.stoppingDistance && playerDetected)
            {

                animator.SetBool("FightStance", false);
                if (Current_Attack_Type == ATTACK_TYPE.RangedWeapon) { animator.SetBool("Aim", false); }
            }
        }
        
	}

	/// <summary>
	/// Gives a 0.4 s window in which canBeHit is false.
	/// </summary>
	public void SetCanBeHit() { canBeHit = false; StartCoroutine("CanBeHit"); }
    public IEnumerator CanBeHit()
    {
        yield return new WaitForSeconds(0.4f);
        canBeHit = true;
    }

	/// <summary>
	/// Every Hand2Hand_Attack_Speed seconds it fires PunchA and starts a fresh copy of itself. The
	/// loop ends only when a copy starts after isDead is set. For a melee attacker the yield return
	/// null only waits one frame.
	/// </summary>
	public IEnumerator StartPunching()
	{
		if(!isDead)
		{
			if(Current_Attack_Type == ATTACK_TYPE.MeleeWeapon) { yield return null; }

			yield return new WaitForSeconds(hand2handCombat.Hand2Hand_Attack_Speed);
			animator.SetTrigger("PunchA");
			StartCoroutine("StartPunching");
		}
	}

	/// <summary>
	/// One cycle makes two swings, each after Weapon_ReHit_Time and each after turning to face the
	/// player, using animation names 0 and 1, so MeleeWeapon_Animation needs at least two entries.
	/// With a time of 1.5 the swings land at 1.5 s and 3 s, then the cycle restarts.
	/// </summary>
	public IEnumerator StartMeleeAttack()
	{
		if (!isDead)
		{
			if (Current_Attack_Type == ATTACK_TYPE.HandToHand) { yield return null; }

			yield return new WaitForSeconds(meleeWeapons.Current_Equipped_Weapon.Weapon_ReHit_Time);
			transform.LookAt(new Vector3(gameManager.player.transform.position.x, transform.position.y, gameManager.player.transform.position.z));
			animator.SetTrigger(meleeWeapons.Current_Equipped_Weapon.MeleeWeapon_Animation[0]);
            
			yield return new WaitForSeconds(meleeWeapons.Current_Equipped_Weapon.Weapon_ReHit_Time);
            transform.LookAt(new Vector3(gameManager.player.transform.position.x, transform.position.y, gameManager.player.transform.position.z));
            animator.SetTrigger(meleeWeapons.Current_Equipped_Weapon.MeleeWeapon_Animation[1]);
            StartCoroutine("StartMeleeAttack");
		}
	}

	/// <summary>
	/// Every 4 s it plays GetHit and takes 50 health. From 120 that gives 70, 20, then -30, which
	/// sets Dead. This loop has no stop condition and does not run the death steps in GetHit.
	/// </summary>
	public IEnumerator StartGettingHit()
	{
		yield return new WaitForSeconds(4);
		animator.SetTrigger("GetHit");
		if (GetComponent<HealthManager>().health > 0) { GetComponent<HealthManager>().health -= 50; }
		if (GetComponent<HealthManager>().health <= 0) { animator.SetBool("Dead", true); }
		
		StartCoroutine("StartGettingHit");
	}

	/// <summary>
	/// Plays the attack clips in order. With 3 clips, calls play 0, 1 and 2, the fourth call only
	/// resets the index to 0 and plays nothing, and the cycle repeats.
	/// </summary>
	public void SetMeleeHittingTrue()
	{
		hitting = true;

		//cool enemy melee sounds
		if (EnemyAttackSounds.Length > 0)
		{
			if(attackSoundIndex <= EnemyAttackSounds.Length -1)
			{
				gameObject.GetComponent<AudioSource>().PlayOneShot(EnemyAttackSounds[attackSoundIndex]);
				attackSoundIndex++;
			}
			else
			{
				attackSoundIndex = 0;
			}
		}
	}

	public void SetMeleeHittingFalse() { hitting = false; }

	/// <summary>
	/// Partners with an AnimalScript only have their animation flags cleared. Partners with this
	/// script are put into the detected state, and that can alert their own partners in turn.
	/// </summary>
	public void AlertPartners()
	{
		// With None or Killed nothing happens and partnersAlerted stays false, so later calls try
		// again.
		if(alertPartnersAfter == AlertPartnersAfter.Both || alertPartnersAfter == AlertPartnersAfter.PlayerDetected)
		{
			// Set first, and even when there are no partners, so the alert runs at most once and
			// partners that list each other do not alert back and forth.
			partnersAlerted = true; 
			//notify all partners that player is detected.
			for (int i=0; i < partners.Length; i++)
			{
				// The AnimalScript check comes first, so a partner that has both scripts gets only
				// the animation reset.
				if(partners[i].GetComponent<AnimalScript>() != null) 
				{ 
					if(!partners[i].GetComponent<AnimalScript>().isDead)
					{
						partners[i].GetComponent<AnimalScript>().animator.SetBool("StartAnim", false); 
						partners[i].GetComponent<AnimalScript>().animator.SetBool("PanicStand", false); 
					}
				}
				else if(partners[i].GetComponent<EnemyAI_Alternate>() != null) 
				{ 
					// The partner's PlayerDetected can call its own AlertPartners, so alerts
					// spread along chains of partners.
					partners[i].GetComponent<EnemyAI_Alternate>().PlayerDetected(); 
				}
			} 
		}
	}

	/// <summary>
	/// Drops detection at once. Vision, if used, comes back after 4 s, and an existing patrol
	/// component is turned back on.
	/// </summary>
	public void PlayerUnDetected() 
	{
		NPCState = NPC_STATE.Idle_Watch;
		playerDetected = false; 
		if (UseEnemyVision) { StartCoroutine("RestoreRootEnemyVision"); }
		if (GetComponent<RunCirclesNavMesh>()) { if (GetComponent<RunCirclesNavMesh>().enabled == false) { GetComponent<RunCirclesNavMesh>().enabled = true; } }
	}
	/// <summary>
	/// Also turns PedestrianBehaviour back on and restores its stopping distance and speed, so it
	/// needs that component on the object.
	/// </summary>
	IEnumerator RestoreRootEnemyVision()
	{
		yield return new WaitForSeconds(4);
		if (RootEnemyVision) { ResetRootEnemyVision(); }

		GetComponent<PedestrianBehaviour>().enabled = true;
		nma.stoppingDistance = gameObject.GetComponent<PedestrianBehaviour>().nmaStoppingDistance;
		nma.speed            = gameObject.GetComponent<PedestrianBehaviour>().speed;
	}

	/// <summary>
	/// Clears the line-cast flag on the front and rear vision parts before turning the vision root
	/// on again.
	/// </summary>
	public void ResetRootEnemyVision()
	{
		if (FrontEnemyVisionComponent) { FrontEnemyVisionComponent.GetComponent<PlayerDetectedAnimal>().castLine = false; }
		if (RearEnemyVisionComponent) { RearEnemyVisionComponent.GetComponent<PlayerDetectedAnimal>().castLine = false; }
		RootEnemyVision.SetActive(true);
	}

	/// <summary>
	/// Does nothing for a dead NPC. Otherwise it switches to chasing the player at DetectedSpeed
	/// and turns off pedestrian and patrol behaviour if they are on.
	/// </summary>
	public void PlayerDetected() 
	{
        if (!isDead)
        {
            NPCState = NPC_STATE.Player_Detected;
            playerDetected = true;

            animator.SetBool("StartAnim", false);
            GetComponent<Rigidbody>().isKinematic = false;
            GetComponent<AICharacterControl>().enabled = true;
            GetComponent<AICharacterControl>().target = gameManager.player.transform;
            nma.speed = DetectedSpeed;

            // Runs after this NPC's own state is set, so partners that alert back find it already
            // detected.
            if (!partnersAlerted) { AlertPartners(); }

            if (GetComponent<PedestrianBehaviour>())
            {
                if (GetComponent<PedestrianBehaviour>().enabled == true)
                {
                    GetComponent<PedestrianBehaviour>().enabled = false;
                    nma.stoppingDistance = DetectedStoppingDistance;
                }
            }

            // When a patrol is interrupted the weapon is equipped again. For hand-to-hand this
            // sets the stopping distance to the attack range, replacing any
            // DetectedStoppingDistance set above.
            if (GetComponent<RunCirclesNavMesh>())
            {
                if (GetComponent<RunCirclesNavMesh>().enabled == true)
                {
                    GetComponent<RunCirclesNavMesh>().enabled = false;

                    if (Current_Attack_Type == ATTACK_TYPE.MeleeWeapon) { meleeWeapons.EquipMeleeWeapon(); }
                    else if (Current_Attack_Type == ATTACK_TYPE.RangedWeapon) { rangedWeapons.EquipRangedWeapon(); }
                    else { nma.stoppingDistance = hand2handCombat.Hand2Hand_AttackRange; }
                }
            }
        }
	}

	public void IdleWatch() 
	{ 
		if (!isDead)
		{
			NPCState = NPC_STATE.Idle_Watch;

			animator.SetBool("StartAnim", true);
			GetComponent<AICharacterControl>().target = null;
			// Speed 0 with a null target keeps the NPC in place while it watches.
			nma.speed = 0;

			if (GetComponent<RunCirclesNavMesh>()) { if (GetComponent<RunCirclesNavMesh>().enabled == false) { GetComponent<RunCirclesNavMesh>().enabled = true; } }
		}
	}

	/// <summary>
	/// Does not check isDead and leaves NPCState unchanged.
	/// </summary>
	public void RunToPoint(Transform target)
	{
		animator.SetBool("StartAnim", false);
		GetComponent<AICharacterControl>().target = target;
		nma.speed = DetectedSpeed;
	} 

	/// <summary>
	/// Handles every hit: health drops only while it is above 0, a surviving NPC becomes detected,
	/// and reaching 0 runs the death steps.
	/// </summary>
	public void GetHit(int damage, bool showBlood = true)
	{
		animator.SetBool("StartAnim", false);
		// A pedestrian that is hit is retagged as an enemy.
		if(gameObject.CompareTag("Pedestrian")) { gameObject.tag = "Enemy"; }
		if (!partnersAlerted) { AlertPartners(); }
		// Cancels any swing in progress so it cannot land after the NPC is hit.
		hitting = false;
		animator.SetTrigger("GetHit");
		
		if (hm.health > 0)
		{
			// Blood spawns at a fixed offset from the NPC's position, around chest height.
			if (showBlood) { Instantiate(bloodParticle, new Vector3(transform.position.x + 0.007f, transform.position.y + 1.37f, transform.position.z - 0.13f), Quaternion.identity); 	}
			hm.health -= damage;
			// The int overload of Random.Range excludes its upper bound, so every clip can be
			// picked; getHitAudio must not be empty.
			GetComponent<AudioSource>().PlayOneShot(getHitAudio[UnityEngine.Random.Range(0, getHitAudio.Length)]);
			
		}
		if (hm.health > 0)
		{
			if (playerDetected == false) { PlayerDetected(); }
		}
		else
		{
			// Only the punching loop is stopped here. The melee loop ends when its next copy
			// starts and sees isDead.
			StopCoroutine("StartPunching");
			hitting = false;
			 // Clamps negative health, so damage 30 on 20 health leaves 0.
			 hm.health = 0;
            // Kill bookkeeping runs only for the first lethal hit; later hits on the body repeat
            // only the shutdown steps below.
            if (!isDead)
            {
                isDead = true;
                if (incrementEnemiesKilled)
                {
                    // Runs before the comparisons below, which read enemiesDefeated.
                    gameManager.EnemyKilled();
                }

                for (int i = 0; i < instantiateObject.Length; i++)
                {
                    if (instantiateAfter[i] == EnableAfter.AllEnemiesKilled)
                    {
                        if (gameManager.enemiesDefeated == gameManager.levelEnemies)
                        {
                            GameObject g = Instantiate(instantiateObject[i].gameObject) as GameObject;
                            g.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
                            g.SetActive(true);
                        }
                    }
                    else if (instantiateAfter[i] == EnableAfter.NumberOfEnemies)
                    {
                        // If the entry's count is 5, the object spawns only when this death brings
                        // the defeated count to exactly 5.
                        if (gameManager.enemiesDefeated == InstantiateAfter_NoKilled[i])
                        {
                            GameObject g = Instantiate(instantiateObject[i].gameObject) as GameObject;
                            g.transform.position = new Vector3(transform.position.x,
                                transform.position.y + 0.1f, transform.position.z);
                            g.SetActive(true);
                        }
                    }
                    else if (instantiateAfter[i] == EnableAfter.ThisEnemyKilled)
                    {
                        GameObject g = Instantiate(instantiateObject[i].gameObject) as GameObject;
                        g.transform.position = new Vector3(transform.position.x,
                            transform.position.y + 0.1f, transform.position.z);
                        g.SetActive(true);
                    }
                }

                // Uses exact equality, so these events fire only on the kill that reaches the
                // count.
                if (gameManager.enemiesDefeated == gameManager.levelEnemies) { AllKilled.Invoke(); }
                if (gameManager.enemiesDefeated == NoKilled) { NoOfKilled.Invoke(); }

                ThisKilled.Invoke();
            }

            if (updateArrow)
            {

            }

            // Friendly NPCs keep their forearm collider and HitCheck.
            if (NpcType == NPC_TYPE.Enemy || NpcType == NPC_TYPE.WildAnimal || NpcType == NPC_TYPE.TameAnimal)
            {
                rightforearm.GetComponent<BoxCollider>().enabled = false;
                rightforearm.GetComponent<HitCheck>().enabled = false;
            }

            animator.SetBool("Dead", true);

            if (GetComponent<RunCirclesNavMesh>()) { GetComponent<RunCirclesNavMesh>().enabled = false; }
            if (GetComponent<AICharacterControl>()) { GetComponent<AICharacterControl>().enabled = false; }
            if (nma) { nma.speed = 0; }
            if (GetComponent<CapsuleCollider>()) { GetComponent<CapsuleCollider>().isTrigger = true; }
            // Turns this component off, which ends FixedUpdate on a dead NPC.
            if (GetComponent<EnemyAI_Alternate>()) { GetComponent<EnemyAI_Alternate>().enabled = false; }
            if (GetComponent<Rigidbody>()) { GetComponent<Rigidbody>().isKinematic = true; }
            if (nma) { nma.enabled = false; }

            MiniMapSprite.sprite = MiniMapSpriteAfterDeath;
            if (!EnableExtractResources)
            {
                gameObject.tag = "Untagged";
                // Removes the body after 5 s through Disable.
                Invoke("Disable", 5f);
            }
        }
	}

	/// <summary>
	/// For animation events: 1000 damage with no blood.
	/// </summary>
	public void CallGetHitFromAnimator() { GetHit(1000, false); }

	public void CallGetHit()
	{
		StartCoroutine("CallGetHit_Delay");
	}

	/// <summary>
	/// Makes the player face this NPC and play the firing pose, then 0.6 s later faces it again and
	/// deals 100 damage with blood.
	/// </summary>
	IEnumerator CallGetHit_Delay()
	{
		gameManager.player.GetComponent<Animator>().SetBool("Firing", true);
		gameManager.player.transform.LookAt(this.transform);
		yield return new WaitForSeconds(0.6f);
		gameManager.player.transform.LookAt(this.transform);
		GetHit(100, true);
		gameManager.player.GetComponent<Animator>().SetBool("Firing", false);
	}

	public void Disable()
	{
		if(Check) { gameObject.SetActive(false); }
		else { Destroy(gameObject); }
	}

	private void OnMouseDown() { gameManager.player.transform.LookAt(this.transform); }

	private void OnCollisionEnter(Collision col)
	{
		// Contact with an object tagged PlayerCar deals 1000 damage.
		if (col.gameObject.CompareTag("PlayerCar")) { GetHit(1000, false); }
	}

	/// <summary>
	/// A serializable UnityEvent subclass, so the three kill events can be set up in the Inspector.
	/// </summary>
	[System.Serializable]
	public class TriggerEvents : UnityEvent
	{

	}

	public enum NPC_STATE
	{ 
		Idle_Watch, 
		Player_Detected,
        Patrolling
	}

	public enum OPTIMIZED_AI
    {
        YES,
        NO
    }

	public enum NPC_TYPE
    {
        Enemy,
        Friendly,
        WildAnimal,
        TameAnimal
    }

	public enum ATTACK_TYPE 
	{ 
		HandToHand, 
		MeleeWeapon, 
		RangedWeapon 
	}

	/// <summary>
	/// The code compares these only by name, never by their numeric values.
	/// </summary>
	public enum EnableAfter
	{
		ThisEnemyKilled = 0,
		AllEnemiesKilled = -1,
		NumberOfEnemies = 1
	}

	public enum DisableAfter
	{
        ThisEnemyKilledDisableAfter = 0,
        AllEnemiesKilledDisableAfter = -1,
        NumberOfEnemiesDisableAfter = 1
    }

	/// <summary>
	/// Only PlayerDetected and Both make AlertPartners do anything.
	/// </summary>
	public enum AlertPartnersAfter { Killed, PlayerDetected, Both, None }
}
