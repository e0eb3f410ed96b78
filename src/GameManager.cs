using UnityEngine;

/// <summary>
/// Holds a shared rage flag; the player looks this object up in Awake, so one must exist in the
/// scene.
/// </summary>
public class GameManager : MonoBehaviour
{
    public bool playerIsInRage;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
