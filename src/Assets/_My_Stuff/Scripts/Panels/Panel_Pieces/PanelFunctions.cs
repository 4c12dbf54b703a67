/*
 * Drives one magnetic panel: its on/off state, its red or blue polarity, and its field height,
 * kept as the y of the Light2D's shape falloff offset that PanelSettings reads to size colliders
 * and masks. While the panel is on, Update rebuilds the particle fade gradient, applies offSize to
 * the off cover, and ray-casts down to shorten the field to a blocking object, easing the falloff
 * there through SetFalloff. Turning on or off fades light, particles and cover over fadeDuration
 * in play mode and sets them at once in edit mode. Colour changes go through waitToChange, which
 * turns the panel off, swaps polarity, then turns it on again. GetComponents must run before the
 * child references are used, so the edit-mode entry points call it first.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering;
using System.Reflection;
using UnityEngine.UI;
using UnityEngine.Rendering;


using Light2D = UnityEngine.Experimental.Rendering.Universal.Light2D;
using IEnumerator = System.Collections.IEnumerator;
using UnityEvent = UnityEngine.Events.UnityEvent;
using ColorOverLifetimeModule = UnityEngine.ParticleSystem.ColorOverLifetimeModule;

public class PanelFunctions : MonoBehaviour
{

    [Header("Options")]
    [SerializeField][Range(2, 22)] public int panelWidth = 3;
    [SerializeField][Range(1, 50)] public int panelHeight = 10;

    [Header("Electro Magnet")]
    [SerializeField] private bool hasColourChanger;
    [SerializeField] public bool isASwitch;

    [Header("Further Mechanics")]
    [SerializeField][Tooltip("The magnetic field is blocked by objects")] private bool fieldCanBeBlocked;
    [SerializeField][Tooltip("The magnetic field will rise with an object, if it's blocking the entire field")] private bool fieldRisesWithObject;
    [SerializeField][Tooltip("Only objects on this layer can cause the field to be blocked")] private LayerMask canBlockMField;
    /// <summary>
    /// World-space hit point of the blocking object; Vector3.zero means unblocked, so a hit exactly
    /// at world origin also reads as unblocked.
    /// </summary>
    private Vector3 pointWhereFieldIsBlocked;

    [HideInInspector][SerializeField]private Transform objectBlockingField;


    [HideInInspector] [SerializeField] private GameObject panelObject;
    [HideInInspector] [SerializeField] private SpriteRenderer panelSprite;
    [HideInInspector] [SerializeField] public PanelColour myColour;
    [HideInInspector] public PanelConnectionData myConnectionData;
    [HideInInspector] [SerializeField] private Light2D myLight;
    [HideInInspector] [SerializeField] public Transform offPanel;
    [HideInInspector] public float offSize;
    [HideInInspector] [SerializeField] private GameObject myAreaEffectorObject;
    [HideInInspector] public PanelFieldManager myFieldManager;

    [HideInInspector] [SerializeField] private LayerMask redPoles;
    [HideInInspector] [SerializeField] private LayerMask bluePoles;
    private SortingGroup myGroup;
    private int id;

    [HideInInspector] [SerializeField] private Material plusMaterial;
    [HideInInspector] [SerializeField] private Material minusMaterial;
    [HideInInspector] public ParticleSystem myChevronParticles;
    [HideInInspector] public ParticleSystem myDustParticles;
    [HideInInspector] public ColorOverLifetimeModule col1;
    [HideInInspector] public ColorOverLifetimeModule col2;
    private Coroutine fading;
    [HideInInspector][SerializeField] private float fadeDuration = 0.5f;
    /// <summary>
    /// Peak alpha of the particle gradient built in Update: 0.5 when fully on, 0 when off, animated
    /// by fadePanel.
    /// </summary>
    [HideInInspector] public float fadeColour = 0f;

    [HideInInspector][SerializeField] private AudioSource sfx_onSound;
    [HideInInspector][SerializeField] private AudioSource sfx_offSound;
    [HideInInspector][SerializeField] private AudioSource sfx_humSound;
    [HideInInspector][SerializeField] public bool panelIsOn = true;
    [HideInInspector][SerializeField] public bool panelIsRed = true;

    [Header("Events")]
    [SerializeField] public UnityEvent onPanelToggleFinish = new UnityEvent();

    [SerializeField] public UnityEvent onMagnetConnect = new UnityEvent();
    [SerializeField] public UnityEvent onMagnetDisconnect = new UnityEvent();
    private Vector3 leftRayOrigin;
    private Vector3 rightRayOrigin;
    private Vector3 middleRayOrigin;
    /// <summary>
    /// Height restored whenever the field is not blocked; taken from panelHeight in Start and again
    /// on an edit-mode turn-on.
    /// </summary>
    private int originalPanelHeight;
   

    
    [HideInInspector][SerializeField]private panelFieldSFX soundManager;
    [HideInInspector][SerializeField]private ConnectMe myConnector;
    private bool coloursAreChanging = false;
    private Coroutine changingCoroutine;
    /// <summary>
    /// Pause in waitToChange between turning off and back on; it is shorter than the default 0.5 s
    /// fadeDuration, so the turn-on cuts the off fade short.
    /// </summary>
    private float timeBetweenChanges = 0.45f;

    void Start()
    {
        GetComponents();

        // ColorOverLifetimeModule is a struct handle into its particle system, so setting color on
        // these copies in Update still changes the systems.
        col1 = myChevronParticles.colorOverLifetime;
        col2 = myDustParticles.colorOverLifetime;

        originalPanelHeight = panelHeight;
    }

    private void GetComponents()
    {
        myLight = GetComponentInChildren<Light2D>();
        myColour = GetComponentInChildren<PanelColour>();

        myConnectionData = GetComponentInChildren<PanelConnectionData>();

        myFieldManager = GetComponentInChildren<PanelFieldManager>();
        // PanelColour must already be found here, since both particle systems come from it.
        myChevronParticles = myColour.myChevrons;
        myDustParticles = myColour.mySymbols;

        myGroup = GetComponentInChildren<SortingGroup>();
    }
    
    

    void Update()
    {
        // Alpha rises from 0 at birth to fadeColour at 10% of lifetime and back to 0 at the end;
        // rebuilt every frame so fadePanel's changes to fadeColour show.
        Gradient gradient = new Gradient();
        gradient.SetKeys(new GradientColorKey[] {
        new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f),
        },

        new GradientAlphaKey[] {
        new GradientAlphaKey(0f, 0f), new GradientAlphaKey(fadeColour, 0.1f), new GradientAlphaKey(0f, 1f)
        }
        );
        col1.color = gradient;
        col2.color = gradient;

        // Only the x scale changes; fadePanel animates offSize and the off cover follows it here.
        offPanel.localScale = new Vector2(offSize, offPanel.localScale.y);

        if(panelIsOn)
        {
            // With neither option set, the field simply eases back to its original height.
            if(fieldRisesWithObject || fieldCanBeBlocked)
            {
                // Side rays start (panelWidth / 2 - 0.2) units either way along transform.right,
                // e.g. 1.3 units for width 3, just inside the edges; all three cast along -up for
                // panelHeight units against canBlockMField.
                leftRayOrigin = transform.position + transform.right * (panelWidth / 2f - 0.2f);
                rightRayOrigin = transform.position - transform.right * (panelWidth / 2f - 0.2f);
                middleRayOrigin = transform.position;

                RaycastHit2D hitLeft = Physics2D.Raycast(leftRayOrigin, -transform.up, panelHeight, canBlockMField);
                RaycastHit2D hitRight = Physics2D.Raycast(rightRayOrigin, -transform.up, panelHeight, canBlockMField);
                RaycastHit2D hitMiddle = Physics2D.Raycast(middleRayOrigin, -transform.up, panelHeight, canBlockMField);

                // The field counts as blocked only when all three rays hit; a gap under any one
                // ray leaves it at full height.
                if(hitLeft.collider && hitRight.collider && hitMiddle.collider)
                {

                    if (fieldRisesWithObject)
                    {
                       // Only one collider under all three rays raises the field; if different
                       // colliders are hit, the previous blocked point is kept for this frame.
                       if(hitLeft.collider == hitMiddle.collider && hitMiddle.collider == hitRight.collider) pointWhereFieldIsBlocked = hitMiddle.point;
                    }
                    else
                    {
                        pointWhereFieldIsBlocked = hitMiddle.point;
                    }
                   
                    
                }
                else
                {
                    pointWhereFieldIsBlocked = Vector2.zero;
                }


                if (pointWhereFieldIsBlocked != Vector3.zero)
                {
                    linkPanelHeight(pointWhereFieldIsBlocked);
                }
                else
                {
                    setPanelHeight(originalPanelHeight);
                }
            }
            else
            {
                setPanelHeight(originalPanelHeight);
            }

        }
    }

    private Vector2 panelHeightVector;
    /// <summary>
    /// Targets a falloff of (0, -height) and eases toward it, so repeated calls from Update move
    /// the field a fraction of the gap each frame.
    /// </summary>
    public void setPanelHeight(int height)
    {
        panelHeightVector = new Vector2(0, -height);
        
        SetFalloff(panelHeightVector, true);
    }

    public void linkPanelHeight(Vector3 height)
    {
        // Distance along transform.up from half a unit above the panel origin to the hit. Example:
        // panel at the origin facing up, hit at (0, -4): (0, 0.5) - (0, -4) = (0, 4.5), dot up =
        // 4.5, so the target falloff is (0, -4.5).
        float distance = Mathf.Abs(Vector3.Dot(transform.position + (transform.up * 0.5f) - height, transform.up));

        panelHeightVector = new Vector2(0, -distance);
        SetFalloff(panelHeightVector, true);
    }

    /// <summary>
    /// Reflection handle to Light2D's non-public m_ShapeLightFalloffOffset, looked up once by name;
    /// SetFalloff writes the offset through it.
    /// </summary>
    private static FieldInfo m_FalloffField = typeof(Light2D).GetField
          ("m_ShapeLightFalloffOffset", BindingFlags.Instance |
                                        BindingFlags.NonPublic);

    public void SetFalloff(Vector2 falloff, bool useLerp)
    {

        // Read before the write, so the sound check below uses the previous frame's height.
        float height = myLight.shapeLightFalloffOffset.y;

        if(useLerp)
        {
            if(myLight.shapeLightFalloffOffset != falloff)
            {
                // Covers deltaTime * 10 of the remaining gap per call, about 0.17 at 60 frames per
                // second, so the field approaches its target smoothly with no fixed end time.
                m_FalloffField.SetValue(myLight, Vector2.Lerp(myLight.shapeLightFalloffOffset, falloff, (Time.deltaTime * 10f)));
            }

            // Only the easing path updates the sound gate; instant sets leave it unchanged.
            if(soundManager != null)
            {
                // no sounds above -2
                if (height > -2f) soundManager.canPlay(false);
                else soundManager.canPlay(true);
            }

        }
        else
        {
            // Instant set, used by OnValidate and _turnPanelOn where no easing is wanted.
            m_FalloffField.SetValue(myLight, falloff);

        }




    }

    public void _togglePanelOnOff()
    {
        if (panelIsOn) _turnPanelOff();
        else _turnPanelOn();
    }

    [ContextMenu("turnOff")]
    private void turnOff()
    {
        _turnPanelOff();
    }
    public void _turnPanelOff()
    {

        // The guard makes a call while already off do nothing.
        if (panelIsOn)
        {
            panelIsOn = false;

            // Edit mode applies the off look at once and records startOn on the connector instead
            // of fading.
            if (!Application.isPlaying)
            {
                GetComponents();

                myLight.intensity = 0;
                fadeColour = 0;
                offSize = panelWidth;
                offPanel.localScale = new Vector2(offSize, offPanel.localScale.y);

                myConnector.startOn = false;

            }
            else
            {

                sfx_offSound.Play();
                // Restarting the fade stops any turn-on fade still running, so the two never both
                // write intensity and offSize.
                if(fading != null) StopCoroutine(fading);
                fading = StartCoroutine(fadePanel(true));
                // Magnets are released at once here, and fadePanel releases them again if its fade
                // completes.
                myConnectionData.disconnectAllMagnets();
            }
            // Clearing the tag and disabling the effectors happen in both modes.
            panelObject.tag = "Untagged";
            myFieldManager.toggleEffectors(false);

        }

    }

    [ContextMenu("turnOn")]
    private void turnOn()
    {
        _turnPanelOn();
    }
    public void _turnPanelOn()
    {

        if (!panelIsOn)
        {
            panelIsOn = true;

            if (!Application.isPlaying)
            {
                // In edit mode the inspector height becomes the new restore height.
                originalPanelHeight = panelHeight;
                GetComponents();

                myLight.intensity = 1;
                fadeColour = 0.5f;
                offSize = 0f;
                offPanel.localScale = new Vector2(offSize, offPanel.localScale.y);

                myConnector.startOn = true;

            }
            else
            {
                sfx_onSound.Play();
                if (fading != null) StopCoroutine(fading);
                fading = StartCoroutine(fadePanel(false));
            }

            // The tag follows panelIsRed, matching what becomeRed and becomeBlue set.
            if (panelIsRed) panelObject.tag = "Metallic Red";
            else panelObject.tag = "Metallic Blue";

            myFieldManager.toggleEffectors(true);

            // Snaps the field straight to full height and clears any blocked point; Update
            // shortens it again if something still blocks it.
            panelHeightVector = new Vector2(0, -originalPanelHeight);
            SetFalloff(panelHeightVector, false);
            pointWhereFieldIsBlocked = Vector3.zero;
        }

    }

    void OnValidate()
    {
        GetComponents();

        // Inspector edits snap the field to the new panelHeight without easing.
        panelHeightVector = new Vector2(0, -panelHeight);
        SetFalloff(panelHeightVector, false);

        if(!panelIsOn)
        {
            offSize = panelWidth;
            offPanel.localScale = new Vector2(offSize, offPanel.localScale.y);
        }

        // Instance IDs differ per object, so each panel gets its own sorting order.
        id = this.gameObject.GetInstanceID();
        myGroup.sortingOrder = id;
    }

    /// <summary>
    /// Flips at once, with no off and on sequence; waitToChange adds that.
    /// </summary>
    public void togglePanelColour()
    {

        if (panelIsRed)
        {
            becomeBlue();
        }
        else
        {
            becomeRed();
        }
    }

    [ContextMenu("becomeRed")]
    private void becomeRed()
    {
        panelIsRed = true;

        GetComponents();
        myColour.setColours(true);

        panelObject.tag = "Metallic Red";
        // A red panel tags its field as the red buffer zone and its effectors act only on
        // bluePoles; becomeBlue mirrors this with redPoles.
        myFieldManager.changeTheTag("Red Buffer Zone");
        myFieldManager.changeTheColliderMask(bluePoles);
        // Changing polarity releases every attached magnet.
        myConnectionData.disconnectAllMagnets();

        myDustParticles.GetComponent<ParticleSystemRenderer>().material = minusMaterial;

        // Only in edit mode with a colour changer: red sets startOn false, blue sets it true.
        if(!Application.isPlaying && hasColourChanger)
        {
            myConnector.startOn = false;
        }


    }

    [ContextMenu("becomeBlue")]
    private void becomeBlue()
    {
        panelIsRed = false;

        GetComponents();
        myColour.setColours(false);

        panelObject.tag = "Metallic Blue";
        myFieldManager.changeTheTag("Blue Buffer Zone");
        myFieldManager.changeTheColliderMask(redPoles);
        myConnectionData.disconnectAllMagnets();

        myDustParticles.GetComponent<ParticleSystemRenderer>().material = plusMaterial;

        if (!Application.isPlaying && hasColourChanger)
        {
            myConnector.startOn = true;
        }
    }

    IEnumerator fadePanel(bool fadingOff)
    {
        float elapsedTime = 0f;
        float initialIntensity = myLight.intensity;
        float initialFade = fadeColour;
        float initialSize = offPanel.localScale.x;

        float targetSize = 0f;
        float targetIntensity = 1;

        if(fadingOff)
        {
            // Turning off grows the cover to the sprite's width and drops light to 0; turning on
            // shrinks the cover to 0 and raises light to 1.
            targetSize = panelSprite.size.x;
            targetIntensity = 0f;   
        }

        // Mathf.Lerp clamps t to 1, so the last step lands on the target even when elapsedTime
        // overshoots. With fadeDuration 0.5, at 0.25 s a 1-to-0 fade has intensity 0.5.
        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            // fadeColour targets half the intensity: 0.5 when on, 0 when off.
            fadeColour = Mathf.Lerp(initialFade, targetIntensity / 2, (elapsedTime / fadeDuration));
            myLight.intensity = Mathf.Lerp(initialIntensity, targetIntensity, (elapsedTime / fadeDuration));
            offSize = Mathf.Lerp(initialSize, targetSize, (elapsedTime / fadeDuration));
            yield return null;
        }
        if (fadingOff)
        {
            // Reached only if the fade is not stopped; a turn-on during the fade skips this
            // release.
            myConnectionData.disconnectAllMagnets();
        }
    }

    void OnDrawGizmos()
    {

        Gizmos.color = Color.cyan;
        middleRayOrigin = transform.position;

        // The centre ray of the block check is drawn at all times; the side rays appear only when
        // selected.
        Gizmos.DrawLine(middleRayOrigin, middleRayOrigin + -transform.up * panelHeight);

       
    }

    void OnDrawGizmosSelected()
    {
        // Red when objectBlockingField is assigned, cyan otherwise.
        if (objectBlockingField)
        {
            Gizmos.color = Color.red;
        }
        else
        {
            Gizmos.color = Color.cyan;
        }

        leftRayOrigin = transform.position + transform.right * (panelWidth / 2f - 0.2f);
        rightRayOrigin = transform.position - transform.right * (panelWidth / 2f - 0.2f);
        Gizmos.DrawLine(leftRayOrigin, leftRayOrigin + -transform.up * panelHeight);
        Gizmos.DrawLine(rightRayOrigin, rightRayOrigin + -transform.up * panelHeight);

    }


    public void _togglePanelColours()
    {
        // A second request while a change is waiting cancels the wait and finishes at once; the
        // colour flips only once in total, because the pending flip never ran.
        if(coloursAreChanging)
        {
            StopCoroutine(changingCoroutine);
            togglePanelColour();
            _turnPanelOn();
            coloursAreChanging = false;
        }
        else
        {
            changingCoroutine = StartCoroutine(waitToChange(false, false));
        }
        
    }

    /// <summary>
    /// Applies red at once if a change is pending, whichever colour that pending change targeted.
    /// </summary>
    public void _makePanelRed()
    {
        if (coloursAreChanging)
        {
            StopCoroutine(changingCoroutine);
            becomeRed();
            _turnPanelOn();
            coloursAreChanging = false;
        }
        else
        {
            changingCoroutine = StartCoroutine(waitToChange(true, true));
        }
    }

    public void _makePanelBlue()
    {
        if (coloursAreChanging)
        {
            StopCoroutine(changingCoroutine);
            becomeBlue();
            _turnPanelOn();
            coloursAreChanging = false;
        }
        else
        {
            changingCoroutine = StartCoroutine(waitToChange(true, false));
        }
    }

    /// <summary>
    /// chooseColour false means flip; true means set red or blue by makeRed. coloursAreChanging
    /// stays true across the wait, so a new request can cut it short.
    /// </summary>
    private IEnumerator waitToChange(bool chooseColour, bool makeRed)
    {
        coloursAreChanging = true;
        _turnPanelOff();
        yield return new WaitForSeconds(timeBetweenChanges);
        if (chooseColour)
        {
            if(makeRed)
            {
                becomeRed();
            }
            else
            {
                becomeBlue();
            }
        }
        else
        {
            togglePanelColour();
        }
        _turnPanelOn();
        coloursAreChanging = false;
    }
}
