/*
 * Rotates this object to 90 degrees about z and back with DOTween, alternating on each accepted
 * rotate, and plays a swing sound. attemptRotate passes through only when nonMagnetic is set.
 * iAmSpinning drops new requests until the tween completes. finishedSpinning then toggles both
 * panels when the wall is magnetic, fires the UnityEvent and flips spun, so the next rotate goes
 * the other way.
 */
using UnityEngine;
using DG.Tweening;

using UnityEngine.Events;

public class objPushWall : MonoBehaviour
{
    [SerializeField] UnityEvent onFinshedSpinningDown = new UnityEvent();

    public bool nonMagnetic;

    private bool spun;

    private bool iAmSpinning;

    [SerializeField] private float howLongToTake;

    [SerializeField] private Ease spinDownEase;
    [SerializeField] private Ease spinUpEase;

    [SerializeField] private PanelFunctions topPanel;
    [SerializeField] private PanelFunctions sidePanel;

    [SerializeField] private AudioSource swingSFX;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void attemptRotate()
    {
        if (nonMagnetic)
        {
            rotate();
        }
    }

    public void rotate()
    {
        // A call during a spin is dropped entirely, including the sound.
        if (!iAmSpinning)
        {
            if (spun)
            {
                spinUp();
            }
            else
            {
                spinDown();
            }

            swingSFX.Play();
        }
    }

    public void spinDown()
    {
        iAmSpinning = true;
        // DORotate aims at absolute angles, so the wall ends at 90 however far it had turned.
        transform.DORotate(new Vector3(0, 0, 90), howLongToTake).SetEase(spinDownEase).OnComplete(() => {finishedSpinning();});
    }

    public void spinUp()
    {
        iAmSpinning = true;
        transform.DORotate(new Vector3(0, 0, 0), howLongToTake).SetEase(spinUpEase).OnComplete(() => {finishedSpinning();});
    }

    public void finishedSpinning()
    {
        if (!nonMagnetic)
        {
            topPanel._togglePanelOnOff();
            sidePanel._togglePanelOnOff();
        }
        
        // Fires after every finished spin, up as well as down.
        onFinshedSpinningDown?.Invoke();
        iAmSpinning = false;
        // spun flips only on completion, which keeps the direction choice in step with where the
        // tween actually ended.
        spun = !spun;
    }

}
