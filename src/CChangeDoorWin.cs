using UnityEngine;

/// <summary>
/// The door, window and hole editor (CHouse3D.cChangeDoorWin, DrawRoomScript.cChangeDoorWin):
/// mirror, delete and new sizes of an opening, found by its GUID (the name of its objects), in
/// the plan data and on its 2D and 3D objects.
/// </summary>
public class CChangeDoorWin
{
    /// <summary>
    /// The data of the door, window or hole with this GUID, or null.
    /// </summary>
    static object GetOpening(string name)
    {
        object dto = ShareMethods.GetDoorDataByGUID(name);
        if (dto == null)
        {
            dto = ShareMethods.GetWindowDataByGUID(name);
        }
        if (dto == null)
        {
            dto = ShareMethods.GetHoleDataByGUID(name);
        }
        return dto;
    }

    static object CloneOpening(object dto)
    {
        return Newtonsoft.Json.JsonConvert.DeserializeObject(Newtonsoft.Json.JsonConvert.SerializeObject(dto), dto.GetType());
    }

    static void Record(bool isRecord, object dto)
    {
        // In 3D, CHouse3D.Modification3DHouseWinDoor keeps the undo step itself.
        if (isRecord && !ShareMethods.is3D)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertOperation(dto);
        }
    }

    /// <summary>
    /// Sets the opening's mirror state (as ParamsAry.MirrorValue).
    /// </summary>
    public void mirror_DoorAndWindow(string mirrorValue, string name, bool isRecord, bool is3D = true)
    {
        object dto = GetOpening(name);
        if (dto == null)
        {
            return;
        }
        Record(isRecord, dto);
        object before = CloneOpening(dto);
        if (dto is RoomWallDoorDto)
        {
            ((RoomWallDoorDto)dto).FlipStatus = mirrorValue;
        }
        else if (dto is RoomWallWindowDto)
        {
            ((RoomWallWindowDto)dto).FlipStatus = mirrorValue;
        }
        else
        {
            ((RoomWallHoleDto)dto).FlipStatus = mirrorValue;
        }
        SyncObjects(before, dto);
    }

    /// <summary>
    /// Marks the opening deleted and removes its objects.
    /// </summary>
    public void delete_DoorAndWindow(string name, bool isRecord)
    {
        object dto = GetOpening(name);
        if (dto == null)
        {
            return;
        }
        Record(isRecord, dto);
        object before = CloneOpening(dto);
        int deleted = (int)Enum_DeleteStatus.delete_personSign;
        if (dto is RoomWallDoorDto)
        {
            ((RoomWallDoorDto)dto).DeleteStatus = deleted;
        }
        else if (dto is RoomWallWindowDto)
        {
            ((RoomWallWindowDto)dto).DeleteStatus = deleted;
        }
        else
        {
            ((RoomWallHoleDto)dto).DeleteStatus = deleted;
        }
        SyncObjects(before, dto);
    }

    /// <summary>
    /// The opening's new length, width, height (mm) and height above the floor (margin, mm).
    /// </summary>
    public void sure_doorAndWindow(ParamsAry p, string name)
    {
        object dto = GetOpening(name);
        if (dto == null)
        {
            return;
        }
        Record(true, dto);
        object before = CloneOpening(dto);
        string realSize = ChangeProduct.ToRealSize(p.length, p.width, p.height);
        float marginFloor = (float)(p.margin / 10d);
        if (dto is RoomWallDoorDto)
        {
            ((RoomWallDoorDto)dto).realSize = realSize;
            ((RoomWallDoorDto)dto).marginFloor = marginFloor;
        }
        else if (dto is RoomWallWindowDto)
        {
            ((RoomWallWindowDto)dto).realSize = realSize;
            ((RoomWallWindowDto)dto).marginFloor = marginFloor;
        }
        else
        {
            ((RoomWallHoleDto)dto).realSize = realSize;
            ((RoomWallHoleDto)dto).marginFloor = marginFloor;
        }
        SyncObjects(before, dto);
    }

    /// <summary>
    /// The fields the objects of an opening show: GUID, realSize, marginFloor, FlipStatus and
    /// DeleteStatus.
    /// </summary>
    static void Read(object dto, out string guid, out string realSize, out float marginFloor, out string flip, out int deleteStatus)
    {
        if (dto is RoomWallDoorDto)
        {
            RoomWallDoorDto d = (RoomWallDoorDto)dto;
            guid = d.gUID; realSize = d.realSize; marginFloor = d.marginFloor; flip = d.FlipStatus; deleteStatus = d.DeleteStatus;
        }
        else if (dto is RoomWallWindowDto)
        {
            RoomWallWindowDto d = (RoomWallWindowDto)dto;
            guid = d.gUID; realSize = d.realSize; marginFloor = d.marginFloor; flip = d.FlipStatus; deleteStatus = d.DeleteStatus;
        }
        else
        {
            RoomWallHoleDto d = (RoomWallHoleDto)dto;
            guid = d.gUID; realSize = d.realSize; marginFloor = d.marginFloor; flip = d.FlipStatus; deleteStatus = d.DeleteStatus;
        }
    }

    /// <summary>
    /// Brings the opening's 2D object (under its wall) and 3D object from the state before to the
    /// state after an edit: width, size, height above the floor, mirror, deletion.
    /// </summary>
    public static void SyncObjects(object before, object after)
    {
        string guid, oldSize, newSize, oldFlip, newFlip;
        float oldMargin, newMargin;
        int oldDelete, deleteStatus;
        Read(before, out guid, out oldSize, out oldMargin, out oldFlip, out oldDelete);
        Read(after, out guid, out newSize, out newMargin, out newFlip, out deleteStatus);
        Vector3 was = ChangeProduct.GetSize(oldSize);
        Vector3 now = ChangeProduct.GetSize(newSize);
        Vector2 flip = Vector2.Scale(ChangeProduct.FlipSigns(oldFlip), ChangeProduct.FlipSigns(newFlip));

        GameObject obj2D = ShareMethods.GetSubGameObjectBySubName(GlobalObject.lines, guid);
        if (obj2D != null)
        {
            if (deleteStatus != 0)
            {
                Object.Destroy(obj2D);
            }
            else
            {
                BoxCollider box = obj2D.GetComponent<BoxCollider>();
                if (box != null)
                {
                    box.size = new Vector3(now.x / ShareMethods.furnitureScale, box.size.y, box.size.z);
                    // The collider stays over the wall's body when the object mirrors across it.
                    box.center = new Vector3(box.center.x, box.center.y * flip.y, box.center.z);
                }
                Vector3 scale = obj2D.transform.localScale;
                obj2D.transform.localScale = new Vector3(scale.x * flip.x, scale.y * flip.y, scale.z);
            }
        }

        GameObject obj3D = ShareMethods.GetProduct3DGObj(guid);
        if (obj3D != null)
        {
            if (deleteStatus != 0)
            {
                Object.Destroy(obj3D);
            }
            else
            {
                Transform t = obj3D.transform;
                t.position += Vector3.up * ((newMargin - oldMargin) / ShareMethods.exceptNum);
                Vector3 scale = t.localScale;
                t.localScale = new Vector3(scale.x * Ratio(now.x, was.x) * flip.x, scale.y * Ratio(now.z, was.z), scale.z * Ratio(now.y, was.y) * flip.y);
            }
        }
    }

    static float Ratio(float now, float was)
    {
        return was != 0 && now != 0 ? now / was : 1f;
    }
}
