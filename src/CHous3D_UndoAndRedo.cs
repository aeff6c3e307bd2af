using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Undo and redo of the 3D edits (doors, windows and holes, skirting and crown lines, custom
/// images): each step keeps copies of the plan data an edit changed; undo and redo put them back
/// and bring the 3D objects in line with them.
/// </summary>
public class CHous3D_UndoAndRedo : UndoRedoHistory
{
    static CHous3D_UndoAndRedo instance;

    public static CHous3D_UndoAndRedo Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CHous3D_UndoAndRedo();
            }
            return instance;
        }
    }

    /// <summary>
    /// Keeps a door/window/hole edit (the wall is null, the three openings looked up by name, and
    /// the JSON command) or a skirting/crown edit (the wall or the product that owns the strip).
    /// </summary>
    public void InsertOperation(ThreeDUndoOrRedoType type, RoomWallDto wall, object data1, object data2, object data3, string json)
    {
        Insert(new UndoRedoRecord(type, json, wall, data1, data2, data3));
    }

    /// <summary>
    /// Keeps a custom-image edit.
    /// </summary>
    public void InsertOperation(ThreeDUndoOrRedoType type, HouseUsedCustomImage image, object data1, object data2, object data3, object data4, object data5)
    {
        Insert(new UndoRedoRecord(type, null, image, data1, data2, data3, data4, data5));
    }

    /// <summary>
    /// Keeps a wall edit (skirting or crown line height of one face).
    /// </summary>
    public void InsertOperation(UndoOrRedoType type, RoomWallDto wall, object data1, object data2, object data3, object data4, object data5, object data6, object data7)
    {
        Insert(new UndoRedoRecord(type, null, wall, data1, data2, data3, data4, data5, data6, data7));
    }

    protected override void Refresh(UndoRedoRecord record, List<object> before)
    {
        for (int i = 0; i < record.targets.Count; i++)
        {
            RefreshObjects(before[i], record.targets[i]);
        }
    }

    /// <summary>
    /// Brings the objects drawn for a restored data object in line with it.
    /// </summary>
    static void RefreshObjects(object before, object after)
    {
        if (after is RoomProductDto)
        {
            ChangeProduct.Instance.SyncObjects((RoomProductDto)before, (RoomProductDto)after);
        }
        else if (after is RoomWallDoorDto || after is RoomWallWindowDto || after is RoomWallHoleDto)
        {
            CChangeDoorWin.SyncObjects(before, after);
        }
        else if (after is RoomWallDto)
        {
            RoomWallDto was = (RoomWallDto)before;
            RoomWallDto wall = (RoomWallDto)after;
            SetStripHeights(wall.gUID, "a", was.WallMeshATiJiaoXianHeight, wall.WallMeshATiJiaoXianHeight, was.WallMeshADingXianHeight, wall.WallMeshADingXianHeight);
            SetStripHeights(wall.gUID, "b", was.WallMeshBTiJiaoXianHeight, wall.WallMeshBTiJiaoXianHeight, was.WallMeshBDingXianHeight, wall.WallMeshBDingXianHeight);
        }
    }

    /// <summary>
    /// Gives the skirting and crown line of a wall face the restored heights as
    /// CHouse3D.ChangeTiJiaoXianAndDingXianHeight does: Y scale = height, the skirting keeps its
    /// bottom edge and the crown line its top edge.
    /// </summary>
    static void SetStripHeights(string wallGUID, string side, int oldTiJiaoXian, int tiJiaoXianHeight, int oldDingXian, int dingXianHeight)
    {
        GameObject tiJiaoXian;
        GameObject dingXian;
        ShareMethods.GetWallTiJiaoXianAndDingXian(wallGUID, side, out tiJiaoXian, out dingXian);
        if (tiJiaoXian != null && oldTiJiaoXian != tiJiaoXianHeight)
        {
            float change = (tiJiaoXianHeight - oldTiJiaoXian) / ShareMethods.exceptNum;
            tiJiaoXian.transform.position += tiJiaoXian.transform.TransformDirection(Vector3.up * (change / 2));
            Vector3 scale = tiJiaoXian.transform.localScale;
            tiJiaoXian.transform.localScale = new Vector3(scale.x, tiJiaoXianHeight / ShareMethods.exceptNum, scale.z);
        }
        if (dingXian != null && oldDingXian != dingXianHeight)
        {
            float change = (dingXianHeight - oldDingXian) / ShareMethods.exceptNum;
            dingXian.transform.position += dingXian.transform.TransformDirection(Vector3.down * (change / 2));
            Vector3 scale = dingXian.transform.localScale;
            dingXian.transform.localScale = new Vector3(scale.x, dingXianHeight / ShareMethods.exceptNum, scale.z);
        }
    }

    /// <summary>
    /// Forgets every step.
    /// </summary>
    public void fnDestroyListAll()
    {
        Clear();
    }
}
