/*
 * Empty marker component. The player's checkpoint trigger looks for it to end the level.
 */
using UnityEngine;

public class EndPortal : MonoBehaviour
{
   
}
