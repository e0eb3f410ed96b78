/*
 * Asset holding a single respawn position. MainMenu and the player controller share it, and it
 * survives scene reloads.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Asset/CheckPoint", order = 0)]
public class LastCheckPoint : ScriptableObject
{
    [SerializeField]
    public Vector3 Check;
}
