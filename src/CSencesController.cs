using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The scene's bridge to the native app: the messages it sends (the plan) and the product
/// catalogue that came with the plan.
/// </summary>
public class CSencesController : MonoBehaviour
{
    public static CSencesController Instance;

    Dictionary<string, Products> productsDic = new Dictionary<string, Products>();

    /// <summary>Locks set while the view may not be edited: 3D only, or both 2D and 3D.</summary>
    public bool IsLock3D;
    public bool IsLock2Dand3D;
    /// <summary>The signed-in customer, as the native app reported it.</summary>
    public int customerID;
    public int companyID;
    public string companyName;
    /// <summary>Category IDs of feature-wall (造型墙) products, as the native app reported them.</summary>
    List<string> zaoXingQiangCategorys = new List<string>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The native app sends a plan: {"HouseLayoutSolution": {...}, "Products": [...]}. It becomes
    /// the current solution and is drawn in 2D.
    /// </summary>
    public void LoadHouseLayoutSolution(string json)
    {
        JObject message = JObject.Parse(json);
        HouseLayoutSolutionDto solution = message["HouseLayoutSolution"].ToObject<HouseLayoutSolutionDto>();
        productsDic.Clear();
        foreach (Products pro in message["Products"].ToObject<List<Products>>())
        {
            productsDic[pro.ID] = pro;
        }
        ShareMethods.currentProgramData = solution;
        ShareMethods.usedCustomImageDic.Clear();
        foreach (HouseUsedCustomImage image in solution.usedCustomImageList)
        {
            ShareMethods.usedCustomImageDic[image.GUID] = image;
        }
        GlobalObject.houseAnchor.GetComponent<CHouse2D>().DrawHouse();
        AccurateDrawCreateGObj.current.LoadGaiaRooms(solution);
    }

    /// <summary>
    /// The catalogue entry of a product, or null when the plan's catalogue does not hold it.
    /// </summary>
    public Products fnGetProducts(string productID)
    {
        return productsDic.GetProductDto(productID);
    }

    public Dictionary<string, Products> fnGetProductsByIDs(List<string> productIDs)
    {
        Dictionary<string, Products> result = new Dictionary<string, Products>();
        foreach (string id in productIDs)
        {
            Products pro = fnGetProducts(id);
            if (pro != null)
            {
                result[id] = pro;
            }
        }
        return result;
    }

    /// <summary>
    /// The native app reports the signed-in customer: {"CustomerID":1,"CompanyID":2,"CompanyName":"..."}.
    /// </summary>
    public void SetCustomerInfo(string json)
    {
        JObject info = JObject.Parse(json);
        customerID = (int?)info["CustomerID"] ?? 0;
        ZFTools.SetCusotmerID(customerID);
        companyID = (int?)info["CompanyID"] ?? 0;
        companyName = (string)info["CompanyName"];
    }

    /// <summary>
    /// The native app reports the category lists of the catalogue: {"ZaoXingQiang":["1010"],
    /// "OnlyCreateIn3D":[1020]} (feature-wall categories, categories that only exist in 3D).
    /// </summary>
    public void SetCategoryLists(string json)
    {
        JObject lists = JObject.Parse(json);
        if (lists["ZaoXingQiang"] != null)
        {
            zaoXingQiangCategorys = lists["ZaoXingQiang"].ToObject<List<string>>();
        }
        if (lists["OnlyCreateIn3D"] != null)
        {
            ShareMethods.onlyCreateIn3DCategorys = lists["OnlyCreateIn3D"].ToObject<List<int>>();
        }
    }

    /// <summary>
    /// The native app locks or unlocks editing in both 2D and 3D.
    /// </summary>
    public void SetLock2Dand3D(bool isLock)
    {
        IsLock2Dand3D = isLock;
    }

    /// <summary>
    /// The native app's group button (shown by ShareMethods.CheckZuHeBtnShowOrHidden) was pressed:
    /// the products of the multi-selection (a product already in a group brings its top-level
    /// group, which becomes a sub-group) become a group, whose 2D and 3D nodes take their objects
    /// so that it is outlined and moved as one, and group mode ends.
    /// </summary>
    public void CreateGroup()
    {
        List<string> guids = new List<string>();
        foreach (GameObject obj in ShareMethods.shareMethods.currentGroupObjs)
        {
            HouseGroupProduct group;
            HouseGroupProduct level1Group;
            GroupController.Instance.GetProductInGroupAndLevel1Group(obj.name, out group, out level1Group);
            string guid = level1Group != null ? level1Group.GUID : obj.name;
            if (!guids.Contains(guid))
            {
                guids.Add(guid);
            }
        }
        HouseGroupProduct newGroup = GroupController.Instance.CreateGroup(guids);
        GroupController.Instance.getGroupNodeObjIn2D(newGroup.GUID);
        GroupController.Instance.getGroupNodeObjIn3D(newGroup.GUID);
        ShareMethods.shareMethods.SetAddProductGroup(false);
    }

    /// <summary>
    /// The room the native app's commands act on: the chosen room, none in home mode.
    /// </summary>
    static RoomDto ChosenRoom()
    {
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            return null;
        }
        return ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
    }

    /// <summary>
    /// The native app adds a viewpoint where the 3D camera is: "true" for a panorama, "false" for a
    /// room view.
    /// </summary>
    public void addRenderCamera(string isPano)
    {
        RenderCameraController.renderCameraController.addRenderCamera(ChosenRoom(), bool.Parse(isPano));
    }

    /// <summary>
    /// The native app loads or deletes a viewpoint: {"GUID":"...","isPano":false}.
    /// </summary>
    public void loadRenderCamera(string json)
    {
        JObject message = JObject.Parse(json);
        RenderCameraController.renderCameraController.loadRenderCamera(ChosenRoom(), (string)message["GUID"], (bool?)message["isPano"] ?? false);
    }

    public void deleteRenderCamera(string json)
    {
        JObject message = JObject.Parse(json);
        RenderCameraController.renderCameraController.deleteRenderCamera(ChosenRoom(), (string)message["GUID"], (bool?)message["isPano"] ?? false);
    }

    /// <summary>
    /// The native app's auto-sun button: the chosen room's sun (the home's in home mode) is set
    /// from its main window.
    /// </summary>
    public void UIAutoSetSun_PlywoodOrPaint()
    {
        RenderLight.UIAutoSetSun_PlywoodOrPaint(ChosenRoom());
    }

    /// <summary>
    /// The native app's undo and redo buttons, on the edits of the view shown (2D or 3D).
    /// </summary>
    public void Undo()
    {
        ShownHistory().Undo();
    }

    public void Redo()
    {
        ShownHistory().Redo();
    }

    static UndoRedoHistory ShownHistory()
    {
        if (ShareMethods.is3D)
        {
            return CHous3D_UndoAndRedo.Instance;
        }
        return CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo;
    }

    public void getCustomerIDAndCompanyID(out int customerID, out int companyID)
    {
        customerID = this.customerID;
        companyID = this.companyID;
    }

    /// <summary>
    /// A copy of the feature-wall category IDs.
    /// </summary>
    public void fnZaoXingQiangCategory(out List<string> categorys)
    {
        categorys = new List<string>(zaoXingQiangCategorys);
    }

    /// <summary>A short message (toast) in the native UI; type 0 is a plain notice.</summary>
    public void fnNewAlertCommonToast3DToIOS(string message, int type = 0)
    {
        NativeApp.Call("fnNewAlertCommonToast3DToIOS", message, type);
    }

    /// <summary>A ruler's data (JSON) for the native distance editor.</summary>
    public void fnSendMeasureMentData(string json)
    {
        NativeApp.Call("fnSendMeasureMentData", json);
    }

    /// <summary>Closes the native panels of the given kind before a double-tap panel opens.</summary>
    public void fnTwoClickCloseIOSUI(string type)
    {
        NativeApp.Call("fnTwoClickCloseIOSUI", type);
    }

    public void fnSetCloudRenderBtnStatus(bool status)
    {
        NativeApp.Call("fnSetCloudRenderBtnStatus", status);
    }

    /// <summary>Asks the native app for the design / layout data (JSON DesignHouseLayoutInfoData).</summary>
    public void uiSelectDesignHouseLayoutInfo(string json)
    {
        NativeApp.Call("uiSelectDesignHouseLayoutInfo", json);
    }

    public void fnfinishScaleRoom()
    {
        NativeApp.Call("fnfinishScaleRoom");
    }

    public void fnUserClickMapGoto3D()
    {
        NativeApp.Call("fnUserClickMapGoto3D");
    }

    /// <summary>Double-tap panels of 3D items: spot light, ceiling light, custom image, furred
    /// ceiling (JSON of the item's values).</summary>
    public void fnUserChickEventShadow3D(string json)
    {
        NativeApp.Call("fnUserChickEventShadow3D", json);
    }

    public void fnUserChickEventCeilingLight3D(string json)
    {
        NativeApp.Call("fnUserChickEventCeilingLight3D", json);
    }

    public void fnUserChickEventCustomImage3D(string json)
    {
        NativeApp.Call("fnUserChickEventCustomImage3D", json);
    }

    public void fnUserChickEventFurredCeiling3D(string json)
    {
        NativeApp.Call("fnUserChickEventFurredCeiling3D", json);
    }

    /// <summary>Whether undo and redo are available (JSON UndoRedoDisplayStatusData).</summary>
    public void fnUndoOrRedoDisplayStatus(string json)
    {
        NativeApp.Call("fnUndoOrRedoDisplayStatus", json);
    }

    /// <summary>The viewpoint list of the given type changed: the native app reloads it.</summary>
    public void fnGetRenderCameraListToU3D(string type)
    {
        NativeApp.Call("fnGetRenderCameraListToU3D", type);
    }
}
