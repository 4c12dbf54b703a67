/*
 * A collectible key takes its ID from the last character of the scene name unless overrideKeyID is
 * set, and it hides itself if progressManager already records that ID. When the player touches it,
 * it rises, punches its scale, records the key, and then loads the hub or shows the key HUD.
 * Without a Manager-tagged object the scene counts as a test scene and pickup never starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class keyScript : MonoBehaviour
{
    bool testScene;
    hudKeyInventory hudScript;
    transitionManager transitionScript;
    progressManager progressScript;

    [Header("Options")]
    [SerializeField] bool overrideKeyID;
    public int keyID;
    [SerializeField] bool returnToHub=true;
    Sequence pickupSequence;

    [Header("Juice Settings")]
    [SerializeField] float riseHeight;
    [SerializeField] float riseDuration;
    [SerializeField] Ease easeType;
    [SerializeField] Vector3 punchVector;
    [SerializeField] float punchDuration;
    [SerializeField] float punchElascitity=0.5f;
    [SerializeField] int punchVibration;
    [SerializeField] ParticleSystem collectParticles;
    [SerializeField] ParticleSystem sparkleParticles;

    SpriteRenderer mySprite;
    BoxCollider2D myCollider;

    // Start is called before the first frame update
    void Start()
    {
        if(!overrideKeyID)
        {
            string sceneName = SceneManager.GetActiveScene().name;
            // Scene "Level3" gives "3" and keyID 3. int.Parse throws if the last character is not
            // a digit.
            string lastChar = sceneName.Substring(sceneName.Length-1);
            keyID = int.Parse(lastChar);
        }    

        if (GameObject.FindGameObjectWithTag("Manager") != null)
        {
            GameObject managerObj = GameObject.FindGameObjectWithTag("Manager");
            hudScript = managerObj.GetComponentInChildren<hudKeyInventory>();
            progressScript = managerObj.GetComponentInChildren<progressManager>();
            transitionScript = managerObj.GetComponentInChildren<transitionManager>();
        }
        else
        {
            testScene = true;
        }

        mySprite = GetComponent<SpriteRenderer>();
        myCollider = GetComponent<BoxCollider2D>();

        // Unity object truthiness: skipped when no progressManager was found.
        if (progressScript)
        {
            if (progressScript.keysCollected[keyID])
            {
                // A key already collected stays hidden on every later load of the scene.
                gameObject.SetActive(false);
            }    
        }    
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.layer==10 && !testScene) //player layer
        {
            // Disabling the collider first ensures the pickup sequence starts only once.
            myCollider.enabled = false;
            startPickupRoutine();
        }
    }    

    void startPickupRoutine() //RUN ME NOW!
    {
        pickupSequence = DOTween.Sequence();

        // Append runs the steps in order: the rise to its start height plus riseHeight finishes
        // before the punch begins.
        pickupSequence.Append(transform.DOMoveY(transform.position.y + riseHeight, riseDuration).SetEase(easeType));
        pickupSequence.Append(transform.DOPunchScale(punchVector, punchDuration, punchVibration, punchElascitity));
        pickupSequence.OnComplete(pickupRoutineFinished);
    }    

    void pickupRoutineFinished()
    {
        sparkleParticles.Stop();
        collectParticles.Play();
        // Recording the key, the sprite hide and the scene change happen only after the whole
        // sequence completes.
        progressScript.collectKey(keyID);
        mySprite.enabled = false;
        if(returnToHub)
        {
            // The hub name is the scene's first two characters plus " Hub", e.g. "W2 Level5"
            // becomes "W2 Hub". This throws if the name is shorter than two characters.
            string nameString = SceneManager.GetActiveScene().name.Substring(0,2) + " Hub";
            transitionScript.loadNewLevel(nameString, transitionManager.TransitionType.Key);
        }    
        else
        {
            hudScript.showHUD();
        }    

    }    
}
