using UnityEngine;

public class JumpDetect : MonoBehaviour {

    public JepuRuning reference;

	// Use this for initialization
	void Start () {
	
	}

    
    /// <summary>
    /// Any landing on something other than the character itself makes it run again and re-enables
    /// jumping.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (!other.gameObject.name.Contains("jepu"))
        {
            reference.backToWalk(); 
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
