using System.Globalization;
using UnityEngine;

/// <summary>
/// The distance lines of the 2D selection ("MargineLine"): four lines (Line0 to Line3), each with
/// a label giving its length in mm. A tap on a label opens the number pad; the typed distance
/// moves the selected item (SetFurnitureDistance), door, window or hole (SetDoorWinDistance), or the
/// item of a wall ruler (SureRaingingValue) so that the distance becomes the typed one.
/// </summary>
public class FurnitureMarginLine : MonoBehaviour
{
    public static FurnitureMarginLine Instance;

    /// <summary>The label of the line whose distance is being typed.</summary>
    public UILabel MargineLineLabel;

    GameObject[] lines = new GameObject[4];
    UILabel[] labels = new UILabel[4];
    Vector3[] begins = new Vector3[4];
    Vector3[] ends = new Vector3[4];
    int currentIndex;
    GameObject rangingWall;
    GameObject rangingObj;

    void Awake()
    {
        Instance = this;
        for (int i = 0; i < lines.Length; i++)
        {
            Transform line = transform.Find("Line" + i);
            if (line == null)
            {
                line = new GameObject("Line" + i).transform;
                line.SetParent(transform, false);
            }
            Transform label = line.Find("Label");
            if (label == null)
            {
                label = new GameObject("Label", typeof(UILabel), typeof(BoxCollider), typeof(UIButtonMessage)).transform;
                label.SetParent(line, false);
                // A button the size of its text, in front of the plan (walls, items).
                label.localPosition = new Vector3(0, 0, -100);
                label.GetComponent<BoxCollider>().size = new Vector3(60, 30, 1);
            }
            UIButtonMessage button = label.GetComponent<UIButtonMessage>();
            button.target = gameObject;
            button.functionName = "OnClickLine";
            lines[i] = line.gameObject;
            labels[i] = label.GetComponent<UILabel>();
            lines[i].SetActive(false);
        }
        MargineLineLabel = labels[0];
    }

    /// <summary>
    /// Hides every line unless show.
    /// </summary>
    public void HideLine(bool show)
    {
        if (!show)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows or hides line i.
    /// </summary>
    public void Hide(int i, bool show, bool isFurniture)
    {
        if (i >= 0 && i < lines.Length && lines[i].activeSelf != show)
        {
            lines[i].SetActive(show);
        }
    }

    /// <summary>
    /// Puts line i from begin (the item's edge) to end (what it measures to), in world space, with
    /// its length in mm on the label.
    /// </summary>
    public void SetArrowAndPoint(int i, Vector3 begin, Vector3 end, bool isFurniture)
    {
        if (i < 0 || i >= lines.Length)
        {
            return;
        }
        begins[i] = begin;
        ends[i] = end;
        Vector2 b = PlanPoint(begin), e = PlanPoint(end);
        lines[i].transform.position = (begin + end) / 2f;
        lines[i].transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(end.y - begin.y, end.x - begin.x) * Mathf.Rad2Deg);
        labels[i].text = Mathf.RoundToInt(Vector2.Distance(b, e) * ShareMethods.furnitureScale).ToString();
    }

    /// <summary>
    /// A tap on the label of a line: the number pad opens with its distance, for the selected door,
    /// window or hole or for the selected item.
    /// </summary>
    void OnClickLine(GameObject label)
    {
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i].gameObject == label)
            {
                currentIndex = i;
            }
        }
        MargineLineLabel = labels[currentIndex];
        GameObject selected = Selected();
        if (selected != null && (selected.CompareTag("Door") || selected.CompareTag("Window") || selected.CompareTag("Hole")))
        {
            ZFTools._UserSetWallLineDistance(MargineLineLabel.text);
        }
        else
        {
            ZFTools._UserSetMargineLineDistance(MargineLineLabel.text);
        }
    }

    /// <summary>
    /// The ruler being edited: between a wall and an item (product or group).
    /// </summary>
    public void SetRangingValue(GameObject wall, GameObject obj)
    {
        rangingWall = wall;
        rangingObj = obj;
    }

    /// <summary>
    /// The selected item moves along the current line so that its distance becomes value (mm).
    /// </summary>
    public void SetFurnitureDistance(string value)
    {
        GameObject selected = Selected();
        if (selected == null)
        {
            return;
        }
        Vector2 move = LineMove(value);
        MoveItem(selected, move);
        DrawLineTo2D.current.refreshWallSize(GlobalObject.camera2D.WorldToScreenPoint(selected.transform.position));
    }

    /// <summary>
    /// The selected door, window or hole moves along its wall so that the current line's distance
    /// becomes value (mm).
    /// </summary>
    public void SetDoorWinDistance(string value)
    {
        GameObject selected = Selected();
        FurnitureInfo3D info = selected != null ? selected.GetComponent<FurnitureInfo3D>() : null;
        if (info == null)
        {
            return;
        }
        Vector2 move = LineMove(value);
        Vector3 pos = selected.transform.localPosition;
        selected.transform.localPosition = new Vector3(pos.x + move.x, pos.y + move.y, pos.z);
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(selected.transform.parent.name);
        SetDistanceFromStart(info, wall != null ? Vector2.Distance(wall.MyBPV2(), selected.transform.localPosition) : 0);
        DrawLineTo2D.current.refreshDoorWallSize();
    }

    /// <summary>
    /// Keeps a door's, window's or hole's place along its wall in its data.
    /// </summary>
    public static void SetDistanceFromStart(FurnitureInfo3D info, double distance)
    {
        switch (info.myType)
        {
            case 1:
                ShareMethods.GetDoorDataByGUID(info.myProGUID).distanceFromStart = distance;
                break;
            case 2:
                ShareMethods.GetWindowDataByGUID(info.myProGUID).distanceFromStart = distance;
                break;
            case 3:
                ShareMethods.GetHoleDataByGUID(info.myProGUID).distanceFromStart = distance;
                break;
        }
    }

    /// <summary>
    /// The item of the ruler being edited moves square to its wall so that the ruler (from 5 off the
    /// wall's line, where DistanceLineController.FurnitureDistanceFloor starts it, to the item's
    /// outline) becomes value (mm).
    /// </summary>
    public void SureRaingingValue(string value)
    {
        if (rangingWall == null || rangingObj == null)
        {
            return;
        }
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(rangingWall.name);
        Vector2 center = rangingObj.transform.localPosition;
        bool onSegment;
        Vector2 foot = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(wall.MyBPV2(), wall.MyEPV2(), center, out onSegment);
        foot = Vector2.MoveTowards(foot, center, 5f);
        Vector2 dir = (center - foot).normalized;
        Vector2 edge = center;
        var corners = ShareMethods.get2DGObjBoxColliderFourCorners(rangingObj);
        Vector2[] outline = { corners[0], corners[1], corners[3], corners[2] };
        for (int i = 0; i < outline.Length; i++)
        {
            Vector2 point;
            if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(center, foot, outline[i], outline[(i + 1) % outline.Length], out point) == 1)
            {
                edge = point;
                break;
            }
        }
        float current = Vector2.Distance(foot, edge);
        float wanted = ParseMM(value) / ShareMethods.furnitureScale;
        MoveItem(rangingObj, dir * (wanted - current));
        if (ShareMethods.shareMethods.distanceLineController != null)
        {
            ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(rangingObj);
        }
    }

    GameObject Selected()
    {
        if (DrawLineTo2D.current != null && DrawLineTo2D.current.currentDrawLine2DProductObj != null)
        {
            return DrawLineTo2D.current.currentDrawLine2DProductObj;
        }
        return DrawRoomScript.drawRoomScript != null ? DrawRoomScript.drawRoomScript.ontapGObj : null;
    }

    static float ParseMM(string value)
    {
        return float.Parse(value, CultureInfo.InvariantCulture);
    }

    static Vector2 PlanPoint(Vector3 world)
    {
        return GlobalObject.houseAnchor.transform.InverseTransformPoint(world);
    }

    /// <summary>
    /// The plan move along the current line (towards its end) that makes its length value mm.
    /// </summary>
    Vector2 LineMove(string value)
    {
        Vector2 b = PlanPoint(begins[currentIndex]), e = PlanPoint(ends[currentIndex]);
        float wanted = ParseMM(value) / ShareMethods.furnitureScale;
        return (e - b).normalized * (Vector2.Distance(b, e) - wanted);
    }

    /// <summary>
    /// Moves a product or group on the plan and keeps its coordinate ("x_y") in the data.
    /// </summary>
    static void MoveItem(GameObject obj, Vector2 move)
    {
        Vector3 pos = obj.transform.localPosition;
        obj.transform.localPosition = new Vector3(pos.x + move.x, pos.y + move.y, pos.z);
        string coordinate = obj.transform.localPosition.x + "_" + obj.transform.localPosition.y;
        RoomProductDto product = ShareMethods.GetProductDataByGUID(obj.name);
        if (product != null)
        {
            product.coordinate = coordinate;
            return;
        }
        HouseGroupProduct group = GroupController.Instance.GetHouseGroupProductByGUID(obj.name);
        if (group != null)
        {
            group.coordinate = coordinate;
        }
    }
}
