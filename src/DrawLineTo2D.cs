/*
 * Draws the 2D plan's selection outlines and distance lines, and handles taps and drags on plan
 * objects. The tap and drag handlers choose the current object, fill DrawWallSizeInfo's bounds and
 * the wallSizeLines list, and switch showWallSize on or off. OnGUI turns that list into the four
 * FurnitureMarginLine margin lines. OnPostRender draws thick GL quad outlines around the current
 * object, its level-1 group, the multi-selected group members and unfinished attachments. State
 * shared with other code includes the static wallLineJoint, the static current instance and
 * ShareMethods' group lists, and JSON requests move a product a set distance from another.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Linq;
using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee;
public class DrawLineTo2D : MonoBehaviour
{
	//2D绘制线段
    private float labelWidth = 240f;
    /// <summary>
    /// Together with labelWidth, the size of the rectangle showFurSize centres on each label's
    /// anchor: each Rect starts half of 240 by half of 60 back from the projected point, so the
    /// text box spans 120 either side horizontally and 30 above and below.
    /// </summary>
    private float labelHeight = 60f;
    /// <summary>
    /// Holds the four distance slots up, down, left and right. refreshDoorWallSize and
    /// refreshWallSize overwrite them in place through setValue, and they then add the same four
    /// objects to wallSizeLines, so the list holds references to these shared slots rather than new
    /// lines.
    /// </summary>
    public static OnWallLineJoint wallLineJoint = new OnWallLineJoint();
    public static List<LineJoint> furnitureBounds = new List<LineJoint>();
    /// <summary>
    /// Always filled in the order up, down, left, right, so index i matches FurnitureMarginLine
    /// slot i in OnGUI. It is cleared at the start of every refresh and on a drag end that is not
    /// on a margin line.
    /// </summary>
    public List<LineJoint> wallSizeLines = new List<LineJoint>();
    /// <summary>
    /// Point where refreshWallSize's ray met the wall whose name prefix matches parentWall.
    /// </summary>
    private Vector3 wallPoint = Vector3.zero;
    public static  bool showObjectBounds = false;
    /// <summary>
    /// Candidates stacked under one tap point: the tapped object, every Furniture hit by the ray
    /// and the first Floor. Repeated taps near lastTapPos step through this list using curTapNum.
    /// </summary>
    [HideInInspector]
    public List<GameObject> allTapGObjs = new List<GameObject>();
    /// <summary>
    /// Screen position of the tap that last started a new candidate list. A later tap closer than
    /// ShareMethods.tapPointDistanceNum counts as a repeat tap at the same spot.
    /// </summary>
    [HideInInspector]
    public Vector2 lastTapPos = Vector2.zero;


    /// <summary>
    /// Set in Awake, so if several instances exist, the last one to wake is the one other code
    /// reaches.
    /// </summary>
    public static DrawLineTo2D current;

    /// <summary>
    /// Index into allTapGObjs of the candidate picked by the latest repeat tap. It wraps to 0 once
    /// it reaches the list count, and clearAllTapGObj resets it.
    /// </summary>
    private int curTapNum = 0;

    /// <summary>
    /// Main switch for the distance display. OnGUI shows margin lines only while it is true, and
    /// OnPostRender refreshes the corner points only while it is true and lines exist.
    /// </summary>
    public bool showWallSize = false;
    public GUISkin skin;
    /// <summary>
    /// Material used by drawWallSize and drawObjectBounds, the plain red GL line drawers.
    /// </summary>
    public Material matGL;
    public bool isGroupAndShowDeleteBtn = false;

    /// <summary>
    /// Outline materials: matGreen for the selection and group boxes and the selected double-face
    /// wall, matHuang for attachments and wall marks not yet set, and matHei for
    /// drawAttachmentsLineSetupCompleted.
    /// </summary>
    public Material matGreen;
    public Material matHuang;
    public Material matHei;
    /// <summary>
    /// The selected plan object: furniture, a door, window or hole, a light, or a double-face
    /// attachment. Most drawing and distance code reads it, and several paths reset it to null to
    /// deselect.
    /// </summary>
    public GameObject currentDrawLine2DProductObj;
    /// <summary>
    /// When assigned, OnPostRender outlines it each frame and records it as
    /// lastDrawLine2DProductObj. It is expected to carry a BoxCollider.
    /// </summary>
    public GameObject LoadingBox2D;
    /// <summary>
    /// The object outlined on a previous frame. When the selected furniture changes name, its
    /// level-1 group is tinted back to white before this field is replaced.
    /// </summary>
    private GameObject lastDrawLine2DProductObj;
    /// <summary>
    /// Floor object found under the finger, or a door's or window's host wall from FurnitureInfo3D.
    /// refreshWallSize matches ray hits against the part of its name before the first underscore.
    /// </summary>
    private GameObject parentWall;
    /// <summary>
    /// Near-black text colour for the label body drawn over the white offset copies in showFurSize.
    /// </summary>
    private Color black = new Color(0.1f, 0.1f, 0.1f, 1f);

	//家具画线
    private GameObject lastGobj;
    public string measuringDistanceName;

	//家具门窗四个点坐标
	Vector3 proLengthCenter = Vector3.zero;
	/// <summary>
	/// proLengthCenter and proWidthCenter are world points on two edges of the product's texture
	/// rectangle, written by setProSizePoint. showFurSize projects them to place the length and
	/// width labels.
	/// </summary>
	Vector3 proWidthCenter = Vector3.zero;
	Vector3 proHeightCenter = Vector3.zero;
	/// <summary>
	/// World positions of the four texture rectangle corners written by setProSizePoint. proP5 to
	/// proP8 are never assigned in this class.
	/// </summary>
	Vector3 proP1Position = Vector3.zero;
	Vector3 proP2Position = Vector3.zero;
	Vector3 proP3Position = Vector3.zero;
	Vector3 proP4Position = Vector3.zero;
	Vector3 proP5Position = Vector3.zero;
	Vector3 proP6Position = Vector3.zero;
	Vector3 proP7Position = Vector3.zero;
	Vector3 proP8Position = Vector3.zero;


	/// <summary>
	/// The door, window or hole data found when a drag starts on one. All three are cleared at the
	/// start of every OnDragMoveBegin, so at most one is set at a time.
	/// </summary>
	RoomWallDoorDto curDragDoor;
	RoomWallWindowDto curDragWin;
	RoomWallHoleDto curDragHole;
	/// <summary>
	/// Base thickness for the quad outlines. Each draw method turns it into a world half-width of
	/// lineWidth * 0.5 / Screen.width.
	/// </summary>
	int lineWidth=40;

	/// <summary>
	/// Registers this instance as the static current before any Start, so other scripts can reach
	/// it from their own Start.
	/// </summary>
	void Awake(){
		current = this;
	}

    // Use this for initialization
    private void Start()
    {
        
    }

    /// <summary>
    /// The object DrawRoomScript recorded as tapped, or null. Every caller re-reads it, so it
    /// always reflects the latest tap.
    /// </summary>
    private GameObject HitColliderGame
    {
        get {
            if (DrawRoomScript.drawRoomScript.ontapGObj != null)
            {
                return DrawRoomScript.drawRoomScript.ontapGObj;
            }
            return null;
        }
    }

    /// <summary>
    /// True only when the tapped object has FurnitureInfo3D with myType 0. Types 1, 2 and 3 are the
    /// door, window and hole lookups in OnDragMoveBegin_doorWin, and any tapped object without the
    /// component also counts as false.
    /// </summary>
    private bool isFunriture
    {
        get {
            bool isF = false;
            if (HitColliderGame != null)
            {
                FurnitureInfo3D type = HitColliderGame.GetComponent<FurnitureInfo3D>();

                if (type != null)//如果不等于空
                {
                    int hitT = type.myType;
                    if (hitT == 0)
                    {
                        isF = true;
                    }
                }
            }
            return isF;
        }
    }

    /// <summary>
    /// Unity can call OnGUI several times per frame, so this only forwards visibility and endpoints
    /// to FurnitureMarginLine and does not rebuild any lines. The margin lines are hidden when the
    /// left drag handle is missing or inactive and sizes are off.
    /// </summary>
    void OnGUI()
    {
        if ((GlobalObject.leftDragPointObj == null || !GlobalObject.leftDragPointObj.activeSelf) && !showWallSize)
        {
            //当屏幕上的线消失或者点击空白处的时候，就隐藏所有的线
            FurnitureMarginLine.Instance.HideLine(showWallSize);
        }
        if (showWallSize)
        {
            
            GUI.skin = skin;
            bool isF = isFunriture;//是否为家具
            // Selected object with no distance lines yet: if GetLoactionInRoomInside finds no room
            // for its local x and y, all four margin slots are hidden explicitly.
            if (HitColliderGame != null&&wallSizeLines.Count==0)             {
                //当点击到的物体没有对应的边距的时候，在表面加一个空的显示，防止自定义物体动画出现的闪烁问题
                if (ShareMethods.GetLoactionInRoomInside(new Vector2(HitColliderGame.transform.localPosition.x,HitColliderGame.transform.localPosition.y))==null)
                {
                    //如果找不到对应的位置（不在房间内的时候，分情况讨论）
                    for (int i = 0; i < 4; i++)
                    {
                        FurnitureMarginLine.Instance.Hide(i, false, isF);
                    }
                }
            }
            // Slot i shows only when its joint has both showLabel and isShow set. Endpoints are
            // pushed only while a tapped object still exists, so a shown slot keeps its last
            // position once the tap is cleared.
            for (int i = 0; i < wallSizeLines.Count; i++)
            {
                //让对应的显示距离的线显示出来
               
                bool showLine = (wallSizeLines[i].showLabel && wallSizeLines[i].isShow);
                FurnitureMarginLine.Instance.Hide(i,showLine,isF);
              
                if (wallSizeLines[i].isShow&& wallSizeLines[i].showLabel&& DrawRoomScript.drawRoomScript.ontapGObj != null)
                {
                    //设置显示边界线的位置
                    FurnitureMarginLine.Instance.SetArrowAndPoint(i,wallSizeLines[i].begin, wallSizeLines[i].end, isF);
                }
            }

        }
    }


    /// <summary>
    /// Draws the two dimension labels with an outline effect: white copies offset by one pixel,
    /// then the black label on top. GUI y runs downward, so each pivot uses Screen.height - y. The
    /// int values print without decimals, so 1200 gives "1200 mm".
    /// </summary>
    void showFurSize(int length, int width)
    {
        var xy = GlobalObject.camera2D.WorldToScreenPoint(proLengthCenter);

        // Rotates the GUI matrix by minus the product's z angle around the length label's anchor,
        // so the text follows the product's rotation. The matching positive rotation after the
        // label undoes it before the width label is placed.
        GUIUtility.RotateAroundPivot(-currentDrawLine2DProductObj.transform.localRotation.eulerAngles.z, new Vector2(xy.x, Screen.height - xy.y));
        //把结果写成描边的样式
        skin.label.normal.textColor = Color.white;
        // Three offset white copies at (+1,+1), (+1,-1) and (-1,+1) form the outline behind the
        // black copy drawn at the exact centre.
        GUI.Label(new Rect(xy.x + 1 - labelWidth / 2, Screen.height - xy.y + 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", length));
        GUI.Label(new Rect(xy.x + 1 - labelWidth / 2, Screen.height - xy.y - 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", length));
        GUI.Label(new Rect(xy.x - 1 - labelWidth / 2, Screen.height - xy.y + 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", length));
        skin.label.normal.textColor = black;
        GUI.Label(new Rect(xy.x - labelWidth / 2, Screen.height - xy.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", length));
        GUIUtility.RotateAroundPivot(currentDrawLine2DProductObj.transform.localRotation.eulerAngles.z, new Vector2(xy.x, Screen.height - xy.y));

        // The width label sits on the other edge's centre and is turned a further -90 degrees so
        // it runs along that edge. Four white offset copies are drawn here.
        var xy2 = GlobalObject.camera2D.WorldToScreenPoint(proWidthCenter);
        GUIUtility.RotateAroundPivot(-currentDrawLine2DProductObj.transform.localRotation.eulerAngles.z - 90, new Vector2(xy2.x, Screen.height - xy2.y));
        skin.label.normal.textColor = Color.white;
        GUI.Label(new Rect(xy2.x - 1 - labelWidth / 2, Screen.height - xy2.y - 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", width));
        GUI.Label(new Rect(xy2.x + 1 - labelWidth / 2, Screen.height - xy2.y + 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", width));
        GUI.Label(new Rect(xy2.x + 1 - labelWidth / 2, Screen.height - xy2.y - 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", width));
        GUI.Label(new Rect(xy2.x - 1 - labelWidth / 2, Screen.height - xy2.y + 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", width));
        skin.label.normal.textColor = black;
        GUI.Label(new Rect(xy2.x - labelWidth / 2, Screen.height - xy2.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", width));

    }
    /// <summary>
    /// 设置家具四个点
    /// </summary>
    public void setProSizePoint()
    {
         // Works only for non-deleted products that have a BoxCollider, a UITexture and a
         // UIWidget. Doors, windows, holes and products without data return without touching the
         // stored points.
         if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
		{
            if (currentDrawLine2DProductObj.tag == "Door" || currentDrawLine2DProductObj.tag == "Window" || currentDrawLine2DProductObj.tag == "Hole")
            {
                return;
            }
            RoomProductDto pDto = ShareMethods.GetProductDataByGUID(currentDrawLine2DProductObj.name);
            if (pDto == null || pDto.DeleteStatus == 1)
            {
                return;
            }
            //先计算拉东西的方法，先计算自定义太阳伞的大小，再算大小（）
            if (currentDrawLine2DProductObj.GetComponent<UITexture>() == null || currentDrawLine2DProductObj.GetComponent<UITexture>().GetComponent<UIWidget>() == null)
            {
                return;
            }

            //把uiTexture的长宽给求出来
            int width_ = currentDrawLine2DProductObj.GetComponent<UITexture>().GetComponent<UIWidget>().width;
            // Both sizes come from the NGUI widget, so they are in the product's local units,
            // before its scale and rotation.
            int height_ = currentDrawLine2DProductObj.GetComponent<UITexture>().GetComponent<UIWidget>().height;

            Vector2 p0Point = Vector2.zero;
            Vector2 p1Point = Vector2.zero;
            Vector2 p2Point = Vector2.zero;
            Vector2 p3Point = Vector2.zero;



            //设置四个点
            GameObject tmpGObj = new GameObject();
            // The temporary child is placed at the product's world position and then parented, so
            // its local position is the product's origin in product space. Moving it to local
            // points and reading transform.position converts each one to world space, including
            // rotation and scale.
            tmpGObj.transform.position = currentDrawLine2DProductObj.transform.position;
            tmpGObj.transform.parent = currentDrawLine2DProductObj.transform;
            //是一个面，中心点在
            p0Point = new Vector2(tmpGObj.transform.localPosition.x - width_ / 2, tmpGObj.transform.localPosition.y - height_ / 2);
            // width_ / 2 is integer division before it meets the float. A 200 by 100 widget gives
            // corners (-100,-50), (100,-50), (100,50) and (-100,50), while a width of 101 is
            // halved to 50.
            p1Point = new Vector2(tmpGObj.transform.localPosition.x + width_ / 2, tmpGObj.transform.localPosition.y - height_ / 2);
            p2Point = new Vector2(tmpGObj.transform.localPosition.x + width_ / 2, tmpGObj.transform.localPosition.y + height_ / 2);
            p3Point = new Vector2(tmpGObj.transform.localPosition.x - width_ / 2, tmpGObj.transform.localPosition.y + height_ / 2);

            // The corners are written counter-clockwise from the lower left, as p0 through p3,
            // into proP1 to proP4 in world space.
            tmpGObj.transform.localPosition = p0Point;
            proP1Position = tmpGObj.transform.position;
            tmpGObj.transform.localPosition = p1Point;
            proP2Position = tmpGObj.transform.position;
            tmpGObj.transform.localPosition = p2Point;
            proP3Position = tmpGObj.transform.position;
            tmpGObj.transform.localPosition = p3Point;
            proP4Position = tmpGObj.transform.position;


            //计算中心点
            Vector2 xRealCenter = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(p0Point, p1Point);
            // proLengthCenter comes from edge p0–p1, which spans the widget width, and
            // proWidthCenter from edge p1–p2, which spans its height. Both are returned by
            // shareMathD.GetCenterPoint and converted through the same temporary child.
            tmpGObj.transform.localPosition = xRealCenter;
            proLengthCenter = tmpGObj.transform.position;
            xRealCenter = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(p1Point, p2Point);
            tmpGObj.transform.localPosition = xRealCenter;
            proWidthCenter = tmpGObj.transform.position;
            // Destroy is deferred to the end of the frame by Unity, so the helper exists only for
            // this call.
            Destroy(tmpGObj);
        }
    }

	/// <summary>
	/// Unity calls this after the camera on the same object has rendered, so the GL quads are drawn
	/// over the finished plan. The work runs in this order: refresh the corner points, then group
	/// mode or single-selection outlines, then LoadingBox2D, then the outlines of unfinished
	/// attachments.
	/// </summary>
	void OnPostRender()
	{
        // Any exception thrown while drawing is swallowed by the catch below, so the rest of this
        // frame's outlines is skipped without any log entry.
        try
        {
            if (showWallSize && wallSizeLines.Count > 0 && DrawRoomScript.drawRoomScript.ontapGObj!=null)
            {
              setProSizePoint();
            }

            // In multi-select group mode, only each group member's own box is drawn. The
            // single-selection, LoadingBox2D and attachment outlines below are all skipped.
            if (ShareMethods.shareMethods != null && ShareMethods.shareMethods.isAddProductGroup)
            {
                //这里是点击的多选家具的列表的地方
                if (ShareMethods.shareMethods.currentGroupObjs.Count > 0)
                {
                    for(int i=0;i< ShareMethods.shareMethods.currentGroupObjs.Count;i++)
                    {
                        //绘制家具组合的外边框
                        if (ShareMethods.shareMethods.currentGroupObjs[i] != null && ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<BoxCollider>() != null)
                        {

                            // Each member needs a BoxCollider, and members destroyed since they
                            // were added are skipped by the null check.
                            drawLine(ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<BoxCollider>().bounds.min, ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<BoxCollider>().bounds.max);
                        }
                    }
                    
                }

            }
            else
            {
                // The furniture branch tints and outlines the whole level-1 group. Any other
                // selected object hides the group delete button and gets its own outline.
                if (currentDrawLine2DProductObj != null)
                {
                    //如果是家具的，要绘制包涵家具属于的家具组的
                    if (currentDrawLine2DProductObj.CompareTag("Furniture"))
                    {
                        // The first furniture seen only becomes the last one. On a later frame a
                        // different name resets the old group's tint to white before last is
                        // replaced, so only one group stays coloured.
                        if (lastDrawLine2DProductObj == null)
                        {
                            lastDrawLine2DProductObj = currentDrawLine2DProductObj;
                        }
                        if (lastDrawLine2DProductObj != null && lastDrawLine2DProductObj.name != currentDrawLine2DProductObj.name)
                        {
                            setGroupObjsColor(lastDrawLine2DProductObj, Color.white);
                            lastDrawLine2DProductObj = currentDrawLine2DProductObj;
                        }
                        if (currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>() != null)
                        {
                            FurnitureInfo3D fInfo = currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>();

                            RoomProductDto proDto = ShareMethods.GetProductDataByGUID(fInfo.myProGUID);

                            HouseGroupProduct currentProductGroupDto = null;
                            HouseGroupProduct currentLevel1GroupDto = null;

                            if (proDto != null)
                            {
                                // Finds the product's own group and its top-level group. A product
                                // outside any group leaves currentLevel1GroupDto null and falls to
                                // the single-box branch.
                                GroupController.Instance.GetProductInGroupAndLevel1Group(proDto.gUID, out currentProductGroupDto, out currentLevel1GroupDto);
                            }

                            if (currentLevel1GroupDto != null)
                            {
                                List<string> subProGUIDs = GroupController.Instance.GetGroupAllSubProduct(currentLevel1GroupDto);
                                if (subProGUIDs != null && subProGUIDs.Count > 0)
                                {
                                    GameObject allProductGroupGobj = GroupController.Instance.getGroupNodeObjIn2D(currentLevel1GroupDto.GUID);
                                    if (allProductGroupGobj != null && allProductGroupGobj.GetComponentsInChildren<BoxCollider>() != null)
                                    {
                                        // Builds the box around all the group's colliders by
                                        // taking the smallest min and largest max on each axis. If
                                        // the group node has no colliders, all six values stay 0
                                        // and the box collapses at the origin.
                                        BoxCollider[] allBdy = allProductGroupGobj.GetComponentsInChildren<BoxCollider>();
                                        float max_x = 0;
                                        float max_y = 0;
                                        float max_z = 0;
                                        float min_x = 0;
                                        float min_y = 0;
                                        float min_z = 0;
                                        bool isFirstLoop = true;

                                        for (int i = 0; i < allBdy.Length; i++)
                                        {
                                            if (allBdy[i] == null)
                                            {
                                                continue;
                                            }
                                            BoxCollider bdy = allBdy[i];
                                            if (bdy != null && bdy.transform.GetComponent<UITexture>() != null)
                                            {
                                                // Every child that has a UITexture is tinted with
                                                // the group highlight colour every frame.
                                                // setGroupObjsColor later sets it back to white when
                                                // the selection moves away.
                                                bdy.transform.GetComponent<UITexture>().color = ShareMethods.shareMethods.currentClickGroupColor;
                                            }
                                            // The first collider seeds min and max directly.
                                            // Starting from 0 would wrongly hold the box at the
                                            // origin for groups lying entirely on one side of it.
                                            if (isFirstLoop)
                                            {
                                                isFirstLoop = false;
                                                min_x = bdy.bounds.min.x;
                                                min_y = bdy.bounds.min.y;
                                                min_z = bdy.bounds.min.z;
                                                max_x = bdy.bounds.max.x;
                                                max_y = bdy.bounds.max.y;
                                                max_z = bdy.bounds.max.z;
                                            }
                                            else
                                            {
                                                if (min_x > bdy.bounds.min.x)
                                                {
                                                    min_x = bdy.bounds.min.x;
                                                }
                                                if (min_y > bdy.bounds.min.y)
                                                {
                                                    min_y = bdy.bounds.min.y;
                                                }
                                                if (min_z > bdy.bounds.min.z)
                                                {
                                                    min_z = bdy.bounds.min.z;
                                                }

                                                if (max_x < bdy.bounds.max.x)
                                                {
                                                    max_x = bdy.bounds.max.x;
                                                }
                                                if (max_y < bdy.bounds.max.y)
                                                {
                                                    max_y = bdy.bounds.max.y;
                                                }
                                                if (max_z < bdy.bounds.max.z)
                                                {
                                                    max_z = bdy.bounds.max.z;
                                                }
                                            }
                                        }

                                        drawLine(new Vector3(min_x, min_y, min_z), new Vector3(max_x, max_y, max_z));
                                        //ios端跟windows端显示删除的按键
                                        if (isGroupAndShowDeleteBtn && (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.MacOS))
                                        {
                                            if (GlobalObject.groupDeleteBtn.activeSelf == false)
                                            {
                                                GlobalObject.groupDeleteBtn.SetActive(true);
                                            }
                                            // The delete button is placed at the group's max
                                            // corner in world space, then its local z is forced to
                                            // -22 so it draws in front of the plan. The button
                                            // appears only on iPad, Windows and MacOS when
                                            // isGroupAndShowDeleteBtn is set.
                                            GlobalObject.groupDeleteBtn.transform.position = new Vector3(max_x, max_y, max_z);
                                            GlobalObject.groupDeleteBtn.transform.localPosition = new Vector3(GlobalObject.groupDeleteBtn.transform.localPosition.x, GlobalObject.groupDeleteBtn.transform.localPosition.y, -22);
                                        }
                                        else
                                        {
                                            if (GlobalObject.groupDeleteBtn.activeSelf)
                                            {
                                                GlobalObject.groupDeleteBtn.SetActive(false);
                                            }
                                        }

                                    }
                                }
                                else
                                {
                                    if (GlobalObject.groupDeleteBtn.activeSelf)
                                    {
                                        GlobalObject.groupDeleteBtn.SetActive(false);
                                    }
                                    // A top-level group with no listed sub-products is treated
                                    // like a single product: the button is hidden and only this
                                    // object's box is drawn.
                                    if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
                                    {
                                        drawLine(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max);
                                    }
                                }
                            }
                            else
                            {
                                if (GlobalObject.groupDeleteBtn.activeSelf)
                                {
                                    GlobalObject.groupDeleteBtn.SetActive(false);
                                }
                                if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
                                {
                                    drawLine(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max);
                                }
                            }
                        }
                    }
                    else
                    {
                        // For a non-furniture selection the group delete button is always hidden.
                        // Double-face walls get a six-point outline; every other object gets its
                        // collider box.
                        if (GlobalObject.groupDeleteBtn.activeSelf)
                        {
                            GlobalObject.groupDeleteBtn.SetActive(false);
                        }

                        if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null)//如果是双面的组建
                        {
                            //如果是双面墙的话，draw出双面墙的范围
                            if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == Attachment.AttachmentType.DoubleFaceWall)
                            {
                                // The wall object is found by GUID under accurateDraw2DParent, and
                                // each of its child lines L1, L2 and L3 provides pos1 and pos2.
                                // Missing line children make the property lookups throw, which the
                                // outer catch absorbs.
                                GameObject curDoubleFaceGObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.curDoubleFaceAttachment.GUID);
                                if (curDoubleFaceGObj != null)
                                {
                                    GameObject lineOneParentObj = ShareMethods.GetSubGameObjectBySubName(curDoubleFaceGObj, "L1");
                                    GameObject lineTwoParentObj = ShareMethods.GetSubGameObjectBySubName(curDoubleFaceGObj, "L2");
                                    GameObject lineThreeParentObj = ShareMethods.GetSubGameObjectBySubName(curDoubleFaceGObj, "L3");
                                    GameObject L1_1 = ShareMethods.GetSubGameObjectBySubName(lineOneParentObj, "pos1");
                                    GameObject L1_2 = ShareMethods.GetSubGameObjectBySubName(lineOneParentObj, "pos2");
                                    GameObject L2_1 = ShareMethods.GetSubGameObjectBySubName(lineTwoParentObj, "pos1");
                                    GameObject L2_2 = ShareMethods.GetSubGameObjectBySubName(lineTwoParentObj, "pos2");
                                    GameObject L3_1 = ShareMethods.GetSubGameObjectBySubName(lineThreeParentObj, "pos1");
                                    GameObject L3_2 = ShareMethods.GetSubGameObjectBySubName(lineThreeParentObj, "pos2");
                                    // The points are passed as P1..P6 = L1.pos1, L1.pos2, L2.pos1,
                                    // L2.pos2, L3.pos1, L3.pos2. drawLwinLine links them around
                                    // the shape as 1-2-3-6-5-4-1.
                                    drawLwinLine(L1_1.transform.position, L1_2.transform.position, L2_1.transform.position, L2_2.transform.position, L3_1.transform.position, L3_2.transform.position);
                                }
                            }
                            else
                            {
                                if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
                                {
                                    drawLine(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max);
                                }
                            }
                        }
                        else
                        {
                            if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
                            {
                                drawLine(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max);
                            }
                        }
                    }
                }

                // After the outline is drawn, LoadingBox2D is recorded as the last object, so the
                // next furniture selection triggers a white reset on it. setGroupObjsColor then
                // returns at once because it has no FurnitureInfo3D.
                if (LoadingBox2D != null)
                {
                    if (lastDrawLine2DProductObj != null)
                    {
                        setGroupObjsColor(lastDrawLine2DProductObj, Color.white);
                        lastDrawLine2DProductObj = null;
                    }
                    drawLine(LoadingBox2D.GetComponent<BoxCollider>().bounds.min, LoadingBox2D.GetComponent<BoxCollider>().bounds.max);
                    if (lastDrawLine2DProductObj == null)
                    {
                        lastDrawLine2DProductObj = LoadingBox2D;
                    }
                }

                // Outlines every unfinished double-face attachment and wall mark in the drawing
                // engine's data, except the one currently selected. The selected one was already
                // drawn green above.
                if (ShareMethods.currentProgramData.ProviderType == 2)//只有新的组建厂商才会一直存在绿框
                {
                    //展示被点击的双面墙的组件
                    List<DoubleFaceAttachment> doubleFaceAttachments = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments();
                    foreach (DoubleFaceAttachment attachment in doubleFaceAttachments)
                    {
                        // Attachments match 2D objects by name equal to GUID. A match with the
                        // selection is skipped so it is not also drawn in the attachment colour.
                        if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.name == attachment.GUID)
                        {
                            continue;
                        }
                        GameObject curDoubleFaceObj = AccurateDrawShareMathods.current.get2DDoubleFaceAttachmentGObjByGUID(attachment.GUID);
                        // Only attachments with isSetted false and a 2D object get an outline.
                        // Once set, they are no longer drawn here.
                        if (curDoubleFaceObj != null && !attachment.isSetted)
                        {
                            //如果是双面墙的话，draw出双面墙的范围
                            if (attachment.Type == Attachment.AttachmentType.DoubleFaceWall)
                            {
                                GameObject curDoubleFaceGObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, attachment.GUID);
                                if (curDoubleFaceGObj != null)
                                {

                                    GameObject lineOneParentObj = ShareMethods.GetSubGameObjectBySubName(curDoubleFaceGObj, "L1");
                                    GameObject lineTwoParentObj = ShareMethods.GetSubGameObjectBySubName(curDoubleFaceGObj, "L2");
                                    GameObject lineThreeParentObj = ShareMethods.GetSubGameObjectBySubName(curDoubleFaceGObj, "L3");
                                    GameObject L1_1 = ShareMethods.GetSubGameObjectBySubName(lineOneParentObj, "pos1");
                                    GameObject L1_2 = ShareMethods.GetSubGameObjectBySubName(lineOneParentObj, "pos2");
                                    GameObject L2_1 = ShareMethods.GetSubGameObjectBySubName(lineTwoParentObj, "pos1");
                                    GameObject L2_2 = ShareMethods.GetSubGameObjectBySubName(lineTwoParentObj, "pos2");
                                    GameObject L3_1 = ShareMethods.GetSubGameObjectBySubName(lineThreeParentObj, "pos1");
                                    GameObject L3_2 = ShareMethods.GetSubGameObjectBySubName(lineThreeParentObj, "pos2");

                                    // While a double-face wall is the current attachment, no other
                                    // double-face wall gets its six-point outline. Non-wall
                                    // attachments still get their boxes.
                                    bool isDrawDoubleFaceWall = true;
                                    if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null)
                                    {
                                        if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == Attachment.AttachmentType.DoubleFaceWall)
                                        {
                                            isDrawDoubleFaceWall = false;
                                        }
                                    }
                                    if (isDrawDoubleFaceWall)
                                    {
                                        drawAttachmentsLwinLine(L1_1.transform.position, L1_2.transform.position, L2_1.transform.position, L2_2.transform.position, L3_1.transform.position, L3_2.transform.position);
                                    }

                                }
                            }
                            else
                            {
                                // Non-wall attachments are outlined by their BoxCollider box in
                                // the attachment colour.
                                drawAttachmentsLine(curDoubleFaceObj.GetComponent<BoxCollider>().bounds.min, curDoubleFaceObj.GetComponent<BoxCollider>().bounds.max);
                            }
                        }
                    }

                    // Only Beveled and Rect wall marks that are not set are outlined. Other mark
                    // types never get a box here.
                    List<WallMark> wallMarks = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWallMarks();
                    foreach (WallMark wallMark in wallMarks)
                    {
                        if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.name == wallMark.GUID)
                        {
                            continue;
                        }
                        GameObject curObj = AccurateDrawShareMathods.current.get2DDoubleFaceAttachmentGObjByGUID(wallMark.GUID);
                        if (curObj != null)
                        {
                            if (wallMark.WallMarkType == WallMarkType.Beveled || wallMark.WallMarkType == WallMarkType.Rect)
                            {
                                if (!wallMark.isSetted)
                                {
                                    drawAttachmentsLine(curObj.GetComponent<BoxCollider>().bounds.min, curObj.GetComponent<BoxCollider>().bounds.max);
                                }
                            }
                        }
                    }
                }

            }
        }
        catch (System.Exception)
        {
        }

	}

    /// <summary>
    /// Toggles the product under the finger in the multi-select group. OverlapProductSuperstratum
    /// chooses which of the stacked products is meant, and a null result or a product without data
    /// changes nothing.
    /// </summary>
    public void onTapAddProductToGroup(Vector2 fingerPos)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D onTapChooseBegin begin",false);
        // Runs only when NGUI's last raycast hit a Furniture collider, so taps on empty floor or
        // walls leave the group as it is.
        if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("Furniture"))
        {
            GameObject gobj = ShareMethods.OverlapProductSuperstratum(fingerPos);//重叠多次后看后面找到的家具

            if (gobj != null)
            {
                RoomProductDto proDto = ShareMethods.GetProductDataByGUID(gobj.name);
                if (proDto != null)
                {
                    this.addTapProductToGroup(gobj, proDto);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D onTapChooseBegin end", false);
    }

    /// <summary>
    /// 3D version of the group tap. It raycasts from the mouse position, not from fingerPos, then
    /// finds the matching 2D object by the same GUID name, so group membership is always tracked on
    /// the 2D objects.
    /// </summary>
    public void onTapAddProductToGroup3D(Vector2 fingerPos)
    {
        //点击添加3D家具添加到队列中
        GameObject target = null;
        Vector3 hitPoint = Vector3.zero;
        OnTap3DSelectGameObject.Get3DHitGameObject(Input.mousePosition, out target, out hitPoint);

        // Layer 15 hits are ignored. The product root is taken to be the hit mesh's grandparent,
        // which is why both parent levels must exist.
        if (target != null && target.layer != 15 && target.CompareTag("Furniture") && target.transform.parent != null && target.transform.parent.parent != null)
        {
            GameObject product3DObj = target.transform.parent.parent.gameObject;

            RoomProductDto proDto = ShareMethods.GetProductDataByGUID(product3DObj.name);
            GameObject gobj = ShareMethods.GetProductGObj(product3DObj.name);

            if (proDto != null && gobj != null)
            {
                this.addTapProductToGroup(gobj, proDto, product3DObj);
            }
        }
    }


    /// <summary>
    /// Toggles tapObj in ShareMethods' 2D group list, keeping currentGroupObjs3D in step. Adding
    /// pulls in the whole level-1 group plus products placed on it and bedding; removing drops
    /// tapObj and its level-1 group's other members.
    /// </summary>
    private void addTapProductToGroup(GameObject tapObj, RoomProductDto cDto, GameObject _3DGobj = null)
    {

        
        // Membership is decided by the 2D list only, so a product whose 2D object is already
        // listed is always removed, whatever _3DGobj is.
        if (!ShareMethods.shareMethods.currentGroupObjs.Contains(tapObj))
        {
            //2D选中效果
            if (!ShareMethods.is3D)
            {
                // Switching the object off and on again in 2D refreshes it so the selection shows.
                tapObj.SetActive(false);
                tapObj.SetActive(true);
            }

            if (cDto != null)
            {
                bool canSelect = true;
                // The first product picked fixes currentGroupInRoomGUID. A product from any other
                // room is refused with a toast until the group empties and the GUID is reset.
                if (string.IsNullOrEmpty(ShareMethods.shareMethods.currentGroupInRoomGUID))
                {
                    ShareMethods.shareMethods.currentGroupInRoomGUID = cDto.RoomDtoGuid;
                }
                else if (ShareMethods.shareMethods.currentGroupInRoomGUID != cDto.RoomDtoGuid)
                {
                    canSelect = false;
                }
                //如果是组合体，就把里面所有的产品都添加进去

                if (canSelect)
                {
                    HouseGroupProduct sigleProductGDto = null;
                    HouseGroupProduct proGroup = null;
                    // Looks up the product's own group and its level-1 group. A non-null first
                    // result means the product is grouped, and then the whole level-1 group is
                    // added.
                    GroupController.Instance.GetProductInGroupAndLevel1Group(tapObj.name, out sigleProductGDto, out proGroup);

                    if (sigleProductGDto != null)
                    {
                        // For each sub-product that has data, its 2D and 3D objects are added
                        // once, followed by its active on-products and any bedding. Sub-products
                        // without data are skipped entirely.
                        List<string> subProGUIDs = GroupController.Instance.GetGroupAllSubProduct(proGroup);
                        for (int i = 0; i < subProGUIDs.Count; i++)
                        {
                            GameObject c2DGObj = ShareMethods.GetProductGObj(subProGUIDs[i]);
                            RoomProductDto cProDto = ShareMethods.GetProductDataByGUID(subProGUIDs[i]);
                            if (cProDto == null)
                            {
                                continue;
                            }
                            if (c2DGObj != null)
                            {
                                if (!ShareMethods.shareMethods.currentGroupObjs.Contains(c2DGObj))
                                {
                                    ShareMethods.shareMethods.currentGroupObjs.Add(c2DGObj);
                                }

                                GameObject _3DChildObj = ShareMethods.GetProduct3DGObj(c2DGObj.name);
                                if (_3DChildObj != null && !ShareMethods.shareMethods.currentGroupObjs3D.Contains(_3DChildObj))
                                {
                                    ShareMethods.shareMethods.currentGroupObjs3D.Add(_3DChildObj);
                                }
                            }


                            // Only on-products whose 2D object is active are added, so hidden
                            // attached items stay out of the group.
                            if (cProDto.OnProductGUIDList != null)
                            {
                                for (int j = 0; j < cProDto.OnProductGUIDList.Count; j++)
                                {
                                    GameObject onProductGObj = ShareMethods.GetProductGObj(cProDto.OnProductGUIDList[j]);
                                    if (onProductGObj != null && onProductGObj.activeSelf)
                                    {
                                        if (!ShareMethods.shareMethods.currentGroupObjs.Contains(onProductGObj))
                                        {
                                            ShareMethods.shareMethods.currentGroupObjs.Add(onProductGObj);
                                        }

                                        GameObject _3DOnProductGObj = ShareMethods.GetProduct3DGObj(onProductGObj.name);
                                        if (_3DOnProductGObj != null && !ShareMethods.shareMethods.currentGroupObjs3D.Contains(_3DOnProductGObj))
                                        {
                                            ShareMethods.shareMethods.currentGroupObjs3D.Add(_3DOnProductGObj);
                                        }
                                    }
                                }
                            }

                            //存在床单的情况
                            if (cProDto.BeddingGUID != null && cProDto.BeddingGUID != string.Empty && cProDto.BeddingGUID.Length>5)
                            {
                                // A bedding GUID is used only when it is longer than 5 characters.
                                // Its 3D object is added only when the 2D bedding object was newly
                                // added on this call.
                                GameObject onProductGObj = ShareMethods.GetProductGObj(cProDto.BeddingGUID);
                                if (onProductGObj != null)
                                {
                                    if (!ShareMethods.shareMethods.currentGroupObjs.Contains(onProductGObj))
                                    {
                                        ShareMethods.shareMethods.currentGroupObjs.Add(onProductGObj);

                                        GameObject _3DOnProductGObj = ShareMethods.GetProduct3DGObj(onProductGObj.name);
                                        if (_3DOnProductGObj != null && !ShareMethods.shareMethods.currentGroupObjs3D.Contains(_3DOnProductGObj))
                                        {
                                            ShareMethods.shareMethods.currentGroupObjs3D.Add(_3DOnProductGObj);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Ungrouped product: tapObj is added without a duplicate check, which is
                        // safe because the outer test already found it missing from the list.
                        if (_3DGobj != null && !ShareMethods.shareMethods.currentGroupObjs3D.Contains(_3DGobj))
                        {
                            ShareMethods.shareMethods.currentGroupObjs3D.Add(_3DGobj);
                        }
                        // After the product itself, its active on-products and bedding are added
                        // with the same rules used for grouped sub-products.
                        ShareMethods.shareMethods.currentGroupObjs.Add(tapObj);
                        //添加他的关联产品：床或枕头
                        RoomProductDto curProDto = ShareMethods.GetProductDataByGUID(tapObj.name);
                        if (curProDto != null && curProDto.OnProductGUIDList != null)
                        {
                            for (int i = 0; i < curProDto.OnProductGUIDList.Count; i++)
                            {
                                GameObject onProductGObj = ShareMethods.GetProductGObj(curProDto.OnProductGUIDList[i]);
                                if (onProductGObj != null && onProductGObj.activeSelf)
                                {
                                    if (!ShareMethods.shareMethods.currentGroupObjs.Contains(onProductGObj))
                                    {
                                        ShareMethods.shareMethods.currentGroupObjs.Add(onProductGObj);
                                    }

                                    GameObject _3DOnProductGObj = ShareMethods.GetProduct3DGObj(onProductGObj.name);
                                    if (_3DOnProductGObj != null && !ShareMethods.shareMethods.currentGroupObjs3D.Contains(_3DOnProductGObj))
                                    {
                                        ShareMethods.shareMethods.currentGroupObjs3D.Add(_3DOnProductGObj);
                                    }
                                }
                            }
                        }

                        //存在床单的情况
                        if (curProDto != null && curProDto.BeddingGUID != null && curProDto.BeddingGUID != string.Empty && curProDto.BeddingGUID.Length > 5)
                        {
                            GameObject onProductGObj = ShareMethods.GetProductGObj(curProDto.BeddingGUID);
                            if (onProductGObj != null)
                            {
                                if (!ShareMethods.shareMethods.currentGroupObjs.Contains(onProductGObj))
                                {
                                    ShareMethods.shareMethods.currentGroupObjs.Add(onProductGObj);

                                    GameObject _3DOnProductGObj = ShareMethods.GetProduct3DGObj(onProductGObj.name);
                                    if (_3DOnProductGObj != null && !ShareMethods.shareMethods.currentGroupObjs3D.Contains(_3DOnProductGObj))
                                    {
                                        ShareMethods.shareMethods.currentGroupObjs3D.Add(_3DOnProductGObj);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The toast text asks the user to pick furniture or decorations from the same
                    // room.
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请选择同一个房间中的家具或饰品", 0);
                }


            }
        }
        else
        {
            //如果有的话就移除，把所有的内容给删掉
            ShareMethods.shareMethods.currentGroupObjs.Remove(tapObj);
            // Removal takes out tapObj, its given 3D object and, through the level-1 group lookup,
            // every other member's 2D and 3D objects, so a group always leaves as one unit.
            if (_3DGobj != null && ShareMethods.shareMethods.currentGroupObjs3D.Contains(_3DGobj))
            {
                ShareMethods.shareMethods.currentGroupObjs3D.Remove(_3DGobj);
            }


            HouseGroupProduct sigleProductGDto = null;
            HouseGroupProduct proGroup = null;
            GroupController.Instance.GetProductInGroupAndLevel1Group(tapObj.name, out sigleProductGDto, out proGroup);

            if (proGroup != null)
            {
                List<string> subProGUIDs = GroupController.Instance.GetGroupAllSubProduct(proGroup);
                for (int i = 0; i < subProGUIDs.Count; i++)
                {
                    // tapObj was already removed above, so it is skipped here. Members not
                    // currently in the list are left as they are.
                    if (subProGUIDs[i] != tapObj.name)
                    {
                        GameObject c2DGObj = ShareMethods.GetProductGObj(subProGUIDs[i]);
                        if (c2DGObj != null && ShareMethods.shareMethods.currentGroupObjs.Contains(c2DGObj))
                        {
                            ShareMethods.shareMethods.currentGroupObjs.Remove(c2DGObj);

                            GameObject _3DChildObj = ShareMethods.GetProduct3DGObj(c2DGObj.name);
                            if (_3DChildObj != null && ShareMethods.shareMethods.currentGroupObjs3D.Contains(_3DChildObj))
                            {
                                ShareMethods.shareMethods.currentGroupObjs3D.Remove(_3DChildObj);
                            }
                        }
                    }

                }
            }

            // Once the last 2D object leaves, the room restriction is lifted and the 3D list is
            // emptied, even if it still held entries.
            if (ShareMethods.shareMethods.currentGroupObjs.Count == 0)
            {
                ShareMethods.shareMethods.currentGroupInRoomGUID = string.Empty;
                ShareMethods.shareMethods.currentGroupObjs3D.Clear();
            }
        }
    }

    /// <summary>
    /// Sets the UITexture colour of every sub-product in cObj's level-1 group. It does nothing when
    /// cObj lacks FurnitureInfo3D, has no product data or is in no group, so calling it on a light
    /// or loading box is harmless.
    /// </summary>
    public void setGroupObjsColor(GameObject cObj, Color cColor)
    {
        FurnitureInfo3D fInfo = cObj.GetComponent<FurnitureInfo3D>();
        if (fInfo == null)
        {
            return;
        }
        RoomProductDto proDto = ShareMethods.GetProductDataByGUID(fInfo.myProGUID);

        if (proDto == null)
        {
            return;
        }
        HouseGroupProduct currentProductGroupDto = null;
        HouseGroupProduct currentLevel1GroupDto = null;

        GroupController.Instance.GetProductInGroupAndLevel1Group(proDto.gUID, out currentProductGroupDto, out currentLevel1GroupDto);

        // Only the top-level group is coloured, matching the tint that OnPostRender applies to the
        // same group.
        if (currentLevel1GroupDto != null)
        {
            List<string> subProGUIDs = GroupController.Instance.GetGroupAllSubProduct(currentLevel1GroupDto);
            if (subProGUIDs != null && subProGUIDs.Count > 0)
            {
                for (int i = 0; i < subProGUIDs.Count; i++)
                {
                    GameObject childObj = ShareMethods.GetProductGObj(subProGUIDs[i]);
                    if (childObj != null && childObj.GetComponent<UITexture>() != null)
                    {
                        childObj.GetComponent<UITexture>().color = cColor;
                    }
                }
            }
        }
    }

	/// <summary>
	/// Draws the 12 edges of the box between corners a and b as flat green quads at z = -8, inside
	/// a GL matrix push and pop. Callers pass bounds.min and bounds.max, so a must hold the smaller
	/// values.
	/// </summary>
	void drawLine(Vector3 a, Vector3 b)
	{
		GL.PushMatrix();

		List<Vector3> boundCorners = new  List<Vector3>();
        // The 24 points form 12 pairs: four edges of the y = a.y face, four of the y = b.y face
        // and four edges running along y. Each pair is one segment.
        boundCorners.Add(new Vector3(a.x,a.y,a.z));
        boundCorners.Add(new Vector3(a.x,a.y,b.z));
        boundCorners.Add(new Vector3(a.x,a.y,b.z));
        boundCorners.Add(new Vector3(b.x,a.y,b.z));
        boundCorners.Add(new Vector3(b.x,a.y,b.z));
        boundCorners.Add(new Vector3(b.x,a.y,a.z));
        boundCorners.Add(new Vector3(b.x,a.y,a.z));
        boundCorners.Add(new Vector3(a.x,a.y,a.z));

        // The top face repeats the bottom loop at y = b.y. With an orthographic view down z, these
        // x-direction edges give the rectangle's top and bottom lines.
        boundCorners.Add(new Vector3(a.x,b.y,a.z));
        boundCorners.Add(new Vector3(a.x,b.y,b.z));
        boundCorners.Add(new Vector3(a.x,b.y,b.z));
        boundCorners.Add(new Vector3(b.x,b.y,b.z));
        boundCorners.Add(new Vector3(b.x,b.y,b.z));
        boundCorners.Add(new Vector3(b.x,b.y,a.z));
        boundCorners.Add(new Vector3(b.x,b.y,a.z));
        boundCorners.Add(new Vector3(a.x,b.y,a.z));

        // These four pairs run from y = a.y to y = b.y at each x and z corner and give the
        // rectangle's vertical sides.
        boundCorners.Add(new Vector3(a.x,a.y,a.z));
        boundCorners.Add(new Vector3(a.x,b.y,a.z));
        boundCorners.Add(new Vector3(a.x,a.y,b.z));
        boundCorners.Add(new Vector3(a.x,b.y,b.z));
        boundCorners.Add(new Vector3(b.x,a.y,b.z));
        boundCorners.Add(new Vector3(b.x,b.y,b.z));
        boundCorners.Add(new Vector3(b.x,a.y,a.z));
        boundCorners.Add(new Vector3(b.x,b.y,a.z));



        //把boundCorners长度的轨迹变成成粗狂，设为1乘以局部的比例组合，粗狂为宽度为1/Screen的宽度乘以宽度乘以0.5
        int pointCount = boundCorners.Count;

        // Half-width in world units: lineWidth * 0.5 / Screen.width. At a screen width of 1920, 40
        // * 0.5 / 1920 is about 0.0104, so each quad is about 0.0208 wide. Wider screens give
        // thinner outlines in world space.
        float drawLineWidth = (1/(float)Screen.width*lineWidth*0.5f);//od 40
        matGreen.SetPass(0);
        GL.Begin(GL.QUADS);//这个是画面的
        for (int i = 0; i < pointCount / 2; i++)//改成画面
        {
            // Swapping x and y of the edge vector gives an offset at right angles to the
            // axis-aligned box edges in the x-y plane. Edges that only change z put both ends at
            // the same x-y point, so their quads have no area when viewed down z.
            Vector3 normVect = (new Vector3(boundCorners[i * 2].y, boundCorners[i * 2].x, boundCorners[i * 2].z) - new Vector3(boundCorners[i * 2+1].y, boundCorners[i*2+1].x, boundCorners[i * 2+1].z)).normalized * drawLineWidth;
            // Every vertex is flattened to z = -8 so the outline sits in front of the plan at a
            // fixed depth, whatever depth the bounds had.
            Vector3 v1a = new Vector3(boundCorners[i * 2].x, boundCorners[i * 2].y, -8f);//获取z值为-8的位置
            Vector3 v2a = new Vector3(boundCorners[i * 2+1].x, boundCorners[i * 2+1].y, -8f);

            // Vertices go from one end's minus offset to its plus offset, then the other end's
            // plus and minus, so each quad is wound around its edge as GL.QUADS expects.
            GL.Vertex(v1a - normVect);
            GL.Vertex(v1a + normVect);
            GL.Vertex(v2a + normVect);
            GL.Vertex(v2a - normVect);
        }
        GL.End();
        GL.PopMatrix();
        //示例中缺少了GL.PopMatrix函数调用，缺少 GL.PopMatrix()的调用，则后续GUI将不能正常绘制。
    }

    /// <summary>
    /// Draws a closed six-point outline in green through P1-P2-P3-P6-P5-P4-P1. The order pairs the
    /// double-face wall's three lines into one loop, so the argument order must stay as the callers
    /// give it.
    /// </summary>
    void drawLwinLine(Vector3 P1, Vector3 P2, Vector3 P3, Vector3 P4, Vector3 P5, Vector3 P6)
    {
        GL.PushMatrix();

        List<Vector3> boundCorners = new List<Vector3>();
        // Six pairs make six segments. Each end point is repeated as the start of the next segment
        // because the quad loop consumes points two at a time.
        boundCorners.Add(new Vector3(P1.x, P1.y, P1.z));
        boundCorners.Add(new Vector3(P2.x, P2.y, P2.z));

        boundCorners.Add(new Vector3(P2.x, P2.y, P2.z));
        boundCorners.Add(new Vector3(P3.x, P3.y, P3.z));

        boundCorners.Add(new Vector3(P3.x, P3.y, P3.z));
        boundCorners.Add(new Vector3(P6.x, P6.y, P6.z));

        boundCorners.Add(new Vector3(P6.x, P6.y, P6.z));
        boundCorners.Add(new Vector3(P5.x, P5.y, P5.z));

        boundCorners.Add(new Vector3(P5.x, P5.y, P5.z));
        boundCorners.Add(new Vector3(P4.x, P4.y, P4.z));

        boundCorners.Add(new Vector3(P4.x, P4.y, P4.z));
        boundCorners.Add(new Vector3(P1.x, P1.y, P1.z));


        //把boundCorners长度的轨迹变成成粗狂，设为1乘以局部的比例组合，粗狂为宽度为1/Screen的宽度乘以宽度乘以0.5
        int pointCount = boundCorners.Count;

        float drawLineWidth = (1 / (float)Screen.width * lineWidth * 0.5f);//od 40
        matGreen.SetPass(0);
        GL.Begin(GL.QUADS);//这个是画面的
        for (int i = 0; i < pointCount / 2; i++)//改成画面
        {
            // (y, -x) turns the segment direction 90 degrees in the x-y plane, which gives a true
            // perpendicular for slanted edges too. drawLine's (y, x) is at right angles only for
            // axis-aligned edges.
            Vector3 normVect = (new Vector3(boundCorners[i * 2].y, -boundCorners[i * 2].x, boundCorners[i * 2].z) - new Vector3(boundCorners[i * 2 + 1].y, -boundCorners[i * 2 + 1].x, boundCorners[i * 2 + 1].z)).normalized * drawLineWidth;
            Vector3 v1a = new Vector3(boundCorners[i * 2].x, boundCorners[i * 2].y, -8f);//获取z值为-8的位置
            Vector3 v2a = new Vector3(boundCorners[i * 2 + 1].x, boundCorners[i * 2 + 1].y, -8f);

            GL.Vertex(v1a - normVect);
            GL.Vertex(v1a + normVect);
            GL.Vertex(v2a + normVect);
            GL.Vertex(v2a - normVect);
        }
        GL.End();
        GL.PopMatrix();
        //示例中缺少了GL.PopMatrix函数调用，缺少 GL.PopMatrix()的调用，则后续GUI将不能正常绘制。
    }


    /// <summary>
    /// Same six-point outline as drawLwinLine, drawn with matHuang for double-face walls that are
    /// not yet set and not selected.
    /// </summary>
    void drawAttachmentsLwinLine(Vector3 P1, Vector3 P2, Vector3 P3, Vector3 P4, Vector3 P5, Vector3 P6)
    {
        GL.PushMatrix();

        List<Vector3> boundCorners = new List<Vector3>();
        boundCorners.Add(new Vector3(P1.x, P1.y, P1.z));
        boundCorners.Add(new Vector3(P2.x, P2.y, P2.z));

        boundCorners.Add(new Vector3(P2.x, P2.y, P2.z));
        boundCorners.Add(new Vector3(P3.x, P3.y, P3.z));

        boundCorners.Add(new Vector3(P3.x, P3.y, P3.z));
        boundCorners.Add(new Vector3(P6.x, P6.y, P6.z));

        boundCorners.Add(new Vector3(P6.x, P6.y, P6.z));
        boundCorners.Add(new Vector3(P5.x, P5.y, P5.z));

        boundCorners.Add(new Vector3(P5.x, P5.y, P5.z));
        boundCorners.Add(new Vector3(P4.x, P4.y, P4.z));

        boundCorners.Add(new Vector3(P4.x, P4.y, P4.z));
        boundCorners.Add(new Vector3(P1.x, P1.y, P1.z));


        //把boundCorners长度的轨迹变成成粗狂，设为1乘以局部的比例组合，粗狂为宽度为1/Screen的宽度乘以宽度乘以0.5
        int pointCount = boundCorners.Count;

        float drawLineWidth = (1 / (float)Screen.width * lineWidth * 0.5f);//od 40
        matHuang.SetPass(0);
        GL.Begin(GL.QUADS);//这个是画面的
        for (int i = 0; i < pointCount / 2; i++)//改成画面
        {
            Vector3 normVect = (new Vector3(boundCorners[i * 2].y, -boundCorners[i * 2].x, boundCorners[i * 2].z) - new Vector3(boundCorners[i * 2 + 1].y, -boundCorners[i * 2 + 1].x, boundCorners[i * 2 + 1].z)).normalized * drawLineWidth;
            Vector3 v1a = new Vector3(boundCorners[i * 2].x, boundCorners[i * 2].y, -8f);//获取z值为-8的位置
            Vector3 v2a = new Vector3(boundCorners[i * 2 + 1].x, boundCorners[i * 2 + 1].y, -8f);

            GL.Vertex(v1a - normVect);
            GL.Vertex(v1a + normVect);
            GL.Vertex(v2a + normVect);
            GL.Vertex(v2a - normVect);
        }
        GL.End();
        GL.PopMatrix();
        //示例中缺少了GL.PopMatrix函数调用，缺少 GL.PopMatrix()的调用，则后续GUI将不能正常绘制。
    }

    /// <summary>
    /// Same box outline as drawLine but drawn with matHuang. OnPostRender uses it for unset
    /// attachments and wall marks, and it is public so other code can draw in this colour too.
    /// </summary>
    public void drawAttachmentsLine(Vector3 a, Vector3 b)
    {
        GL.PushMatrix();

        List<Vector3> boundCorners = new List<Vector3>();
        boundCorners.Add(new Vector3(a.x, a.y, a.z));
        boundCorners.Add(new Vector3(a.x, a.y, b.z));
        boundCorners.Add(new Vector3(a.x, a.y, b.z));
        boundCorners.Add(new Vector3(b.x, a.y, b.z));
        boundCorners.Add(new Vector3(b.x, a.y, b.z));
        boundCorners.Add(new Vector3(b.x, a.y, a.z));
        boundCorners.Add(new Vector3(b.x, a.y, a.z));
        boundCorners.Add(new Vector3(a.x, a.y, a.z));

        boundCorners.Add(new Vector3(a.x, b.y, a.z));
        boundCorners.Add(new Vector3(a.x, b.y, b.z));
        boundCorners.Add(new Vector3(a.x, b.y, b.z));
        boundCorners.Add(new Vector3(b.x, b.y, b.z));
        boundCorners.Add(new Vector3(b.x, b.y, b.z));
        boundCorners.Add(new Vector3(b.x, b.y, a.z));
        boundCorners.Add(new Vector3(b.x, b.y, a.z));
        boundCorners.Add(new Vector3(a.x, b.y, a.z));

        boundCorners.Add(new Vector3(a.x, a.y, a.z));
        boundCorners.Add(new Vector3(a.x, b.y, a.z));
        boundCorners.Add(new Vector3(a.x, a.y, b.z));
        boundCorners.Add(new Vector3(a.x, b.y, b.z));
        boundCorners.Add(new Vector3(b.x, a.y, b.z));
        boundCorners.Add(new Vector3(b.x, b.y, b.z));
        boundCorners.Add(new Vector3(b.x, a.y, a.z));
        boundCorners.Add(new Vector3(b.x, b.y, a.z));



        //把boundCorners长度的轨迹变成成粗狂，设为1乘以局部的比例组合，粗狂为宽度为1/Screen的宽度乘以宽度乘以0.5
        int pointCount = boundCorners.Count;

        float drawLineWidth = (1 / (float)Screen.width * lineWidth * 0.5f);//od 40
        matHuang.SetPass(0);
        GL.Begin(GL.QUADS);//这个是画面的
        for (int i = 0; i < pointCount / 2; i++)//改成画面
        {
            Vector3 normVect = (new Vector3(boundCorners[i * 2].y, boundCorners[i * 2].x, boundCorners[i * 2].z) - new Vector3(boundCorners[i * 2 + 1].y, boundCorners[i * 2 + 1].x, boundCorners[i * 2 + 1].z)).normalized * drawLineWidth;
            Vector3 v1a = new Vector3(boundCorners[i * 2].x, boundCorners[i * 2].y, -8f);//获取z值为-8的位置
            Vector3 v2a = new Vector3(boundCorners[i * 2 + 1].x, boundCorners[i * 2 + 1].y, -8f);

            GL.Vertex(v1a - normVect);
            GL.Vertex(v1a + normVect);
            GL.Vertex(v2a + normVect);
            GL.Vertex(v2a - normVect);
        }
        GL.End();
        GL.PopMatrix();
        //示例中缺少了GL.PopMatrix函数调用，缺少 GL.PopMatrix()的调用，则后续GUI将不能正常绘制。
    }


    /// <summary>
    /// 绘制画完线的方法
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    public void drawAttachmentsLineSetupCompleted(Vector3 a, Vector3 b)
    {
        // Same box outline again, drawn with matHei. It must run while a GL context is active, for
        // example inside OnPostRender, as with the other draw methods.
        GL.PushMatrix();

        List<Vector3> boundCorners = new List<Vector3>();
        boundCorners.Add(new Vector3(a.x, a.y, a.z));
        boundCorners.Add(new Vector3(a.x, a.y, b.z));
        boundCorners.Add(new Vector3(a.x, a.y, b.z));
        boundCorners.Add(new Vector3(b.x, a.y, b.z));
        boundCorners.Add(new Vector3(b.x, a.y, b.z));
        boundCorners.Add(new Vector3(b.x, a.y, a.z));
        boundCorners.Add(new Vector3(b.x, a.y, a.z));
        boundCorners.Add(new Vector3(a.x, a.y, a.z));

        boundCorners.Add(new Vector3(a.x, b.y, a.z));
        boundCorners.Add(new Vector3(a.x, b.y, b.z));
        boundCorners.Add(new Vector3(a.x, b.y, b.z));
        boundCorners.Add(new Vector3(b.x, b.y, b.z));
        boundCorners.Add(new Vector3(b.x, b.y, b.z));
        boundCorners.Add(new Vector3(b.x, b.y, a.z));
        boundCorners.Add(new Vector3(b.x, b.y, a.z));
        boundCorners.Add(new Vector3(a.x, b.y, a.z));

        boundCorners.Add(new Vector3(a.x, a.y, a.z));
        boundCorners.Add(new Vector3(a.x, b.y, a.z));
        boundCorners.Add(new Vector3(a.x, a.y, b.z));
        boundCorners.Add(new Vector3(a.x, b.y, b.z));
        boundCorners.Add(new Vector3(b.x, a.y, b.z));
        boundCorners.Add(new Vector3(b.x, b.y, b.z));
        boundCorners.Add(new Vector3(b.x, a.y, a.z));
        boundCorners.Add(new Vector3(b.x, b.y, a.z));



        //把boundCorners长度的轨迹变成成粗狂，设为1乘以局部的比例组合，粗狂为宽度为1/Screen的宽度乘以宽度乘以0.5
        int pointCount = boundCorners.Count;

        float drawLineWidth = (1 / (float)Screen.width * lineWidth * 0.5f);//od 40
        matHei.SetPass(0);
        GL.Begin(GL.QUADS);//这个是画面的
        for (int i = 0; i < pointCount / 2; i++)//改成画面
        {
            Vector3 normVect = (new Vector3(boundCorners[i * 2].y, boundCorners[i * 2].x, boundCorners[i * 2].z) - new Vector3(boundCorners[i * 2 + 1].y, boundCorners[i * 2 + 1].x, boundCorners[i * 2 + 1].z)).normalized * drawLineWidth;
            Vector3 v1a = new Vector3(boundCorners[i * 2].x, boundCorners[i * 2].y, -8f);//获取z值为-8的位置
            Vector3 v2a = new Vector3(boundCorners[i * 2 + 1].x, boundCorners[i * 2 + 1].y, -8f);

            GL.Vertex(v1a - normVect);
            GL.Vertex(v1a + normVect);
            GL.Vertex(v2a + normVect);
            GL.Vertex(v2a - normVect);
        }
        GL.End();
        GL.PopMatrix();
        //示例中缺少了GL.PopMatrix函数调用，缺少 GL.PopMatrix()的调用，则后续GUI将不能正常绘制。
    }

    void OnEnable()
	{
	}

	void OnDisable()
	{
        
	}
    /// <summary>
    /// 清除追踪的东西
    /// </summary>
    public void clearAllTapGObj()
    {
        // Turns the BoxCollider back on for every tracked candidate that still exists, then
        // empties the list. curTapNum is reset even when the list was already empty.
        if (allTapGObjs != null && allTapGObjs.Count > 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("clearAllTapGObj allTapGObjs != null && allTapGObjs.Count > 0",false);

            foreach (GameObject g in allTapGObjs)
            {
                if (g != null&& g.GetComponent<BoxCollider>()!=null)
                {
                    g.GetComponent<BoxCollider>().enabled = true;
                }
            }
            allTapGObjs.Clear();
        }
        // Resetting the index means the next repeat tap starts counting from the first candidate
        // again.
        curTapNum = 0;
    }

    /// <summary>
    /// Makes obj the current object and refreshes everything that follows from that. obj must be
    /// non-null and carry a BoxCollider, otherwise the bounds read throws. parentWall keeps its old
    /// value if the finger ray hits no Floor.
    /// </summary>
    public void setCurDrawLine2DObj(GameObject obj,Vector2 fingerPos)
    {
        Ray ray = GlobalObject.camera2D.ScreenPointToRay(fingerPos);
        this.currentDrawLine2DProductObj = obj;

        //获取旋转角度
        Transform boxParent = CHouse3D_Drag.tmpTransform.transform;
        // The shared helper transform takes the product's rotation, so refreshWallSize can cast
        // its ray along the product's own back direction.
        boxParent.rotation = currentDrawLine2DProductObj.transform.rotation;//获取当前产品的角度

        // Exactly one box is kept, from bounds.min to bounds.max of the current collider, and
        // DrawWallSizeInfo reads it while showObjectBounds is true.
        DrawWallSizeInfo.furnitureBounds.Clear();
        DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max));//获取家具框
        DrawWallSizeInfo.showObjectBounds = true;//这条是家具管理显示在屏上上的东西
        showWallSize = true;
        // RaycastAll returns hits in no guaranteed order, so the floor chosen is the first Floor
        // in the returned array, not necessarily the nearest one.
        RaycastHit[] hitWs = Physics.RaycastAll(ray);
        for (int i = 0; i < hitWs.Length; i++)
        {
            if (hitWs[i].transform.CompareTag("Floor"))
            {
                //如果找到房间
                parentWall = hitWs[i].transform.gameObject;
                break;
            }
        }
        // The off-and-on toggle refreshes the object so its bounds are redrawn correctly.
        obj.SetActive(false);
        obj.SetActive(true);//这里刷新是看边界是否正确

    }


	/// <summary>
	/// 处理拖动产品到边缘时发生碰撞的话，略过产品
	/// </summary>
	/// <param name="fingerIndex">Finger index.</param>
	/// <param name="fingerPos">Finger position.</param>
	/// <param name="fingerGestureType">Finger gesture type.</param>
	public void OnDragMoveBegin(int fingerIndex, Vector2 fingerPos, My2DFingerGestureType fingerGestureType)
	{
        // Every drag start is ignored while 2D and 3D are locked or while group multi-select is
        // on. In that mode taps go through onTapAddProductToGroup instead.
        if (CSencesController.Instance.IsLock2Dand3D)  //锁定过后不能操作
        {
            return;
        }
		//需要点击产品组才能获取。
		if (ShareMethods.shareMethods.isAddProductGroup)
		{
			return;
		}
        // The door, window and hole references from the previous drag are dropped first, so a drag
        // on anything else leaves all three null.
        curDragDoor = null;
        curDragWin = null;
        curDragHole = null;

        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin",false);
        // This ray from the 2D camera is used only by the furniture path. The object itself comes
        // from NGUI's lastHit, so the object under the UI raycast wins over overlapping colliders.
        Ray ray = GlobalObject.camera2D.ScreenPointToRay(fingerPos);
        //获取被拖动的对象，防止多层次对象重叠导致的鼠标无法显示边界边界的情况.
        RaycastHit hit = UICamera.lastHit;
        // With no hit at all, the selection is fully cleared and showWallSize turns off. A hit on
        // GroupBtn returns without touching the selection.
        if (hit.collider != null)
        {
            if ((hit.collider == null||hit.collider.name =="GroupBtn"))
            {
                return;
            }



            //对象不为空值，顺便获取它是属于哪个房间的进行继续调试
            
			if (hit.collider.CompareTag("Door") || hit.collider.CompareTag("Window") || hit.collider.CompareTag("Hole"))
            {
                // Tags are checked in order: doors, windows and holes first, then the default
                // placeholder tags, then furniture, walls and margin-line children, then lights.
                // Anything else deselects.
                OnDragMoveBegin_doorWin(fingerIndex,  fingerPos,  fingerGestureType,  hit);
            }
            //门窗踢脚，硬包阳角，一道墙,俩道墙
            else if ((hit.collider.CompareTag("2DDefaultDoorTag") || hit.collider.CompareTag("2DDefaultWinTag") || hit.collider.CompareTag("2DDefaultYaKouTag"))
                && ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 1)
            {
                // Default door, window and pass-through placeholders are draggable only when both
                // ProviderType and basicsProviderType are 1.
                OnDragMoveBegin_doorWin(fingerIndex, fingerPos, fingerGestureType, hit);
            }

            else if (hit.collider.CompareTag("Furniture") ||hit.collider.CompareTag("Wall")|| (hit.collider.transform.parent != null 
				&& hit.collider.transform.parent.parent != null 
				&& hit.collider.transform.parent.parent.name.Equals("MargineLine")))
			{
                // Margin-line children, found through a grandparent named MargineLine, also take
                // this path, so grabbing a margin arrow keeps the furniture logic active.
                OnDragMoveBegin_Furniture(fingerIndex,  fingerPos,  fingerGestureType,  hit,  ray);
			}
            else if (hit.collider.CompareTag("MyLightTag")) {
                ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin MyLightTag", false);
                // Lights get bounds and distance display switched on but no group, room or wall
                // lookup. The light's collider is required.
                currentDrawLine2DProductObj = hit.collider.gameObject;

                DrawWallSizeInfo.furnitureBounds.Clear();
                DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max));//获取家具框
                DrawWallSizeInfo.showObjectBounds = true;//这条是家具管理显示在屏上上的东西
                showWallSize = true;

            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin other", false);
                // Unlike clearCurDrawLine2DProduct, this deselect path leaves showWallSize as it
                // is. It also resets the tint of the old furniture group and hides the delete
                // button.
                if (hit.transform.name != "GroupBtn")
                {
                    if (currentDrawLine2DProductObj != null&& currentDrawLine2DProductObj.CompareTag("Furniture"))
                    {
                        setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
                    }
                    if (GlobalObject.groupDeleteBtn.activeSelf)
                    {
                        GlobalObject.groupDeleteBtn.SetActive(false);
                    }
                    lastDrawLine2DProductObj = null;
                    currentDrawLine2DProductObj = null;
                   
                }
			}
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin hit null", false);
            // Clears the selection, tint and delete button, and switches showWallSize off.
            clearCurDrawLine2DProduct();
        }
		ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin end",false);
    }
    /// <summary>
    /// 门窗开洞的那些东西
    /// </summary>
     void OnDragMoveBegin_doorWin(int fingerIndex, Vector2 fingerPos, My2DFingerGestureType fingerGestureType,RaycastHit hit)
    {
        // Selects a door, window or hole, unless its FurnitureInfo3D is missing or its product is
        // marked deleted, in which case only the earlier tint reset happens.
        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin Door", false);
        //先获取对应的门窗开洞踢脚是什么，再去房间的具体数据找正确的房间数据
        if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.name != hit.collider.name)
        {
            // A previously selected furniture group is set back to white before the selection
            // moves to this opening.
            if (currentDrawLine2DProductObj.CompareTag("Furniture"))
            {
                setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
            }
        }
        FurnitureInfo3D fInfo = hit.transform.GetComponent<FurnitureInfo3D>();

        if (fInfo != null && !fInfo.CheckMyProDeleteStatus())
        {
            currentDrawLine2DProductObj = hit.collider.gameObject;
            // myType picks the lookup: 1 door, 2 window, 3 hole. Any other type selects the object
            // without setting a drag reference.
            if (fInfo.myType == 1)
            {
                curDragDoor = ShareMethods.searchDoorFromData(currentDrawLine2DProductObj.name);
            }
            else if (fInfo.myType == 2)
            {
                curDragWin = ShareMethods.searchWindowFromData(currentDrawLine2DProductObj.name);
            }
            else if (fInfo.myType == 3)
            {
                curDragHole = ShareMethods.searchHoleFromData(currentDrawLine2DProductObj.name);
            }
            if(DrawRoomScript.drawRoomScript.currentChooseWall != null)
            {
                DrawRoomScript.drawRoomScript.clearCurChooseWall();
            }

            // The host wall comes from FurnitureInfo3D rather than a floor raycast, so
            // refreshWallSize-style name matching uses the wall itself.
            parentWall = fInfo.parentWall;
            DrawWallSizeInfo.furnitureBounds.Clear();
            DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max));
            DrawWallSizeInfo.showObjectBounds = true;
            showWallSize = true;
            // Slots 0 and 1 are the ones refreshDoorWallSize fills with real lines. They are
            // hidden until the first drag update computes them.
            for (int i = 0; i < 2; i++)
            {
                //开始的时候，先把左右隐藏，然后再做计算
                FurnitureMarginLine.Instance.Hide(i, false,false);
            }

            ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin fi.CheckMyProDeleteStatus ()", false);
        }
    }
    /// <summary>
    /// 防止拖动家具到墙边碰撞，自动略过家具的。
    /// </summary>
    /// <param name="fingerIndex"></param>
    /// <param name="fingerPos"></param>
    /// <param name="fingerGestureType"></param>
    /// <param name="hit"></param>
    /// <param name="ray"></param>
    private void OnDragMoveBegin_Furniture(int fingerIndex, Vector2 fingerPos, My2DFingerGestureType fingerGestureType, RaycastHit hit, Ray ray)
    {
        // Handles taps and drags on furniture, walls and margin lines. Repeat taps at the same
        // spot cycle through the objects stacked there, and a Floor pick selects the room.
        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin Furniture", false);
        // Only a Furniture hit switches on the distance display here; walls and margin lines leave
        // it as it is.
        if (hit.collider.CompareTag("Furniture"))
        {
            showWallSize = true;
        }

        // The overlap resolver picks a stacked product. If it finds none, the raw NGUI hit is
        // used.
        GameObject tappedObj = ShareMethods.OverlapProductSuperstratum(fingerPos);//重叠多次后看后面找到的家具
        if (tappedObj == null)
        {
            tappedObj = hit.collider.gameObject;
        }

        // The deleted-status check uses the raw hit's data, not tappedObj's. A hit without
        // FurnitureInfo3D passes only when tappedObj is tagged Wall.
        FurnitureInfo3D fInfo = hit.transform.GetComponent<FurnitureInfo3D>();
        RoomProductDto fromProData = null;

        if (fInfo != null)
        {
            fromProData = ShareMethods.GetProductDataByGUID(fInfo.myProGUID);
        }

        #region 查看是否在deleteList中存在成功的家具信息（如果为0则说明有')
        if ((fromProData != null&& fromProData.DeleteStatus == 0) || tappedObj.CompareTag("Wall"))
        {
			// A plain finger-down does nothing on this path; only the other gesture types select
			// or cycle.
			if (fingerGestureType != My2DFingerGestureType.My2DFingerDown)
            {
                bool isFirstTap = false;

                // A repeat tap within tapPointDistanceNum of the last new tap steps to the next
                // candidate. For a list [sofa, table, floor], taps give table, then floor, then
                // sofa again as curTapNum goes 1, 2, then wraps to 0.
                if (Vector2.Distance(lastTapPos, fingerPos) < ShareMethods.tapPointDistanceNum && allTapGObjs.Count > 0)
                {
                    // Destroyed entries are removed by walking backward, so removing one does not
                    // shift an index the loop has yet to visit.
                    for (int i = allTapGObjs.Count - 1; i >= 0; i--)
                    {
                        GameObject g = allTapGObjs[i];
                        if (g == null)
                        {
                            allTapGObjs.Remove(g);
                        }
                    }
                    // Incrementing before use means the first repeat tap goes to index 1, because
                    // index 0 was the object picked by the first tap.
                    curTapNum++;
                    if (curTapNum >= allTapGObjs.Count)
                    {
                        curTapNum = 0;
                    }
                    if (allTapGObjs.Count > curTapNum)
                    {
                        tappedObj = allTapGObjs[curTapNum];
                    }
                }
                else
                {
                    // A tap far from the last one starts over: the position is stored, the old
                    // candidates get their colliders back and the list is rebuilt below.
                    lastTapPos = fingerPos;
                    if (allTapGObjs.Count > 0)
                    {
                        clearAllTapGObj();
                    }
                    isFirstTap = true;
                }
                // Furniture becomes the current object. A Wall is not selected here, but it still
                // feeds the candidate list and measurement.
                if (tappedObj.CompareTag("Furniture") || tappedObj.CompareTag("Wall"))
                {
                    if (tappedObj.CompareTag("Furniture"))
                    {
                        setCurDrawLine2DObj(tappedObj, fingerPos);//设置为当前点击的家具

                    }

                    // Everything under the finger along the 2D camera ray is collected once per
                    // tap.
                    RaycastHit[] hitWs = Physics.RaycastAll(ray);

                    //如果第一次点击的话
                    if (isFirstTap)
                    {
                        // On a new tap the list is ordered as the picked object first, then other
                        // Furniture hits in raycast order, then the first Floor hit, so cycling
                        // ends on the floor before wrapping.
                        allTapGObjs.Add(tappedObj);
                        for (int i = 0; i < hitWs.Length; i++)
                        {
                            if (hitWs[i].transform.CompareTag("Furniture"))
                            {
                                if (!allTapGObjs.Contains(hitWs[i].transform.gameObject))
                                {
                                    allTapGObjs.Add(hitWs[i].transform.gameObject);
                                }
                            }
                        }
                    }
                    // Only the first Floor hit is considered. The loop stops there whether or not
                    // it was added.
                    for (int i = 0; i < hitWs.Length; i++)
                    {
                        if (hitWs[i].transform.CompareTag("Floor"))
                        {
                            if (isFirstTap)
                            {
                                if (!allTapGObjs.Contains(hitWs[i].transform.gameObject) )
                                {
                                    allTapGObjs.Add(hitWs[i].transform.gameObject);
                                }
                            }
                            break;
                        }
                    }

                    // In measuring mode the picked object is also handed to DrawRoomScript so
                    // measuringDistance can pair it with the previous pick.
                    if (ShareMethods.shareMethods.isMeasuringDistance)
                    {
                        DrawRoomScript.drawRoomScript.ontapGObj = tappedObj;
                        measuringDistance();
                    }
                }
                else if (tappedObj.CompareTag("Floor"))
                {
                    //此处也可能为选中的房间id，房间提交选中信息


                    if (currentDrawLine2DProductObj != null&&currentDrawLine2DProductObj.CompareTag("Furniture"))
                    {
                        // Picking the floor deselects any furniture, clears the candidate list and
                        // then selects the room whose GUID is the floor object's name.
                        setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
                    }

                    if (GlobalObject.groupDeleteBtn != null && GlobalObject.groupDeleteBtn.activeSelf)
                    {
                        GlobalObject.groupDeleteBtn.SetActive(false);
                    }
                    lastDrawLine2DProductObj = null;
                    currentDrawLine2DProductObj = null;
                    if (allTapGObjs.Count > 0)
                    {
                        clearAllTapGObj();
                    }
                    // The floor object's name is used as the room GUID. A null result is passed on
                    // to TapSelectRoom as it is.
                    RoomDto cRoom = ShareMethods.GetRoomDtoDataByGUID(tappedObj.name);

                    DrawRoomScript.drawRoomScript.TapSelectRoom(cRoom);
                }
            }
        }
        else
        {
            //从脚本里面寻找没有获取到相应的信息

            ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin DeleteStatus 1",false);
            // Deleted or unknown products clear the selection and tint but leave showWallSize and
            // the candidate list unchanged.
            if (currentDrawLine2DProductObj != null&& currentDrawLine2DProductObj.CompareTag("Furniture"))
            {
                setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
            }
            if (GlobalObject.groupDeleteBtn.activeSelf)
            {
                GlobalObject.groupDeleteBtn.SetActive(false);
            }
            lastDrawLine2DProductObj = null;
            currentDrawLine2DProductObj = null;
        }
        #endregion
    }
    /// <summary>
    /// 清除家具提示的那些东西
    /// </summary>
    public void clearCurDrawLine2DProduct()
    {

        // Full deselect: resets the group tint, hides the delete button, drops both current and
        // last objects, and switches the distance display off.
        if (currentDrawLine2DProductObj != null&& currentDrawLine2DProductObj.CompareTag("Furniture"))
        {
            setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
        }
        if (GlobalObject.groupDeleteBtn.activeSelf)
        {
            GlobalObject.groupDeleteBtn.SetActive(false);
        }
        lastDrawLine2DProductObj = null;
        currentDrawLine2DProductObj = null;
        showWallSize = false;
    }

    /// <summary>
    /// Called on each drag move. It first rebuilds the bounds box from the moved collider, then
    /// recomputes the distance lines: doors, windows and holes along their wall, everything else to
    /// the surrounding walls.
    /// </summary>
    public void OnDragMoveUpDate(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (DrawWallSizeInfo.showObjectBounds)
        {
            //一直刷新数据
            DrawWallSizeInfo.furnitureBounds.Clear();
            if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>()!=null)
            {
                DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max));//获取家具框
            }
        }
        // Nothing is recomputed unless the distance display is on and something is selected.
        if (showWallSize && currentDrawLine2DProductObj != null)
        {
            if (currentDrawLine2DProductObj.CompareTag("Door") || currentDrawLine2DProductObj.CompareTag("Window")|| currentDrawLine2DProductObj.CompareTag("Hole"))
            {
                refreshDoorWallSize();
            }
            else
            {
                refreshWallSize(fingerPos);
            }
            
        }
    }
    /// <summary>
    /// Builds two lines from the opening's edges to the two ends of its host wall, and zero lines
    /// for the other two slots. Any exception is logged instead of thrown.
    /// </summary>
    public void refreshDoorWallSize()
    {
        try
        {
            // The list is emptied first, so every early return leaves no lines to show.
            wallSizeLines.Clear();
            if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>() != null && currentDrawLine2DProductObj.transform.parent != null)
            {
                FurnitureInfo3D fInfo = currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>();

                // The opening's transform parent is its wall, whose name is the wall GUID. Without
                // wall data nothing is drawn.
                GameObject lastWallObj = currentDrawLine2DProductObj.transform.parent.gameObject;
                RoomWallDto cWallDto = ShareMethods.GetWallDataByGUID(lastWallObj.name);
                if (cWallDto == null)
                {
                    return;
                }
                float curProWidth = 0;
                // Width is the first '_' field of realSize divided by furnitureScale; for example,
                // realSize "900_2100" gives 900 / furnitureScale. An opening type without data
                // returns with no lines.
                if (fInfo.myType == 1 && ShareMethods.GetDoorDataByGUID(fInfo.myProGUID) != null)
                {
                    curProWidth = float.Parse(ShareMethods.GetDoorDataByGUID(fInfo.myProGUID).realSize.Split('_')[0]) / ShareMethods.furnitureScale;
                }
                else if (fInfo.myType == 2 && ShareMethods.GetWindowDataByGUID(fInfo.myProGUID) != null)
                {
                    curProWidth = float.Parse(ShareMethods.GetWindowDataByGUID(fInfo.myProGUID).realSize.Split('_')[0]) / ShareMethods.furnitureScale;
                }
                else if (fInfo.myType == 3 && ShareMethods.GetHoleDataByGUID(fInfo.myProGUID) != null)
                {
                    curProWidth = float.Parse(ShareMethods.GetHoleDataByGUID(fInfo.myProGUID).realSize.Split('_')[0]) / ShareMethods.furnitureScale;
                }
                else {
                    return;
                }
                LineJoint upTargLineJoint = null;
                LineJoint downTargLineJoint = null;
                LineJoint leftTargLineJoint = null;
                LineJoint rightTargLineJoint = null;

                // The local position is saved and restored around reading the centre, so the
                // opening is left exactly where the drag put it.
                Vector3 lastPos = new Vector3(currentDrawLine2DProductObj.transform.localPosition.x, currentDrawLine2DProductObj.transform.localPosition.y, currentDrawLine2DProductObj.transform.localPosition.z);
                currentDrawLine2DProductObj.transform.localPosition = new Vector3(currentDrawLine2DProductObj.transform.localPosition.x, currentDrawLine2DProductObj.transform.localPosition.y, currentDrawLine2DProductObj.transform.localPosition.z);


                // The centre is converted into accurateDraw2DParent's local space so it can be
                // compared with the wall's stored x and y.
                Vector2 proCenterV2 = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(currentDrawLine2DProductObj.transform.position);
                currentDrawLine2DProductObj.transform.localPosition = lastPos;

                RoomPointDto proStartPoint = null;
                RoomPointDto proEndPoint = null;
                // Both wall end points must exist and not be deleted, otherwise no lines are
                // produced.
                ShareMethods.GetWallBeginAndEndPoint(cWallDto, out proStartPoint, out proEndPoint);
                if (proStartPoint == null || proEndPoint == null || proStartPoint.DeleteStatus == 1 || proEndPoint.DeleteStatus == 1)
                {
                    return;
                }

                Vector2 curStartV2 = new Vector2((float)proStartPoint.x, (float)proStartPoint.y);
                Vector2 curEndV2 = new Vector2((float)proEndPoint.x, (float)proEndPoint.y);
                // MoveTowards from the centre by half the width finds each edge of the opening. On
                // a wall from (0,0) to (400,0), a centre at (150,0) with width 90 gives edges
                // (105,0) and (195,0), so the lines measure 105 and 205.
                Vector3 proOneWTV3 = GlobalObject.houseAnchor.transform.TransformPoint( Vector2.MoveTowards(proCenterV2, curStartV2, curProWidth / 2));
                Vector3 proTwoWTV3 = GlobalObject.houseAnchor.transform.TransformPoint(Vector2.MoveTowards(proCenterV2, curEndV2, curProWidth / 2));

                Vector3 curOneV3 = GlobalObject.houseAnchor.transform.TransformPoint(curStartV2);
                Vector3 curTwoV3 = GlobalObject.houseAnchor.transform.TransformPoint(curEndV2);
                // Up runs from the edge nearer the wall start to the start point, and down from
                // the other edge to the end point, both converted through houseAnchor into world
                // space.
                upTargLineJoint = new LineJoint(proOneWTV3, curOneV3,true);
                downTargLineJoint = new LineJoint(proTwoWTV3, curTwoV3, true);
                // Left and right get zero-length joints with the flag false, so the four slots
                // always exist.
                leftTargLineJoint = new LineJoint(Vector3.zero, Vector3.zero,false);
                rightTargLineJoint = new LineJoint(Vector3.zero, Vector3.zero, false);
                showWallSize = true;
                // The shared slots are overwritten and then listed in the fixed up, down, left,
                // right order that OnGUI's index-based margin slots rely on.
                wallLineJoint.up.setValue(upTargLineJoint);
                wallLineJoint.down.setValue(downTargLineJoint);
                wallLineJoint.left.setValue(leftTargLineJoint);
                wallLineJoint.right.setValue(rightTargLineJoint);

                wallSizeLines.Add(wallLineJoint.up);
                wallSizeLines.Add(wallLineJoint.down);
                wallSizeLines.Add(wallLineJoint.left);
                wallSizeLines.Add(wallLineJoint.right);
            }
        }
        catch (System.Exception er)
        {
            ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize catch error = " + er.Message, false);
        }
    }

    /// <summary>
    /// At drag end the lines stay up only if the release landed on a margin-line child. Otherwise
    /// every distance display and bounds box is cleared and the overlap resolver is reset.
    /// </summary>
    public void OnDragMoveEnd()
    {
        if (CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }
        // The parent-chain checks guard the grandparent lookup, since most colliders have no
        // grandparent named MargineLine.
        if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.transform != null
            && UICamera.lastHit.collider.transform.parent != null && UICamera.lastHit.collider.transform.parent.parent != null
            && UICamera.lastHit.collider.transform.parent.parent.name.Equals("MargineLine"))
        {
            showWallSize = true;
        }
        else
        {
            // Clearing here means the next drag starts from an empty line list and no stored
            // bounds.
            showWallSize = false;
            wallSizeLines.Clear();
            DrawWallSizeInfo.showObjectBounds = false;
            DrawWallSizeInfo.furnitureBounds.Clear();
            ShareMethods.CancelOverlapProductSuperstratum();
        }
    }
    /// <summary>
    /// 设置显示哪些距离
    /// </summary>
    /// <param name="fingerPos"></param>
    public void refreshWallSize(Vector2 fingerPos)
    {
        // Casts toward the product's host surface to confirm it, then, for floor or ceiling hosts
        // only, fills four distance lines to the nearest wall or furniture in each direction.
        // Exceptions, including a null selection, are logged.
        wallSizeLines.Clear();
        try
        {
            // Re-selecting the same object refreshes the bounds box and parentWall from the floor
            // under the finger before the distances are measured.
            setCurDrawLine2DObj(currentDrawLine2DProductObj, fingerPos);
            if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>() != null)
            {
                FurnitureInfo3D fInfo = currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>();

                //获取旋转角度

                Transform boxParent = CHouse3D_Drag.tmpTransform.transform;
                // The helper transform takes the product's rotation, so its back direction below
                // is the product's own back.
                boxParent.rotation = currentDrawLine2DProductObj.transform.rotation;

                //先测距离，再调产品位置

                int chuizhiIdx = -1;//竖直方向的长度

                //往屏幕法线方向发射射线检测是否与墙相交
                Vector3 mainLinePos = new Vector3(currentDrawLine2DProductObj.transform.position.x, currentDrawLine2DProductObj.transform.position.y, currentDrawLine2DProductObj.transform.position.z+ currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.size.z / 2);//+ currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.size.z/2相交到产品范围前面
                Ray ray;
                // Floor products shoot along +z from in front of their bounds, shifted by the
                // bounds centre depth; other products shoot along their own back direction, scaled
                // by 10.
                if (fInfo.parentTag == "floor")
                {
                    //产品分层因为有顶层
                    mainLinePos.z+= currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.center.z;
                    ray = new Ray(mainLinePos, new Vector3(0, 0, 10000));
                }
                else
                {
                    ray = new Ray(mainLinePos, boxParent.TransformDirection(Vector3.back *10));
                }
                GameObject targWall = null;
                // The first hit in the returned array whose name shares parentWall's prefix before
                // '_' is taken. RaycastAll does not sort its results, so this is not necessarily
                // the closest match.
                RaycastHit[] hits = Physics.RaycastAll(ray);
           

                for (int i = 0; i < hits.Length; i++)
                {
                    if (parentWall != null && parentWall.name.Split('_')[0] == hits[i].collider.name.Split('_')[0])
                    {
                        targWall = hits[i].transform.gameObject;//获取到法线相交的墙壁对象
                        wallPoint = hits[i].point;

                        chuizhiIdx = i;
                        break;
                    }
                }

                // Without a matching host hit, chuizhiIdx stays -1 and the line list stays empty.
                if (chuizhiIdx > -1)
                {
                    RoomProductDto proDto = null;
                    if (fInfo != null && fInfo.GetMyProductDto() != null)
                    {
                        proDto = fInfo.GetMyProductDto();
                    }
                    HouseGroupProduct proGDtoInGroup = null;
                    HouseGroupProduct proLevel1Group = null;
                    GameObject allProductGroupGobj = null;
                    GameObject curFurniture = currentDrawLine2DProductObj;
                    if (proDto != null)
                    {
                        // A grouped product measures from its level-1 group node, so the lines run
                        // from the whole group's edges, not from the single item.
                        GroupController.Instance.GetProductInGroupAndLevel1Group(proDto.gUID, out proGDtoInGroup, out proLevel1Group);
                        if (proLevel1Group != null)
                        {
                            allProductGroupGobj = GroupController.Instance.getGroupNodeObjIn2D(proLevel1Group.GUID);
                            curFurniture = allProductGroupGobj;
                        }
                    }
                    Transform proWallT = parentWall.transform;

                    LineJoint upTargLineJoint = null;
                    LineJoint downTargLineJoint = null;
                    LineJoint leftTargLineJoint = null;
                    LineJoint rightTargLineJoint = null;
                    // Only floor and ceiling hosts get lines. For any other host all four slots
                    // receive null joints, which setValue gets as they are.
                    if (proWallT.CompareTag("Celling")|| proWallT.CompareTag("Floor"))
                    {
                        //只有地板是计算这个，天花板，地都计算这个
                        wallLineJoint.onWall = false;
                        // Size starts as the collider's local size. It is then replaced by the
                        // group's realSize for groups or by the bounds span in houseAnchor space
                        // for single items.
                        Vector3 itemSize = currentDrawLine2DProductObj.GetComponent<BoxCollider>().size;
                        RoomDto proRoom = ShareMethods.GetRoomDtoDataByGUID(targWall.name);
                        //这里获取家具组合的大小
                        if (allProductGroupGobj != null&& proLevel1Group!=null)
                        {
                            // The group's realSize must have at least three '_' fields, read as x,
                            // y and z. A shorter string throws and is logged by the catch.
                            string[] curSizes = proLevel1Group.realSize.Split('_');

                            itemSize = new Vector3(float.Parse(curSizes[0]), float.Parse(curSizes[1]), float.Parse(curSizes[2]));
                            
                        }
                        else
                        {
                            // The world bounds are converted into houseAnchor space and their
                            // spans are taken, so an item's size is measured in the same space as
                            // the wall points.
                            Vector3 proMinPoint = currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min;
                            Vector3 proMaxPoint = currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max;
                            Vector3 minPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(proMinPoint);
                            Vector3 maxPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(proMaxPoint);
                            float sizeX = Mathf.Abs(minPoint.x - maxPoint.x);
                            float sizeY = Mathf.Abs(minPoint.y - maxPoint.y);
                            itemSize = new Vector3(sizeX, sizeY, 1);
                        }
                        //针对两条加两边的情况所有判断的时候都是一样，要分情况讨论，还必须的先转坐标，要不然会出现同时有两条线的情况的。

                        //计算边界右左距离
                        Vector3 proOne = curFurniture.transform.localPosition + new Vector3(-5, 10000, 0);//左
                        // Far targets 10000 units away in each direction, nudged ±5 sideways so
                        // the paired lines (+y and -y, -x and +x) sit a little apart instead of
                        // overlapping.
                        Vector3 proTwo = curFurniture.transform.localPosition + new Vector3(5, -10000, 0);//右
                        Vector3 proThree = curFurniture.transform.localPosition + new Vector3(-10000, -5, 0);//上
                        Vector3 proFour = curFurniture.transform.localPosition + new Vector3(10000, 5, 0);//下

                        //计算距离墙距离
                        Vector3 proOneWTV3 = GlobalObject.houseAnchor.transform.TransformPoint(curFurniture.transform.localPosition + new Vector3(-5, itemSize.y / 2, 0));
                        // Start points sit on the item's edges: at local (300,200) with a size of
                        // 80 by 60, the +y line starts at (295,230) and the -x line at (260,195).
                        Vector3 proTwoWTV3 = GlobalObject.houseAnchor.transform.TransformPoint(curFurniture.transform.localPosition + new Vector3(5, -itemSize.y / 2, 0));
                        Vector3 proThreeWTV3 = GlobalObject.houseAnchor.transform.TransformPoint(curFurniture.transform.localPosition + new Vector3(-itemSize.x / 2, -5, 0));
                        Vector3 proFourWTV3 = GlobalObject.houseAnchor.transform.TransformPoint(curFurniture.transform.localPosition + new Vector3(itemSize.x / 2, 5, 0));

                        bool hasConFromLeft = false;
                        bool hasConFromRight = false;
                        bool hasConFromUp = false;
                        bool hasConFromDown = false;


                        Vector3 proPointV3 = new Vector3(curFurniture.transform.localPosition.x, curFurniture.transform.localPosition.y, 0);
                        // Each probe starts at the centre, shifted by the same ±5, and runs to its
                        // far target. CalculateIntersectionPoint shortens it to the first
                        // qualifying wall and then to any nearer furniture.
                        proOne = CalculateIntersectionPoint(proRoom, proPointV3 + new Vector3(-5, 0, 0), proOne, "up",curFurniture, out hasConFromLeft);
                        proTwo = CalculateIntersectionPoint(proRoom, proPointV3 + new Vector3(5, 0, 0), proTwo, "down", curFurniture, out hasConFromRight);
                        proThree = CalculateIntersectionPoint(proRoom, proPointV3 + new Vector3(0, -5, 0), proThree, "left", curFurniture, out hasConFromUp);
                        proFour = CalculateIntersectionPoint(proRoom, proPointV3 + new Vector3(0, 5, 0), proFour, "right", curFurniture, out hasConFromDown);


                        // The end points are converted back to world space, and each joint is
                        // built with the flag true.
                        upTargLineJoint = new LineJoint(proOneWTV3, GlobalObject.houseAnchor.transform.TransformPoint(proOne),true);
                        downTargLineJoint = new LineJoint(proTwoWTV3, GlobalObject.houseAnchor.transform.TransformPoint(proTwo), true);
                        leftTargLineJoint = new LineJoint(proThreeWTV3, GlobalObject.houseAnchor.transform.TransformPoint(proThree), true);
                        rightTargLineJoint = new LineJoint(proFourWTV3, GlobalObject.houseAnchor.transform.TransformPoint(proFour), true);

                    }
                    // Slots are written and listed in up, down, left, right order: the +y, -y, -x
                    // and +x probes.
                    wallLineJoint.up.setValue(upTargLineJoint);
                    wallLineJoint.down.setValue(downTargLineJoint);
                    wallLineJoint.left.setValue(leftTargLineJoint);
                    wallLineJoint.right.setValue(rightTargLineJoint);

                    wallSizeLines.Add(wallLineJoint.up);
                    wallSizeLines.Add(wallLineJoint.down);
                    wallSizeLines.Add(wallLineJoint.left);
                    wallSizeLines.Add(wallLineJoint.right);
                }
            }
        }
        catch (System.Exception er)
        {
            ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize catch error = " + er.Message,false);
        }
    }

    /// <summary>
    /// 计算点的位置
    /// </summary>
    /// <param name="_room">房间数据</param>
    /// <param name="proStartV3">点的初始位置</param>
    /// <param name="proEndV3">点的终点位置</param>
    /// <param name="fangxiang">方向</param>
    /// <param name="drawLineObj">家具或者房间房间</param>
    /// <param name="haveIntersection">是否有相交</param>
    /// <returns></returns>
    private Vector3 CalculateIntersectionPoint(RoomDto _room, Vector3 proStartV3, Vector3 proEndV3, string fangxiang,GameObject drawLineObj,out bool haveIntersection)
    {
       
        // Shortens the probe from proStartV3 toward proEndV3 to where it first meets a suitable
        // room wall, offset by wall thickness, then pulls it back to any nearer furniture edge.
        // All points are in houseAnchor local space.
        haveIntersection = false;
        // An invalid room, a missing draw object or no current selection returns the start point,
        // which gives a zero-length line.
        if (_room == null || _room.DeleteStatus == 1 || drawLineObj == null|| currentDrawLine2DProductObj==null)
        {
            return proStartV3;
        }
        RoomProductDto pDto = ShareMethods.GetProductDataByGUID(currentDrawLine2DProductObj.name);

        // Until a wall is hit, the end stays at the start, so a probe that meets nothing draws
        // nothing unless furniture shortens it.
        Vector2 lastEndPos = new Vector2(proStartV3.x, proStartV3.y);
        foreach (string wGUID in _room.WallGUIDList)
        {
            RoomWallDto cWall = ShareMethods.GetWallDataByGUID(wGUID);
            if (cWall == null||cWall.DeleteStatus==1)
            {
                continue;
            }
            RoomPointDto startPoint = null;
            RoomPointDto endPoint = null;
            ShareMethods.GetWallBeginAndEndPoint(cWall, out startPoint, out endPoint);

            if (startPoint == null || endPoint == null || startPoint.DeleteStatus == 1 || endPoint.DeleteStatus == 1)
            {
                continue;
            }
            Vector2 point1 = new Vector2((float)startPoint.x, (float)startPoint.y);
            Vector2 point2 = new Vector2((float)endPoint.x, (float)endPoint.y);
            Vector2 iPoint = Vector2.zero;
            // Only a result of 1 is treated as a crossing, and iPoint is used only in that case.
            int ifInter = DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(point1, point2, new Vector2(proStartV3.x,proStartV3.y), new Vector2(proEndV3.x, proEndV3.y), out iPoint);


            //只有横着碰到墙的时候，上下才碰撞
            float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(point1, point2);
            // Walls with an angle below 45, between 135 and 225, or above 315 are ignored by left
            // and right probes; all other walls are ignored by up and down probes. A wall at 30
            // degrees serves only up and down, one at 90 only left and right.
            if (angle < 45 || (angle < 135 + 90 && angle > -45 + 180) || angle > 315)
            {
                //竖线
                if (fangxiang == "left" || fangxiang == "right")
                {
                    continue;
                }
            }
            else {
                //横线
                if (fangxiang == "up" || fangxiang == "down")
                {
                    continue;
                }
            }
            // The offset spreads the wall thickness along the probe axis: thickness / sin(angle)
            // on x for left and right, thickness / cos(angle) on y for up and down. A thickness of
            // 24 at 90 degrees gives an x offset of 24.
            float thicknessOffsetX = 0;
            float thicknessOffsetY = 0;
            if (fangxiang == "left" || fangxiang == "right")
            {
                thicknessOffsetX = (float)cWall.thickness / Mathf.Sin(Mathf.Deg2Rad * angle);//其实也可以窗台横向的值也可以这样弄。
            }
            else {
                thicknessOffsetY = (float)cWall.thickness / Mathf.Cos(Mathf.Deg2Rad * angle);
            }
            // The end point becomes the crossing moved by the offsets, with x minus the x offset
            // and y plus the y offset.
            if (ifInter == 1)
            {

                //有交点作出偏移计算
                haveIntersection = true;

                //计算偏移点

                lastEndPos = new Vector3(iPoint.x - thicknessOffsetX, iPoint.y + thicknessOffsetY, ShareMethods.default2DZNum);
                // The search stops at the first crossing wall in WallGUIDList order; later walls
                // are not compared for distance.
                break;
            }

        }

        // Every other non-deleted product in the room with a collider can pull the end point back.
        // The selected product itself is skipped by matching its data object.
        foreach (string pGUID in _room.RoomProductDtoGUIDList)
        {
            RoomProductDto cPDto = ShareMethods.GetProductDataByGUID(pGUID);
            if(cPDto.DeleteStatus == 1)
            {
                continue;
            }
            //最外的家具判断
            if (pDto == cPDto)
            {
                //如果是同一个对象
                continue;
            }

            GameObject otherFurnitureObj = ShareMethods.GetProductGObj(pGUID);
            if (otherFurnitureObj == null||otherFurnitureObj.GetComponent<BoxCollider>()==null)
            {
                continue;
            }
            // The other item's bounds and centre are converted into houseAnchor space, so its size
            // comes from the span between min and max.
            Vector3 otherPointV3 = otherFurnitureObj.GetComponent<BoxCollider>().bounds.min;//最上部分
            otherPointV3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(otherPointV3);
            Vector3 otherPointEndV3 = otherFurnitureObj.GetComponent<BoxCollider>().bounds.max;//最下部分
            otherPointEndV3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(otherPointEndV3);
            //获取加宽高
            float otherSizeX = otherPointEndV3.x - otherPointV3.x;
            float otherSizeY = otherPointEndV3.y - otherPointV3.y;

            //获取绝对位置
            Vector3 otherCenter = GlobalObject.houseAnchor.transform.InverseTransformPoint(otherFurnitureObj.transform.position);

            // Up and down probes are affected only when the start x lies strictly inside the other
            // item's x span. A start inside the item on both axes leaves the end unchanged.
            if (fangxiang == "up" || fangxiang == "down")
            {
                //横向是否包含在范围内部，包含的话就没关系，碰到上面或下面的话
                if (proStartV3.x > otherPointV3.x && proStartV3.x < otherPointEndV3.x)
                {
                    //横向包含
                    if (proStartV3.y > otherPointV3.y && proStartV3.y < otherPointEndV3.y)
                    {

                    }
                    else if (proStartV3.y > otherCenter.y && fangxiang == "down" && lastEndPos.y < (otherCenter.y + otherSizeY / 2))
                    {
                        // A downward probe above the item, whose current end lies below the item's
                        // top edge, stops at that edge. A start y of 500 with a wall end at y 0
                        // and an item centred at 200 with height 100 ends at y 250.
                        lastEndPos = new Vector2(lastEndPos.x, otherCenter.y + otherSizeY / 2);
                    }
                    else if (proStartV3.y < otherCenter.y && fangxiang == "up" && lastEndPos.y > (otherCenter.y - otherSizeY / 2))
                    {
                        lastEndPos = new Vector2(lastEndPos.x, otherCenter.y - otherSizeY / 2);
                    }
                }
            }
            else if (fangxiang == "left" || fangxiang == "right")
            {
                // Left and right probes follow the same rule on the other axis: the start y must
                // lie inside the item's y span, and the end is clamped to the item's near x edge.
                if (proStartV3.y > otherPointV3.y && proStartV3.y < otherPointEndV3.y)
                {
                    //代表在相交的区域
                    if (proStartV3.x > otherPointV3.x && proStartV3.x < otherPointEndV3.x)
                    {
                    }
                    else if (proStartV3.x > otherCenter.x && fangxiang == "left" && lastEndPos.x < (otherCenter.x + otherSizeX / 2))
                    {
                        lastEndPos = new Vector2(otherCenter.x + otherSizeX / 2, lastEndPos.y);
                    }
                    else if (proStartV3.x < otherCenter.x && fangxiang == "right" && lastEndPos.x > (otherCenter.x - otherSizeX / 2))
                    {
                        lastEndPos = new Vector2(otherCenter.x - otherSizeX / 2, lastEndPos.y);
                    }
                }
            }
        }
       
        // z is always reset to the 2D plane depth, whatever the start depth was.
        return new Vector3(lastEndPos.x, lastEndPos.y, ShareMethods.default2DZNum);
    }
    /// <summary>
    /// 绘制墙壁大小
    /// </summary>
    private void drawWallSize()
    {
        // Draws plain red GL lines for each wallLineJoint slot whose showLabel is set, reading the
        // shared slots directly instead of wallSizeLines.
        GL.PushMatrix();

        matGL.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(Color.red);
        if (wallLineJoint.up.showLabel)
        {
            GL.Vertex(wallLineJoint.up.begin);
            GL.Vertex(wallLineJoint.up.end);
        }
        if (wallLineJoint.down.showLabel)
        {
            GL.Vertex(wallLineJoint.down.begin);
            GL.Vertex(wallLineJoint.down.end);
        }
        if (wallLineJoint.left.showLabel)
        {
            GL.Vertex(wallLineJoint.left.begin);
            GL.Vertex(wallLineJoint.left.end);
        }
        if (wallLineJoint.right.showLabel)
        {
            GL.Vertex(wallLineJoint.right.begin);
            GL.Vertex(wallLineJoint.right.end);
        }
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Draws the 12 edges of the min–max box as thin red GL lines. Two vertices per edge make 24
    /// vertex calls inside one LINES batch.
    /// </summary>
    private void drawObjectBounds(Vector3 min, Vector3 max)
    {
        GL.PushMatrix();
        matGL.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(Color.red);
        GL.Vertex3(min.x, min.y, min.z);
        GL.Vertex3(min.x, min.y, max.z);

        GL.Vertex3(min.x, min.y, max.z);
        GL.Vertex3(max.x, min.y, max.z);

        GL.Vertex3(max.x, min.y, max.z);
        GL.Vertex3(max.x, min.y, min.z);

        GL.Vertex3(max.x, min.y, min.z);
        GL.Vertex3(min.x, min.y, min.z);

        GL.Vertex3(min.x, max.y, min.z);
        GL.Vertex3(min.x, max.y, max.z);

        GL.Vertex3(min.x, max.y, max.z);
        GL.Vertex3(max.x, max.y, max.z);

        GL.Vertex3(max.x, max.y, max.z);
        GL.Vertex3(max.x, max.y, min.z);

        GL.Vertex3(max.x, max.y, min.z);
        GL.Vertex3(min.x, max.y, min.z);

        GL.Vertex3(min.x, min.y, min.z);
        GL.Vertex3(min.x, max.y, min.z);

        GL.Vertex3(min.x, min.y, max.z);
        GL.Vertex3(min.x, max.y, max.z);

        GL.Vertex3(max.x, min.y, max.z);
        GL.Vertex3(max.x, max.y, max.z);

        GL.Vertex3(max.x, min.y, min.z);
        GL.Vertex3(max.x, max.y, min.z);
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Only sets the current object; no bounds, tint or distance state is refreshed.
    /// </summary>
    public void fnSetCurrenXNT(GameObject gaObj) {

        currentDrawLine2DProductObj = gaObj;
    }

    /// <summary>
    /// Pairs the latest tapped object with the previous pick for measurement: wall-to-anything goes
    /// to MeasureClickWall, and two distinct products go to dragBeginCreateDistanceLine.
    /// </summary>
    public void measuringDistance(){
        
        GameObject selectGObj = DrawRoomScript.drawRoomScript.ontapGObj;
        if (selectGObj == null)
        {
            return;
        }
        // A child named Sprite_B, if present, stands in for the tapped object, so its tag decides
        // whether this counts as a wall pick.
        if (selectGObj.transform.Find("Sprite_B"))
        {
            selectGObj = selectGObj.transform.Find("Sprite_B").gameObject;
        }

        // A wall pick measures against the previous pick and then becomes the previous pick
        // itself.
        if (selectGObj.CompareTag("Wall"))
        {
            ShareMethods.shareMethods.distanceLineController.MeasureClickWall(selectGObj, measuringDistanceName, lastGobj);
            lastGobj = selectGObj;
            return;
        }
        else if (lastGobj != null && lastGobj.CompareTag("Wall") && currentDrawLine2DProductObj != null)
        {
            // Wall first, then product: the product's name is stored and the measurement runs from
            // the earlier wall to the current pick.
            measuringDistanceName = currentDrawLine2DProductObj.name;
            ShareMethods.shareMethods.distanceLineController.MeasureClickWall(lastGobj, measuringDistanceName, selectGObj);
            lastGobj = selectGObj;
            return;
        }
        // A stored product name that differs from the current one turns into the earlier object.
        // An empty name means there is no earlier pick.
        if (!string.IsNullOrEmpty(measuringDistanceName)&& currentDrawLine2DProductObj != null)
        {
            if (measuringDistanceName != currentDrawLine2DProductObj.name)
            {
                lastGobj =  ShareMethods.GetProductGObj(measuringDistanceName);
            }
        }
        else if (string.IsNullOrEmpty(measuringDistanceName))
        {
            lastGobj = null;
        }
        if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
        {

            // The first product tap only stores its name. The second, different product finds both
            // data objects, clears the name so a third tap starts a new pair, and creates the
            // distance line.
            measuringDistanceName = currentDrawLine2DProductObj.name; 
            if (currentDrawLine2DProductObj != null && lastGobj != null)
            {
                RoomProductDto currentDto = ShareMethods.GetProductDataByGUID(currentDrawLine2DProductObj.name);
                RoomProductDto lastDto = ShareMethods.GetProductDataByGUID(lastGobj.name);
                if (lastDto != null && currentDto != null)
                {
                    measuringDistanceName = null;

                    ShareMethods.shareMethods.distanceLineController.dragBeginCreateDistanceLine(lastGobj, currentDrawLine2DProductObj, lastDto, currentDto);
                }
            }
        }
    }
    /// <summary>
    /// Moves the selected product so the gap to the other product in the JSON equals the requested
    /// distance, keeping the other axis fixed. Empty input, a negative distance, missing objects or
    /// data, and a result outside the room each stop with a toast.
    /// </summary>
    public void SetProductMeasureMent(string jsonValue) {
        ShareMethods.shareMethods.AddLogStrMessage("SetProductMeasureMent 11", false);

        if (string.IsNullOrEmpty(jsonValue))
        {
            CSencesController.Instance.
                fnNewAlertCommonToast3DToIOS("输入错误请重新设置间距", 0);
            return;
        }
        // LineData must contain exactly one entry whose GUID differs from SelectGUID; LINQ Single
        // throws otherwise, and nothing here catches it.
        DistanceLineData dld = LitJson.JsonMapper.ToObject<DistanceLineData> (jsonValue);

        int type = dld.Direction;
        // The distance is converted into plan units by furnitureScale. The negative check below
        // reads the raw value, which has the same sign.
        double distance = dld.Distance / ShareMethods.furnitureScale;
        if (dld.Distance < 0)
        {
            CSencesController.Instance.
                fnNewAlertCommonToast3DToIOS("输入的间距不能小于0", 0);
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("SetProductMeasureMent 22", false);

        GameObject selectGObj = ShareMethods.GetProductGObj(dld.SelectGUID);
        string anotherGUID = dld.LineData.Single(t => !t.GUID.Equals(dld.SelectGUID)).GUID;
         GameObject anotherGObj = ShareMethods.GetProductGObj(anotherGUID );

        if (selectGObj == null || anotherGObj == null)
        {
            CSencesController.Instance.
                fnNewAlertCommonToast3DToIOS("请重新选择家具设置间距", 0);
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("SetProductMeasureMent 33", false);
        RoomProductDto selectProduct = ShareMethods.GetProductDataByGUID(selectGObj.name);
        RoomProductDto anotherProduct = ShareMethods.GetProductDataByGUID(anotherGObj.name);

        HouseGroupProduct selectGroupDto = GroupController.Instance.GetHouseGroupProductByGUID(selectGObj.name);
        HouseGroupProduct anoterGroupDto = GroupController.Instance.GetHouseGroupProductByGUID(anotherGObj.name);

        // Each side needs either product data or group data, since a group node can be measured
        // too.
        if ((selectProduct == null&& selectGroupDto==null) || (anotherProduct == null&& anoterGroupDto==null))
        {
            CSencesController.Instance.
               fnNewAlertCommonToast3DToIOS("请重新选择家具设置间距", 0);
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("SetProductMeasureMent 44", false);
        float x2D;
        float y2D;
        // Both sizes come from ZFTools as full widths and heights; only their halves are added
        // below.
        ZFTools.ReCaculateFurnitureSize(anotherGObj, out x2D, out y2D);
        float selectX2D;
        float selectY2D;
        ZFTools.ReCaculateFurnitureSize(selectGObj, out selectX2D, out selectY2D);

        ShareMethods.shareMethods.AddLogStrMessage("SetProductMeasureMent 55", false);
        float x = 0;
        float y = 0;

        float XOne = selectGObj.transform.localPosition.x;
        float XTwo = anotherGObj.transform.localPosition.x;
        float YOne = selectGObj.transform.localPosition.y;
        float YTwo = anotherGObj.transform.localPosition.y;

        // Direction 2 moves along x; any other value moves along y. The selected item stays on the
        // side it was already on.
        if (type == 2)
        {
            y = selectGObj.transform.localPosition.y;
            // Centre spacing is half the other's width plus the distance plus half the selected
            // width. Other at x 100, width 80, selected width 40 and distance 50 give 110, so x
            // becomes 210 or -10.
            float offsetX = (float)(x2D / 2 + distance + selectX2D / 2);
            if (XOne > XTwo)
            {
                x = anotherGObj.transform.localPosition.x + offsetX;
            }
            else
            {
                x = anotherGObj.transform.localPosition.x - offsetX;
            }
        }
        else
        {
            x = selectGObj.transform.localPosition.x;
            float offsetY = (float)(y2D / 2 + distance + selectY2D / 2);
            if (YOne > YTwo)
            {
                y = anotherGObj.transform.localPosition.y + offsetY;
            }
            else
            {
                y = anotherGObj.transform.localPosition.y - offsetY;
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("SetProductMeasureMent 66", false);
        //检测到处的问题
        RoomDto roomDto1 = new RoomDto();
        // The room comes from the product, or else from the group. If that lookup finds nothing,
        // the room check is skipped.
        if (selectProduct != null)
        {
            roomDto1 = ShareMethods.GetRoomDtoDataByGUID(selectProduct.RoomDtoGuid);
        }
        else if(selectGroupDto != null){
            roomDto1 = ShareMethods.GetRoomDtoDataByGUID(selectGroupDto.RoomDtoGUID);
        }
        
        if (roomDto1 != null)
        {
            // A true result counts as outside the room walls. The move is refused and the original
            // JSON is sent back through fnSendMeasureMentData.
            bool outSideRoom = ShareMethods.TriangleInPolygonOuter(roomDto1.WallGUIDList, new Vector2(x, y));
            if (outSideRoom)
            {
                CSencesController.Instance.
               fnNewAlertCommonToast3DToIOS("输入距离过大，导致产品在房间外，请重新输入", 0);
                
                CSencesController.Instance.fnSendMeasureMentData(jsonValue);
                return;
            }
        }


        // Only x and y change; z keeps the product's plan depth.
        selectGObj.transform.localPosition = new Vector3(x, y, selectGObj.transform.localPosition.z);
        if(selectProduct!=null){
            // The stored coordinate is written as "x_y" on whichever data object exists, so saved
            // data matches the moved object.
            selectProduct.coordinate = x + "_" + y; 
        }
        else if(selectGroupDto !=null){
            selectGroupDto.coordinate = x + "_" + y; 
        }
        
        if (ShareMethods.shareMethods.isMeasuringDistance)
        {
            ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(selectGObj);
        }
        // Closes the native input UI and drops the selection through the static instance.
        CSencesController.Instance.fnTwoClickCloseIOSUI("2");

		current.currentDrawLine2DProductObj = null;
        ShareMethods.shareMethods.AddLogStrMessage("SetProductMeasureMent end", false);
    }

    /// <summary>
    /// Passes the JSON straight to FurnitureMarginLine, which applies the furniture margin
    /// distance.
    /// </summary>
    public void fnSetMargineLineDistance(string  jsonValue) {

        FurnitureMarginLine.Instance.SetFurnitureDistance(jsonValue);
    }
    /// <summary>
    /// t调整门墙距离
    /// </summary>
    /// <param name="jsonValue"></param>
    public void fnSetWallLineDistance(string jsonValue)
    {
        // Passes the JSON to FurnitureMarginLine's door and window distance handler.
        FurnitureMarginLine.Instance.SetDoorWinDistance(jsonValue);
    }

    /// <summary>
    /// Passes the JSON to FurnitureMarginLine.SureRaingingValue.
    /// </summary>
    public void fnSetFurniturAndWallDistance(string jsonValue)
    {

        FurnitureMarginLine.Instance.SureRaingingValue(jsonValue);
    }

}
