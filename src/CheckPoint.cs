/*
 * Shows the locked material when the checkpoint loads and switches to the unlocked material when
 * any collider hits it. Nothing switches it back.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour
{
    [SerializeField] private Material lockedCheckpointMaterial;
    [SerializeField] private Material unclockedCheckpointMaterial;
    [SerializeField] private MeshRenderer meshRenderer;
    
    void Awake()
    {
        meshRenderer.material = lockedCheckpointMaterial;
    }

    private void OnCollisionEnter(Collision collision)
    {
        meshRenderer.material = unclockedCheckpointMaterial;
    }
}
