using UnityEngine;

/// <summary>
/// The 3D drag of products: the shared scratch transform of the distance code, the lookup of a
/// product's collider mesh (XNT) and the write-back of a moved product's pose into the plan data.
/// </summary>
public class CHouse3D_Drag
{
    static CHouse3D_Drag instance;
    static GameObject tmp;

    public static CHouse3D_Drag current
    {
        get
        {
            if (instance == null)
            {
                instance = new CHouse3D_Drag();
            }
            return instance;
        }
    }

    /// <summary>
    /// A scratch object whose transform the distance code moves and turns.
    /// </summary>
    public static GameObject tmpTransform
    {
        get
        {
            if (tmp == null)
            {
                tmp = new GameObject("CHouse3D_Drag_tmpTransform");
            }
            return tmp;
        }
    }

    /// <summary>
    /// The collider mesh of a product object: the first object named "Furniture_XNT" in it (the
    /// object itself included), else the first one that carries FurnitureInfo3D; null if none.
    /// </summary>
    public static GameObject getXNT(GameObject obj)
    {
        if (obj == null)
        {
            return null;
        }
        foreach (Transform t in obj.GetComponentsInChildren<Transform>(true))
        {
            if (t.name == "Furniture_XNT")
            {
                return t.gameObject;
            }
        }
        FurnitureInfo3D info = obj.GetComponentInChildren<FurnitureInfo3D>(true);
        return info != null ? info.gameObject : null;
    }

    /// <summary>
    /// Writes the pose of a moved 3D product (moved = its root, or a group node whose members
    /// moved with it) into the plan data and moves the 2D objects along: coordinate = (x, z) and
    /// marginFloor = y, times exceptNum; angle = -(turn about the vertical). A moved custom cabinet
    /// is then checked for collisions with the room's others.
    /// </summary>
    public void moveEndReflushData(FurnitureInfo3D fur3D, Transform moved, GameObject xnt, bool isRecord)
    {
        HouseGroupProduct group = GroupController.Instance.GetHouseGroupProductByGUID(moved.name);
        if (group != null)
        {
            foreach (string guid in GroupController.Instance.GetGroupAllSubProduct(group))
            {
                RoomProductDto member = ShareMethods.GetProductDataByGUID(guid);
                GameObject root = ShareMethods.GetProduct3DGObj(guid);
                if (member != null && root != null)
                {
                    WritePose(member, root.transform);
                }
            }
            group.coordinate = ChangeProduct.ToCoordinate(new Vector2(moved.position.x, moved.position.z) * ShareMethods.exceptNum);
            return;
        }
        RoomProductDto dto = fur3D != null ? fur3D.GetMyProductDto() : null;
        if (dto != null)
        {
            WritePose(dto, moved);
            CheckCabinetCollider.checkCurDragCabinetCollider(dto);
        }
    }

    static void WritePose(RoomProductDto dto, Transform t)
    {
        RoomProductDto before = ChangeProduct.Clone(dto);
        dto.coordinate = ChangeProduct.ToCoordinate(new Vector2(t.position.x, t.position.z) * ShareMethods.exceptNum);
        dto.marginFloor = t.position.y * ShareMethods.exceptNum;
        dto.angle = (360f - t.eulerAngles.y) % 360f;
        GameObject obj2D = ShareMethods.GetProductGObj(dto.gUID);
        if (obj2D != null)
        {
            Vector2 move = ChangeProduct.GetCoordinate(dto.coordinate) - ChangeProduct.GetCoordinate(before.coordinate);
            obj2D.transform.localPosition += new Vector3(move.x, move.y, 0);
            obj2D.transform.localEulerAngles = new Vector3(0, 0, (float)dto.angle);
        }
    }
}
