/*
 * Finds overlapping custom cabinets in the currently clicked room of the 3D view and marks them by
 * swapping their material shaders to a reddish outline, showing an alert panel while any are
 * marked. Both public check methods gather the room's non-deleted custom cabinets and hand them to
 * one private checker. That checker tests boxes built from each cabinet's mesh collider bounds,
 * either for every pair or for the dragged cabinet against the rest. The static changeMatPro list
 * holds the products marked by the last check; each check restores those no longer colliding and
 * then rebuilds the list. closeCabinet and openCabinet reuse that list to remove or reapply the
 * marking without testing again, and every public method does nothing unless the current company
 * check passes.
 */
using UnityEngine;
using System.Collections.Generic;
using Dest.Math;
using System;

/// <summary>
/// 检查定制柜子的碰撞情况
/// </summary>
public class CheckCabinetCollider
{
    //是否有变化颜色的物品
    public static List<RoomProductDto> changeMatPro = new List<RoomProductDto>();
    //提示
    private static GameObject alertGObj = null;

    /// <summary>
    /// 关闭柜子实体
    /// </summary>
    public static void closeCabinet(bool clearData)
    {
        // Restores the default shaders of the products marked by the last check and hides the
        // alert; with clearData false the list is kept, so openCabinet can later reapply the same
        // marking without a new check.
        if (!ShareMethods.shareMethods.curCompanyIsSolriTia())
        {
            return;
        }

        if (changeMatPro != null)
        {
            foreach (RoomProductDto item in changeMatPro)
            {
                if (item != null)
                {
                    // GetProduct3DGObj may give null for a product with no scene object, and
                    // set3DGobjDefTex does nothing for a null object.
                    set3DGobjDefTex(ShareMethods.GetProduct3DGObj(item.gUID));
                }
            }

            if (clearData)
            {
                changeMatPro.Clear();
            }
        }

        setAlertStatus(false);
    }

    /// <summary>
    /// 打开柜子起始
    /// </summary>
    public static void openCabinet()
    {
        // Reapplies the outline to the products kept in changeMatPro, for example after
        // closeCabinet(false), and shows the alert only when at least one is listed; it never
        // hides the alert.
        if (!ShareMethods.shareMethods.curCompanyIsSolriTia())
        {
            return;
        }

        if (changeMatPro != null)
        {
            foreach (RoomProductDto item in changeMatPro)
            {
                if (item != null)
                {
                    set3DGobjHighlightTex(ShareMethods.GetProduct3DGObj(item.gUID));
                }
            }

            if(changeMatPro.Count > 0)
            {
                setAlertStatus(true);
            }
        }
    }

        /// <summary>
        /// 检查所有柜子碰撞情况
        /// </summary>
        public static void checkAllCabinetCollider()
    {
        // Both the 3D-view check and the company check must pass before anything is scanned or
        // restored.
        if (!ShareMethods.is3D)
        {
            return;
        }
        if (!ShareMethods.shareMethods.curCompanyIsSolriTia())
        {
            return;
        }

        List<RoomProductDto> allCustomCabinetPros = new List<RoomProductDto>();
        // If the clicked room is missing or marked deleted, the list stays empty and the checker
        // clears all earlier marking and hides the alert.
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (room != null && room.DeleteStatus == 0)
        {
            // A cabinet qualifies when it is not deleted, passes checkCustomCabinet and has its
            // GUID listed in the room, so cabinets in other rooms are never compared.
            foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if(item == null || item.DeleteStatus == 1)
                {
                    continue;
                }

                if (!item.checkCustomCabinet())
                {
                    continue;
                }

                if (room.RoomProductDtoGUIDList.Contains(item.gUID))
                {
                    allCustomCabinetPros.Add(item);
                }
            }
        }
        checkCabinetCollider(allCustomCabinetPros);
    }

    /// <summary>
    /// 检查当前拖动的柜子
    /// </summary>
    /// <param name="curDragPro"></param>
    public static void checkCurDragCabinetCollider(RoomProductDto curDragPro)
    {
        if (!ShareMethods.is3D)
        {
            return;
        }
        if (!ShareMethods.shareMethods.curCompanyIsSolriTia())
        {
            return;
        }

        List<RoomProductDto> allCustomCabinetPros = new List<RoomProductDto>();
        
        // A null dragged product leads to an empty list and a null curPro, which clears every
        // marking; a dragged product that is not a custom cabinet returns at once and leaves the
        // earlier marking as it is.
        if (curDragPro != null)
        {
            if (!curDragPro.checkCustomCabinet())
            {
                return;
            }

            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (room != null && room.DeleteStatus == 0)
            {
                if (room != null && room.DeleteStatus == 0)
                {
                    // The dragged cabinet is collected here as well; the checker avoids testing it
                    // against itself by comparing GUIDs.
                    foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
                    {
                        if (item == null || item.DeleteStatus == 1)
                        {
                            continue;
                        }

                        if (!item.checkCustomCabinet())
                        {
                            continue;
                        }

                        if (room.RoomProductDtoGUIDList.Contains(item.gUID))
                        {
                            allCustomCabinetPros.Add(item);
                        }
                    }
                }
              
            }
        }

        checkCabinetCollider(allCustomCabinetPros,curDragPro);
    }

    //检查柜子碰撞
    private static void checkCabinetCollider(List<RoomProductDto> allCustomCabinetPros, RoomProductDto curPro = null)
    {
        //碰撞的产品
        List<string> collisionGUIDList = new List<string>();

        GameObject curProGobj = null;
        // curBox3 stays a default box when nothing is dragged, and it is read only in drag mode.
        Box3 curBox3 = new Box3();
        if (curPro != null)
        {
            curProGobj = ShareMethods.GetProduct3DGObj(curPro.gUID);
            // If the dragged object has no 3D object or no collider yet, no pair is tested, so
            // every earlier highlight is cleared below.
            curBox3 = getBox3By3DGobj(curProGobj);
        }

        for (int i = 0; i < allCustomCabinetPros.Count; ++i)
        {

            RoomProductDto pro = allCustomCabinetPros[i];
            // Cabinets with no scene object are skipped in both modes.
            GameObject proGobj = ShareMethods.GetProduct3DGObj(pro.gUID);
            if (proGobj == null)
            {
                continue;
            }
            Box3 box3 = getBox3By3DGobj(proGobj);

            // Drag mode tests only the dragged cabinet against each of the others. Pairs that do
            // not involve it are not tested, so any earlier marking of theirs is restored further
            // down.
            if(curPro != null)
            {
                if (hasBox3(curProGobj) && hasBox3(proGobj) && curPro.gUID != pro.gUID)
                {
                    // A hit marks both sides, and the Contains checks keep each GUID once, so a
                    // cabinet touching several others is recoloured only once.
                    if (Intersection.TestBox3Box3(ref curBox3, ref box3))
                    {
                        //有碰撞
                        Debug.Log("Intersection curPro =" + curPro.gUID + " _iPro = " + pro.gUID);

                        if (!collisionGUIDList.Contains(curPro.gUID))
                        {
                            collisionGUIDList.Add(curPro.gUID);
                            set3DGobjHighlightTex(curProGobj);
                        }

                        if (!collisionGUIDList.Contains(pro.gUID))
                        {
                            collisionGUIDList.Add(pro.gUID);
                            set3DGobjHighlightTex(proGobj);
                        }
                    }
                }
            }
            else
            {
                // Starting j at i + 1 tests each unordered pair once and never a cabinet against
                // itself: with 3 cabinets the pairs are (0,1), (0,2) and (1,2).
                for (int j = i + 1; j < allCustomCabinetPros.Count; ++j)
                {
                    RoomProductDto proB = allCustomCabinetPros[j];
                    GameObject proBGobj = ShareMethods.GetProduct3DGObj(proB.gUID);
                    // Pairs where either side lacks the collider are skipped, since
                    // getBox3By3DGobj would give only a default box for that side.
                    if (!hasBox3(proBGobj) || !hasBox3(proGobj))
                    {
                        continue;
                    }
                    Box3 box3B = getBox3By3DGobj(proBGobj);
                    if (Intersection.TestBox3Box3(ref box3B, ref box3))
                    {
                        //有碰撞
                        Debug.Log("Intersection _nPro =" + proB.gUID + " _iPro = " + pro.gUID);

                        if (!collisionGUIDList.Contains(proB.gUID))
                        {
                            collisionGUIDList.Add(proB.gUID);
                            set3DGobjHighlightTex(proBGobj);
                        }

                        if (!collisionGUIDList.Contains(pro.gUID))
                        {
                            collisionGUIDList.Add(pro.gUID);
                            set3DGobjHighlightTex(proGobj);
                        }
                    }

                }
            }

            
        }

        //先恢复上次改变的产品
        foreach (RoomProductDto item in changeMatPro)
        {
            // Products that still collide keep the outline set in the loop above; only those that
            // no longer collide go back to their default shaders.
            if (item != null && !collisionGUIDList.Contains(item.gUID))
            {
                set3DGobjDefTex(ShareMethods.GetProduct3DGObj(item.gUID));
            }
        }
        // The list is rebuilt from the GUIDs found in this pass. Afterwards it holds the products
        // marked now whose GUIDs resolve to product data.
        changeMatPro.Clear();
        //获取碰撞的产品
        foreach (string item in collisionGUIDList)
        {
            RoomProductDto pro = ShareMethods.GetProductDataByGUID(item);
            if (pro != null && !changeMatPro.Contains(pro))
            {
                changeMatPro.Add(pro);
            }
        }

        // The alert follows the rebuilt list, so an empty result always hides it.
        if (changeMatPro.Count > 0)
        {
            setAlertStatus(true);
        }
        else
        {
            setAlertStatus(false);
        }
    }

    /// <summary>
    /// 设置提示状态
    /// </summary>
    /// <param name="isShow">是否显示</param>
    private static void setAlertStatus(bool isShow)
    {
        // The panel is looked up by name under the PC canvas on first use and cached in the static
        // field for later calls.
        if (alertGObj == null)
        {
            alertGObj = ShareMethods.GetSubGameObjectBySubName(ShareMethods.shareMethods.PCCanvasGObj,"CabinetColliderAlertPanel");
        }

        if (isShow)
        {
            alertGObj.SetActive(true);
        }
        else
        {
            alertGObj.SetActive(false);
        }
        
    }

    /// <summary>
    /// 设置产品高亮
    /// </summary>
    /// <param name="_3DGobj"></param>
    private static void set3DGobjHighlightTex(GameObject _3DGobj)
    {
        // Only objects whose first child has children of its own are changed; any other object is
        // left as it is.
        if (_3DGobj != null
            && _3DGobj.transform.childCount > 0
            && _3DGobj.transform.GetChild(0) != null
            && _3DGobj.transform.GetChild(0).childCount > 0)
        {
            // Renderers whose parent is named GetMeshPar are left untouched.
            foreach (Renderer _rChild in _3DGobj.GetComponentsInChildren<Renderer>())
            {
                if (_rChild.transform != null
                    && _rChild.transform.parent != null
                    && _rChild.transform.parent.name == "GetMeshPar")
                {
                    continue;
                }

                // Renderer.materials gives this renderer its own material instances, so the change
                // does not spread to other objects that share the material.
                foreach (Material _mat in _rChild.materials)
                {
                    // The render queue is read before the shader swap and written back at the end,
                    // so the material keeps its draw order.
                    int renderQueue = _mat.renderQueue;
                    // Translucent materials carry their opacity in _Alpha. It is read before the
                    // swap and set again afterwards, so they stay see-through while outlined.
                    if (_mat.shader == Shader.Find("Custom/RotateUVs_Alpha"))
                    {
                        float obAlpha = _mat.GetFloat("_Alpha");
                        if (_mat.mainTexture != null)
                        {
                            // Windows gets ModelOutLine and other device types get the _Mobile
                            // variant; materials without a main texture use the NoTexture variant
                            // on any device.
                            if (ShareMethods.curDeviceType == MyDeviceType.Windows)
                            {
                                _mat.shader = Shader.Find("Unlit/ModelOutLine");
                            }
                            else
                            {
                                _mat.shader = Shader.Find("Unlit/ModelOutLine_Mobile");
                            }

                        }
                        else
                        {
                            _mat.shader = Shader.Find("Unlit/ModelOutLineNoTexture");
                        }
                        _mat.SetFloat("_Alpha", obAlpha);
                    }
                    else
                    {
                        if (_mat.mainTexture != null)
                        {
                            if (ShareMethods.curDeviceType == MyDeviceType.Windows)
                            {
                                _mat.shader = Shader.Find("Unlit/ModelOutLine");
                            }
                            else
                            {
                                _mat.shader = Shader.Find("Unlit/ModelOutLine_Mobile");
                            }

                        }
                        else
                        {
                            _mat.shader = Shader.Find("Unlit/ModelOutLineNoTexture");
                        }
                    }

                    // 200/255 and 90/255 give about (0.78, 0.35, 0.35), the red used for both the
                    // tint and the outline.
                    _mat.SetColor("_AddColor", new Color(200 / 255f, 90 / 255f, 90 / 255f, 1));
                    _mat.SetColor("_OutlineColor", new Color(200 / 255f, 90 / 255f, 90 / 255f, 1));

                    // The width is set only when the chosen shader exposes that property.
                    if (_mat.HasProperty("_OutlineWidth"))
                    {
                        _mat.SetFloat("_OutlineWidth", 0.01f);
                    }
                    _mat.renderQueue = renderQueue;
                }
            }
        }
    }

    /// <summary>
    /// Undoes set3DGobjHighlightTex, using the same child and GetMeshPar filters. It picks each
    /// material's default shader from its opacity: translucent materials go to RotateUVs_Alpha and
    /// the rest to RotateUVsV2.
    /// </summary>
    private static void set3DGobjDefTex(GameObject _3DGobj)
    {
        if (_3DGobj != null
            && _3DGobj.transform.childCount > 0
            && _3DGobj.transform.GetChild(0) != null
            && _3DGobj.transform.GetChild(0).childCount > 0)
        {
            foreach (Renderer _rChild in _3DGobj.GetComponentsInChildren<Renderer>())
            {
                if (_rChild.transform != null
                    && _rChild.transform.parent != null
                    && _rChild.transform.parent.name == "GetMeshPar")
                {
                    continue;
                }

                foreach (Material _mat in _rChild.materials)
                {
                    int renderQueue = _mat.renderQueue;

                    // A _Color alpha below 1 is checked first: with alpha 0.5 the material gets
                    // RotateUVs_Alpha with _Alpha 0.5. The queue is restored here because continue
                    // skips the restore at the end of the loop.
                    if (_mat.HasProperty("_Color"))
                    {
                        if (_mat.color.a < 1)
                        {
                            _mat.shader = Shader.Find("Custom/RotateUVs_Alpha");
                            _mat.SetFloat("_Alpha", _mat.color.a);
                            _mat.renderQueue = renderQueue;
                            continue;
                        }
                    }

                    // Materials already on the alpha shader are left as they are.
                    if (_mat.shader == Shader.Find("Custom/RotateUVs_Alpha"))
                    {
                        continue;
                    }

                    if (
                        _mat.shader == Shader.Find("Unlit/ModelOutLine")
                        || _mat.shader == Shader.Find("Unlit/ModelOutLineNoTexture")
                        || _mat.shader == Shader.Find("Unlit/ModelOutLine_Mobile")
                    )
                    {
                        // For outlined materials the _Alpha kept through highlighting decides: a
                        // value below 1 returns to the alpha shader, otherwise RotateUVsV2 is
                        // used.
                        float obAlpha = _mat.GetFloat("_Alpha");
                        if (obAlpha < 1)
                        {
                            _mat.shader = Shader.Find("Custom/RotateUVs_Alpha");
                            _mat.SetFloat("_Alpha", obAlpha);
                        }
                        else
                        {
                            _mat.shader = Shader.Find("Custom/RotateUVsV2");
                        }

                    }
                    else
                    {
                        // Any other shader is replaced by RotateUVsV2.
                        _mat.shader = Shader.Find("Custom/RotateUVsV2");
                    }
                    _mat.renderQueue = renderQueue;
                }
            }
        }
    }

    /// <summary>
    /// 获取包围盒
    /// </summary>
    /// <param name="_3DGobj"></param>
    /// <returns></returns>
    private static Box3 getBox3By3DGobj(GameObject _3DGobj)
    {
        // The box comes from the mesh collider on the object returned by CHouse3D_Drag.getXNT.
        // Collider bounds are a world-space axis-aligned extent, so a rotated cabinet is tested as
        // the axis-aligned box that encloses it.
        GameObject xnt = CHouse3D_Drag.getXNT(_3DGobj);
        if (xnt != null && xnt.GetComponent<MeshCollider>() != null)
        {
            AAB3 aab3 = new AAB3(xnt.GetComponent<MeshCollider>().bounds.min, xnt.GetComponent<MeshCollider>().bounds.max);
            return new Box3(aab3);
        }
        // With no collider a default Box3 is returned, which callers leave untested (hasBox3).
        return new Box3();
    }

    /// <summary>Whether the 3D object has the collider its box is built from.</summary>
    private static bool hasBox3(GameObject _3DGobj)
    {
        // Uses the same lookup as getBox3By3DGobj, so true means that method returns a
        // collider-based box rather than the default one.
        GameObject xnt = CHouse3D_Drag.getXNT(_3DGobj);
        return xnt != null && xnt.GetComponent<MeshCollider>() != null;
    }
}
