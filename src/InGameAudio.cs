/*
 * The match sounds of the super shot (the scene's "InGameAudio" object): the charge loops on the
 * super-shot channel until the hit.
 */
using UnityEngine;

public class InGameAudio : MonoBehaviour
{
    public void OnSuperShotCharge()
    {
        AudioManager.GetInstance().SetLoop(true, ChannelType.ENVIRONMENT_SUPERSHOT);
        AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_SUPERSHOT, "SuperShot_Charge");
    }

    public void OnSuperShotHit()
    {
        AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS1, "SuperShot_Hit");
    }

    public void StopSuperShotChargeAudio()
    {
        AudioManager.GetInstance().SetLoop(false, ChannelType.ENVIRONMENT_SUPERSHOT);
        AudioManager.GetInstance().StopAudio(ChannelType.ENVIRONMENT_SUPERSHOT);
    }
}
