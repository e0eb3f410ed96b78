/*
 * Makes a platform break on contact. A collision shows the broken material, and fallingTime
 * seconds later Falling turns on gravity for the Rigidbody.
 */
using UnityEngine;

public class FallingPortal : MonoBehaviour
{
    [SerializeField] private Material startMaterial;
    [SerializeField] private Material brokenMaterial;
    [SerializeField] private float fallingTime;
    [SerializeField] private MeshRenderer meshRenderer;
    [SerializeField] private Rigidbody rb;

    private void Awake()
    {
        meshRenderer.material = startMaterial;
    }

    private void OnCollisionEnter(Collision collision)
    {
        meshRenderer.material = brokenMaterial;
        // Every collision before Falling runs schedules one more call, because nothing guards the
        // pending Invoke.
        Invoke("Falling", fallingTime);
    }

    void Falling()
    {
        rb.useGravity = true;
        // Removes only this component, not the object, so the body keeps falling under gravity.
        Destroy(this);
    }
}
