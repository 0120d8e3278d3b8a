/*
 * Drives the credits screen: on start it loops the credits music and sets the title text by game
 * version. Held input speeds up the CreditScrolling animation, and quitting stops the music and
 * returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditView : MonoBehaviour {

    public Animation creditAnimation;


    public Text gameTitle;

    // Use this for initialization
    void Start ()
    {
        AudioManager.GetInstance().SetLoop(true, ChannelType.BACKGROUND);
        AudioManager.GetInstance().PlayAudio(ChannelType.BACKGROUND, "CreditBgm");
        SetGameTitleName();
    }

    void SetGameTitleName()
    {
        if (DataManager.Instance.JumpSmashVersion == JumpSmashVersion.ASTRO)
        {
            gameTitle.text = LanguageManager.Instance.GetText("jumpsmash_astro");
        }
        else
        {
            gameTitle.text = LanguageManager.Instance.GetText("jumpsmash");
        }
    }

    /// <summary>
    /// Triples the scroll speed while held, and StopSpeedUpAnimation sets it back to 1; both do
    /// nothing when no animation is assigned.
    /// </summary>
    public void SpeedUpAnimation()
    {
        if (creditAnimation != null)
        {
            Debug.Log("HOLD DOWN");
            creditAnimation["CreditScrolling"].speed = 3.0f;
        }
    }

    public void StopSpeedUpAnimation()
    {
        if (creditAnimation != null)
        {
            Debug.Log("HOLD UP");
            creditAnimation["CreditScrolling"].speed = 1.0f;
        }
    }

    /// <summary>
    /// Turns looping off and stops the background channel, sets DataManager's IsJoinedGame flag,
    /// then goes back to the menu.
    /// </summary>
    public void QuitCredit()
    {
        Debug.Log("Quit Credit");
        AudioManager.GetInstance().SetLoop(false, ChannelType.BACKGROUND);
        AudioManager.GetInstance().StopAudio(ChannelType.BACKGROUND);
        DataManager.Instance.IsJoinedGame = true;
        SceneManager.GetInstance().BackToMenu();
    }
}
