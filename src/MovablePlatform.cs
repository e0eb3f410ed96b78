/*
 * Moves the object back and forth between the positions of PointA and PointB at moveSpeed units
 * per second. MoveA flips on each arrival, and startFromPointA picks the first target.
 */
using UnityEngine;

public class MovablePlatform : MonoBehaviour
{
    [SerializeField] private float moveSpeed; 
    [SerializeField] private bool startFromPointA;
    
    [SerializeField] private Collider SynchroCollider;
    
    [SerializeField] private GameObject PointA;
    [SerializeField] private GameObject PointB;

    private bool MoveA;

    void Awake()
    {
        MoveA = startFromPointA;
        
        // The markers are hidden, but their transforms still supply the target positions.
        PointA.SetActive(false);
        PointB.SetActive(false);
    }

    void Update()
    {
        if (MoveA)
        {
            MovingPlatform(PointA);
        }
        else
        {
            MovingPlatform(PointB);
        }
    }

    void MovingPlatform(GameObject target)
    {
        transform.position = Vector3.MoveTowards(transform.position, target.transform.position,
            moveSpeed * Time.deltaTime);
        
        // MoveTowards lands exactly on the target once the remaining distance fits in one step, so
        // this equality holds. For example, moveSpeed 2 at deltaTime 0.02 moves 0.04 per frame,
        // and the last shorter step reaches the target and flips direction.
        if(transform.position == target.transform.position)
            MoveA = !MoveA;
    }
}
