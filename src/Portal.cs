/*
 * Chooses the portal's physics layer and material once in Awake, based on isADarkPortal. Dark and
 * light portals get different fixed layers, which pair with the layers the player takes in
 * TurnDark and TurnLight.
 */
using UnityEngine;

public class Portal : MonoBehaviour
{
    [SerializeField] private bool isADarkPortal;
    [SerializeField] private Material DarkPortalMaterial;
    [SerializeField] private Material LightPortalMaterial;
    [SerializeField] private MeshRenderer meshRenderer;
    private void Awake()
    {
        if (isADarkPortal)
        {
            this.gameObject.layer = 8;
            meshRenderer.material = DarkPortalMaterial;
        }
        else
        {
            this.gameObject.layer = 7;
            meshRenderer.material = LightPortalMaterial;
        }
        
    }

    }
