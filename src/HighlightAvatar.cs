/*
 * Highlights one avatar tile at a time by moving a single frame instance onto it and dimming the
 * tile highlighted before, then reports that tile's numeric id to a listener. GenerateFrame must
 * run before OnAvatarClicked, since the id is read from the highlighted object's name.
 */
using UnityEngine;
using System;

public class HighlightAvatar : MonoBehaviour 
{
    public GameObject                   frame;
    public Action<int>                          OnAvatarClick;
    readonly Color32                    inSelect = new Color32(255, 255, 255, 150);
    readonly Color32                    selected = new Color32(255, 255, 255, 255);
    GameObject                          newFrame;
    GameObject                          previousSelected;
    GameObject                          raycastedObj;
    
    bool                                isFrameExist;
    bool                                isDragging;
    Vector2                             currPos;
    Vector2                             prePos;
    int                                 selectedId;

    public void GenerateFrame(Transform _parent, int _id, string _objName)
    {
        // Id 3 with the suffix "_Avatar" finds the child named "3_Avatar".
        GenerateFrame(_parent.Find(_id + _objName).gameObject);
    }

    public void GenerateFrame(GameObject _obj)
    {
        if (raycastedObj != null)
            previousSelected = raycastedObj;
        raycastedObj = _obj;

        // The frame is created on the first call only and is reparented on every later call.
        if (!isFrameExist) newFrame = Instantiate(frame) as GameObject;
        isFrameExist = true;

        newFrame.transform.parent = raycastedObj.transform;
        newFrame.transform.position = raycastedObj.transform.position;

        RectTransform rect = newFrame.GetComponent<RectTransform> ();
        rect.sizeDelta = raycastedObj.GetComponent<RectTransform>().sizeDelta;

        if (previousSelected != null)
            previousSelected.GetComponent<UnityEngine.UI.Image>().color = inSelect;
        _obj.GetComponent<UnityEngine.UI.Image>().color = selected;

    }

    public void OnAvatarClicked(GameObject _obj)
    {
        // Uses the object last passed to GenerateFrame: a name such as "3_Avatar" splits on '_'
        // and its first part parses to 3.
        string[] objNumber = raycastedObj.name.Split('_');
        selectedId = int.Parse(objNumber[0]);

        if (OnAvatarClick != null)
            OnAvatarClick(selectedId);
    }
}
