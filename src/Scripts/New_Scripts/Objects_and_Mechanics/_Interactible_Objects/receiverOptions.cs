using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Relays a receiver's full and empty moments to inspector events; reachFull and reachEmpty are
/// called from outside.
/// </summary>
public class receiverOptions : MonoBehaviour
{

    [Header ("Events")]

    [SerializeField] public UnityEvent onReachFull = new UnityEvent();
    [SerializeField] public UnityEvent onReachEmpty = new UnityEvent();

    public int lasersRequired = 1;
    int numberOfLasersHitting;




    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void reachFull()
    {
        Debug.Log("Reached Full");
        onReachFull?.Invoke();
    }

    public void reachEmpty()
    {
        onReachEmpty?.Invoke();
    }




}
