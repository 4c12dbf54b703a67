/*
 * Each frame writes the main camera's orthographic size into a UI text, e.g. "5" for size 5.
 */
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;


public class cameraSizer : MonoBehaviour
{
    [SerializeField] CinemachineVirtualCamera vc;
    [SerializeField] Text tx;
    [SerializeField] Camera main;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        tx.text = main.orthographicSize.ToString();
    }
}
