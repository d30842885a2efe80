/*
 * Relays 2D trigger hits from an object named with "jepu" to mainReference: an "Eggs" object
 * passes itself to hitEgg and sets stopped, and a "sunike" object passes itself to hitSuni.
 */
using UnityEngine;

public class JepuCollAndAnim : MonoBehaviour
{
    public JepuRuning mainReference;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Name checks are case-sensitive substring tests, and "Eggs" is tested first.
        if (gameObject.name.Contains("Eggs") == true && other.gameObject.name.Contains("jepu") == true)
        {
            

            Debug.Log(gameObject.name);

            mainReference.hitEgg(gameObject);

            mainReference.stopped = true;
        }
        else if (gameObject.name.Contains("sunike") == true && other.gameObject.name.Contains("jepu") == true)
        {
            mainReference.hitSuni(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
