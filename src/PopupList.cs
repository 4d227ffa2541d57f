/*
 * Draws an immediate-mode popup list: a label showing the current entry that expands into a
 * one-column selection grid when pressed. The call returns true on the mouse-up that ends a
 * selection. showList and listEntry are kept by the caller and passed by reference, so the state
 * persists between frames.
 */
using UnityEngine;

public class Popup
{
    /// <summary>
    /// Fixed hash so this control gets a stable control id across frames.
    /// </summary>
    static int popupListHash = "PopupList".GetHashCode ();

	public static bool List (Rect position, ref bool showList, ref int listEntry, GUIContent buttonContent, GUIContent[] listContent, GUIStyle listStyle)
	{
		return List (position, ref showList, ref listEntry, buttonContent, listContent, "button", "box", listStyle);
	}

    public static bool List (Rect position, ref bool showList, ref int listEntry, GUIContent buttonContent, GUIContent[] listContent, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle)
    {
        int controlID = GUIUtility.GetControlID (popupListHash, FocusType.Passive);
        bool done = false;
        bool showButton = true;

		switch (Event.current.GetTypeForControl (controlID))
		{
		case EventType.mouseDown:
			if (position.Contains (Event.current.mousePosition))
			{
				// Taking hotControl routes the following mouse-up to this control even if it
				// happens outside position.
				GUIUtility.hotControl = controlID;
				showList = true;
				showButton = false;
			}
			break;
		case EventType.mouseUp:
			if (showList) 
			{
				done = true;
			}
			break;
        }

        if (showButton)
            GUI.Label (position, new GUIContent (listContent[listEntry]), buttonStyle);
        if (showList)
        {
			// The list height is the first entry's height times the entry count, so listContent
			// must be non-empty and its entries equally tall.
			Rect listRect = new Rect (position.x, position.y, position.width, listStyle.CalcHeight (listContent[0], 1.0f) * listContent.Length);
			GUI.Box (listRect, "", boxStyle);
            listEntry = GUI.SelectionGrid (listRect,  listEntry, listContent, 1, listStyle);
        }

        // The list is closed only after the grid has been drawn for the mouse-up event, so the
        // clicked entry is written to listEntry first.
        if (done)
            showList = false;

        return done;
    }
}
