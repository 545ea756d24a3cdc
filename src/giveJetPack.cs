/*
 * Trigger that gives or takes away the player's jetpack ability by setting canJet on the Player's
 * LPThirdPersonController when an object named Player enters. Start caches the root Player object,
 * and OnTriggerEnter relies on it. With tn set it grants canJet only when it is off; otherwise it
 * clears canJet only when it is on. Either change sends a localized alert through alertMsg unless
 * hideAlert is set.
 */
using System;
using UnityEngine;

[Serializable]
public class giveJetPack : MonoBehaviour
{
    private       GameObject player;
    public        bool tn = true;
    public        bool hideAlert = false;

    public virtual void Start()
    {
        player = GameObject.Find("/Player");
    }

    public virtual void Update()
    {
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name=="Player")
        {
            bool currentState = ((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).canJet;
            // Comparing with currentState means a trigger that would change nothing posts no
            // alert.
            if (tn && !currentState)
            {
                // Gain Jet fuel
                ((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).canJet = true;

                if (!hideAlert) {
                    alertMsg.alertMessage = Language.Get("jetpack_fuel", "alerts");
                    alertMsg.showAlert = true;            
                }

            } else if (!tn){
                // Lose Jet fuel
                if (currentState) {
                    ((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).canJet = false;

                    if (!hideAlert) {
                        alertMsg.alertMessage = Language.Get("jetpack_depleted", "alerts");
                        alertMsg.showAlert = true;            
                    }

                }
            }
        }
    }
}
