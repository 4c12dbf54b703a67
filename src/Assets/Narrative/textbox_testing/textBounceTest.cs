/*
 * Raises each character of a TextMeshPro text by moving its four mesh vertices. Start builds the
 * mesh once, copies its vertex array, and starts one coroutine per character. Each coroutine edits
 * that shared array. Update writes the array back into the mesh and pushes it to the canvas
 * renderer every frame, so the coroutines' changes show on screen.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class textBounceTest : MonoBehaviour
{

    private TMP_Text myText;
    private Mesh mesh;
    /// <summary>
    /// Shared by every coroutine and copied back into the mesh each frame. Each character owns four
    /// consecutive entries starting at its vertexIndex.
    /// </summary>
    private Vector3[] verticies;

    /// <summary>
    /// Seconds for progress to go from 0 to 1.
    /// </summary>
    [SerializeField] private float animateSpeed;
    [SerializeField] private float upAndDownSpeed;
    [SerializeField] private float animateHeight;
    public float offsetSin;
    /// <summary>
    /// Full upward offset for one step, in the text's local units.
    /// </summary>
    public Vector3 offset = new Vector3( 0f, 10f, 0f );
    
    // Start is called before the first frame update
    void Start()
    {
        myText = GetComponent<TMP_Text>();
        // Generates the text geometry now, so textInfo and mesh are filled before they are read
        // below.
        myText.ForceMeshUpdate();
        mesh = myText.mesh;
        verticies = mesh.vertices;
        for (int i = 0; i < myText.textInfo.characterCount; i++)
        {
            TMP_CharacterInfo c = myText.textInfo.characterInfo[i];
           StartCoroutine(bounceCharacterUp(c));
      
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Reassigning the array is needed because mesh.vertices returns a copy, so edits to
        // verticies reach the mesh only through this setter.
        mesh.vertices = verticies;
        myText.canvasRenderer.SetMesh(mesh);
        

    }
    
    IEnumerator bounceCharacterUp(TMP_CharacterInfo c)
    {
        int index = c.vertexIndex;
        float elapsedTime = 0;
        float progress = 0;
        while(progress <= 1f)
        {
        // Each frame the vertex moves progress × offset from where it already is, so the rise
        // builds up across frames. Example: offset y 10 and progress 0.5 adds 5 this frame.
        verticies[0 + index] = Vector3.Lerp(verticies[0 + index], verticies[0 + index] + offset, progress);
        verticies[1 + index] = Vector3.Lerp(verticies[1 + index], verticies[1 + index] + offset, progress);
        verticies[2 + index] = Vector3.Lerp(verticies[2 + index], verticies[2 + index] + offset, progress);
        verticies[3 + index] = Vector3.Lerp(verticies[3 + index], verticies[3 + index] + offset, progress);
        
         elapsedTime += Time.deltaTime;
        // Example: animateSpeed 2 and elapsed 1 gives progress 0.5. The loop runs once more after
        // progress reaches exactly 1 and ends when it passes 1.
        progress = elapsedTime / animateSpeed;
        yield return null;
        }
    }
}
