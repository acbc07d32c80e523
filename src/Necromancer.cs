using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player character. It gathers goo and walks within plus or minus outerBounds. A hit knocks it
/// back and makes it invulnerable for HitInvulnerabilityTime seconds.
/// </summary>
public class Necromancer : MobBase
{
	private int goo = 0;
	/// <summary>
	/// Half-width of the walkable strip. With 17, x stays within -17..17.
	/// </summary>
	public float outerBounds = 17;
    #region KnockBackFields
    public Rigidbody2D rb;
    public bool knockBack;
	public float thrust = 250.0f; // Amount of force our impact will receive and move our player!
	#endregion

	#region InvulnerableFields
	/// <summary>
	/// Seconds after a damaging hit during which further hits are ignored. With 1, any hit within
	/// one second of the last damaging hit does nothing.
	/// </summary>
	public float HitInvulnerabilityTime = 1f;//Amount of time the player is able to take hits before it'll take damage
	private float invulnerabiliyTimeout = 0;
	/// <summary>
	/// Cleared in Update once Time.time passes invulnerabiliyTimeout.
	/// </summary>
	private bool invulnerable = false;
	#endregion


	/// <summary>
	/// Set per hit so the push always goes away from the damage source.
	/// </summary>
	private bool knockBackRight;

	// Player Sprite Vars Vars
	private SpriteRenderer necroSpriteRenderer;
    private int spriteFacing;	
	private StructureController targetStructure;
    private Color originalNecroColor;

    // Animation States
    const int STATE_IDLE = 0;
    const int STATE_WALK = 1;
    private Animator animator;

    // Current Animation State
    int _currentAnimationState;

    public override LevelObjectFaction ObjectFaction { get { return LevelObjectFaction.Zombie; } }
    public override LevelObjectType ObjectType { get { return LevelObjectType.Player; } }

    void Awake() {
        Init();
    }

    public override void Init()
    {
        base.Init();
        necroSpriteRenderer = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
        originalNecroColor = necroSpriteRenderer.material.color;
        rb = GetComponent<Rigidbody2D>();
        spriteFacing = 1; // Start facing Right
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Used by structures to decide whether an action may spend goo.
    /// </summary>
    public bool HasGoo {
        get {
            return goo > 0;
        }
    }

    /// <summary>
    /// Every change is broadcast so the HUD shows the new total.
    /// </summary>
    public void AddGoo(int amt) {
        goo += amt;
		EventManager.TriggerGooLevelChanged(goo);
    }

    public void UseGoo(int amt) {
        goo -= amt;
		EventManager.TriggerGooLevelChanged(goo);
    }


	// Update is called once per frame
	void Update()
	{
        if (paused)
        {
            return;
        }

        // Handle Invulnerability Time-out
        if (invulnerable && Time.time >= invulnerabiliyTimeout) {
			invulnerable = false;
		}

        // A knockback frame applies the force once and skips movement and structure input for that
        // frame.
        if (knockBack)
        {
            Debug.LogWarning("ForceApplied");
            int dir = 1;

            // Cleared at once so each hit pushes only one time.
            knockBack = !knockBack;

			if(!knockBackRight){
				dir = -1; 
			}

            // dir is +1 when the source was to the left, pushing the player right.
            rb.AddForce(transform.right * thrust * dir); // Hit the object forward! You can change this direction as you like as long as you mark a direction (ex: Vector2.up)

        }
		else 
		{
			// Standard Movment handling
			moveHandler();

			// Handle Structure Available Actions
			if (targetStructure != null) {
				if (Input.GetKeyDown("space")) {
					targetStructure.PlayerAction(this);
				}
			}
		}

		// Signal change on player position
		EventManager.TriggerPlayerMoved(this.transform.position.x);
	}

    /// <summary>
    /// Reads the horizontal axis, sets the walk/idle animation and sprite facing, then moves unless
    /// the step would leave the strip.
    /// </summary>
    private void moveHandler()
    {
        float axis = Input.GetAxis("Horizontal");

        // if no change to vector
        if (axis == 0)
        {
            // No input means idle. Facing keeps its last value.
            changeState(STATE_IDLE);
            return;
        }
        changeState(STATE_WALK);

        // Setup facing/flip x for character's sprite renderer  
        if (axis < 0)
        {
            spriteFacing = -1;
        }
        else if (axis > 0)
        {
            spriteFacing = 1;
        }

        if (spriteFacing == -1 && necroSpriteRenderer != null)
        {
            necroSpriteRenderer.flipX = true;
        }
        else if (spriteFacing == 1 && necroSpriteRenderer != null)
        {
            necroSpriteRenderer.flipX = false;
        }

        // Handle outer boundary for movement
        var newX = transform.position.x + axis * Speed * Time.deltaTime;
        // A step that would cross the bound is dropped whole rather than clamped. The player can
        // stop up to one frame's step short of the edge.
        if (newX > outerBounds || newX < -1*outerBounds)
        {
            return;
        }
        // Recomputes the same step used for newX, so the bounds check matches the actual move.
        transform.Translate(Vector3.right * axis * Speed * Time.deltaTime);
    }

	private void OnTriggerEnter2D(Collider2D collision){
		Debug.Log(this.name + ":" + this.name + " entered " + collision.name + " space.");
		// The last collider entered wins. This is null when that collider has no
		// StructureController.
		targetStructure = collision.gameObject.GetComponent<StructureController>();
		if (targetStructure != null) {
			Debug.Log(this.name + ":" + targetStructure.name + " structure found");
		}
	}

	private void OnTriggerExit2D(Collider2D collision){
		Debug.Log(this.name + ":" + this.name + " exited " + collision.name + " space.");
		// Any exit clears the target, even while still overlapping another structure.
		targetStructure = null;
	}

	/// <summary>
	/// Ignores damage while invulnerable. source must be non-null, since its position picks the
	/// knockback side.
	/// </summary>
	public override void TakeDamage(LevelObjectBase source, int dmg) {
        // Debugging
        Debug.LogWarning(string.Format("{0}: Damage Applied - HP={1} invulnerable={2} dmg={3}",this.name, CurrentHP, invulnerable, dmg));
		if (invulnerable) {
			return;
		}
		base.TakeDamage(source, dmg);
        knockBack = true;
        knockBackRight = source.transform.position.x < transform.position.x;

        // Make invulnerable until after timeout, timeout determined on fixed update interval to Time.time 
        invulnerable = true;
		// Measured in Time.time, so time spent paused with timeScale 0 does not count down.
		invulnerabiliyTimeout = Time.time + HitInvulnerabilityTime;

		StartCoroutine("Flasher");
	}

    /// <summary>
    /// Five red/white cycles of 0.1 s each, so 1 s in total. Afterwards the colour read in Init is
    /// restored.
    /// </summary>
    IEnumerator Flasher()
    {
        for (int i = 0; i < 5; ++i)
        {
            // Flash RED for one interval
            necroSpriteRenderer.material.color = Color.red;

            yield return new WaitForSeconds(.1f);

            // Restore to white
            necroSpriteRenderer.material.color = new Color(255, 255, 255, 255);

            yield return new WaitForSeconds(.1f);
        }
        necroSpriteRenderer.material.color = originalNecroColor;
        yield break;
    }

       

    /// <summary>
    /// Change animation state of the sprite
    /// </summary>
    void changeState(int state)
    {
        // Skips redundant animator writes. The field starts at 0 (STATE_IDLE), so the first idle
        // call sets nothing.
        if (_currentAnimationState == state)
        {
            return;
        }
        switch (state)
        {
            case STATE_IDLE:
                animator.SetInteger("State", STATE_IDLE);
                break;
            case STATE_WALK:
                animator.SetInteger("State", STATE_WALK);
                break;
        }
        _currentAnimationState = state;
    }
}
