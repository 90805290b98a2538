/*
 * Runs the mage boss as a state machine over MageState, driven by timers. On each Update while not
 * defeated, the boss bobs up and down, advances stateTimer, lets CheckState choose a state and
 * runs that state's action. It then rotates and moves, except in the Tornado state. After
 * shootingDuration, Shooting hands off to Meteor, Tornado or Shooting again, and Meteor and
 * Tornado return to Shooting when their durations end. Falling to half health triggers one
 * teleport, after which movement jumps between movementPoints at intervals. On defeat,
 * PlayerVictory freezes the player and clears ordinary enemies, and after winDelay NextBoss sets
 * the next arena and activates nextBoss.
 */
using UnityEngine;

public class MageBoss : BaseEnemy
{
    [Header("Mage Boss")]
    [SerializeField] float stateTimer;
    [SerializeField] MageState currentState;
    [SerializeField] float levitateSpeed = 0.6f;
    [SerializeField] float levitateLimit = 1f;
    [SerializeField] Transform[] movementPoints;
    [SerializeField] Transform currentPoint;
    [SerializeField] Animator myAnimator;
    [SerializeField] CameraMovement mainCamera;
    [SerializeField] GameObject[] guns;

    [Header("Shooting State")]
    [SerializeField] float shootingDuration = 4f;

    [Header("Meteor State")]
    [SerializeField] float meteorDuration = 4f;
    [SerializeField] float meteorCD = 2f;
    [SerializeField] private float randomPlace = 1f;
    [SerializeField] GameObject meteorPrefab;
    private float meteorTimer;

    [SerializeField] float tornadoDuration = 3f;
    [SerializeField] float tornadoCD = 3f;
    [SerializeField] float tornadoTimer = 3f;
    [Header("Tornado State")]
    [SerializeField] Transform[] tornadoSpawners;
    [SerializeField] GameObject tornadoPrefab;
    [SerializeField] float healthThreshold1 = 80f/100f;
    [SerializeField] float healthThreshold2 = 40f/100f;


    [Header("Teleporting State")]
    [SerializeField] bool isTeleporting;
    [SerializeField] float teleportCD = 3f;
    private float teleportTimer;

    [Header("Victory")]
    [SerializeField] GameObject winCanvas;
    [SerializeField] Player playerScript;
    [SerializeField] ParticleSystem defeatParticles;
    [SerializeField] ParticleSystem transitionParticles;
    [SerializeField] bool isDefeated;
    [SerializeField] GameObject nextBoss;
    [SerializeField] float winDelay = 2f;
    private void Start()
    {
        health = maxHealth;
        myRB = GetComponent<Rigidbody>();
        FindPlayer();
        // Choosing a point here gives Move and Teleporting a target from the first frame.
        currentPoint = FindMovePoint();
    }
    private void Update()
    {
        if(!isDefeated)
        {
            Levitate();
            stateTimer += Time.deltaTime;
            // CheckState runs before the switch, so a new state acts in the same frame.
            CheckState();
            switch(currentState)
            {
                case MageState.Shooting:
                    Shoot();
                break;
                case MageState.Meteor:
                    Meteoring();
                break;
                case MageState.Tornado:
                    Tornadoing();
                break;
                case MageState.Teleporting:
                    Teleporting();
                break;
            }
            // In the Tornado state the boss neither turns nor moves, and Tornadoing also clears
            // its velocity.
            if(currentState != MageState.Tornado)
            {
                Rotate();
            }

            if(isTeleporting && currentState != MageState.Tornado)
            {
                TeleportMovement();
            }
            else if(currentState != MageState.Tornado)
            {
                Move();
            }
        }
    }
    private void Levitate()
    {
        // The sign of levitateSpeed sets the direction, and it flips once y goes past
        // +levitateLimit or -levitateLimit. With the default limit of 1, the boss bobs between
        // about -1 and 1.
        transform.Translate(transform.up * levitateSpeed * Time.deltaTime);
        if(transform.position.y > levitateLimit)
        {
            levitateSpeed = -levitateSpeed;
        }
        else if(transform.position.y < -levitateLimit)
        {
            levitateSpeed = -levitateSpeed;
        }
    }
    public override void Move()
    {
        Vector3 direction = currentPoint.position - transform.position;
        direction.Normalize();
        myRB.velocity = direction * moveSpeed;

        // Within half a unit a new random point is drawn. It can be the same point, and then
        // another is drawn on the next frame.
        if(Vector3.Distance(currentPoint.position, transform.position) <= .5f)
        {
            Debug.Log("Troca de alvo");
            currentPoint = FindMovePoint();
        }
    }
    public Transform FindMovePoint()
    {
        // The integer Random.Range leaves out its upper bound, so any index of movementPoints can
        // be returned.
        int rand = Random.Range(0, movementPoints.Length);
        return movementPoints[rand];
    }
    public void CheckState()
    {
        // With maxHealth 40, this fires at 20 health or less. Setting the meteor and tornado
        // timers to their cooldowns makes those states fire at once the next time they are
        // entered. isTeleporting, set by Teleporting, keeps this from happening twice.
        if(health <= .5f * maxHealth && !isTeleporting)
        {
            currentState = MageState.Teleporting;
            stateTimer = 0;
            tornadoTimer = tornadoCD;
            meteorTimer = meteorCD;
        }

        if(stateTimer >= shootingDuration && currentState == MageState.Shooting)
        {
            stateTimer = 0;
            // The result runs from 0 to 99. Values 0 to 40 (41%) choose Meteor, 41 to 80 (40%)
            // choose Tornado, and 81 to 99 (19%) stay in Shooting.
            int rand = Random.Range(0, 100);
            Debug.Log(rand);
            if(rand <= 40)
            {
                currentState = MageState.Meteor;
            }
            else if(rand > 40 && rand <= 80)
            {
                currentState = MageState.Tornado;
            }
            else
            {
                currentState = MageState.Shooting;
            }
        }
    }
    private void Meteoring()
    {
        meteorTimer += Time.deltaTime;
        if(meteorTimer >= meteorCD)
        {
            FireMeteor();
            meteorTimer = 0;
        }

        if(stateTimer >= meteorDuration)
        {
            stateTimer = 0;
            currentState = MageState.Shooting;
            // Refilling the timer makes the first meteor of the next Meteor state fall on its
            // first frame.
            meteorTimer = meteorCD;
        }
    }
    private void FireMeteor()
    {
        myAnimator.SetTrigger("Spell");
        float spawnX = Random.Range(-randomPlace, randomPlace);
        float spawnZ = Random.Range(-randomPlace, randomPlace);

        // The meteor lands at a fixed height of 0.2, up to randomPlace from the player on x and z.
        Vector3 spawnPos = new Vector3(playerPos.position.x + spawnX, .2f, playerPos.position.z+ spawnZ);
        Instantiate(meteorPrefab, spawnPos, meteorPrefab.transform.rotation);
    }
    private void Tornadoing()
    {
        myRB.velocity = new Vector3(0, 0, 0);
        tornadoTimer += Time.deltaTime;
        if(tornadoTimer >= tornadoCD)
        {
            FireTornado();
            tornadoTimer = 0;
        }

        if(stateTimer >= tornadoDuration)
        {
            stateTimer = 0;
            currentState = MageState.Shooting;
            tornadoTimer = tornadoCD;
        }
    }
    private void FireTornado()
    {
        myAnimator.SetTrigger("Spell");
        // With maxHealth 100 and the default thresholds: at 80 or more, one tornado comes from
        // spawner 0. From 40 to 79, three come from spawners 0 to 2, which needs at least three
        // spawners. Below 40, every spawner fires.
        if(health >= maxHealth * healthThreshold1)
        {
            GameObject newTornado = Instantiate(tornadoPrefab, tornadoSpawners[0].position, Quaternion.identity);
            newTornado.GetComponent<Bullet>().direction = tornadoSpawners[0].forward;
        }
        else if(health >= maxHealth * healthThreshold2)
        {
            for(int i = 0; i < 3; i++)
            {
                GameObject newTornado = Instantiate(tornadoPrefab, tornadoSpawners[i].position, Quaternion.identity);
                newTornado.GetComponent<Bullet>().direction = tornadoSpawners[i].forward;
            }
        }
        else
        {
            for(int i = 0; i < tornadoSpawners.Length; i++)
            {
                GameObject newTornado = Instantiate(tornadoPrefab, tornadoSpawners[i].position, Quaternion.identity);
                newTornado.GetComponent<Bullet>().direction = tornadoSpawners[i].forward;
            }
        }
    }
    private void Teleporting()
    {
        isTeleporting = true;
        // The teleport is an instant jump to the current move point, and the boss goes straight
        // back to Shooting.
        transform.position = currentPoint.position;
        currentState = MageState.Shooting;
    }
    private void TeleportMovement()
    {
        teleportTimer += Time.deltaTime;

        Vector3 direction = currentPoint.position - transform.position;
        direction.Normalize();
        myRB.velocity = direction * moveSpeed;

        // This picks a new point the same way Move does, so the boss keeps moving between jumps.
        if(Vector3.Distance(currentPoint.position, transform.position) <= .5f)
        {
            Debug.Log("Troca de alvo");
            currentPoint = FindMovePoint();
        }

        if(teleportTimer >= teleportCD)
        {
            // Every teleportCD seconds the boss jumps to currentPoint and sets the inherited
            // cooldownTimer to -0.5.
            transform.position = currentPoint.position;
            teleportTimer = 0;
            cooldownTimer = -0.5f;
        }
    }
    public override void TakeDamage()
    {
        
        float randX = Random.Range(-particleRange, particleRange);
        float randZ = Random.Range(-particleRange, particleRange);
        float randY = Random.Range(0, particleRange);
        // The damage particle spawns at a random offset, up to particleRange on x and z and from 0
        // to particleRange above the boss.
        Vector3 randomPositions = new Vector3(transform.position.x + randX, transform.position.y + randY, transform.position.z + randZ);
        health--;
        Instantiate(damageParticle, randomPositions, damageParticle.transform.rotation);
        AudioController.instance.PlaySFX(3);

        // isDefeated is set inside PlayerVictory, so later hits after death do not start the
        // victory a second time.
        if(health <= 0 && !isDefeated)
        {
            PlayerVictory();
        }
    }
    public void PlayerVictory()
    {
        playerScript = FindObjectOfType<Player>();
        playerScript.isInvincible = true;
        playerScript.loseControl = true;
        playerScript.myRB.velocity = new Vector3(0, 0, 0);
        Instantiate(defeatParticles, transform.position, defeatParticles.transform.rotation);
        Instantiate(transitionParticles, transform.position, transitionParticles.transform.rotation);
        // NextBoss runs winDelay seconds later. isDefeated stops Update in the meantime.
        Invoke("NextBoss", winDelay);
        // Every GameObject is searched. Those with a non-boss BaseEnemy take one TakeDamage call
        // and are then destroyed.
        GameObject[] enemiesHit = FindObjectsOfType<GameObject>();
        isDefeated = true;
        myRB.velocity = new Vector3(0, 0, 0);

        AudioController.instance.SwitchBGM(6);
        foreach(GameObject enemy in enemiesHit)
        {
            BaseEnemy controller = enemy.GetComponent<BaseEnemy>();
            if(controller != null && !controller.isBoss)
            {
                controller.TakeDamage();
                Destroy(enemy);
            }
        }

    }
    private void NextBoss()
    {
        // 25 is the height the boss camera keeps for the next fight. The player's movement bounds
        // are changed to fit it.
        mainCamera.cameraOffset = 25;
        playerScript.xMinClamp = -24;
        playerScript.xMaxClamp = 6;
        playerScript.zMinClamp = -13.5f;
        playerScript.zMaxClamp = 13.5f;
        // Destroy is deferred to the end of the frame, so the rest of this method still runs.
        Destroy(gameObject);
        Debug.Log("Proximo Boss");
        nextBoss.SetActive(true);
        playerScript.isInvincible = false;
        playerScript.loseControl = false;
        // The player comes back with full health and control, and the health display and colours
        // are refreshed.
        playerScript.health = playerScript.maxHealth;
        playerScript.UpdateHealth();
        playerScript.UpdateUIHealth();
        playerScript.UpdateColors();
    }
}
