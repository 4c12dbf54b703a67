/*
 * Tweens a target object between two positions with DOTween, and tracks in curentState which end
 * it is at or heading to. The public underscore methods start, reverse, pause or resume the move.
 * moveToTarget builds a speed-based tween on the Rigidbody2D if there is one, otherwise on the
 * transform. The tween's start and complete callbacks drive the sounds, collider materials and
 * reach events. With loopMovement set, each completed move waits howLongToWait and then heads back
 * to the other end.
 */
using DG.Tweening;
using MyBox;
using UnityEngine;

public class movingBox : MonoBehaviour
{
	/// <summary>
	/// Set to the destination as soon as a move begins, not on arrival; it starts at One, the
	/// enum's default.
	/// </summary>
	[HideInInspector] public movingState curentState;

	[Header("Set up")]
	[OverrideLabel("(Required) GameObject To Move")]
	[SerializeField] public GameObject boxToMove;
	BoxCollider2D boxCollider;
	Vector3 position1;
	Vector3 position2;
	[OverrideLabel("(Optional) Position 1")]
	[SerializeField] Transform optionalposition1Handle;
	[OverrideLabel("(Required) Position 2")]
	[SerializeField] public Transform position2Handle;
	[ReadOnly] public Vector2 debugSize;

	[Header("Options")]
	[SerializeField] public float speedToMove;
	[SerializeField][Tooltip("Set to 0 to be same both ways")] public float speedToMoveBack;
	[SerializeField] public Ease easeType;
	[SerializeField] public float easeIntensity = 0.05f;

	[Header("Materials")]
	[SerializeField] bool changeMaterials;
	[ConditionalField("changeMaterials")][SerializeField] BoxCollider2D topCollider;
	[ConditionalField("changeMaterials")][SerializeField] bool objectsPinToTop;
	[ConditionalField("changeMaterials")][SerializeField] BoxCollider2D bottomCollider;
	[ConditionalField("changeMaterials")][SerializeField] bool objectsPinToBottom;
    [ConditionalField("changeMaterials")] [SerializeField] PhysicsMaterial2D stickyMaterial;
	[ConditionalField("changeMaterials")][SerializeField] PhysicsMaterial2D frictonlessMaterial;
	[HideInInspector] public bool currentlyMoving;

	[Header("Sound Effects")]
	[SerializeField] AudioSource sfx_Start;
	[SerializeField] AudioSource sfx_Stop;
	[SerializeField] AudioSource sfx_Moving;

	Rigidbody2D myRB;
	Sequence S;
	Tween curentTween;
	Tween returnTween;
	[ReadOnly] public bool paused;

	[Header("Looping")]
	[SerializeField] public bool loopMovement;
	[ConditionalField("loopMovement")][SerializeField] public float howLongToWait;
	/// <summary>
	/// Delay applied to every new tween. It is 0 until the first completed move in a loop, and
	/// stays at howLongToWait for all moves after that.
	/// </summary>
	float howLongToWaitUsed;
	Tween loopWaiter;

	[Header("Events")]
	[SerializeField] UnityEngine.Events.UnityEvent onLeavingOne = new UnityEngine.Events.UnityEvent();
	[SerializeField] UnityEngine.Events.UnityEvent onLeavingTwo = new UnityEngine.Events.UnityEvent();
	[SerializeField] UnityEngine.Events.UnityEvent onReachingOne = new UnityEngine.Events.UnityEvent();
	[SerializeField] UnityEngine.Events.UnityEvent onReachingTwo = new UnityEngine.Events.UnityEvent();

	[SerializeField] UnityEngine.Events.UnityEvent onSceneStart = new UnityEngine.Events.UnityEvent();

    private void Awake()
	{
		// myRB may be null; moveToTarget then tweens the transform instead.
		myRB = boxToMove.GetComponent<Rigidbody2D>();
		boxCollider = boxToMove.GetComponent<BoxCollider2D>();
	}

    void Start()
	{
		if (boxToMove == null || position2Handle == null)
		{
			Debug.Log("Error: Need to set 'Box to Move' and 'Position 2 handle' variables in inspector");
		}
		// Without a handle, position 1 is wherever the box sits when the scene starts.
		if (optionalposition1Handle != null)
		{
			position1 = optionalposition1Handle.position;
		}
		else
		{
			position1 = boxToMove.transform.position;
		}

		position2 = position2Handle.position;

		if (loopMovement)
		{
			// curentState starts at One, so this first move goes to position 2 with no delay.
			_moveToPositionTwo();
		}
		onSceneStart?.Invoke();
	}

	public void _moveToOtherTarget()
	{
		// A running tween is stopped so that two tweens never drive the box at once.
		if (curentTween.IsActive() == true && curentTween.IsPlaying() == true)
		{
			curentTween.Kill();
		}
		switch (curentState)
		{
			case movingState.One:
				moveToTarget(position2, movingState.Two);
				break;
			case movingState.Two:
				moveToTarget(position1, movingState.One);
				break;
		}
	}

	public void _moveToPositionOne()
    {
		if (curentTween.IsActive() == true && curentTween.IsPlaying() == true)
        {
			curentTween.Kill();
        }
		if (returnTween.IsActive() == true && returnTween.IsPlaying() == true)
		{
			returnTween.Kill();
		}

		moveToTarget(position1, movingState.One);
		onLeavingTwo?.Invoke();
	}
	public void _moveToPositionTwo()
	{
		if (curentTween.IsActive() == true && curentTween.IsPlaying() == true)
		{
			curentTween.Kill();
		}
		if (returnTween.IsActive() == true && returnTween.IsPlaying() == true)
		{
			returnTween.Kill();
		}

		moveToTarget(position2, movingState.Two);
		onLeavingOne?.Invoke();
	}

	public void _pauseWhenReturnedToOne()
    {
        if (curentState == movingState.Two)
        {
			_pauseMovingBlock(false);
        }
    }

	void moveToTarget(Vector3 targetPosition, movingState targetState)
	{
		// Asking for the state already held does nothing. For example, _moveToPositionOne at scene
		// start, while the state is still One, starts no tween and only raises onLeavingTwo.
		if (targetState != curentState)
		{
			float speedToUse = speedToMove;
			// speedToMoveBack applies only to moves toward position 1, and a value of 0 means
			// speedToMove is used.
			if (targetState == movingState.One && speedToMoveBack != 0)
			{
				speedToUse = speedToMoveBack;
			}
			curentState = targetState;

			if (myRB == null)
            {
				// SetSpeedBased makes speedToUse a speed in units per second rather than a
				// duration. The fixed update type keeps the motion in step with physics.
				curentTween = boxToMove.transform.DOMove(targetPosition, speedToUse)
					.SetUpdate(UpdateType.Fixed)
					.SetSpeedBased()
					.SetEase(easeType, easeIntensity)
					.SetDelay(howLongToWaitUsed)
					.OnStart(movementStarted)
					.OnComplete(movementFinished);

				return;
			}
			else
            {
				curentTween = myRB.DOMove(targetPosition, speedToUse)
					.SetUpdate(UpdateType.Fixed)
					.SetSpeedBased()
					.SetEase(easeType, easeIntensity)
					.SetDelay(howLongToWaitUsed)
					.OnStart(movementStarted)
					.OnComplete(movementFinished);

			}
		}
	}

	void movementStarted()
	{
		if (sfx_Start != null)
		{
			sfx_Start.Play();
		}
		boxStartEffects();
	}
	void movementFinished()
	{
		// Captured before the loop call below, because _moveToOtherTarget changes curentState to
		// the next destination.
		movingState reachedState = curentState;
		boxStopEffects();

		if (loopMovement == true)
		{
			if (sfx_Moving != null)
			{
				sfx_Moving.Pause();
			}
			// Every later move in the loop waits this long before starting, and its start callback
			// fires after the delay.
			howLongToWaitUsed = howLongToWait;
			_moveToOtherTarget();

		}
		switch (reachedState)
		{
			case movingState.One:
				onReachingOne?.Invoke();
				break;
			case movingState.Two:
				onReachingTwo?.Invoke();
				break;
		}
			
	}

	void boxStopEffects()
	{
		if (sfx_Moving != null)
		{
			sfx_Moving.Stop();
		}

		if (sfx_Stop != null)
		{
			sfx_Stop.Play();
		}
		currentlyMoving = false;

		if (changeMaterials)
		{
			if (topCollider != null)
			{
				topCollider.sharedMaterial = stickyMaterial;
			}

			if (bottomCollider != null)
			{
				bottomCollider.sharedMaterial = stickyMaterial;
			}
		}
	}

	void boxStartEffects()
	{
		if (sfx_Moving != null)
		{
			sfx_Moving.Play();
		}
		currentlyMoving = true;
		if (changeMaterials)
		{
			if (topCollider != null)
			{
				if (objectsPinToTop)
				{
					topCollider.sharedMaterial = stickyMaterial;
				}
				else
				{
					topCollider.sharedMaterial = frictonlessMaterial;
				}
			}

			if (bottomCollider != null)
			{
				if (objectsPinToBottom)
				{
					bottomCollider.sharedMaterial = stickyMaterial;
				}
				else
				{
					bottomCollider.sharedMaterial = frictonlessMaterial;
				}
			}
		}
	}
	public void _pauseMovingBlock(bool immediateStop)
	{
		// The time scale eases to 0 over half a second, or at once when immediateStop is true. The
		// tween stays alive so that resume can continue it.
		float time = 0.5f;
		if (immediateStop == true)
		{
			time = 0;
		}
		// Only a playing tween is paused; a box at rest is left alone.
		if (curentTween.IsPlaying() == true)
		{
			curentTween.DOTimeScale(0, time);
			currentlyMoving = false;
			paused = true;

			boxStopEffects();
		}
	}
	public void _resumeMovingBlock(bool immediateStop)
	{
		float time = 0.5f;
		if (immediateStop == true)
		{
			time = 0;
		}
		if (curentTween.IsPlaying() == true)
		{
			curentTween.DOTimeScale(1, time);
			currentlyMoving = true;
			paused = false;

			boxStartEffects();
		}
	}

	private void OnDestroy()
	{
		S.Kill();
		// Stops the tween so it no longer drives the box after this component is destroyed.
		curentTween.Kill();
	}

	private void OnDrawGizmos()
	{
		if (boxToMove != null && position2Handle != null) 
		{
		boxCollider = boxToMove.GetComponent<BoxCollider2D>();
		debugSize = boxCollider.size;

		Gizmos.color = Color.red;
		// Drawing in this object's local space with local positions places the cubes correctly
		// when the box and handle are its children.
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireCube(boxToMove.transform.localPosition, new Vector3(debugSize.x, debugSize.y));
		Gizmos.DrawWireCube(position2Handle.localPosition, new Vector3(debugSize.x, debugSize.y));
		Gizmos.DrawLine(boxToMove.transform.localPosition, position2Handle.localPosition);
		}

	}

	public enum movingState
	{
		One,
		Two
	}
}
