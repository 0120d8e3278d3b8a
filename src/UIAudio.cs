/*
 * The menu sounds of a scene (the scene's "UIAudio" object): each UI event plays its clip on the
 * UI channel.
 */
using UnityEngine;

public class UIAudio : MonoBehaviour
{
    public void OnButtonClicked()
    {
        AudioManager.GetInstance().PlayAudio(ChannelType.UI, "UI_ButtonClick");
    }

    public void OnUITransition()
    {
        AudioManager.GetInstance().PlayAudio(ChannelType.UI, "UI_Transition");
    }

    public void OnMessageBoxSpawn()
    {
        AudioManager.GetInstance().PlayAudio(ChannelType.UI, "UI_MessageBox");
    }

    public void OnCorridor()
    {
        AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_1, "Corridor");
    }

    public void OnCameraPan()
    {
        AudioManager.GetInstance().PlayAudio(ChannelType.UI, "UI_CameraPan");
    }
}
