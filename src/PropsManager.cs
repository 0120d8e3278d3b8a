/*
 * Opens and closes the locker room's props: the locker door and the curtain in front of the
 * mirror. Each prop is an Animator in the scene whose "isOpen" flag plays its open or close
 * animation. The latest woken instance is the shared handle.
 */
using UnityEngine;

public class PropsManager : MonoBehaviour
{
    public static PropsManager instance;

    public Animator lockerDoor;
    public Animator roomCurtain;

    void Awake()
    {
        instance = this;
    }

    public void OpenLockerDoor()
    {
        lockerDoor.SetBool("isOpen", true);
    }

    public void CloseLockerDoor()
    {
        lockerDoor.SetBool("isOpen", false);
    }

    public void OpenRoomCurtain()
    {
        roomCurtain.SetBool("isOpen", true);
    }

    public void CloseRoomCurtain()
    {
        roomCurtain.SetBool("isOpen", false);
    }
}
