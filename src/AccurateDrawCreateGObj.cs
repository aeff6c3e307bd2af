using System.Collections.Generic;
using UnityEngine;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;

/// <summary>
/// The measured plan (AP SDK, ProviderVersion 2): the Gaia drawing engine that holds its data,
/// the 2D objects drawn for it under accurateDraw2DParent (named by GUID), and what is selected
/// in it.
/// </summary>
public class AccurateDrawCreateGObj : MonoBehaviour
{
    public static AccurateDrawCreateGObj current;
    /// <summary>Parent of the 2D objects of the measured plan.</summary>
    public GameObject accurateDraw2DParent;
    /// <summary>The Gaia engine; its Result.DataContext holds the measured walls, rooms,
    /// attachments and wall marks.</summary>
    public DrawingEngine drawingEnginee = new DrawingEngine();
    /// <summary>The selected double-face attachment (door, window, double-face wall ...), or null.</summary>
    public DoubleFaceAttachment curDoubleFaceAttachment;
    /// <summary>The selected measured room, or null.</summary>
    public GaiaRoom curGaiaRoom;

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// A measured plan (ProviderVersion 2) is loaded: each of its rooms becomes a measured room of
    /// the engine with its 2D object, named by the room's GUID, at the room's centre. Any other plan
    /// leaves the engine without rooms.
    /// </summary>
    public void LoadGaiaRooms(HouseLayoutSolutionDto solution)
    {
        drawingEnginee.Result.DataContext.Rooms.Clear();
        curGaiaRoom = null;
        foreach (Transform child in accurateDraw2DParent.transform)
        {
            Destroy(child.gameObject);
        }
        if (solution.ProviderVersion != 2)
        {
            return;
        }
        foreach (RoomDto room in solution.RoomList)
        {
            if (room.DeleteStatus != 0)
            {
                continue;
            }
            GaiaRoom gaiaRoom = new GaiaRoom();
            gaiaRoom.GUID = room.gUID;
            drawingEnginee.Result.DataContext.Rooms.Add(gaiaRoom);
            List<Vector2> outline = ShareMethods.ReturnRoomPointDto(room.PointGUIDList);
            Vector2 center = Vector2.zero;
            foreach (Vector2 p in outline)
            {
                center += p / outline.Count;
            }
            GameObject roomObj = new GameObject(room.gUID);
            roomObj.transform.SetParent(accurateDraw2DParent.transform, false);
            roomObj.transform.localPosition = center;
        }
    }

    /// <summary>
    /// Deletes the selected measured room: from the engine's data and its 2D object.
    /// </summary>
    public void deleteGaiaRoom()
    {
        drawingEnginee.Result.DataContext.Rooms.Remove(curGaiaRoom);
        GameObject roomObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, curGaiaRoom.GUID);
        if (roomObj != null)
        {
            Destroy(roomObj);
        }
        curGaiaRoom = null;
    }

    /// <summary>
    /// Drops the selected attachment or mark, and ends editing wall marks in 3D.
    /// </summary>
    public void clearCurMarkData()
    {
        curDoubleFaceAttachment = null;
        if (AccurateDrawShareMathods.current != null)
        {
            AccurateDrawShareMathods.current.showEditWallMark3D = false;
        }
    }

    /// <summary>
    /// Shows the measured plan's 2D drawing (its walls, attachments and wall marks) again.
    /// </summary>
    public void my3DfloorMarkWallDisplay()
    {
        if (accurateDraw2DParent != null)
        {
            accurateDraw2DParent.SetActive(true);
        }
    }
}
