/*
 * Moves a camera along named iTweenPath paths between locker room areas. Awake stores the
 * component in the static instance, so the last PathManager to wake is the one callers reach. Each
 * coroutine only starts an iTween move with a look target and easeInOutQuad easing, then yields
 * once; the tween keeps running after the coroutine ends, so callers time their own waits. Returns
 * reuse the entering path reversed, except the shop, which has its own Returning_Shop path.
 */
using UnityEngine;
using System.Collections;

public class PathManager : MonoBehaviour
{
    public static PathManager instance;

    // ===========================================================
    // INITIALIZATION
    // ===========================================================

    void Awake()
    {
        instance = this;
    }

    // ===========================================================
    // PATH METHOD ( iTween )
    // ===========================================================
    
    public IEnumerator Entering_Room_New(GameObject g)
    {
        // Moves for 1.5 seconds while a separate LookTo, delayed 0.5 seconds and lasting 3
        // seconds, turns the camera toward EnterLook_Point and keeps turning after the move ends.
        iTween.MoveTo(g,iTween.Hash("path", iTweenPath.GetPath("Entering_Room_New"), "time",1.5f, "easetype", iTween.EaseType.easeInOutQuad));
        iTween.LookTo(g,iTween.Hash("looktarget", GameObject.Find("EnterLook_Point").transform, "looktime", 3f, "delay", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
        yield return null;
    }
    // ===========================================================
    
    public IEnumerator Entering_Customization(GameObject g)
    {
        // Passing looktarget inside MoveTo turns the camera toward Customization_Point during the
        // move; the target is found by name on each call, so it must exist or this throws.
        iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPath("Entering_Customization"), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad, "looktarget", GameObject.Find("Customization_Point").transform, "looktime", 1f));
        yield return null;
        
    }

    public IEnumerator Returning_From_Customization(GameObject g)
    {
        // Runs the Entering_Customization path backward, turning to TV_Point over 3 seconds,
        // longer than the 1 second move.
        iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPathReversed("Entering_Customization"), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad, "looktarget", GameObject.Find("TV_Point").transform, "looktime", 3f));
        yield return null;
    }

    public IEnumerator Entering_Shop(GameObject g)
    {
        iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPath("Entering_Shop"), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad, "looktarget", GameObject.Find("Shop_Point").transform, "looktime", 1f));
        yield return null;
    }

    public IEnumerator Returning_From_Shop(GameObject g)
    {
        iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPath("Returning_Shop"), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad, "looktarget", GameObject.Find("TV_Point").transform, "looktime", 1.5f));
        yield return null;
    }


    public IEnumerator Entering_Achievement(GameObject g)
    {
        iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPath("Entering_Achievement"), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad, "looktarget", GameObject.Find("Achievement_Point").transform, "looktime", 1f));
        yield return null;
    }

    public IEnumerator Returning_From_Achievement(GameObject g)
    {
        iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPathReversed("Entering_Achievement"), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad, "looktarget", GameObject.Find("TV_Point").transform, "looktime", 2f));
        yield return null;
    }

    public IEnumerator Entering_Training(GameObject g)
    {
        iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPath("Entering_Training"), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad, "looktarget", GameObject.Find("Training_Point").transform, "looktime", 2f));
        yield return null;
    }

    public IEnumerator Returning_From_Training(GameObject g)
    {
        iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPathReversed("Entering_Training"), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad, "looktarget", GameObject.Find("TV_Point").transform, "looktime", 2.5f));
        yield return null;
    }

    public IEnumerator Exiting_LockerRoom(GameObject g)
    {
        // The longest move at 2 seconds; ExitLocker starts fading 0.5 seconds in and leaves for
        // the menu before the move ends.
        iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPath("Exiting_LockerRoom"), "time", 2f, "easetype", iTween.EaseType.easeInOutQuad, "looktarget", GameObject.Find("ExitLook_Point").transform, "looktime", 1f));
        yield return null;
    }
}
