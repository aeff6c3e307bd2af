using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The product editor: applies the edit commands of the 2D and 3D views (rotate, fine-tune,
/// mirror, copy, delete, sizes, lights, textures, waist lines, model replacement) to the plan data
/// (ShareMethods.currentProgramData) and to the product's 2D object (under houseAnchor) and 3D
/// object. A 3D object stands at (x, marginFloor, y) / exceptNum of its plan data, turned by
/// -angle about the vertical; sizes are in mm (realSize "length_width_height").
/// </summary>
public class ChangeProduct
{
    static ChangeProduct instance;

    public static ChangeProduct Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ChangeProduct();
            }
            return instance;
        }
    }

    /// <summary>Plan units (cm) one fine-tuning step moves.</summary>
    public const float fineTuningStep = 1f;

    ShareMathD shareMathD = new ShareMathD();

    #region data helpers

    /// <summary>
    /// The products an edit of obj applies to: every product of the group obj stands for, or the
    /// product obj shows (found by its FurnitureInfo3D or by the GUID its name starts with).
    /// </summary>
    public List<RoomProductDto> GetTargetProducts(GameObject obj)
    {
        List<RoomProductDto> result = new List<RoomProductDto>();
        if (obj == null)
        {
            return result;
        }
        HouseGroupProduct group = GroupController.Instance.GetHouseGroupProductByGUID(obj.name);
        if (group != null)
        {
            foreach (string guid in GroupController.Instance.GetGroupAllSubProduct(group))
            {
                RoomProductDto member = ShareMethods.GetProductDataByGUID(guid);
                if (member != null && member.DeleteStatus == 0)
                {
                    result.Add(member);
                }
            }
            return result;
        }
        RoomProductDto dto = GetProductDto(obj);
        if (dto != null)
        {
            result.Add(dto);
        }
        return result;
    }

    /// <summary>
    /// The product data of a 2D or 3D product object.
    /// </summary>
    public static RoomProductDto GetProductDto(GameObject obj)
    {
        FurnitureInfo3D info = obj.GetComponent<FurnitureInfo3D>();
        if (info == null)
        {
            info = obj.GetComponentInChildren<FurnitureInfo3D>();
        }
        RoomProductDto dto = info != null ? ShareMethods.GetProductDataByGUID(info.myProGUID) : null;
        if (dto == null)
        {
            dto = ShareMethods.GetProductDataByGUID(obj.name.Split('_')[0]);
        }
        return dto;
    }

    public static T Clone<T>(T data)
    {
        return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(data));
    }

    public static Vector2 GetCoordinate(string coordinate)
    {
        string[] parts = coordinate.Split('_');
        return new Vector2(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// "x_y" of a plan point, to 0.01 plan units.
    /// </summary>
    public static string ToCoordinate(Vector2 point)
    {
        return System.Math.Round(point.x, 2).ToString(CultureInfo.InvariantCulture) + "_" + System.Math.Round(point.y, 2).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// length, width, height (mm) of a realSize string.
    /// </summary>
    public static Vector3 GetSize(string realSize)
    {
        string[] parts = realSize.Split('_');
        return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
    }

    public static string ToRealSize(double length, double width, double height)
    {
        return length.ToString(CultureInfo.InvariantCulture) + "_" + width.ToString(CultureInfo.InvariantCulture) + "_" + height.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Scale signs of a mirror state "XZ", as CreateCADdata reads FlipStatus: each digit 1 when
    /// mirrored, X along the length (x -1), Z along the width (y -1); a missing or shorter value
    /// reads as "00".
    /// </summary>
    public static Vector2 FlipSigns(string flipStatus)
    {
        if (string.IsNullOrEmpty(flipStatus) || flipStatus.Length < 2)
        {
            flipStatus = "00";
        }
        return new Vector2(flipStatus[0] == '1' ? -1 : 1, flipStatus[1] == '1' ? -1 : 1);
    }

    static float Ratio(float now, float was)
    {
        return was != 0 && now != 0 ? now / was : 1f;
    }

    void Record(bool isRecord, bool is3D, List<RoomProductDto> products)
    {
        if (isRecord && !is3D && products.Count > 0)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertOperation(products.ToArray());
        }
    }

    #endregion

    #region objects

    /// <summary>
    /// Brings the product's 2D and 3D objects from the state before to the state after an edit:
    /// place, height above the floor, angle, size and mirror.
    /// </summary>
    public void SyncObjects(RoomProductDto before, RoomProductDto after)
    {
        Vector2 move = GetCoordinate(after.coordinate) - GetCoordinate(before.coordinate);
        float turn = (float)(after.angle - before.angle);
        Vector3 oldSize = GetSize(before.realSize);
        Vector3 newSize = GetSize(after.realSize);
        Vector2 flip = Vector2.Scale(FlipSigns(before.FlipStatus), FlipSigns(after.FlipStatus));

        GameObject obj2D = ShareMethods.GetProductGObj(after.gUID);
        if (obj2D != null)
        {
            if (after.DeleteStatus != 0)
            {
                Object.Destroy(obj2D);
            }
            else
            {
                obj2D.transform.localPosition += new Vector3(move.x, move.y, 0);
                obj2D.transform.localEulerAngles = new Vector3(0, 0, (float)after.angle);
                Vector3 scale = obj2D.transform.localScale;
                obj2D.transform.localScale = new Vector3(scale.x * flip.x, scale.y * flip.y, scale.z);
                float length = newSize.x / ShareMethods.furnitureScale;
                float width = newSize.y / ShareMethods.furnitureScale;
                BoxCollider box = obj2D.GetComponent<BoxCollider>();
                if (box != null)
                {
                    box.size = new Vector3(length, width, box.size.z);
                }
                UITexture image = obj2D.GetComponent<UITexture>();
                if (image != null)
                {
                    image.width = Mathf.RoundToInt(length);
                    image.height = Mathf.RoundToInt(width);
                }
            }
        }

        GameObject obj3D = ShareMethods.GetProduct3DGObj(after.gUID);
        if (obj3D != null)
        {
            if (after.DeleteStatus != 0)
            {
                Object.Destroy(obj3D);
            }
            else
            {
                Transform t = obj3D.transform;
                t.position += new Vector3(move.x, (float)(after.marginFloor - before.marginFloor), move.y) / ShareMethods.exceptNum;
                t.RotateAround(t.position, Vector3.up, -turn);
                Vector3 scale = t.localScale;
                t.localScale = new Vector3(scale.x * Ratio(newSize.x, oldSize.x) * flip.x, scale.y * Ratio(newSize.z, oldSize.z), scale.z * Ratio(newSize.y, oldSize.y) * flip.y);
                DownloadAndCreateAssect.downloadAndCreateAssect.RemakeWallHole(obj3D);
            }
        }
    }

    /// <summary>
    /// Applies change to each product and brings their objects in line.
    /// </summary>
    void Edit(List<RoomProductDto> products, System.Action<RoomProductDto> change)
    {
        foreach (RoomProductDto dto in products)
        {
            RoomProductDto before = Clone(dto);
            change(dto);
            SyncObjects(before, dto);
        }
        RefreshSelection();
    }

    /// <summary>
    /// The 3D distance lines follow the edited selection.
    /// </summary>
    static void RefreshSelection()
    {
        if (ShareMethods.is3D && DrawWallSizeInfo.current != null && DrawWallSizeInfo.current.currentObj != null)
        {
            DrawWallSizeInfo.current.refreshWallSize();
        }
    }

    /// <summary>
    /// New length, width, height (mm) and height above the floor (margin, mm) for a product, or
    /// for a group (realSize in plan units): its members are stretched about the group centre and
    /// bottom.
    /// </summary>
    void ApplySize(ParamsAry p, GameObject obj, bool isRecord, bool is3D)
    {
        List<RoomProductDto> products = GetTargetProducts(obj);
        Record(isRecord, is3D, products);
        HouseGroupProduct group = obj != null ? GroupController.Instance.GetHouseGroupProductByGUID(obj.name) : null;
        if (group == null)
        {
            Edit(products, dto =>
            {
                dto.realSize = ToRealSize(p.length, p.width, p.height);
                dto.marginFloor = p.margin / 10d;
            });
            return;
        }
        Vector3 oldSize = GetSize(group.realSize) * ShareMethods.furnitureScale;
        Vector2 center = GetCoordinate(group.coordinate);
        double bottom = double.MaxValue;
        foreach (RoomProductDto dto in products)
        {
            bottom = System.Math.Min(bottom, dto.marginFloor);
        }
        float rx = Ratio((float)p.length, oldSize.x);
        float ry = Ratio((float)p.width, oldSize.y);
        float rz = Ratio((float)p.height, oldSize.z);
        Edit(products, dto =>
        {
            Vector2 offset = GetCoordinate(dto.coordinate) - center;
            dto.coordinate = ToCoordinate(center + new Vector2(offset.x * rx, offset.y * ry));
            Vector3 size = GetSize(dto.realSize);
            // A member turned a quarter lies with its length along the group's width.
            bool across = Mathf.RoundToInt((float)dto.angle / 90f) % 2 != 0;
            dto.realSize = ToRealSize(size.x * (across ? ry : rx), size.y * (across ? rx : ry), size.z * rz);
            dto.marginFloor = p.margin / 10d + (dto.marginFloor - bottom) * rz;
        });
        group.realSize = ToRealSize(p.length / ShareMethods.furnitureScale, p.width / ShareMethods.furnitureScale, p.height / ShareMethods.furnitureScale);
    }

    static Vector2 FineTuningMove(string changeType)
    {
        switch (changeType)
        {
            case "up":
                return new Vector2(0, fineTuningStep);
            case "down":
                return new Vector2(0, -fineTuningStep);
            case "left":
                return new Vector2(-fineTuningStep, 0);
            case "right":
                return new Vector2(fineTuningStep, 0);
        }
        return Vector2.zero;
    }

    #endregion

    #region rotate, fine-tune, mirror, copy, delete

    /// <summary>
    /// Sets the product's angle (degrees); a group turns each member about the group centre by
    /// the angle.
    /// </summary>
    public void fnRotateProduct(GameObject obj, double angle, bool is3D = true, bool isRecord = false)
    {
        List<RoomProductDto> products = GetTargetProducts(obj);
        Record(isRecord, is3D, products);
        HouseGroupProduct group = obj != null ? GroupController.Instance.GetHouseGroupProductByGUID(obj.name) : null;
        if (group == null)
        {
            Edit(products, dto => dto.angle = angle);
            return;
        }
        Vector2 center = GetCoordinate(group.coordinate);
        Edit(products, dto =>
        {
            dto.coordinate = ToCoordinate(shareMathD.GetPointByAngle(center, GetCoordinate(dto.coordinate), (float)angle));
            dto.angle = (dto.angle + angle) % 360d;
        });
    }

    /// <summary>
    /// Moves the product (or group) one step up, down, left or right on the plan.
    /// </summary>
    public void FurnitureFineTuning(string changeType, GameObject obj, bool is3D = true)
    {
        Vector2 move = FineTuningMove(changeType);
        List<RoomProductDto> products = GetTargetProducts(obj);
        Edit(products, dto => dto.coordinate = ToCoordinate(GetCoordinate(dto.coordinate) + move));
        HouseGroupProduct group = obj != null ? GroupController.Instance.GetHouseGroupProductByGUID(obj.name) : null;
        if (group != null)
        {
            group.coordinate = ToCoordinate(GetCoordinate(group.coordinate) + move);
        }
    }

    /// <summary>
    /// Sets the product's mirror state (see ParamsAry.MirrorValue).
    /// </summary>
    public void FurnitureMirrorImage(string mirrorValue, GameObject obj, bool is3D = true, bool isRecord = false)
    {
        List<RoomProductDto> products = GetTargetProducts(obj);
        Record(isRecord, is3D, products);
        Edit(products, dto => dto.FlipStatus = mirrorValue);
    }

    /// <summary>
    /// Marks the product (or every product of the group) deleted and removes its objects and its
    /// rulers (the group's too).
    /// </summary>
    public void DeleteFurniture(GameObject obj, bool isRecord = true, bool is3D = true)
    {
        List<RoomProductDto> products = GetTargetProducts(obj);
        Record(isRecord, is3D, products);
        HouseGroupProduct group = obj != null ? GroupController.Instance.GetHouseGroupProductByGUID(obj.name) : null;
        Edit(products, dto => dto.DeleteStatus = (int)Enum_DeleteStatus.delete_personSign);
        foreach (RoomProductDto dto in products)
        {
            ShareMethods.shareMethods.distanceLineController.deleteBiaoChi(dto.gUID, true);
        }
        if (group != null)
        {
            group.DeleteStatus = (int)Enum_DeleteStatus.delete_personSign;
            ShareMethods.shareMethods.distanceLineController.deleteBiaoChi(group.GUID, true);
            Object.Destroy(obj);
        }
    }

    /// <summary>
    /// Copies the product (or every product of the group) beside itself: a new GUID, one product
    /// length further along its length, added to its room, with copies of its 2D and 3D objects.
    /// </summary>
    public IEnumerator FurnitureCopyTo(GameObject obj, bool is3D = true)
    {
        foreach (RoomProductDto dto in GetTargetProducts(obj))
        {
            RoomProductDto copy = Clone(dto);
            copy.gUID = System.Guid.NewGuid().ToString();
            float length = GetSize(dto.realSize).x / ShareMethods.furnitureScale;
            float rad = (float)dto.angle * Mathf.Deg2Rad;
            Vector2 move = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * length;
            copy.coordinate = ToCoordinate(GetCoordinate(dto.coordinate) + move);
            ShareMethods.currentProgramData.RoomProductDtoList.Add(copy);
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(dto.RoomDtoGuid);
            if (room != null)
            {
                room.RoomProductDtoGUIDList.Add(copy.gUID);
            }
            CopyObject(ShareMethods.GetProductGObj(dto.gUID), copy.gUID, new Vector3(move.x, move.y, 0));
            CopyObject(ShareMethods.GetProduct3DGObj(dto.gUID), copy.gUID, new Vector3(move.x, 0, move.y) / ShareMethods.exceptNum);
        }
        yield return null;
    }

    /// <summary>
    /// A copy of a product object beside the original, named and marked with the new GUID.
    /// </summary>
    static void CopyObject(GameObject original, string guid, Vector3 move)
    {
        if (original == null)
        {
            return;
        }
        GameObject copy = Object.Instantiate(original, original.transform.parent);
        copy.name = guid;
        copy.transform.position = original.transform.position;
        copy.transform.rotation = original.transform.rotation;
        copy.transform.localScale = original.transform.localScale;
        copy.transform.position += move;
        foreach (FurnitureInfo3D info in copy.GetComponentsInChildren<FurnitureInfo3D>(true))
        {
            info.myProGUID = guid;
        }
    }

    #endregion

    #region sizes, ceilings, sculptures, groups

    /// <summary>
    /// The product's (or group's) new length, width, height and height above the floor from the
    /// 2D edit panel.
    /// </summary>
    public void Modification2DProductScale(ParamsAry p, GameObject obj, bool isRecord, bool is3D)
    {
        ApplySize(p, obj, isRecord, is3D);
    }

    /// <summary>
    /// The group's new size and height above the floor from the 2D edit panel.
    /// </summary>
    public void Modification2DGroup(ParamsAry p, GameObject obj)
    {
        ApplySize(p, GroupNodeOf(obj, false), true, false);
    }

    /// <summary>
    /// The group's new size and height above the floor from the 3D edit panel.
    /// </summary>
    public void Modification3DGroup(ParamsAry p, GameObject obj)
    {
        ApplySize(p, GroupNodeOf(obj, true), false, true);
    }

    /// <summary>
    /// The node of the top-level group of the product obj shows (found as DrawLineTo2D finds a
    /// tapped member's group), or obj when its product is in no group.
    /// </summary>
    public static GameObject GroupNodeOf(GameObject obj, bool is3D)
    {
        RoomProductDto dto = obj != null ? GetProductDto(obj) : null;
        if (dto == null)
        {
            return obj;
        }
        HouseGroupProduct group;
        HouseGroupProduct level1Group;
        GroupController.Instance.GetProductInGroupAndLevel1Group(dto.gUID, out group, out level1Group);
        if (level1Group == null)
        {
            return obj;
        }
        return is3D ? GroupController.Instance.getGroupNodeObjIn3D(level1Group.GUID) : GroupController.Instance.getGroupNodeObjIn2D(level1Group.GUID);
    }

    /// <summary>
    /// A furred ceiling's new length, width, height and height above the floor.
    /// </summary>
    public void ModificationFurredCeilingWidthAndLength(ParamsAry p, GameObject obj, bool is3D, bool isRecord)
    {
        ApplySize(p, obj, isRecord, is3D);
    }

    /// <summary>
    /// A furred ceiling's new angle.
    /// </summary>
    public void ModificationFurredCeilingAngle(ParamsAry p, GameObject obj)
    {
        fnRotateProduct(obj, p.angle);
    }

    /// <summary>
    /// Moves a sculpted ceiling one step.
    /// </summary>
    public void ThreeDZaoXingDingFineTuning(string changeType, GameObject obj)
    {
        FurnitureFineTuning(changeType, obj);
    }

    /// <summary>
    /// A sculpture wall, ceiling or wall decoration's new size and height above the floor.
    /// </summary>
    public void ModificationSculptureWidthAndLength(ParamsAry p, GameObject obj)
    {
        ApplySize(p, obj, false, true);
    }

    /// <summary>
    /// A material product's new size and height above the floor.
    /// </summary>
    public void ModificationSucaiScale(ParamsAry p, GameObject obj, bool isRecord)
    {
        ApplySize(p, obj, isRecord, true);
    }

    /// <summary>
    /// A cabinet body's new size and height above the floor.
    /// </summary>
    public void ModificationGuiZaoNiScale(ParamsAry p, GameObject obj)
    {
        ApplySize(p, obj, false, true);
    }

    /// <summary>
    /// Turns the selected cabinet body to the angle.
    /// </summary>
    public void RotateGuiZaoNi(double angle)
    {
        fnRotateProduct(CHouse3D.cHouse3D.currentChooseProduct, angle);
    }

    /// <summary>
    /// Stretches a sculpture wall over its whole wall: as long as its room's face of the wall
    /// (between the neighbouring walls' faces), as high as the room, from the floor, centred on
    /// that face.
    /// </summary>
    public void chongMan3DZaoXingQiang(GameObject obj)
    {
        List<RoomProductDto> products = GetTargetProducts(obj);
        if (products.Count == 0)
        {
            return;
        }
        RoomProductDto dto = products[0];
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(dto.wallGUID);
        if (wall == null)
        {
            return;
        }
        Vector2 begin = wall.MyBPV2();
        Vector2 end = wall.MyEPV2();
        bool onSegment;
        Vector2 coordinate = GetCoordinate(dto.coordinate);
        // The face on the product's side: the body's [0]-[1] right of begin->end, else the line's [3]-[2].
        List<Vector2> bounding, boundingToDrawPanel;
        RoomPointDto beginPoint, endPoint;
        List<Vector2> faces = ShareMethods.GetWallVertexs(wall, out bounding, out boundingToDrawPanel, out beginPoint, out endPoint);
        bool bodySide = (end.x - begin.x) * (coordinate.y - begin.y) - (end.y - begin.y) * (coordinate.x - begin.x) < 0;
        begin = bodySide ? faces[0] : faces[3];
        end = bodySide ? faces[1] : faces[2];
        Vector2 foot = shareMathD.GetVerticalIntersectionPoint(begin, end, coordinate, out onSegment);
        Vector2 center = shareMathD.GetCenterPoint(begin, end);
        double height = ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByGUID(dto.RoomDtoGuid)) * 1000d;
        Vector3 size = GetSize(dto.realSize);
        Edit(products, p =>
        {
            p.coordinate = ToCoordinate(coordinate + center - foot);
            p.realSize = ToRealSize(Vector2.Distance(begin, end) * ShareMethods.furnitureScale, size.y, height);
            p.marginFloor = 0;
        });
    }

    #endregion

    #region lights

    /// <summary>
    /// The render lights made for a product (LightDto.productGUID), in the plan and its rooms.
    /// </summary>
    static List<LightDto> GetProductLights(RoomProductDto dto)
    {
        List<LightDto> result = new List<LightDto>();
        List<LightDto> all = new List<LightDto>(ShareMethods.currentProgramData.addLightList);
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
        {
            all.AddRange(room.addLightList);
        }
        foreach (LightDto light in all)
        {
            if (light != null && light.productGUID == dto.gUID)
            {
                result.Add(light);
            }
        }
        return result;
    }

    void SetLightRange(float range, GameObject obj)
    {
        foreach (RoomProductDto dto in GetTargetProducts(obj))
        {
            dto.lightRange = range;
        }
    }

    void SetLightBright(float bright, GameObject obj)
    {
        foreach (RoomProductDto dto in GetTargetProducts(obj))
        {
            dto.lightness = bright;
            foreach (LightDto light in GetProductLights(dto))
            {
                light.brightness = bright;
            }
        }
    }

    /// <summary>
    /// Cold (Leng…), warm (Nuan…) or natural (Ziran…) light: the colour temperature (K) of the
    /// product's render lights.
    /// </summary>
    void SetLightType(string methodType, GameObject obj)
    {
        int temperature = methodType.StartsWith("Leng") ? 6500 : methodType.StartsWith("Nuan") ? 3000 : 4500;
        foreach (RoomProductDto dto in GetTargetProducts(obj))
        {
            foreach (LightDto light in GetProductLights(dto))
            {
                light.temperature = temperature;
            }
        }
    }

    public void ChangeShadowLightRange(float range, GameObject obj)
    {
        SetLightRange(range, obj);
    }

    public void ChangeShadowLightBright(float bright, GameObject obj)
    {
        SetLightBright(bright, obj);
    }

    public void ChangeShadowLightType(string methodType, GameObject obj)
    {
        SetLightType(methodType, obj);
    }

    public void ChangeCeilingLightRange(float range, GameObject obj)
    {
        SetLightRange(range, obj);
    }

    public void ChangeCeilingLightBright(float bright, GameObject obj)
    {
        SetLightBright(bright, obj);
    }

    public void ChangeCeilingLightType(string methodType, GameObject obj)
    {
        SetLightType(methodType, obj);
    }

    /// <summary>
    /// A ceiling light's new size and height above the floor.
    /// </summary>
    public void ChangeCeilingLightScale(ParamsAry p, GameObject obj)
    {
        ApplySize(p, obj, false, true);
    }

    /// <summary>
    /// Moves a ceiling light one step.
    /// </summary>
    public void ChangCeilingLightFineTuning(string changeType, GameObject obj)
    {
        FurnitureFineTuning(changeType, obj);
    }

    #endregion

    #region textures, skirting areas, waist lines

    /// <summary>
    /// Takes the texture off a wall face: the wall coverings of the face (on its wall, of the room
    /// it looks into) are deleted.
    /// </summary>
    public void DeleteWallPaperTexture(GameObject obj)
    {
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(obj.transform.parent.name);
        RoomDto room = ShareMethods.GetWallMeshInRoom(wall, obj);
        ClearTexture(obj, dto => room != null && dto.wallGUID == wall.gUID && dto.RoomDtoGuid == room.gUID,
            ProduceSortList.defaultQiangZhiID, ProduceSortList.defaultQiangZhuanID, ProduceSortList.defaultZhengQiang);
    }

    /// <summary>
    /// Takes the texture off a floor ("roomGUID_3DFloor"): the floor coverings of its room are
    /// deleted.
    /// </summary>
    public void DeleteFloorTexture(GameObject obj)
    {
        ClearTexture(obj, dto => dto.RoomDtoGuid == obj.name.Split('_')[0], ProduceSortList.defaultDiBanID, ProduceSortList.defaultDiZhuanID);
    }

    /// <summary>
    /// Takes the texture off a floor partition (named from its room's GUID): the floor coverings
    /// of its room are deleted.
    /// </summary>
    public void DeleteSGXFenQuTexture(GameObject obj)
    {
        DeleteFloorTexture(obj);
    }

    /// <summary>
    /// Clears the surface's texture and marks deleted in the plan data the coverings it showed
    /// (the live products of those sorts that lie on it), so that they stay off when 3D is built
    /// again.
    /// </summary>
    static void ClearTexture(GameObject obj, System.Predicate<RoomProductDto> onSurface, params ProduceSortList[] sorts)
    {
        foreach (RoomProductDto dto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            Products pro = dto.DeleteStatus == 0 ? CSencesController.Instance.fnGetProducts(dto.productID) : null;
            if (pro != null && System.Array.IndexOf(sorts, pro.proSort) >= 0 && onSurface(dto))
            {
                dto.DeleteStatus = (int)Enum_DeleteStatus.delete_personSign;
            }
        }
        Renderer renderer = obj.GetComponent<Renderer>();
        if (renderer != null && renderer.material != null)
        {
            renderer.material.mainTexture = null;
        }
    }

    /// <summary>
    /// Removes a floor border area (波打线分区) or edge: marked deleted in its room's data, its area
    /// and edges gone from the scene; a selected one is deselected.
    /// </summary>
    public void modifyDeleteBoDaXian(ParamsAry p, GameObject obj, bool isRecord)
    {
        FurnitureInfo3D info = obj != null ? obj.GetComponent<FurnitureInfo3D>() : null;
        if (info == null || info.boDaXianDto == null)
        {
            return;
        }
        if (obj == DrawWallSizeInfo.current.currentObj)
        {
            DrawWallSizeInfo.current.OnTapChooseEnd();
        }
        info.boDaXianDto.DeleteStatus = (int)Enum_DeleteStatus.delete_personSign;
        foreach (FurnitureInfo3D part in obj.transform.parent.GetComponentsInChildren<FurnitureInfo3D>())
        {
            if (part.boDaXianDto == info.boDaXianDto)
            {
                Object.Destroy(part.gameObject);
            }
        }
    }

    /// <summary>
    /// The waist line a 3D object is (one under GlobalObject.yaoXianParent named by its GUID), its
    /// wall and its texture strip, or null.
    /// </summary>
    static YaoXianDto GetYaoXian(GameObject obj, out RoomWallDto wall, out GameObject texture)
    {
        wall = null;
        texture = null;
        if (obj == null || obj.transform.parent == null || obj.transform.parent.gameObject != GlobalObject.yaoXianParent)
        {
            return null;
        }
        foreach (RoomWallDto w in ShareMethods.currentProgramData.WallList)
        {
            YaoXianDto yaoXian = w.YaoXianList.Find(y => y != null && y.GUID == obj.name);
            if (yaoXian != null)
            {
                wall = w;
                texture = yaoXian.WallTex != null ? ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yaoXian.WallTex.GUID) : null;
                return yaoXian;
            }
        }
        return null;
    }

    /// <summary>
    /// Removes a waist line: from its wall's data and, with its texture strip, from the scene.
    /// Anything else is left alone.
    /// </summary>
    public void ModifyDeleteYaoXian(ParamsAry p, GameObject obj)
    {
        RoomWallDto wall;
        GameObject texture;
        YaoXianDto yaoXian = GetYaoXian(obj, out wall, out texture);
        if (yaoXian == null)
        {
            return;
        }
        wall.YaoXianList.Remove(yaoXian);
        if (texture != null)
        {
            Object.Destroy(texture);
        }
        Object.Destroy(obj);
    }

    /// <summary>
    /// A waist line's new height (p.height, mm) and height of its bottom above the floor
    /// (p.margin, mm), in its data and on it and its texture strip. Anything else is left alone.
    /// </summary>
    public void ModifyYaoXian(ParamsAry p, GameObject obj)
    {
        RoomWallDto wall;
        GameObject texture;
        YaoXianDto yaoXian = GetYaoXian(obj, out wall, out texture);
        if (yaoXian == null)
        {
            return;
        }
        yaoXian.height = p.height;
        yaoXian.marginFloor = p.margin / 10d;
        float height = (float)p.height / ShareMethods.furnitureScale / ShareMethods.exceptNum;
        float bottom = (float)p.margin / ShareMethods.furnitureScale / ShareMethods.exceptNum;
        foreach (GameObject band in new[] { obj, texture })
        {
            if (band != null)
            {
                Transform t = band.transform;
                t.localScale = new Vector3(t.localScale.x, height, t.localScale.z);
                t.position = new Vector3(t.position.x, bottom + height / 2f, t.position.z);
            }
        }
    }

    #endregion

    #region model replacement

    /// <summary>
    /// Replaces the product's model with another product of the catalogue (its child product):
    /// its 3D object is made again by the download path (Reload).
    /// </summary>
    public void replaceProduct(int childProductID, GameObject obj, int priceID)
    {
        foreach (RoomProductDto dto in GetTargetProducts(obj))
        {
            CHouse3D.cHouse3D.StartCoroutine(Reload(dto, childProductID.ToString(), dto.MakeupID));
        }
    }

    /// <summary>
    /// Replaces the product's model and make-up, then makes its 3D object again (Reload).
    /// </summary>
    public IEnumerator ChangeProductModelAndMakeUp(string modelID, string makeupID, int priceID, GameObject obj)
    {
        foreach (RoomProductDto dto in GetTargetProducts(obj))
        {
            yield return Reload(dto, modelID, makeupID);
        }
    }

    /// <summary>
    /// Downloads another model for the product. When it has come, it stands in place of the old
    /// one (CreateProduct3D), the data takes the new model and make-up, and a selection of the old
    /// object (the edits' and the tap's, with its lines) moves to the new one; a failed download
    /// (the toast) leaves the product as it was.
    /// </summary>
    static IEnumerator Reload(RoomProductDto dto, string productID, string makeupID)
    {
        DownloadAndCreateAssect load = DownloadAndCreateAssect.downloadAndCreateAssect;
        GameObject old3D = ShareMethods.GetProduct3DGObj(dto.gUID);
        bool wasChosen = old3D != null && CHouse3D.cHouse3D.currentChooseProduct == old3D;
        bool wasTapped = old3D != null && DrawWallSizeInfo.current.currentObj == old3D;
        load.DownloadAsset(productID, dto, dto.gUID);
        while (load.waitingLoadDic.ContainsKey(dto.gUID) || load.waitingLoadDic.ContainsKey(dto.gUID + "_3D"))
        {
            yield return null;
        }
        GameObject new3D = ShareMethods.GetProduct3DGObj(dto.gUID);
        if (new3D == null || new3D == old3D)
        {
            yield break;
        }
        dto.productID = productID;
        dto.MakeupID = makeupID;
        if (wasTapped)
        {
            Collider body = System.Array.Find(new3D.GetComponentsInChildren<Collider>(), c => c.CompareTag("Furniture"));
            DrawWallSizeInfo.current.onTapChooseBegin(0, Vector2.zero, body.gameObject);
        }
        if (wasChosen)
        {
            CHouse3D.cHouse3D.currentChooseProduct = new3D;
        }
    }

    #endregion
}
