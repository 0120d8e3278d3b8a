/*
 * Stand-in for the Vuforia AR camera (VuforiaBehaviour) with the QR reading behind it. There is no
 * camera, so it sees and decodes nothing by itself: the host or a test hands it the text of the
 * code held in front of it with Show (null takes it away). While the camera is on (enabled),
 * ReadCode gives that text.
 */
using UnityEngine;

public class VuforiaBehaviour : MonoBehaviour
{
    private string codeInView;

    public void Show(string text)
    {
        codeInView = text;
    }

    public string ReadCode()
    {
        return enabled ? codeInView : null;
    }
}
