using UnityEngine;

public class spinnerOptions : MonoBehaviour
{
    [SerializeField]private bool sideWays;
    [SerializeField]private spinBladeScript myBlade;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

      /// <summary>
      /// Runs in the editor whenever a field changes, so the blade's angle (90 when sideways) and
      /// its flag follow this toggle.
      /// </summary>
      private void OnValidate()
    {
      if(sideWays)
      {
          myBlade.transform.eulerAngles = new Vector3(0,0,90);
          myBlade.sideways = true; 
      } else
      {
          myBlade.transform.eulerAngles = new Vector3(0,0,0);
          myBlade.sideways = false;
      }
    }
}
