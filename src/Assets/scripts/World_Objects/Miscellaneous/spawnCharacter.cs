/*
 * Chooses where the character appears in Awake. With no object tagged Manager, or when the
 * manager's transitionManager reports a Reset transition, it spawns at instaSpawnPoint and
 * switches to the gameplay camera at once. Otherwise it spawns at this transform after dropping
 * the intro camera's priority. spawnTheCharacter then activates the shooter, optionally after a
 * delay, and switches the camera after a second delay.
 */
using UnityEngine;
using Character;
using DG.Tweening;
using Cinemachine;

//One of the most complicated scripts in the game. Checks whether the level was reached by reseting or not and then responds
//Accordingly. Also spawns the character and the shooter using preset data.
public class spawnCharacter : MonoBehaviour
{
    /// <summary>
    /// Both are seconds: timeBeforeSpawn delays the shooter and timeBeforeCamera, counted from
    /// then, delays the camera switch, so the total wait is their sum.
    /// </summary>
    [SerializeField] float timeBeforeSpawn = 2f, timeBeforeCamera = 2f;
    [SerializeField] GameObject theCharacter;
    [SerializeField] Pause pauseScript;
    levelInfo levelData;
    [SerializeField] GameObject shooter;
    [SerializeField] Transform instaSpawnPoint;
    [SerializeField] CinemachineVirtualCamera introCamera;

    void Awake()
    {
        if (GameObject.FindGameObjectWithTag("Manager") == null) { giveFollowCameraPriority(); instantiateCharacter(instaSpawnPoint); }

        else
        {
            // Priority 5 sits below the 10 given in giveFollowCameraPriority, so the intro camera
            // gives way once that runs.
            if (introCamera != null) { introCamera.Priority = 5; }

            if (GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<transitionManager>().currentTransitionType ==
                                        transitionManager.TransitionType.Reset)
            { giveFollowCameraPriority(); instantiateCharacter(instaSpawnPoint); }

            else instantiateCharacter(transform);
        }
    }

    void Start()
    {

    }

    public void spawnTheCharacter(bool instantSpawn) //on level reset
    {
        if (instantSpawn)
        {
            completeSpawn();
        }
        else
        {
            float levelTimer = 1f;
            // The tweened local is a throwaway timer: only the duration matters, after which
            // completeSpawn runs.
            DOTween.To(() => levelTimer, x => levelTimer = x, 10, timeBeforeSpawn).OnComplete(completeSpawn);
        }
    }

    void completeSpawn()
    {
        if (shooter != null) shooter.SetActive(true);

        float cameraTimer = 1f;
        DOTween.To(() => cameraTimer, x => cameraTimer = x, 10, timeBeforeCamera).OnComplete(giveFollowCameraPriority);

    }

    void instantiateCharacter(Transform where)
    {
        // The character is placed at where but takes this spawner's rotation, and its Carry
        // component is told to pick up straight away.
        Instantiate(theCharacter, where.position, transform.rotation).GetComponent<Carry>().pickupObject();
    }


    private void giveFollowCameraPriority()
    {

        // Tries the Follow, Frame and Mini camera tags in that order and raises the first one
        // found to priority 10, so Cinemachine switches to it over the intro camera.
        if (GameObject.FindGameObjectWithTag("Follow Camera")) { GameObject.FindGameObjectWithTag("Follow Camera").GetComponent<CinemachineVirtualCamera>().Priority = 10; }

        else if (GameObject.FindGameObjectWithTag("Frame Camera")) { GameObject.FindGameObjectWithTag("Frame Camera").GetComponent<CinemachineVirtualCamera>().Priority = 10; }

        else GameObject.FindGameObjectWithTag("Mini Camera").GetComponent<CinemachineVirtualCamera>().Priority = 10;
    }
}
