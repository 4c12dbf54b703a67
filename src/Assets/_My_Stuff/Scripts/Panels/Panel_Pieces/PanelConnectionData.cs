/*
 * Holds the magnets attached to one panel piece and the snapping options for them, and passes each
 * attach and detach on to the UnityEvents of the parent PanelFunctions found in Start. Each frame,
 * Update can set stealMagnet and makePlatform from the parent's rotation. For non-mighty pieces it
 * presses or lifts myButtonOptions only when the has-magnets state flips. PanelFunctions empties
 * the list through disconnectAllMagnets when the panel turns off or changes colour, and
 * PanelSettings rewrites positionRange every frame from the panel width.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PanelConnectionData : MonoBehaviour
{
    [SerializeField] [Tooltip("Should the magnet snap to a specific X point?")] public bool forcePositionOnPanel;
    [SerializeField] public float connectionPointPosition;

    [SerializeField] [Tooltip("Should the magnet be limited to a range of X points?")] public bool constrainPositionInRange;
    /// <summary>
    /// For a non-mighty panel PanelSettings overwrites this every frame with minus and plus (width
    /// / 2 - 0.5), e.g. (-1, 1) for width 3.
    /// </summary>
    [SerializeField] [Tooltip("X should be left, or down. Y should right right, or up")] public Vector2 positionRange;

    [SerializeField] [Tooltip("Should the magnet snap to a specific Y point?")] public bool forceDistanceFromPanel;
    [SerializeField] public float connectionPointDistance;

    [SerializeField] [Tooltip("Should the magnet snap to a specific rotation?")] public bool forceRotation;
    [SerializeField] [Tooltip("Should the magnet snap to the nearest 90 degree rotation?")] public bool forceRotateToNearest90;

    [SerializeField] [Tooltip("Should it rip the magnet out of the character's hands")] public bool stealMagnet;
    [SerializeField] [Tooltip("Should the magnet become a platform after it connects?")] public bool makePlatform;
    [SerializeField] [Tooltip("Have magnet choose where its a platform at runtime")] public bool updatePlatformAtRuntime;
    [SerializeField] public Collider2D panelCollider;
    [SerializeField] public bool mightyMagnet;

    /// <summary>
    /// List.Add accepts the same magnet twice, and Remove drops only its first occurrence.
    /// </summary>
    public List<MagnetConnection> connectedMagnets;

    [SerializeField] private bool hasMagnets;
    /// <summary>
    /// Last state passed to myButtonOptions; comparing against it makes the button fire once per
    /// change instead of every frame.
    /// </summary>
    [SerializeField] private bool hasMagnetsChecker;
    [SerializeField] private buttonOptions myButtonOptions;
    [SerializeField] private testingLight myLight;
    private PanelFunctions functionScript;


    private void Start()
    {
        panelCollider = GetComponent<Collider2D>();
        // Searched from this object upward; if no PanelFunctions is found, connect and disconnect
        // still update the list but raise no events.
        functionScript = GetComponentInParent<PanelFunctions>();
    }


    public void connectMagnet(MagnetConnection newMagnet)
    {
        connectedMagnets.Add(newMagnet);

        if (functionScript != null)
        {
            functionScript.onMagnetConnect?.Invoke();
        }
    }

    public void disconnectMagnet(MagnetConnection theMagnet)
    {
        connectedMagnets.Remove(theMagnet);

        if (functionScript != null)
        {
            functionScript.onMagnetDisconnect?.Invoke();
        }
    }

    
    private void Update()
    {
        if(updatePlatformAtRuntime)
        {
            // Exact comparison: only a parent at z rotation exactly 0 makes the piece a
            // non-platform; any other angle, e.g. 90 or 180, makes it steal magnets and become a
            // platform.
            if(transform.parent.rotation.eulerAngles.z == 0)
            {
                stealMagnet = false;
                makePlatform = false;
            }
            else
            {
                stealMagnet = true;
                makePlatform = true;
            }
        }

        if (!mightyMagnet)
        {

            if (connectedMagnets.Count > 0)
            {
                hasMagnets = true;
            }
            else
            {
                hasMagnets = false;
            }

            if (hasMagnets != hasMagnetsChecker)
            {
                if (hasMagnets) myButtonOptions.buttonPressedDown();
                else myButtonOptions.buttonLiftedUp();

                hasMagnetsChecker = hasMagnets;
            }
        }
    }

    public void disconnectAllMagnets()
    {
        foreach (MagnetConnection connection in connectedMagnets)
        {
            // Each magnet's own DisconnectMagnet gets false; the list is cleared afterwards, and
            // no onMagnetDisconnect event is raised from here.
            connection.DisconnectMagnet(false);
        }
        connectedMagnets.Clear();
    }

    /// <summary>
    /// Unlike disconnectMagnet, this raises no onMagnetDisconnect event.
    /// </summary>
    public void removeMagnetFromStack(MagnetConnection thisMagnet)
    {
        connectedMagnets.Remove(thisMagnet);
    }

    private void OnDrawGizmosSelected()
    {
        // Local-space drawing, so the two unit cubes mark both ends of positionRange at height
        // connectionPointDistance and move and rotate with the piece.
        Gizmos.matrix = transform.localToWorldMatrix;

        Gizmos.color = Color.white;

        Gizmos.DrawWireCube(new Vector2(positionRange.x, connectionPointDistance), Vector3.one);
        Gizmos.DrawWireCube(new Vector2(positionRange.y, connectionPointDistance), Vector3.one);

    }
}
