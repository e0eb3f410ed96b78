/*
 * Drives the player. Each frame Movement sets velocity from the input axes and turns both form
 * meshes, then UpdateAbility chooses between jump and dash. Grounded jumps fill a rage counter; at
 * three the player enters rage and switches to the dark form after a delay. The next Space press
 * then dashes, empties rage and returns to the light form. Triggers handle riding platforms,
 * saving checkpoints into the shared asset, and the reloads for winning or dying.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MyCharacterController : MonoBehaviour
{
    /// <summary>
    /// Stays true from when rageValue reaches 3 until a dash. It selects dash over jump and is
    /// copied to GameManager every frame.
    /// </summary>
    private bool isInRage;

    [Header("Player Settings")]
    [SerializeField] private LayerMask groundLayer;
    [SerializeField] private float movementSpeed; 
    [SerializeField] private float rotationSpeed;
    [SerializeField] private float jumpForce;
    [SerializeField] private float dashForce;
    /// <summary>
    /// Counts grounded jumps. Awake and each dash reset it to 0, and rageSlider mirrors it.
    /// </summary>
    [SerializeField] private int rageValue;

    [SerializeField] private GameObject lightForm, darkForm;
    
    [SerializeField] private GameObject Win, Lose;
    [SerializeField] private GameObject IconD, IconL;
    [SerializeField] private GameObject skyboxDark;
    [SerializeField] private GameObject skyboxLight;

    [Header("Setting Quando Sei Sopra Una Pedana Mobile")]
    [SerializeField] private float BoostVelocità;
    [SerializeField] private float BoostSalto;
    [SerializeField] private GameObject StartPoint_GameObject;
    /// <summary>
    /// Shared asset with the respawn position. It outlives scene reloads, so after death the player
    /// reappears at the last checkpoint touched.
    /// </summary>
    [SerializeField] private LastCheckPoint SpawnPoint;
    
    private Rigidbody rb;
    private SphereCollider sphereCollider;
    private GameManager gameManager;

    private GameObject darkSocket;
    private GameObject lightSocket;

    private MeshRenderer myMeshRenderer;

    private Transform lastCheckpoint;

    private Animator animatorDark;
    private Animator animatorLight;
    
    [Header("Canvas")]
    [SerializeField] private Slider rageSlider;

    private Renderer light;
    private Renderer dark;

    private float xMov;
    private float zMov;
    
    private Vector3 direction;
    /// <summary>
    /// Until this time Movement leaves velocity untouched, so the dash impulse is not overwritten.
    /// </summary>
    private float dashEnd;

    private void Awake()
    {
        // Start later overrides this with SpawnPoint.Check.
        transform.position = new Vector3(0.22f, 0.71f, - 29.29f);
        rb = GetComponent<Rigidbody>();
        sphereCollider = GetComponent<SphereCollider>();
        gameManager = FindObjectOfType<GameManager>();
        // Child order matters: index 0 must be the dark form and index 1 the light form. Start
        // takes the sockets from the same indices.
        animatorDark = gameObject.transform.GetChild(0).gameObject.GetComponent<Animator>();
        animatorLight = gameObject.transform.GetChild(1).gameObject.GetComponent<Animator>();
        light = lightForm.transform.GetChild(1).gameObject.GetComponent<Renderer>();
        dark = darkForm.transform.GetChild(1).gameObject.GetComponent<Renderer>();
        rageValue = 0;
        rageSlider.value = rageValue;
        isInRage = false;
        TurnLight();
    }

    private void Start()
    {
        Change(0);
        darkSocket = gameObject.transform.GetChild(0).gameObject;
        lightSocket = gameObject.transform.GetChild(1).gameObject;
        
        // Start runs after every Awake, so this position replaces the one set in Awake.
        transform.position = SpawnPoint.Check;
    }

    void Update()
    {
        Movement();
        UpdateAbility();
    }
    
    void Movement()
    {
        
        
        // Vertical input feeds world x and Horizontal feeds z, so forward movement runs along x.
        xMov = Input.GetAxis("Vertical"); 
        zMov = Input.GetAxis("Horizontal"); //se non cambio nulla, x = + verso nord, z = + ovest

        direction = new Vector3(xMov, 0, zMov) * movementSpeed; //se non cambio nulla, x = + verso est, z = + verso nord
        
        // For 0.5 s after a dash the velocity is left alone. Otherwise horizontal velocity is
        // replaced outright and only the vertical part is kept, for gravity and jumps. For
        // example, movementSpeed 5 with full Vertical input gives (5, y, 0).
        if (Time.time >= dashEnd)
        {
            rb.velocity = direction + new Vector3( 0, rb.velocity.y, 0);
        }
        
        // Cleared every frame so collisions never spin the body; the visible facing comes from
        // RotateBody instead.
        rb.angularVelocity = Vector3.zero;

        if (xMov != 0 || zMov != 0)
        {
            animatorDark.SetBool("Running", true);
            animatorLight.SetBool("Running", true);
            RotateBody(direction, darkSocket);
            RotateBody(direction, lightSocket);
        }
        else
        {
            animatorDark.SetBool("Running", false);
            animatorLight.SetBool("Running", false);
        }
    }

    void RotateBody(Vector3 direction, GameObject mesh)
    {
        // Called only while an input axis is nonzero. The Slerp factor deltaTime*rotationSpeed
        // eases toward the move direction; for example, rotationSpeed 10 at 60 fps covers about a
        // sixth of the remaining angle each frame.
        mesh.transform.rotation = Quaternion.Slerp(mesh.transform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * rotationSpeed);
    }

    void UpdateAbility()
    {
        // Checked every frame. While rageValue stays at 3, each frame schedules another TurnDark
        // one second later, until a dash resets the counter.
        if (rageValue == 3)
        {
            isInRage = true;
            Change(1f);
        }
        
        if (isInRage)
        {
            ActionDash(darkSocket);
        }
        else
        {
            ActionJump();
        }
        gameManager.playerIsInRage = isInRage;
    }

    void ActionJump()
    {
        if (IsGrounded() && Input.GetKeyDown(KeyCode.Space))
        {
            animatorLight.SetTrigger("Jump");
            rb.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
            // The third grounded jump makes this 3. The next UpdateAbility enters rage before any
            // further jump, so the counter never passes 3.
            rageValue += 1;
            rageSlider.value = rageValue;
        }
    }

    bool IsGrounded()
    {
        // Tests a capsule from the collider's center down to its lowest bounds point against
        // groundLayer only, using 90% of the radius (0.5 gives 0.45). The radius is in local units
        // while bounds are in world units.
        return Physics.CheckCapsule(sphereCollider.bounds.center, new Vector3(sphereCollider.bounds.center.x ,sphereCollider.bounds.min.y, sphereCollider.bounds.center.z), sphereCollider.radius * 0.9f, groundLayer);
    }

    void ActionDash(GameObject mesh)
    {
        // There is no ground check here, so the dash also works in the air.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            animatorDark.SetTrigger("Dash");
            // Pushes along the dark socket's facing, which RotateBody keeps turned toward the
            // movement direction.
            rb.AddForce(mesh.transform.localRotation * Vector3.forward * dashForce, ForceMode.Impulse);
            dashEnd = Time.time + 0.5f;
            rageValue = 0;
            rageSlider.value = rageValue;
            isInRage = false;
            // With isInRage now false, Change schedules TurnLight two seconds later.
            Change(2f);
        }
    }
    
    /// <summary>
    /// Reads isInRage to choose a form. It moves the light form's local offset at once and applies
    /// the matching look after delay seconds.
    /// </summary>
    void Change(float delay)
    {
        if (isInRage)
        {
            lightForm.transform.localPosition = new Vector3(-0.038f, -0.5f, -0.09f);
            Invoke("TurnDark", delay);
        }
        else
        {
            lightForm.transform.localPosition = new Vector3(0, -0.537f, 0);
            Invoke("TurnLight", delay);
        }
    }

    void TurnDark()
    {
        skyboxDark.SetActive(true);
        skyboxLight.SetActive(false);
        IconD.SetActive(true);
        IconL.SetActive(false);
        // Puts the player on a different physics layer from the one TurnLight uses, while showing
        // only the dark renderer.
        gameObject.layer = 10;
        dark.enabled = true;
        light.enabled = false;
    }

    void TurnLight() 
    {
        skyboxDark.SetActive(false);
        skyboxLight.SetActive(true);
        IconD.SetActive(false);
        IconL.SetActive(true);
        gameObject.layer = 9;
        dark.enabled = false;
        light.enabled = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Platform"))
        {
            // Parenting makes the player follow the platform's motion until OnTriggerExit
            // unparents it.
            transform.parent = other.transform;
            // The exit branch must undo this. Overlapping Platform triggers each add the boost
            // once.
            movementSpeed = movementSpeed + BoostVelocità;
            jumpForce = jumpForce + BoostSalto;
        }

        if (other.gameObject.CompareTag("CheckPoint"))
        {
            //prendere la posizione della piattaforma del checkpoint

            lastCheckpoint = other.gameObject.transform;
            // Saved in the shared asset so the next load of scene 1 spawns the player here.
            SpawnPoint.Check = other.gameObject.transform.position;

            // Only a checkpoint that also carries EndPortal ends the level, returning to scene 0
            // after 2 s.
            if (other.gameObject.GetComponent<EndPortal>())
            {
                Win.SetActive(true);
                Invoke("YouWin", 2);
            }
        }

        if (other.gameObject.CompareTag("DeathPlane"))
        {
            Lose.SetActive(true);
            // Both forms stay hidden until YouDied reloads scene 1 a second later, respawning at
            // SpawnPoint.Check.
            light.enabled = false;
            dark.enabled = false;
            Invoke("YouDied", 1);
        }
    }

    private void YouDied()
    {
        Lose.SetActive(false);
        SceneManager.LoadScene(1);
    }

    private void YouWin()
    {
        Win.SetActive(false);
        SceneManager.LoadScene(0);
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Platform"))
        {
            // Reverses the entry boosts, and unparenting stops the player following the platform.
            transform.parent = null;
            movementSpeed = movementSpeed - BoostVelocità;
            jumpForce = jumpForce - BoostSalto;
        }
    }
}
