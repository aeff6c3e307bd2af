using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Groups of products (HouseGroupProduct): which products and sub-groups each group holds, the
/// top-level (level 1) group of a product, and the group nodes in 2D and 3D that hold the members'
/// objects so that a group is selected, outlined and moved as one.
/// </summary>
public class GroupController
{
    static GroupController instance;

    public static GroupController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GroupController();
            }
            return instance;
        }
    }

    public List<HouseGroupProduct> groupList = new List<HouseGroupProduct>();
    /// <summary>The products placed directly in each group, by group GUID.</summary>
    public Dictionary<string, List<string>> groupProducts = new Dictionary<string, List<string>>();

    Dictionary<string, GameObject> nodes2D = new Dictionary<string, GameObject>();
    Dictionary<string, GameObject> nodes3D = new Dictionary<string, GameObject>();

    /// <summary>
    /// Makes a group of the given products and groups (a group given becomes a sub-group). Its
    /// coordinate is the centre of the products' extent on the plan (each product as turned), its
    /// realSize that extent and the height from the lowest bottom to the highest top, in plan
    /// units (cm), as DrawLineTo2D and DrawWallSizeInfo read it.
    /// </summary>
    public HouseGroupProduct CreateGroup(List<string> guids)
    {
        HouseGroupProduct group = new HouseGroupProduct();
        group.GUID = System.Guid.NewGuid().ToString();
        List<string> products = new List<string>();
        foreach (string guid in guids)
        {
            HouseGroupProduct sub = GetHouseGroupProductByGUID(guid);
            if (sub != null)
            {
                sub.ParentGUID = group.GUID;
            }
            else if (ShareMethods.GetProductDataByGUID(guid) != null)
            {
                products.Add(guid);
            }
        }
        groupList.Add(group);
        groupProducts[group.GUID] = products;

        List<string> all = GetGroupAllSubProduct(group);
        Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
        Vector2 max = new Vector2(float.MinValue, float.MinValue);
        double bottom = double.MaxValue;
        double top = double.MinValue;
        foreach (string guid in all)
        {
            RoomProductDto dto = ShareMethods.GetProductDataByGUID(guid);
            if (group.RoomDtoGUID == null)
            {
                group.RoomDtoGUID = dto.RoomDtoGuid;
            }
            Vector2 c = ChangeProduct.GetCoordinate(dto.coordinate);
            Vector3 size = ChangeProduct.GetSize(dto.realSize) / ShareMethods.furnitureScale;
            float cos = Mathf.Abs(Mathf.Cos((float)dto.angle * Mathf.Deg2Rad));
            float sin = Mathf.Abs(Mathf.Sin((float)dto.angle * Mathf.Deg2Rad));
            Vector2 turned = new Vector2(size.x * cos + size.y * sin, size.x * sin + size.y * cos);
            min = Vector2.Min(min, c - turned / 2f);
            max = Vector2.Max(max, c + turned / 2f);
            bottom = System.Math.Min(bottom, dto.marginFloor);
            top = System.Math.Max(top, dto.marginFloor + size.z);
        }
        if (all.Count > 0)
        {
            group.coordinate = ChangeProduct.ToCoordinate((min + max) / 2f);
            group.realSize = ChangeProduct.ToRealSize(System.Math.Round(max.x - min.x, 2), System.Math.Round(max.y - min.y, 2), System.Math.Round(top - bottom, 2));
        }
        return group;
    }

    /// <summary>
    /// The group (not deleted) with this GUID, or null.
    /// </summary>
    public HouseGroupProduct GetHouseGroupProductByGUID(string guid)
    {
        return groupList.Find(g => g.GUID == guid && g.DeleteStatus == 0);
    }

    /// <summary>
    /// The group a product is placed in directly, and the top-level group above it (the same
    /// group when it has no parent); both null when the product is in no group.
    /// </summary>
    public void GetProductInGroupAndLevel1Group(string proGUID, out HouseGroupProduct group, out HouseGroupProduct level1Group)
    {
        group = null;
        level1Group = null;
        foreach (HouseGroupProduct g in groupList)
        {
            if (g.DeleteStatus == 0 && groupProducts[g.GUID].Contains(proGUID))
            {
                group = g;
                break;
            }
        }
        level1Group = group;
        while (level1Group != null && !string.IsNullOrEmpty(level1Group.ParentGUID))
        {
            HouseGroupProduct parent = GetHouseGroupProductByGUID(level1Group.ParentGUID);
            if (parent == null)
            {
                break;
            }
            level1Group = parent;
        }
    }

    /// <summary>
    /// Every product of the group and of its sub-groups.
    /// </summary>
    public List<string> GetGroupAllSubProduct(HouseGroupProduct group)
    {
        List<string> result = new List<string>();
        if (group == null)
        {
            return result;
        }
        result.AddRange(groupProducts[group.GUID]);
        foreach (HouseGroupProduct sub in groupList)
        {
            if (sub.DeleteStatus == 0 && sub.ParentGUID == group.GUID)
            {
                result.AddRange(GetGroupAllSubProduct(sub));
            }
        }
        return result;
    }

    /// <summary>
    /// The 2D node of the group, named by its GUID under houseAnchor at the group's coordinate,
    /// holding the members' 2D objects, with a box collider of the group's size (its corners are
    /// the group's edges for rulers) lying behind the plan, so that taps still reach the members
    /// and the floors; null if none of the members is drawn.
    /// </summary>
    public GameObject getGroupNodeObjIn2D(string groupGUID)
    {
        return GetNode(nodes2D, groupGUID, false);
    }

    /// <summary>
    /// The 3D node of the group, where floor products stand (under CHouse3D, not under a wall the
    /// camera may hide) at the group's coordinate, holding the members' 3D objects; null if none of
    /// them is in the scene.
    /// </summary>
    public GameObject getGroupNodeObjIn3D(string groupGUID)
    {
        return GetNode(nodes3D, groupGUID, true);
    }

    GameObject GetNode(Dictionary<string, GameObject> nodes, string groupGUID, bool is3D)
    {
        HouseGroupProduct group = GetHouseGroupProductByGUID(groupGUID);
        if (group == null)
        {
            return null;
        }
        List<GameObject> members = new List<GameObject>();
        foreach (string guid in GetGroupAllSubProduct(group))
        {
            GameObject obj = is3D ? ShareMethods.GetProduct3DGObj(guid) : ShareMethods.GetProductGObj(guid);
            if (obj != null)
            {
                members.Add(obj);
            }
        }
        if (members.Count == 0)
        {
            return null;
        }
        GameObject node;
        if (!nodes.TryGetValue(groupGUID, out node) || node == null)
        {
            node = new GameObject(groupGUID);
            Transform parent = is3D ? CHouse3D.cHouse3D.transform : GlobalObject.houseAnchor.transform;
            node.transform.SetParent(parent, false);
            Vector2 c = ChangeProduct.GetCoordinate(group.coordinate);
            if (is3D)
            {
                float y = 0;
                foreach (GameObject member in members)
                {
                    y += member.transform.position.y;
                }
                node.transform.position = new Vector3(c.x / ShareMethods.exceptNum, y / members.Count, c.y / ShareMethods.exceptNum);
            }
            else
            {
                node.transform.localPosition = new Vector3(c.x, c.y, 1);
                node.AddComponent<BoxCollider>();
            }
            nodes[groupGUID] = node;
        }
        if (!is3D)
        {
            Vector3 size = ChangeProduct.GetSize(group.realSize);
            node.GetComponent<BoxCollider>().size = new Vector3(size.x, size.y, 1);
        }
        foreach (GameObject member in members)
        {
            if (member.transform.parent != node.transform)
            {
                member.transform.SetParent(node.transform, true);
            }
        }
        return node;
    }
}
