/*
 * Forwards the end of the locker room intro cinematic to listeners. Start caches the Animator and
 * runs it at double speed, takes the PathManager and PropsManager singletons, and subscribes
 * OnSceneFinished to the Fading component's event. OnSceneFinished relays that event to
 * OnSceneFinishedLoading, and the door and curtain methods only pass through to PropsManager.
 */
using UnityEngine;

public class LockerRoomCinematicManager : MonoBehaviour
{
    // ==========================================================
    // PRIVATE VARIABLE
    // ==========================================================
    private PathManager     pathManagerScript;
    private PropsManager    propsManagerScript;
    public Fading fadingScript;
    private Animator anim;

    public System.Action OnSceneFinishedLoading;


    void Start()
    {
        anim = GetComponent<Animator>();
        anim.speed = 2.0f;
        pathManagerScript = PathManager.instance;
        propsManagerScript = PropsManager.instance;
        SetupDelegate();
    }
    
    void SetupDelegate()
    {
        fadingScript.OnSceneFinished += this.OnSceneFinished;
    }

    void OpenDoor()
    {
        propsManagerScript.OpenLockerDoor();
    }

    void CloseDoor()
    {
        propsManagerScript.CloseLockerDoor();
    }

    void OpenCurtain()
    {
        propsManagerScript.OpenRoomCurtain();
    }

    void CloseCurtain()
    {
        propsManagerScript.CloseRoomCurtain();
    }

    public void OnSceneFinished()
    {
        // Skipping the call when nothing has subscribed avoids a NullReferenceException.
        if (OnSceneFinishedLoading != null)
        {
            OnSceneFinishedLoading();
        }
    }
}
