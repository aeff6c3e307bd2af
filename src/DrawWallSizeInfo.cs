using System;
using UnityEngine;
using System.Collections.Generic;

using System.Linq;
using System.Xml.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Newtonsoft.Json;

// 画框，需求需要显示物体的长宽高
public class DrawWallSizeInfo : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; with more than one instance in the scene, current points to whichever one woke
    /// last.
    /// </summary>
    public static DrawWallSizeInfo current;
    /// <summary>
    /// Set true when an item is selected and when a drag starts on the current selection.
    /// OnDragMoveUpDate refreshes the distances only while both this and showObjectBounds are true;
    /// OnTapChooseEnd clears it.
    /// </summary>
    public static bool showWallSize = false;
    //是否显示长宽高
    public static bool showObjectBounds = false;
    //准确的显示长宽高
    public static bool accurateShowObjectBounds = false;
    /// <summary>
    /// Holds the wallLineJoint members themselves, in the order up, down, left, right, HeightUp,
    /// HeightDown; the boDaXian refresh adds only the first four. OnGUI identifies each entry by
    /// comparing its reference with those members, so every entry must come from wallLineJoint.
    /// </summary>
    public static List<LineJoint> wallSizeLines = new List<LineJoint>();
    /// <summary>
    /// Reused across refreshes: setValue writes into the existing members, so the references held
    /// in wallSizeLines stay the ones OnGUI compares against. Its onWall flag picks the move axes
    /// in EndEditChangePos.
    /// </summary>
    public static OnWallLineJoint wallLineJoint = new OnWallLineJoint();
    // bounds lines
    public static List<LineJoint> furnitureBounds = new List<LineJoint>();
    public GUISkin skin;
    /// <summary>
    /// matGL is the pass for drawWallSize and drawObjectBounds, which set red vertex colors with
    /// GL.Color; matGreen is the pass for the boxes drawn by drawLine.
    /// </summary>
    public Material matGL;
    public Material matGreen;
    /// <summary>
    /// One copy is made per distance type under MarginInputParent and named after it ("up", "down",
    /// "left", "right", "HeightUp", "HeightDown"). Later GUI passes find it again by that name.
    /// </summary>
    public GameObject MarginInputPrefab;
    /// <summary>
    /// Its GraphicRaycaster, when present, is switched off while a drag runs and back on at drag
    /// end, so the buttons do not catch the drag.
    /// </summary>
    public Transform MarginInputParent;
    /// <summary>
    /// The object that moves. Depending on the selection path it is the group node, the hit object
    /// itself, or the hit's grandparent. EndEditChangePos shifts this transform, and the drag and
    /// tap handlers compare its name with the hit to decide whether the same item was touched.
    /// </summary>
    public GameObject currentObj;
    /// <summary>
    /// While this is set, OnPostRender draws a box around its BoxCollider bounds every frame.
    /// </summary>
    public GameObject LoadingBOX;
    /// <summary>
    /// The object that is measured and outlined. Its FurnitureInfo3D supplies the realSize string,
    /// and its Renderer or Collider supplies the bounds. While it is null, OnPostRender draws no
    /// selection box and refreshWallSize does nothing.
    /// </summary>
    public GameObject currentXNT;
    //判断是否是画2D线的产品
    public GameObject lastDrawLine2DProductObj;

    private Vector3 wallPoint = Vector3.zero;
    /// <summary>
    /// refreshWallSize measures against this surface: a "Wall" tag selects the wall-mesh case, and
    /// any other object leads to the ZhuZi or room-plan case. While it is null, refreshWallSize
    /// returns at once.
    /// </summary>
    public GameObject parentWall;
    /// <summary>
    /// Each GUI label occupies a 320 by 60 pixel rect centered on its screen point, so x is shifted
    /// left by 160 and y up by 30.
    /// </summary>
    float labelWidth = 320;
    float labelHeight = 60;
    //是否移动方向上有墙
    bool IsUp = true;
    /// <summary>
    /// IsUp, IsDown, IsRight and IsLeft start true and are rewritten by the refresh methods.
    /// drawWallSize draws a side line only while its flag is true.
    /// </summary>
    bool IsDown = true;
    bool IsRight = true;
    bool IsLeft = true;

    /// <summary>
    /// Center color for distance labels; four white copies drawn one pixel off along each diagonal
    /// form an outline around it.
    /// </summary>
    Color black = new Color(0.1f, 0.1f, 0.1f, 1f);
    /// <summary>
    /// When true, OnPostRender draws a box from boDaXianLeftDown to boDaXianRightUp.
    /// OnTapChooseBoDaXian fills these for boDaXianFenQu objects. OnTapChooseEnd clears the flag,
    /// as do the single-item and CustomImage selections in onTapChooseBegin.
    /// </summary>
    public bool isBoDaXianDrawLine;
    public Vector3 boDaXianLeftDown;
    public Vector3 boDaXianRightUp;

    void Awake()
    {
        // Assigned in Awake, which Unity runs before any Start, so other scripts can use current
        // from their Start onward.
        current = this;
    }

    void Start()
    {

    }

    /// <summary>
    /// Filled by OnDragMoveBegin from the first and second out values of
    /// GetProductInGroupAndLevel1Group. They keep their values until the next OnDragMoveBegin, so a
    /// refreshWallSize started by a tap or an input edit still sees the group of the last drag.
    /// </summary>
    HouseGroupProduct cDragObjHouseGroup = null;
    HouseGroupProduct cDragObjHouseGroupLeve1 = null;

    /// <summary>
    /// Unity calls OnGUI several times per frame, for the layout and repaint passes and for input
    /// events. Everything here is therefore repeated on each call, including placing and rewiring
    /// the buttons.
    /// </summary>
    void OnGUI()
    {
        // Buttons and labels are only updated while one of the bounds flags is set. When neither
        // is set, buttons from earlier frames are left as they were.
        if (showObjectBounds || accurateShowObjectBounds)
        {
            GUI.skin = skin;
            for (int i = 0; i < wallSizeLines.Count; i++)
            {
                // jointType names the wallLineJoint member this entry is, found by reference. The
                // same string is the button's object name and the key that chooses the input range
                // in showUIInputText.
                string jointType = string.Empty;
                if (wallSizeLines[i] == wallLineJoint.up)
                {
                    jointType = "up";
                }
                else if (wallSizeLines[i] == wallLineJoint.down)
                {
                    jointType = "down";
                }
                else if (wallSizeLines[i] == wallLineJoint.left)
                {
                    jointType = "left";
                }
                else if (wallSizeLines[i] == wallLineJoint.right)
                {
                    jointType = "right";
                }
                else if (wallSizeLines[i] == wallLineJoint.HeightUp)
                {
                    // A height line whose label is off hides its button right here, because
                    // jointType stays empty and the else branch below then has no name to look up.
                    if (wallLineJoint.HeightUp.showLabel == true)
                    {
                        jointType = "HeightUp";
                    }
                    else
                    {
                        if (MarginInputParent.Find("HeightUp") != null)
                        {
                            MarginInputParent.Find("HeightUp").gameObject.SetActive(false);
                        }
                    }
                }
                else if (wallSizeLines[i] == wallLineJoint.HeightDown)
                {
                    if (wallLineJoint.HeightDown.showLabel == true)
                    {
                        jointType = "HeightDown";
                    }
                    else
                    {
                        if (MarginInputParent.Find("HeightDown") != null)
                        {
                            MarginInputParent.Find("HeightDown").gameObject.SetActive(false);
                        }
                    }
                }
                // A line needs both isShow and showLabel to be displayed; otherwise its button, if
                // one exists, is hidden.
                if (wallSizeLines[i].isShow && wallSizeLines[i].showLabel)
                {
                    // WorldToScreenPoint uses a bottom-left origin and GUI uses top-left, so the
                    // label y is Screen.height minus screenPos.y.
                    Vector3 screenPos = GlobalObject.camera3D.WorldToScreenPoint(wallSizeLines[i].center);
                    // Lines with a jointType get a clickable button. The plain outlined label in
                    // the else branch is for an entry that matches none of the six members.
                    if (!string.IsNullOrEmpty(jointType))
                    {
                        // Find looks up a direct child by name, so this code creates at most one
                        // button per type on first use and reuses it afterwards.
                        if (MarginInputParent.Find(jointType) != null)
                        {
                            GameObject inputObj = MarginInputParent.Find(jointType).gameObject;
                            showUIInputText(inputObj, screenPos, jointType, wallSizeLines[i].length);
                        }
                        else
                        {
                            GameObject inputObj = Instantiate(MarginInputPrefab, MarginInputParent);
                            inputObj.name = jointType;
                            showUIInputText(inputObj, screenPos, jointType, wallSizeLines[i].length);
                        }
                    }
                    else
                    {
                        skin.label.normal.textColor = Color.white;
                        // The length in metres is cut to whole centimetres and then shown in
                        // millimetres: 1.2345 gives 123, then 1230 mm.
                        int displaylength = (int)(wallSizeLines[i].length * 100);
                        displaylength *= 10;
                        // Four white copies, each offset one pixel diagonally, are drawn first;
                        // the black copy on top then reads as outlined text.
                        GUI.Label(new Rect(screenPos.x - labelWidth / 2 - 1, Screen.height - screenPos.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", displaylength));   //左上  
                        GUI.Label(new Rect(screenPos.x - labelWidth / 2 + 1, Screen.height - screenPos.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", displaylength));   //右下  
                        GUI.Label(new Rect(screenPos.x - labelWidth / 2 + 1, Screen.height - screenPos.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", displaylength));     //右上  
                        GUI.Label(new Rect(screenPos.x - labelWidth / 2 - 1, Screen.height - screenPos.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", displaylength));
                        // The skin's text color is shared state; it stays black after this label,
                        // and each label block sets white again before drawing its outline.
                        skin.label.normal.textColor = black;
                        GUI.Label(new Rect(screenPos.x - labelWidth / 2, Screen.height - screenPos.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0} mm", displaylength));
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(jointType))
                    {
                        if (MarginInputParent.Find(jointType) != null)
                        {
                            MarginInputParent.Find(jointType).gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        // Parses the measured item's realSize, "length_width_height", into whole numbers. Only the
        // integer part before any '.' is used, so "1200.5_600_750" gives 1200, 600 and 750, and a
        // part that does not parse gives 0.
        if (currentXNT != null && currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().myProGUID != null)
        {
            int furlength = 0, furwidth = 0, furheight = 0;

            bool isshowProSizePoint = false;

            // The product record is tried first, then the window, door and hole records in that
            // order, so an item with several records is read from the first one found.
            if (currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null)
            {
                RoomProductDto rpd = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                HouseGroupProduct cHouseLeve1Group = null;
                HouseGroupProduct cHouseGroup = null;
                // Only the first out value is tested; a product for which it is set skips the size
                // parse and leaves isshowProSizePoint false.
                GroupController.Instance.GetProductInGroupAndLevel1Group(rpd.gUID, out cHouseGroup, out cHouseLeve1Group);
                if (cHouseGroup != null)
                {
                }
                else
                {

                    string[] size;
                    isshowProSizePoint = true;
                    // realSize must be non-null and hold at least three '_'-separated parts; with
                    // fewer, size[1] or size[2] throws.
                    size = rpd.realSize.Split('_');
                    // The text after the first '.' is dropped rather than rounded, so "749.9"
                    // gives 749.
                    if (int.TryParse(size[0].Split('.')[0], out furlength))
                    {

                    }
                    else
                    {
                        furlength = 0;
                    }
                    if (int.TryParse(size[1].Split('.')[0], out furwidth))
                    {

                    }
                    else
                    {
                        furwidth = 0;
                    }
                    if (int.TryParse(size[2].Split('.')[0], out furheight))
                    {

                    }
                    else
                    {
                        furheight = 0;
                    }
                }
            }
            else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto(false) != null)
            {
                string[] size;
                // The window, door and hole branches repeat the same parse on their own record's
                // realSize, without the group check.
                size = currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto(false).realSize.Split('_');
                if (int.TryParse(size[0].Split('.')[0], out furlength))
                {

                }
                else
                {
                    furlength = 0;
                }
                if (int.TryParse(size[1].Split('.')[0], out furwidth))
                {

                }
                else
                {
                    furwidth = 0;
                }
                if (int.TryParse(size[2].Split('.')[0], out furheight))
                {

                }
                else
                {
                    furheight = 0;
                }
                isshowProSizePoint = true;
            }
            else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto(false) != null)
            {
                string[] size;
                size = currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto(false).realSize.Split('_');
                if (int.TryParse(size[0].Split('.')[0], out furlength))
                {

                }
                else
                {
                    furlength = 0;
                }
                if (int.TryParse(size[1].Split('.')[0], out furwidth))
                {

                }
                else
                {
                    furwidth = 0;
                }
                if (int.TryParse(size[2].Split('.')[0], out furheight))
                {

                }
                else
                {
                    furheight = 0;
                }
                isshowProSizePoint = true;
            }

            else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto(false) != null)
            {
                string[] size;
                size = currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto(false).realSize.Split('_');
                if (int.TryParse(size[0].Split('.')[0], out furlength))
                {

                }
                else
                {
                    furlength = 0;
                }
                if (int.TryParse(size[1].Split('.')[0], out furwidth))
                {

                }
                else
                {
                    furwidth = 0;
                }
                if (int.TryParse(size[2].Split('.')[0], out furheight))
                {

                }
                else
                {
                    furheight = 0;
                }
                isshowProSizePoint = true;
            }

            if (isshowProSizePoint)
            {
            }
        }
        // Drawn whenever the weiTiao3DLine object is active, whatever is selected; that object
        // must be assigned because it is read on every GUI pass. The number and world point come
        // from setWeiTiaoNumAndPoint.
        if (GlobalObject.weiTiao3DLine.activeSelf)
        {
            GUI.skin = skin;


            Vector3 weitiaoV1 = GlobalObject.camera3D.WorldToScreenPoint(weiTiaoPoint);
            skin.label.normal.textColor = Color.white;
            GUI.Label(new Rect(weitiaoV1.x - labelWidth / 2 - 1, Screen.height - weitiaoV1.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", weiTiaoNum));   //左上  
            GUI.Label(new Rect(weitiaoV1.x - labelWidth / 2 + 1, Screen.height - weitiaoV1.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", weiTiaoNum));   //右下  
            GUI.Label(new Rect(weitiaoV1.x - labelWidth / 2 + 1, Screen.height - weitiaoV1.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", weiTiaoNum));     //右上  
            GUI.Label(new Rect(weitiaoV1.x - labelWidth / 2 - 1, Screen.height - weitiaoV1.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", weiTiaoNum));

            // The center text is red here, where distance labels use black.
            skin.label.normal.textColor = Color.red;
            GUI.Label(new Rect(weitiaoV1.x - labelWidth / 2, Screen.height - weitiaoV1.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0} mm", weiTiaoNum));

        }
    }

    /// <summary>
    /// Set only through setWeiTiaoNumAndPoint and drawn by OnGUI as "&lt;n&gt; mm".
    /// </summary>
    int weiTiaoNum = 0;
    /// <summary>
    /// Toggled by OnTapChooseLight and OnTapChooseLightEnd. While it is true, OnPostRender boxes
    /// the BoxCollider of the selected light's first child.
    /// </summary>
    bool isLightDrawLine;
    Vector3 weiTiaoPoint = Vector3.zero;
    /// <summary>
    /// World points written by setPro3DSizePoint each time it runs. The three edge centers are read
    /// by showFurSize. P1 to P4 are the corners of one face, and P5 to P8 are the same corners
    /// moved by the height.
    /// </summary>
    Vector3 proLengthCenter = Vector3.zero;
    Vector3 proWidthCenter = Vector3.zero;
    Vector3 proHeightCenter = Vector3.zero;
    Vector3 proP1Position = Vector3.zero;
    Vector3 proP2Position = Vector3.zero;
    Vector3 proP3Position = Vector3.zero;
    Vector3 proP4Position = Vector3.zero;
    Vector3 proP5Position = Vector3.zero;
    Vector3 proP6Position = Vector3.zero;
    Vector3 proP7Position = Vector3.zero;
    Vector3 proP8Position = Vector3.zero;

    /// <summary>
    /// Stores the value and world point that OnGUI draws while weiTiao3DLine is active; nothing in
    /// this class clears them.
    /// </summary>
    public void setWeiTiaoNumAndPoint(int num, Vector3 pointV3)
    {
        weiTiaoNum = num;
        weiTiaoPoint = pointV3;
    }

    /// <summary>
    /// Shows the button at the line's screen point, keeps its text in step with the current length,
    /// and wires its click to InputNumberPanel. value is the line length in metres and typestring
    /// is the jointType name.
    /// </summary>
    private void showUIInputText(GameObject inputObj, Vector3 screenPos, string typestring, float value)
    {
        inputObj.SetActive(true);
        // The button's position takes the screen point from WorldToScreenPoint as it is, including
        // its z, which is the distance from the camera.
        inputObj.transform.position = screenPos;

        // Upper bound handed to InputNumberPanel. For a pair of opposite sides it is the sum of
        // both gaps, scaled by exceptNum and then by 10: up 1.2 and down 0.8 give (int)(2.0 *
        // exceptNum) * 10. Any other type keeps 100000.
        int MaxValue = 100000;
        if (typestring == "up" || typestring == "down")
        {
            MaxValue = (int)((wallLineJoint.up.length + wallLineJoint.down.length) * ShareMethods.exceptNum) * 10;
        }
        else if (typestring == "left" || typestring == "right")
        {
            MaxValue = (int)((wallLineJoint.left.length + wallLineJoint.right.length) * ShareMethods.exceptNum) * 10;
        }
        else if (typestring == "HeightUp" || typestring == "HeightDown")
        {
            MaxValue = (int)((wallLineJoint.HeightUp.length + wallLineJoint.HeightDown.length) * ShareMethods.exceptNum) * 10;
        }

        // The button sits on the prefab root; without a Button there, the object is still shown
        // and placed but is not clickable.
        Button upButton = inputObj.transform.GetComponent<Button>();

        if (upButton != null)
        {
            // Metres to whole millimetres, truncated: 0.4567 gives 456.
            int displaylength = (int)(value * 1000);
            var textObj = upButton.GetComponentInChildren<Text>();
            // The text is refreshed only while the number panel is closed. The panel's change
            // callback below writes the typed text into the button, and this check keeps the next
            // GUI pass from overwriting it.
            if (InputNumberPanel.Instance.gameObject.activeSelf == false && textObj != null)
            {
                textObj.text = displaylength.ToString();
            }

            // This method runs on every OnGUI pass, so the old listener is removed before the new
            // one is added; otherwise listeners would pile up and one click would open the panel
            // many times. The lambda captures value and displaylength from this pass.
            upButton.onClick.RemoveAllListeners();
            upButton.onClick.AddListener(() =>
            {
                InputNumberPanel.Instance.Open((string n) =>
                {
                    // The panel returns millimetres as text, and dividing by 1000 gives metres;
                    // float.Parse throws on text that is not a number. value, the length when the
                    // button was wired, is taken as the current gap.
                    EndEditChangePos(typestring, value, float.Parse(n) / 1000);
                }, displaylength.ToString(), (string n) => { textObj.text = n; }, MaxValue);
            });
        }
    }

    /// <summary>
    /// Moves currentObj so that the chosen gap becomes the typed length, then saves the move and
    /// rebuilds the lines. Nothing happens unless both currentObj and currentXNT are set.
    /// </summary>
    private void EndEditChangePos(string typestring, float NowLength, float InputLength)
    {
        // offset is how far the gap must shrink, and the extra 0.0001 leaves the new gap at
        // InputLength + 0.0001. For example, gap 0.5 with input 0.3 gives 0.1999, leaving 0.3001,
        // which the truncating (int)(value * 1000) still shows as 300 despite float rounding. An
        // input larger than the gap gives a negative offset and widens the gap.
        float offset = NowLength - InputLength - 0.0001f;
        if (currentObj != null && currentXNT != null)
        {
            // On a wall up/down are the gaps to ceiling and floor and left/right run along the
            // wall (the item's own x), as refreshWallSize measures them there.
            Vector3 upDir = wallLineJoint.onWall ? Vector3.up : Vector3.forward;
            Vector3 rightDir = wallLineJoint.onWall ? currentObj.transform.right : Vector3.right;
            switch (typestring)
            {
                case "up":
                    // up/right move along +z/+x and down/left along -z/-x (on a wall the axes
                    // above), so each move shrinks the gap on its own side by offset. The heights
                    // move along y.
                    currentObj.transform.position += upDir * offset;
                    break;
                case "down":
                    currentObj.transform.position -= upDir * offset;
                    break;
                case "left":
                    currentObj.transform.position -= rightDir * offset;
                    break;
                case "right":
                    currentObj.transform.position += rightDir * offset;
                    break;
                case "HeightUp":
                    currentObj.transform.position = new Vector3(currentObj.transform.position.x,
                        currentObj.transform.position.y + offset, currentObj.transform.position.z);
                    break;
                case "HeightDown":
                    currentObj.transform.position = new Vector3(currentObj.transform.position.x,
                        currentObj.transform.position.y - offset, currentObj.transform.position.z);
                    break;
                default:
                    break;
            }
            //赋值数据
            FurnitureInfo3D fur3D = currentXNT.GetComponent<FurnitureInfo3D>();

            // The moved transform is saved first. OnDragMoveEnd then resets showObjectBounds, the
            // buttons and the raycaster as after a drag, and refreshWallSize measures again from
            // the new position.
            CHouse3D_Drag.current.moveEndReflushData(fur3D,
                currentObj.transform, currentXNT, true);

            OnDragMoveEnd();

            refreshWallSize();
            // The drag arrow, when present, is placed again on the moved object.
            if (ShareMethods.shareMethods.my3DDragArrow != null)
            {
                ShareMethods.shareMethods.my3DDragArrow.setMyLocalPos();
            }


        }
    }


    /// <summary>
    /// Draws the length, width and height at the three edge centers stored by setPro3DSizePoint,
    /// each as a white-outlined black label. It uses GUI.Label, so it must run inside OnGUI, and
    /// setPro3DSizePoint must have set the centers first.
    /// </summary>
    private void showFurSize(int length, int width, int height)
    {
        GUI.skin = skin;
        Vector3 LengthV1 = GlobalObject.camera3D.WorldToScreenPoint(proLengthCenter);
        skin.label.normal.textColor = Color.white;
        GUI.Label(new Rect(LengthV1.x - labelWidth / 2 - 1, Screen.height - LengthV1.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", length));   //左上  
        GUI.Label(new Rect(LengthV1.x - labelWidth / 2 + 1, Screen.height - LengthV1.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", length));   //右下  
        GUI.Label(new Rect(LengthV1.x - labelWidth / 2 + 1, Screen.height - LengthV1.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", length));     //右上  
        GUI.Label(new Rect(LengthV1.x - labelWidth / 2 - 1, Screen.height - LengthV1.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", length));
        skin.label.normal.textColor = black;
        GUI.Label(new Rect(LengthV1.x - labelWidth / 2, Screen.height - LengthV1.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0} mm", length));

        Vector3 WidthV1 = GlobalObject.camera3D.WorldToScreenPoint(proWidthCenter);
        skin.label.normal.textColor = Color.white;
        GUI.Label(new Rect(WidthV1.x - labelWidth / 2 - 1, Screen.height - WidthV1.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", width));   //左上  
        GUI.Label(new Rect(WidthV1.x - labelWidth / 2 + 1, Screen.height - WidthV1.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", width));   //右下  
        GUI.Label(new Rect(WidthV1.x - labelWidth / 2 + 1, Screen.height - WidthV1.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", width));     //右上  
        GUI.Label(new Rect(WidthV1.x - labelWidth / 2 - 1, Screen.height - WidthV1.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", width));
        skin.label.normal.textColor = black;
        GUI.Label(new Rect(WidthV1.x - labelWidth / 2, Screen.height - WidthV1.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0} mm", width));

        Vector3 HeightV1 = GlobalObject.camera3D.WorldToScreenPoint(proHeightCenter);
        skin.label.normal.textColor = Color.white;
        GUI.Label(new Rect(HeightV1.x - labelWidth / 2 - 1, Screen.height - HeightV1.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", height));   //左上  
        GUI.Label(new Rect(HeightV1.x - labelWidth / 2 + 1, Screen.height - HeightV1.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", height));   //右下  
        GUI.Label(new Rect(HeightV1.x - labelWidth / 2 + 1, Screen.height - HeightV1.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", height));     //右上  
        GUI.Label(new Rect(HeightV1.x - labelWidth / 2 - 1, Screen.height - HeightV1.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", height));
        skin.label.normal.textColor = black;
        GUI.Label(new Rect(HeightV1.x - labelWidth / 2, Screen.height - HeightV1.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0} mm", height));
    }

    /// <summary>
    /// Unity creates MonoBehaviours itself and may run their constructors outside the main thread,
    /// so this must stay free of Unity API calls.
    /// </summary>
    public DrawWallSizeInfo()
    {
    }
    /// <summary>
    /// Turns the measured item's realSize into the eight world corners of its size box and the
    /// centers of one length edge, one width edge and one height edge. It works in the item's local
    /// frame through a helper child, so currentXNT's rotation and scale apply to the offsets.
    /// </summary>
    public void setPro3DSizePoint()
    {
        if (currentXNT != null && currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().myProGUID != null)
        {
            // The sizes stay 0 when none of the four records exists, which puts every corner at
            // the item's origin.
            float furlength = 0, furwidth = 0, furheight = 0;

            bool isChild = false;

            if (currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null)
            {
                RoomProductDto rpd = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                string[] size;

                size = rpd.realSize.Split('_');
                // Millimetres to metres: "1200_600_750" gives 1.2, 0.6 and 0.75. float.Parse
                // throws on a part that is not a number, and fewer than three parts throws on the
                // index.
                furlength = float.Parse(size[0]) / 1000;
                furwidth = float.Parse(size[1]) / 1000;
                furheight = float.Parse(size[2]) / 1000;
                // Items of these four sorts get a box that hangs below their origin, from local z
                // -height to 0, instead of one standing on it from 0 to height.
                if (currentXNT.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultDiaoDing || currentXNT.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultDiaoDengID || currentXNT.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultXiDingDengID
                    || currentXNT.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultLiang)
                {
                    isChild = true;
                }

            }
            else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto(false) != null)
            {
                string[] size;
                size = currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto(false).realSize.Split('_');
                furlength = float.Parse(size[0]) / 1000;
                furwidth = float.Parse(size[1]) / 1000;
                furheight = float.Parse(size[2]) / 1000;
            }
            else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto(false) != null)
            {
                string[] size;
                size = currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto(false).realSize.Split('_');
                furlength = float.Parse(size[0]) / 1000;
                furwidth = float.Parse(size[1]) / 1000;
                furheight = float.Parse(size[2]) / 1000;
            }
            else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto(false) != null)
            {
                string[] size;
                size = currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto(false).realSize.Split('_');
                furlength = float.Parse(size[0]) / 1000;
                furwidth = float.Parse(size[1]) / 1000;
                furheight = float.Parse(size[2]) / 1000;
            }

            // The helper sits at currentXNT's origin with no local rotation, so its localPosition
            // starts at zero. Each local offset set below then reads back as a world point through
            // currentXNT's transform.
            GameObject tempGobj = new GameObject();
            tempGobj.transform.position = currentXNT.transform.position;
            tempGobj.transform.parent = currentXNT.transform;
            tempGobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

            Vector3 proPoint1 = Vector3.zero;
            Vector3 proPoint2 = Vector3.zero;
            Vector3 proPoint3 = Vector3.zero;
            Vector3 proPoint4 = Vector3.zero;
            Vector3 proPoint5 = Vector3.zero;
            Vector3 proPoint6 = Vector3.zero;

            if (isChild)
            {
                // Base rectangle: local x spans the length and local y the width, here at local z
                // = -height.
                proPoint1 = new Vector3(tempGobj.transform.localPosition.x - furlength / 2, tempGobj.transform.localPosition.y - furwidth / 2, tempGobj.transform.localPosition.z - furheight);
                proPoint2 = new Vector3(tempGobj.transform.localPosition.x + furlength / 2, tempGobj.transform.localPosition.y - furwidth / 2, tempGobj.transform.localPosition.z - furheight);
                proPoint3 = new Vector3(tempGobj.transform.localPosition.x + furlength / 2, tempGobj.transform.localPosition.y + furwidth / 2, tempGobj.transform.localPosition.z - furheight);
                proPoint4 = new Vector3(tempGobj.transform.localPosition.x - furlength / 2, tempGobj.transform.localPosition.y + furwidth / 2, tempGobj.transform.localPosition.z - furheight);

                // proPoint5 and proPoint6 repeat corner 2, once at the base level and once a
                // height further along z.
                proPoint5 = new Vector3(tempGobj.transform.localPosition.x + furlength / 2, tempGobj.transform.localPosition.y - furwidth / 2, tempGobj.transform.localPosition.z - furheight);
                proPoint6 = new Vector3(tempGobj.transform.localPosition.x + furlength / 2, tempGobj.transform.localPosition.y - furwidth / 2, tempGobj.transform.localPosition.z);
            }
            else
            {
                proPoint1 = new Vector3(tempGobj.transform.localPosition.x - furlength / 2, tempGobj.transform.localPosition.y - furwidth / 2, tempGobj.transform.localPosition.z);
                proPoint2 = new Vector3(tempGobj.transform.localPosition.x + furlength / 2, tempGobj.transform.localPosition.y - furwidth / 2, tempGobj.transform.localPosition.z);
                proPoint3 = new Vector3(tempGobj.transform.localPosition.x + furlength / 2, tempGobj.transform.localPosition.y + furwidth / 2, tempGobj.transform.localPosition.z);
                proPoint4 = new Vector3(tempGobj.transform.localPosition.x - furlength / 2, tempGobj.transform.localPosition.y + furwidth / 2, tempGobj.transform.localPosition.z);

                proPoint5 = new Vector3(tempGobj.transform.localPosition.x + furlength / 2, tempGobj.transform.localPosition.y - furwidth / 2, tempGobj.transform.localPosition.z);
                proPoint6 = new Vector3(tempGobj.transform.localPosition.x + furlength / 2, tempGobj.transform.localPosition.y - furwidth / 2, tempGobj.transform.localPosition.z + furheight);

            }
            // Each corner is set as the helper's local position and read back as its world
            // position. P5 to P8 repeat P1 to P4 shifted by +height in local z.
            tempGobj.transform.localPosition = proPoint1;
            proP1Position = tempGobj.transform.position;
            tempGobj.transform.localPosition = proPoint2;
            proP2Position = tempGobj.transform.position;
            tempGobj.transform.localPosition = proPoint3;
            proP3Position = tempGobj.transform.position;
            tempGobj.transform.localPosition = proPoint4;
            proP4Position = tempGobj.transform.position;

            tempGobj.transform.localPosition = new Vector3(proPoint1.x, proPoint1.y, proPoint1.z + furheight);
            proP5Position = tempGobj.transform.position;
            tempGobj.transform.localPosition = new Vector3(proPoint2.x, proPoint2.y, proPoint2.z + furheight);
            proP6Position = tempGobj.transform.position;
            tempGobj.transform.localPosition = new Vector3(proPoint3.x, proPoint3.y, proPoint3.z + furheight);
            proP7Position = tempGobj.transform.position;
            tempGobj.transform.localPosition = new Vector3(proPoint4.x, proPoint4.y, proPoint4.z + furheight);
            proP8Position = tempGobj.transform.position;


            // GetCenterPoint returns a Vector2, so assigning it to localPosition sets local z to
            // 0. The length center lies between corners 1 and 2, and the width center between
            // corners 2 and 3.
            Vector2 CenterPoint = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(proPoint1, proPoint2);
            tempGobj.transform.localPosition = CenterPoint;
            proLengthCenter = tempGobj.transform.position;

            CenterPoint = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(proPoint2, proPoint3);
            tempGobj.transform.localPosition = CenterPoint;

            proWidthCenter = tempGobj.transform.position;

            // The height center is the world-space midpoint of P2 and P6, the edge that rises from
            // corner 2.
            proHeightCenter = Vector3.MoveTowards(proP2Position, proP6Position, Vector3.Distance(proP2Position, proP6Position) / 2);

            // Destroy takes effect at the end of the frame; OnPostRender calls this method every
            // frame while an item is selected, so one helper is created and freed per call.
            Destroy(tempGobj);
        }
    }

    /// <summary>
    /// Width factor for the quads of drawLine and drawWallSize. The half-width is lineWidth * 0.5 /
    /// Screen.width world units, so 180 on a 1920 pixel wide screen gives 0.046875.
    /// </summary>
    int lineWidth = 180;
    /// <summary>
    /// Unity calls OnPostRender on scripts attached to a camera after that camera renders, so this
    /// GL drawing happens only while the component sits on a camera. In order it draws the distance
    /// lines, the selection box, the loading box, the boDaXian box, the light box and the boxes of
    /// a group being added.
    /// </summary>
    void OnPostRender()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnPostRender  start");
        if (showObjectBounds && wallSizeLines.Count > 0)
            drawWallSize();
        if (currentXNT != null)
        {
            // The object recorded in the previous frame is passed back to setGroupObjsColor with
            // white before this frame decides again, so a record never lasts past one frame.
            if (lastDrawLine2DProductObj != null)
            {
                setGroupObjsColor(lastDrawLine2DProductObj, Color.white);
                lastDrawLine2DProductObj = null;

            }
            // A grouped item gets one box around all MeshColliders under the group's 3D node; an
            // ungrouped item uses its own bounds.
            HouseGroupProduct cHouseGroup = getFirstGroup(currentXNT);
            if (cHouseGroup != null)
            {
                if (lastDrawLine2DProductObj == null)
                {
                    lastDrawLine2DProductObj = currentXNT;
                }

                setGroupObjsColor(currentXNT, ShareMethods.shareMethods.currentClickGroupColor);
                GameObject shadowParent = GroupController.Instance.getGroupNodeObjIn3D(cHouseGroup.GUID);
                if (shadowParent != null)
                {
                    MeshCollider[] meshs = shadowParent.GetComponentsInChildren<MeshCollider>();
                    // The first non-null collider seeds min and max, which isMax marks, and later
                    // colliders widen them. With no MeshCollider all six values stay 0 and the box
                    // collapses onto the origin.
                    float minX = 0;
                    float minY = 0;
                    float minZ = 0;
                    float maxX = 0;
                    float maxY = 0;
                    float maxZ = 0;
                    bool isMax = true;
                    for (int i = 0; i < meshs.Length; i++)
                    {
                        if (meshs[i] == null)
                        {
                            continue;
                        }
                        MeshCollider m = meshs[i];

                        if (isMax)
                        {
                            isMax = false;
                            minX = m.bounds.min.x;
                            minY = m.bounds.min.y;
                            minZ = m.bounds.min.z;
                            maxX = m.bounds.max.x;
                            maxY = m.bounds.max.y;
                            maxZ = m.bounds.max.z;
                        }
                        else
                        {
                            if (minX > m.bounds.min.x)
                            {
                                minX = m.bounds.min.x;
                            }
                            if (minY > m.bounds.min.y)
                            {
                                minY = m.bounds.min.y;
                            }
                            if (minZ > m.bounds.min.z)
                            {
                                minZ = m.bounds.min.z;
                            }

                            if (maxX < m.bounds.max.x)
                            {
                                maxX = m.bounds.max.x;
                            }
                            if (maxY < m.bounds.max.y)
                            {
                                maxY = m.bounds.max.y;
                            }
                            if (maxZ < m.bounds.max.z)
                            {
                                maxZ = m.bounds.max.z;
                            }
                        }
                    }
                    // The box is only drawn when the group's realSize has at least two
                    // '_'-separated parts; the values themselves are not used here.
                    string[] valuestr = cHouseGroup.realSize.Split('_');
                    if (valuestr.Length >= 2)
                    {
                        drawLine(new Vector3(minX, minY, minZ), new Vector3(maxX, maxY, maxZ));
                    }
                }
            }
            else
            {
                Vector3 min = Vector3.zero;
                Vector3 max = Vector3.zero;
                // Items with these three tags are sized by their BoxCollider and all others by
                // their Renderer, so the tagged ones must have a BoxCollider and the rest a
                // Renderer.
                if (currentXNT.CompareTag("3DFloorMarkTag") || currentXNT.CompareTag("3DWallMarkTag") || currentXNT.CompareTag("3DBeamTag"))
                {
                    min = currentXNT.GetComponent<BoxCollider>().bounds.min;
                    max = currentXNT.GetComponent<BoxCollider>().bounds.max;
                }
                else
                {
                    min = currentXNT.GetComponent<Renderer>().bounds.min;
                    max = currentXNT.GetComponent<Renderer>().bounds.max;
                }
                // Ceiling partition floors get 0.1 extra on every side in x and z, so their box is
                // 0.2 wider and 0.2 deeper than the renderer bounds.
                if (currentXNT.CompareTag("CeilingPartitionFloor"))
                {
                    min -= new Vector3(0.1f, 0, 0.1f);
                    max += new Vector3(0.1f, 0, 0.1f);
                }
                drawLine(min, max);
                // Corners and edge centers are recomputed every frame while an item is selected.
                setPro3DSizePoint();
            }
        }
        if (LoadingBOX != null)
        {

            // With a loading box present, the record made for currentXNT just above is passed back
            // with white in the same frame and replaced by the loading box.
            if (lastDrawLine2DProductObj != null)
            {
                setGroupObjsColor(lastDrawLine2DProductObj, Color.white);
                lastDrawLine2DProductObj = null;
            }


            HouseGroupProduct cHouseGroup = getFirstGroup(LoadingBOX);
            Vector3 min = Vector3.zero;
            Vector3 max = Vector3.zero;
            min = LoadingBOX.GetComponent<BoxCollider>().bounds.min;
            max = LoadingBOX.GetComponent<BoxCollider>().bounds.max;
            drawLine(min, max);
            // setPro3DSizePoint measures currentXNT, not the loading box, and does nothing when
            // currentXNT is null.
            setPro3DSizePoint();
            if (lastDrawLine2DProductObj == null)
            {
                lastDrawLine2DProductObj = LoadingBOX;
            }
        }

        if (isBoDaXianDrawLine)
        {
            // The far corner's y is 0.05, so this box is a thin slab over the rectangle that
            // OnTapChooseBoDaXian computed.
            drawLine(boDaXianLeftDown, boDaXianRightUp);
        }
        // Only the first child of the selected light is measured, and that child must have a
        // BoxCollider.
        if (isLightDrawLine && CHouse3D.cHouse3D.curTapOneSelectLight != null && CHouse3D.cHouse3D.curTapOneSelectLight.transform != null)
        {
            Vector3 lightmin = Vector3.zero;
            Vector3 lightmax = Vector3.zero;
            lightmin = CHouse3D.cHouse3D.curTapOneSelectLight.transform.GetChild(0).GetComponent<BoxCollider>().bounds.min;
            lightmax = CHouse3D.cHouse3D.curTapOneSelectLight.transform.GetChild(0).GetComponent<BoxCollider>().bounds.max;
            drawLine(lightmin, lightmax);
        }

        // While a product group is being added in 3D, each member that has children is boxed
        // through the object getXNT returns for its first child; that object must have a Renderer.
        if (ShareMethods.is3D && ShareMethods.shareMethods.isAddProductGroup)
        {
            if (ShareMethods.shareMethods.currentGroupObjs3D != null && ShareMethods.shareMethods.currentGroupObjs3D.Count > 0)
            {
                foreach (GameObject cProductGroupObj in ShareMethods.shareMethods.currentGroupObjs3D)
                {
                    if (cProductGroupObj != null)
                    {
                        if (cProductGroupObj.transform.childCount > 0)
                        {
                            GameObject cProductGroupObj1 = CHouse3D_Drag.getXNT(cProductGroupObj.transform.GetChild(0).gameObject);
                            if (cProductGroupObj1 != null)
                            {
                                Vector3 lightmin = Vector3.zero;
                                Vector3 lightmax = Vector3.zero;
                                lightmin = cProductGroupObj1.GetComponent<Renderer>().bounds.min;
                                lightmax = cProductGroupObj1.GetComponent<Renderer>().bounds.max;
                                drawLine(lightmin, lightmax);
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnPostRender  end");
    }
    /// <summary>
    /// A lighter clear than OnTapChooseEnd: it drops currentXNT and the recorded object but keeps
    /// currentObj, the lines, the flags and the buttons.
    /// </summary>
    public void setCurrentXNTNull()
    {
        if (currentXNT != null)
        {
            HouseGroupProduct cGroup = getFirstGroup(currentXNT);
            if (cGroup != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setCurrentXNTNull");
                setGroupObjsColor(currentXNT, Color.white);
            }
            currentXNT = null;
            lastDrawLine2DProductObj = null;


        }
    }
    /// <summary>
    /// 获取floodfill算法里，第一个选中过的Group
    /// </summary>
    /// <param name="cObj"></param>
    /// <returns></returns>
    private HouseGroupProduct getFirstGroup(GameObject cObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getFirstGroup start");
        HouseGroupProduct cGroup = null;
        if (cObj != null)
        {
            // GetComponentInChildren lets cObj be the item itself or any parent of it.
            FurnitureInfo3D furComp = cObj.GetComponentInChildren<FurnitureInfo3D>();
            if (furComp != null && furComp.myProGUID != null)
            {
                RoomProductDto rpControll = ShareMethods.GetProductDataByGUID(furComp.myProGUID);
                HouseGroupProduct cHouseLeve1Group = null;
                if (rpControll != null)
                {
                    // The result is the second out value, the one OnDragMoveBegin keeps in
                    // cDragObjHouseGroupLeve1; the local named cHouseLeve1Group receives the first
                    // and is not returned. A missing object, component, GUID or product record
                    // gives null.
                    GroupController.Instance.GetProductInGroupAndLevel1Group(rpControll.gUID, out cHouseLeve1Group, out cGroup);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getFirstGroup end");
        return cGroup;
    }

    /// <summary>
    /// 根据Group，设置相应obj的高亮颜色
    /// </summary>
    /// <param name="cObj"></param>
    /// <param name="cColor"></param>
    private void setGroupObjsColor(GameObject cObj, Color cColor)
    {
    }

    /// <summary>
    /// Draws the 12 edges of the axis-aligned box with corners a and b as flat quads in world
    /// space, using matGreen. The list holds 24 points, one pair per edge: four bottom edges at y =
    /// a.y, four top edges at y = b.y and four vertical ones.
    /// </summary>
    void drawLine(Vector3 a, Vector3 b)
    {
        GL.PushMatrix();

        int step = 2;
        List<Vector3> targetList = new List<Vector3>();

        targetList.Add(new Vector3(a.x, a.y, a.z));
        targetList.Add(new Vector3(a.x, a.y, b.z));

        targetList.Add(new Vector3(a.x, a.y, b.z));
        targetList.Add(new Vector3(b.x, a.y, b.z));

        targetList.Add(new Vector3(b.x, a.y, b.z));
        targetList.Add(new Vector3(b.x, a.y, a.z));

        targetList.Add(new Vector3(b.x, a.y, a.z));
        targetList.Add(new Vector3(a.x, a.y, a.z));

        targetList.Add(new Vector3(a.x, b.y, a.z));
        targetList.Add(new Vector3(a.x, b.y, b.z));

        targetList.Add(new Vector3(a.x, b.y, b.z));
        targetList.Add(new Vector3(b.x, b.y, b.z));

        targetList.Add(new Vector3(b.x, b.y, b.z));
        targetList.Add(new Vector3(b.x, b.y, a.z));

        targetList.Add(new Vector3(b.x, b.y, a.z));
        targetList.Add(new Vector3(a.x, b.y, a.z));

        targetList.Add(new Vector3(a.x, a.y, a.z));
        targetList.Add(new Vector3(a.x, b.y, a.z));

        targetList.Add(new Vector3(a.x, a.y, b.z));
        targetList.Add(new Vector3(a.x, b.y, b.z));

        targetList.Add(new Vector3(b.x, a.y, b.z));
        targetList.Add(new Vector3(b.x, b.y, b.z));

        targetList.Add(new Vector3(b.x, a.y, a.z));
        targetList.Add(new Vector3(b.x, b.y, a.z));

        int count = targetList.Count;
        // Half quad width in world units, taken from the screen width as described at lineWidth; a
        // wider screen gives thinner lines.
        float w = 1.0f / Screen.width * lineWidth * 0.5f;
        matGreen.SetPass(0);

        GL.Begin(GL.QUADS);
        for (int i = 0; i < count / step; i++)
        {
            Vector3 offset;
            offset = new Vector3();
            // For an edge at constant y, the offset swaps x and z of the edge direction, so an
            // edge along z is widened along x and one along x is widened along z. For vertical
            // edges the y difference is moved into z, so they are widened along z.
            if (targetList[i * step].y == targetList[i * step + 1].y)
            {
                offset = (new Vector3(targetList[i * step].z, targetList[i * step].y, targetList[i * step].x) - new Vector3(targetList[i * step + 1].z, targetList[i * step + 1].y, targetList[i * step + 1].x)).normalized * w;
            }
            else
            {
                offset = (new Vector3(targetList[i * step].z, targetList[i * step].x, targetList[i * step].y) - new Vector3(targetList[i * step + 1].z, targetList[i * step + 1].x, targetList[i * step + 1].y)).normalized * w;
            }
            Vector3 start = new Vector3(targetList[i * step].x, targetList[i * step].y, targetList[i * step].z);
            Vector3 end = new Vector3(targetList[i * step + 1].x, targetList[i * step + 1].y, targetList[i * step + 1].z);

            // Vertices go around the quad as start minus, start plus, end plus, end minus. Each
            // quad has a single winding, so whether its back side shows depends on the material's
            // culling.
            GL.Vertex(start - offset);
            GL.Vertex(start + offset);
            GL.Vertex(end + offset);
            GL.Vertex(end - offset);
        }
        GL.End();

        GL.PopMatrix();
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    public void OnTapChooseLight()
    {
        isLightDrawLine = true;
    }

    public void OnTapChooseLightEnd()
    {
        isLightDrawLine = false;
    }

    //选中异形定做，嵌入式定做柜
    public void onTapChooseBegin(int fingerIndex, Vector2 fingerPos, GameObject hitGObj)
    {
        ShareMethods.shareMethods.AddLogStrMessage("onTapChooseBegin 1");
        // In locked 3D or 2D-and-3D scenes and in cloud-light mode the tap is ignored and the
        // selection stays as it is.
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }
        if (CHouse3D.cHouse3D.isSetCloudLight)
        {
            ShareMethods.shareMethods.AddLogStrMessage("onTapChooseBegin end");
            return;
        }
    
        // With no object passed in, a ray from the finger position picks one; the cast turns
        // fingerPos into a Vector3 with z = 0.
        if (hitGObj == null)
        {
            Vector3 hitPoint = Vector3.zero;
            OnTap3DSelectGameObject.Get3DHitGameObject((Vector3)fingerPos, out hitGObj, out hitPoint);
        }

        if (hitGObj != null)
        {

            // Plain furniture is always handled. Objects with the three 3DDefault tags are handled
            // only when both provider type fields of the current program equal 1.
            if (hitGObj.CompareTag("Furniture") || (ShareMethods.currentProgramData.basicsProviderType == 1 && ShareMethods.currentProgramData.ProviderType == 1 &&
                (hitGObj.CompareTag("3DDefaultYaKouTag") || hitGObj.CompareTag("3DDefaultWinTag") || hitGObj.CompareTag("3DDefaultDoorTag"))))
            {
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin Furniture");
                // A hit without FurnitureInfo3D in this branch changes nothing.
                if (hitGObj.GetComponent<FurnitureInfo3D>() != null)
                {
                    FurnitureInfo3D fur3D = hitGObj.GetComponent<FurnitureInfo3D>();

                    RoomProductDto rpControll = ShareMethods.GetProductDataByGUID(fur3D.myProGUID);
                    HouseGroupProduct cHouseLeve1Group = getFirstGroup(hitGObj);

                    // For a grouped item the group's 3D node becomes currentObj and moves as a
                    // whole, while the hit stays currentXNT and also serves as parentWall. This
                    // path has no toggle, no bounds list and no refresh.
                    if (cHouseLeve1Group != null)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin cHouseLeve1Group!=null");
                        GameObject groupParentObj = GroupController.Instance.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);

                        currentObj = groupParentObj;


                        //赋值当前点击对象
                        currentXNT = hitGObj;

                        parentWall = currentXNT;
                        ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin cHouseLeve1Group!=null end");

                        ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(true, currentObj, rpControll, null, cHouseLeve1Group);
                        DrawLineTo2D.current.currentDrawLine2DProductObj = ShareMethods.GetProductGObj(fur3D.myProGUID);
                        //重新赋值drawline对象到最新的组的obj，用以2d画组
                    }
                    else
                    {
                        // Single items split on CheckRoomProductIsPinHua: those items are their
                        // own moving object, and the rest move through their grandparent.
                        if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(rpControll))
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin is pinhua ");
                            // Tapping the object already selected deselects it. The test compares
                            // names, so another object with the same name also counts as the same.
                            if (currentObj != null && currentObj.name == hitGObj.name)
                            {
                                OnTapChooseEnd();
                                return;
                            }
                            //赋值当前点击对象
                            currentObj = hitGObj;
                            currentXNT = hitGObj;
                            //隐藏画出来的框框
                            isBoDaXianDrawLine = false;


                            // A MeshRenderer is added when missing, so the Renderer lookup below
                            // finds a component.
                            MeshRenderer mr = currentXNT.GetComponent<MeshRenderer>();
                            if (mr == null)
                            {
                                mr = currentXNT.AddComponent<MeshRenderer>();
                            }
                            furnitureBounds.Clear();
                            // furnitureBounds is reset to a single entry that spans the renderer's
                            // world bounds.
                            furnitureBounds.Add(new LineJoint(currentXNT.GetComponent<Renderer>().bounds.min, currentXNT.GetComponent<Renderer>().bounds.max));
                            showWallSize = true;
                        }
                        else
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont pinhua ");
                            // This path needs a grandparent; without one the tap ends the
                            // selection instead.
                            if (hitGObj.transform.parent == null || hitGObj.transform.parent.parent == null)
                            {
                                OnTapChooseEnd();
                                return;
                            }
                            // Only fingerIndex 1 toggles the item off when the same grandparent is
                            // tapped again; any other index selects it again.
                            if (fingerIndex == 1)
                            {
                                if (currentObj != null && currentObj.name == hitGObj.transform.parent.parent.name)
                                {
                                    OnTapChooseEnd();
                                    return;
                                }
                            }
                            ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont pinhua 1");
                            // The grandparent becomes the moving object, and the drag arrow opens
                            // on it without group data.
                            currentObj = hitGObj.transform.parent.parent.gameObject;
                            ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(true, currentObj, rpControll, null, null);
                            //赋值当前点击对象
                            currentXNT = hitGObj;

                            //判断是否隐藏画出来的框框
                            isBoDaXianDrawLine = false;

                            // By default the great-grandparent is the surface measured against, or
                            // null when there is none.
                            if (hitGObj.transform.parent != null && hitGObj.transform.parent.parent != null && hitGObj.transform.parent.parent.parent != null)
                            {
                                parentWall = hitGObj.transform.parent.parent.parent.gameObject;
                            }
                            else
                            {
                                parentWall = null;
                            }

                            ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont pinhua 2");
                            //如果父节点Tag时墙的父节点
                            if (hitGObj.transform.parent != null && hitGObj.transform.parent.parent != null && hitGObj.transform.parent.parent.parent != null && hitGObj.transform.parent.parent.parent.CompareTag("WallParent"))
                            {
                                // Under a WallParent, the child named WallMesh_A takes its place
                                // unless the name already contains WallMesh. That child must
                                // exist, since .gameObject is read on the Find result.
                                if (parentWall != null && !parentWall.name.Contains("WallMesh"))
                                {
                                    parentWall = parentWall.transform.Find("WallMesh_A").gameObject;
                                }
                            }

                            ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont pinhua 3");

                            // A product tied to a wall record overrides the hierarchy: that wall's
                            // WallMesh_A becomes parentWall when it can be found, and otherwise
                            // the value from above stays.
                            if (rpControll != null && rpControll.wallGUID != null && rpControll.wallGUID != string.Empty)
                            {
                                RoomWallDto rwdControll = ShareMethods.GetWallDataByGUID(rpControll.wallGUID);
                                if (rwdControll != null)
                                {
                                    GameObject go = ShareMethods.GetWall3DGObj(rwdControll);
                                    if (go != null)
                                    {
                                        Transform findT = go.transform.Find("WallMesh_A");
                                        if (findT != null)
                                        {
                                            parentWall = findT.gameObject;
                                        }
                                    }
                                }
                            }

                            ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont pinhua 4");

                            MeshRenderer mr = currentXNT.GetComponent<MeshRenderer>();
                            if (mr == null)
                            {
                                mr = currentXNT.AddComponent<MeshRenderer>();
                            }
                            furnitureBounds.Clear();
                            furnitureBounds.Add(new LineJoint(currentXNT.GetComponent<Renderer>().bounds.min, currentXNT.GetComponent<Renderer>().bounds.max));
                            showWallSize = true;

                            if (currentXNT.GetComponent<BoxCollider>() != null)
                            {
                                currentXNT.GetComponent<BoxCollider>().enabled = true;
                            }
                            ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont pinhua 5");
                            // Custom cabinets show the distance lines and buttons at once; for any
                            // other product every button under MarginInputParent is hidden.
                            if (rpControll != null && rpControll.checkCustomCabinet())
                            {
                                showObjectBounds = true;
                            }
                            else
                            {
                                // 清空，以前创建的不合时宜的UI元素
                                for (int t = 0; t < MarginInputParent.childCount; t++)
                                {
                                    MarginInputParent.GetChild(t).gameObject.SetActive(false);
                                }
                            }
                            ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont pinhua 6");
                            // Runs last, after currentObj, currentXNT and parentWall are all set,
                            // because refreshWallSize returns early if any of them is null.
                            refreshWallSize();
                        }
                    }
                }
            }
            else if (hitGObj.transform.CompareTag("CustomImage"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin CustomImage 111");
                if (currentObj != null && currentObj.name == hitGObj.transform.name)
                {
                    OnTapChooseEnd();
                    return;
                }

                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin CustomImage 222");
                //赋值当前点击对象
                currentObj = hitGObj;
                currentXNT = hitGObj;
                //隐藏画出来的框框
                isBoDaXianDrawLine = false;

                MeshRenderer mr = currentXNT.GetComponent<MeshRenderer>();
                if (mr == null)
                {
                    mr = currentXNT.AddComponent<MeshRenderer>();
                }
                furnitureBounds.Clear();
                furnitureBounds.Add(new LineJoint(currentXNT.GetComponent<Renderer>().bounds.min, currentXNT.GetComponent<Renderer>().bounds.max));
                showWallSize = true;

                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin CustomImage end");

            }
            else
            {
                // A hit on any other object drops currentXNT and the recorded object but leaves
                // currentObj, the lines and the flags; the full reset is OnTapChooseEnd.
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin else");
                HouseGroupProduct cGroup = getFirstGroup(currentXNT);
                if (cGroup != null)
                {
                    setGroupObjsColor(currentXNT, Color.white);
                }
                currentXNT = null;
                lastDrawLine2DProductObj = null;
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin else end");
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont hit");
            // The same partial clear happens when the tap hit nothing.
            if (currentXNT != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin currentXNT != null");
                HouseGroupProduct cGroup = getFirstGroup(currentXNT);
                if (cGroup != null)
                {
                    setGroupObjsColor(currentXNT, Color.white);
                }
                currentXNT = null;
                lastDrawLine2DProductObj = null;
            }
            ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont hit end");
        }

        ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose end");
        ShareMethods.shareMethods.AddLogStrMessage("onTapChooseBegin end");
    }
    /// <summary>
    /// Selects a boDaXian object. Tapping the current object again, matched by name, ends the
    /// selection; otherwise the previous selection is always cleared first. cBoObj must not be null
    /// and must carry FurnitureInfo3D.
    /// </summary>
    public void OnTapChooseBoDaXian(int fingerIndex, GameObject cBoObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseBoDaXian start");
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseBoDaXian 1");

        if (CHouse3D.cHouse3D.isSetCloudLight)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseBoDaXian 2");
            return;
        }

        if (currentObj != null && currentObj.name == cBoObj.transform.name)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseBoDaXian 3");
            OnTapChooseEnd();
            return;
        }
        // Clearing first means both branches below start from a null currentXNT; a null
        // boDaXianDto leaves nothing selected.
        OnTapChooseEnd();
        BoDaXianDto boDaXianDto = cBoObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
        if (boDaXianDto != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseBoDaXian 4");
            currentObj = cBoObj.transform.gameObject;
            // A boDaXianFenQu object is measured from its point list. Its plan bounding rectangle,
            // with plan y as world z, fills furnitureBounds 1 high and the drawn box 0.05 high.
            // currentXNT stays null, so OnPostRender draws only this box and OnTapChooseEnd takes
            // its short path.
            if (cBoObj.CompareTag("boDaXianFenQu"))
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseBoDaXian boDaXianFenQu");
                List<Vector2> allVec = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointsVec(boDaXianDto.BoDaXianPoints, true);
                Vector2 leftDown = new Vector2();
                Vector2 rightUp = new Vector2();
                ShareMethods.getLeftDownAndRightUpPoint(allVec, out leftDown, out rightUp);

                furnitureBounds.Clear();
                furnitureBounds.Add(new LineJoint(new Vector3(leftDown.x, 0, leftDown.y), new Vector3(rightUp.x, 1, rightUp.y)));
                showWallSize = true;

                isBoDaXianDrawLine = true;
                parentWall = GlobalObject.boDaXianParent;

                boDaXianLeftDown = new Vector3(leftDown.x, 0, leftDown.y);
                boDaXianRightUp = new Vector3(rightUp.x, 0.05f, rightUp.y);
            }
            else
            {
                // Any other boDaXian object becomes currentXNT, so OnPostRender boxes it like a
                // selected item; parentWall and the lines are not touched here.
                currentXNT = cBoObj.transform.gameObject;
            }


        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseBoDaXian end");
    }

    /// <summary>
    /// Makes cBoObj both the moving and the measured object. Only a real tap (istap) on the current
    /// object toggles it off; with istap false the same object is cleared and selected again.
    /// </summary>
    public void OnTapChooseCeilingPartition(int fingerIndex, GameObject cBoObj, bool istap)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseCeilingPartition start");
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }
        if (CHouse3D.cHouse3D.isSetCloudLight)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseCeilingPartition return 1");
            return;
        }

        if (currentObj != null && currentObj.name == cBoObj.transform.name && istap)
        {
            OnTapChooseEnd();
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseCeilingPartition return 2");
            return;
        }
        OnTapChooseEnd();

        if (cBoObj != null)
        {
            currentObj = cBoObj.transform.gameObject;
            currentXNT = cBoObj.transform.gameObject;

        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseCeilingPartition end");
    }

    /// <summary>
    /// Decides whether a drag starting on hitGObj drags the current selection, and only then sets
    /// showObjectBounds and showWallSize so that OnDragMoveUpDate refreshes the distances. Nothing
    /// happens without a selection or in a locked scene.
    /// </summary>
    public void OnDragMoveBegin(int fingerIndex, Vector2 fingerPos, GameObject hitGObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin start");
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D || currentXNT == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin 1");
        if (CHouse3D.cHouse3D.isSetCloudLight)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin 2");
            // In cloud-light mode only showObjectBounds is set, and the group fields keep their
            // old values.
            showObjectBounds = true;
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin 3");
            // Cleared before each lookup, so a drag on anything other than a grouped product
            // carries no group over from the previous drag.
            cDragObjHouseGroup = null;
            cDragObjHouseGroupLeve1 = null;
            if (hitGObj != null)
            {

                if (hitGObj.CompareTag("Furniture"))
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin 4");
                    FurnitureInfo3D fur3D = hitGObj.GetComponent<FurnitureInfo3D>();
                    RoomProductDto rpControll = null;
                    if (fur3D != null)
                    {
                        rpControll = ShareMethods.GetProductDataByGUID(fur3D.myProGUID);
                    }
                    if (rpControll != null)
                    {
                        // The first out value goes to cDragObjHouseGroup and the second to
                        // cDragObjHouseGroupLeve1, the same second value that getFirstGroup
                        // returns.
                        GroupController.Instance.GetProductInGroupAndLevel1Group(rpControll.gUID, out cDragObjHouseGroup, out cDragObjHouseGroupLeve1);
                    }

                    if (cDragObjHouseGroupLeve1 != null)
                    {
                        if (currentObj != null)
                        {
                            // The drag counts as a drag of the selection when currentObj's name
                            // equals the group's GUID.
                            if (currentObj.name == cDragObjHouseGroupLeve1.GUID)
                            {
                                showObjectBounds = true;
                                showWallSize = true;
                            }
                        }

                    }
                    else if (rpControll != null)
                    {
                        if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(rpControll))
                        {
                            if (currentObj != null)
                            {
                                if (currentObj.name == hitGObj.transform.name)
                                {
                                    showObjectBounds = true;
                                    showWallSize = true;
                                }
                            }
                        }
                        else
                        {
                            if (currentObj != null)
                            {
                                if (hitGObj.transform.parent != null && hitGObj.transform.parent.parent != null)
                                {
                                    if (currentObj.name == hitGObj.transform.parent.parent.name)
                                    {
                                        showObjectBounds = true;
                                        showWallSize = true;
                                    }
                                    else
                                    {
                                        // If currentObj is itself named furniture_xnt, compared
                                        // case-insensitively, and its grandparent has the same
                                        // name as the hit's grandparent, the selection moves up to
                                        // that grandparent so the drag moves the whole item.
                                        // currentObj needs a grandparent here.
                                        if (currentObj.name.ToLower() == "furniture_xnt")
                                        {
                                            if (hitGObj.transform.parent != null && hitGObj.transform.parent.parent != null)
                                            {
                                                if (currentObj.transform.parent.parent.name == hitGObj.transform.parent.parent.name)
                                                {
                                                    showObjectBounds = true;
                                                    showWallSize = true;
                                                    currentObj = currentObj.transform.parent.parent.gameObject;
                                                }
                                            }
                                        }


                                    }
                                }

                            }
                        }


                    }


                }
                else if (hitGObj.CompareTag("boDaXian") || hitGObj.CompareTag("boDaXianFenQu"))
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin 5");
                    if (currentObj != null)
                    {
                        if (currentObj.name == hitGObj.transform.name)
                        {
                            showObjectBounds = true;
                            showWallSize = true;
                        }
                    }
                }
                else if (hitGObj.CompareTag("CustomImage"))
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin 6");
                    if (currentObj != null)
                    {
                        if (currentObj.name == hitGObj.transform.name)
                        {
                            showObjectBounds = true;
                            showWallSize = true;
                        }
                    }
                }

                // Buttons stop receiving raycasts for the rest of the drag, and OnDragMoveEnd
                // turns them back on. This happens only when hitGObj is not null.
                if (MarginInputParent.GetComponent<GraphicRaycaster>() != null)
                {
                    MarginInputParent.GetComponent<GraphicRaycaster>().enabled = false;
                }


            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin end");
    }

    /// <summary>
    /// Called while a drag goes on. It recomputes the distance lines on each call, but only after
    /// OnDragMoveBegin has set both flags; fingerPos is handed on only in the boDaXian case.
    /// </summary>
    public void OnDragMoveUpDate(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate start");
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate 1");
        if (showWallSize && showObjectBounds)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate 2");
            if (currentObj != null)
            {
                // The group test comes first, so a group drag refreshes whatever tag currentObj
                // carries.
                if (cDragObjHouseGroupLeve1 != null)
                {
                    refreshWallSize();
                }
                else if (currentObj.CompareTag("Furniture"))
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate Furniture");
                    refreshWallSize();
                }
                else if (currentObj.CompareTag("CustomImage"))
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate CustomImage");
                    refreshWallSize();
                }
                else if (currentObj.CompareTag("boDaXian"))
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate boDaXian");
                    // Only objects tagged boDaXian use this refresh; boDaXianFenQu selections
                    // match none of these branches.
                    refreshWallSizeOfBoDaXian(fingerPos);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate end");
    }

    /// <summary>
    /// Restores the resting state after a drag or an input edit. Custom cabinets keep
    /// showObjectBounds on, while anything else turns it off and hides every button. The button
    /// raycaster is always turned back on.
    /// </summary>
    public void OnDragMoveEnd()
    {
        ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveEnd end");
        if (currentXNT != null && currentXNT.GetComponent<FurnitureInfo3D>() != null
            && currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null)
        {
            RoomProductDto rps = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto();
            if (rps.checkCustomCabinet())
            {
                showObjectBounds = true;
            }
            else
            {
                showObjectBounds = false;

                // 清空，以前创建的不合时宜的UI元素
                for (int t = 0; t < MarginInputParent.childCount; t++)
                {
                    MarginInputParent.GetChild(t).gameObject.SetActive(false);
                }
            }

        }
        else
        {
            showObjectBounds = false;

            // 清空，以前创建的不合时宜的UI元素
            for (int t = 0; t < MarginInputParent.childCount; t++)
            {
                MarginInputParent.GetChild(t).gameObject.SetActive(false);
            }
        }

        if (MarginInputParent.GetComponent<GraphicRaycaster>() != null)
        {
            MarginInputParent.GetComponent<GraphicRaycaster>().enabled = true;
        }
    }

    /// <summary>
    /// Clears the whole selection: highlight, lines, buttons, number panel, drag arrow and
    /// isBoDaXianDrawLine. Camera orbit and rotation are turned back on. With no currentXNT (a
    /// floor-border area), it only drops currentObj and the area's box.
    /// </summary>
    public void OnTapChooseEnd()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("void OnTapChooseEnd ");
        if (currentXNT == null)
        {
            // The short path leaves the lines, buttons, number panel, drag arrow and camera
            // settings as they are.
            if (current.currentObj != null)
            {
                current.currentObj = null;
            }
            isBoDaXianDrawLine = false;

            return;
        }
        HouseGroupProduct cGroup = getFirstGroup(currentXNT);
        if (cGroup != null)
        {
            setGroupObjsColor(currentXNT, Color.white);
        }

        showWallSize = false;
        // Clearing wallSizeLines and the two flags stops both OnGUI and drawWallSize from showing
        // distances from the next frame on.
        wallSizeLines.Clear();
        furnitureBounds.Clear();
        showObjectBounds = false;
        // 清空，以前创建的不合时宜的UI元素
        for (int t = 0; t < MarginInputParent.childCount; t++)
        {
            MarginInputParent.GetChild(t).gameObject.SetActive(false);
        }

        if (InputNumberPanel.Instance.gameObject.activeSelf)
        {
            InputNumberPanel.Instance.Close(false);
        }

        currentObj = null;
        currentXNT = null;
        lastDrawLine2DProductObj = null;
        isBoDaXianDrawLine = false;
        ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(false, null, null, null, null);
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("void OnTapChooseEnd end");
    }


    /// <summary>
    /// Builds the four side distances for an object tagged boDaXian. Rays along the world axes,
    /// starting from the middle of its wall segment at height 1, find the nearest wall in each
    /// direction.
    /// </summary>
    private void refreshWallSizeOfBoDaXian(Vector2 fingerPos)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshWallSizeOfBoDaXian start");
        FurnitureInfo3D fur = currentObj.GetComponent<FurnitureInfo3D>();
        // The wall record is found through currentObj's name, and its two end points give the
        // segment; their plan midpoint divided by exceptNum gives world x and z. Ends at (0, 0)
        // and (2000, 0) give a center of (1000, 0) / exceptNum.
        BoDaXianWallDto boDaXianWallDto = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianWallDto(currentObj.name, fur.boDaXianDto);
        BoDaXianPointDto beginPoint = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(boDaXianWallDto.BeginPointGUID, fur.boDaXianDto);
        BoDaXianPointDto endPoint = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(boDaXianWallDto.EndPointGUID, fur.boDaXianDto);
        Vector2 center = new Vector2((float)(beginPoint.X + endPoint.X) / 2 / ShareMethods.exceptNum, (float)(beginPoint.Y + endPoint.Y) / 2 / ShareMethods.exceptNum);

        wallLineJoint.onWall = false;
        wallSizeLines.Clear();

        LineJoint up = null;
        LineJoint down = null;
        LineJoint left = null;
        LineJoint right = null;
        Vector3 mousePos = Vector3.zero;
        // size is the world-axis bounds size of the collider, yet below it is applied along
        // tempTransform's rotated axes.
        Vector3 size = currentObj.GetComponent<Collider>().bounds.size;
        Bounds b = currentObj.GetComponent<Renderer>().bounds;

        Transform tempTransform = CHouse3D_Drag.tmpTransform.transform;
        tempTransform.position = new Vector3(center.x, 1, center.y);
        tempTransform.rotation = currentObj.transform.rotation;

        mousePos = new Vector3(center.x, 1, center.y);

        tempTransform.position = mousePos;
        // Ray normalises its direction, and RaycastAll without a distance casts without limit, so
        // the factor 100 does not bound the search.
        RaycastHit tempUp = raycastWall(mousePos, Vector3.forward * 100);
        RaycastHit tempDown = raycastWall(mousePos, Vector3.back * 100);
        RaycastHit tempLeft = raycastWall(mousePos, Vector3.left * 100);
        RaycastHit tempRight = raycastWall(mousePos, Vector3.right * 100);


        Transform upT = tempUp.transform;
        Transform downT = tempDown.transform;
        Transform leftT = tempLeft.transform;
        Transform rightT = tempRight.transform;

        // A side with no wall hit gets a false flag and an end point of (0, 0, 0), the point of a
        // default RaycastHit.
        this.IsUp = upT != null ? true : false;
        this.IsDown = downT != null ? true : false;
        this.IsRight = rightT != null ? true : false;
        this.IsLeft = leftT != null ? true : false;

        // Each line starts at the object's side, half the size out along tempTransform's axes, and
        // ends where that side's ray met a wall.
        up = new LineJoint(tempTransform.position + tempTransform.TransformDirection(0, 0, size.z / 2), tempUp.point, IsUp);

        down = new LineJoint(tempTransform.position + tempTransform.TransformDirection(0, 0, -size.z / 2), tempDown.point, IsDown);

        left = new LineJoint(tempTransform.position + tempTransform.TransformDirection(-size.x / 2, 0, 0), tempLeft.point, IsLeft);

        right = new LineJoint(tempTransform.position + tempTransform.TransformDirection(size.x / 2, 0, 0), tempRight.point, IsRight);


        // The results go into the shared wallLineJoint members, the same objects OnGUI compares
        // its entries with.
        wallLineJoint.up.setValue(up);
        wallLineJoint.down.setValue(down);
        wallLineJoint.left.setValue(left);
        wallLineJoint.right.setValue(right);
        // A border edge has no height lines; those of an earlier selection are not drawn.
        wallLineJoint.HeightUp.showLabel = false;
        wallLineJoint.HeightDown.showLabel = false;

        wallSizeLines.Add(wallLineJoint.up);
        wallSizeLines.Add(wallLineJoint.down);
        wallSizeLines.Add(wallLineJoint.left);
        wallSizeLines.Add(wallLineJoint.right);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshWallSizeOfBoDaXian end");
    }

    /// <summary>
    /// Rebuilds the six distance lines of the selected item in one of three ways. If parentWall is
    /// tagged Wall, the item is measured against the corner points of that wall mesh. A product
    /// with an onZhuZiGUID is measured against that object's mesh points. Anything else is measured
    /// across the room plan with CalculateIntersectionPoint, and custom cabinets also get distances
    /// to ceiling and floor.
    /// </summary>
    public void refreshWallSize()
    {
        ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize start");
        // Needs currentXNT, currentObj and parentWall; if any is missing, the previous lines stay
        // as they are.
        if (currentXNT == null || currentObj == null || parentWall == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 1");
        // Cleared before the later early returns, so a return further down leaves no lines while
        // wallLineJoint keeps its old values.
        wallSizeLines.Clear();

        // CHouse3D_Drag's tmpTransform is borrowed as a movable frame and is placed and rotated
        // like the item here.
        Transform tempTransform = CHouse3D_Drag.tmpTransform.transform;
        tempTransform.rotation = currentObj.transform.rotation;

        {

            ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 2");
            Transform t;


            t = parentWall.transform;
            Ray ray;
            tempTransform.rotation = currentObj.transform.rotation;
            // Default size is the world-axis bounds size of currentXNT's collider.
            Vector3 size = currentXNT.GetComponent<Collider>().bounds.size;

            //设置一个临时用标示判断，因为我们是操作父节点children.如果是group大小，是已经特殊调整过摆放的，所以取realsize
            bool tempIsGroup = false;
            // A group drag uses the group's realSize instead: part 0 over exceptNum for x, part 1
            // over exceptNum for z, and 0 for height.
            if (cDragObjHouseGroupLeve1 != null)
            {
                string[] rsizelist = cDragObjHouseGroupLeve1.realSize.Split('_');
                size = new Vector3(float.Parse(rsizelist[0]) / ShareMethods.exceptNum, 0, float.Parse(rsizelist[1]) / ShareMethods.exceptNum);
                tempIsGroup = true;
            }

            // Every case starts from the center of the renderer bounds.
            Bounds b = currentXNT.GetComponent<Renderer>().bounds;
            tempTransform.position = b.center;

            Vector3 mousePos = Vector3.zero;
            LineJoint up = null;
            LineJoint down = null;
            LineJoint left = null;
            LineJoint right = null;
            LineJoint HeightUp = null;
            LineJoint HeightDown = null;
            if (t.CompareTag("Wall"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 2 111");
                // shulJian is how far along tempTransform's local z the lines start off the wall:
                // 0.001 for products and 0.1 for windows, doors and holes.
                float shulJian = 0.001f;
                if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null)
                {
                    string[] rsize = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto().realSize.Split('_');
                    // realSize in mm, "length_width_height", is reordered into (length, height,
                    // width) in metres, so size.x spans local x and size.y the height:
                    // "800_20_600" gives (0.8, 0.6, 0.02).
                    size = new Vector3(float.Parse(rsize[0]) / 1000, float.Parse(rsize[2]) / 1000, float.Parse(rsize[1]) / 1000);
                }
                else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto(false) != null)
                {
                    shulJian = 0.1f;
                    string[] rsize = currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto(false).realSize.Split('_');
                    size = new Vector3(float.Parse(rsize[0]) / 1000, float.Parse(rsize[2]) / 1000, float.Parse(rsize[1]) / 1000);
                }
                else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto(false) != null)
                {
                    shulJian = 0.1f;
                    string[] rsize = currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto(false).realSize.Split('_');
                    size = new Vector3(float.Parse(rsize[0]) / 1000, float.Parse(rsize[2]) / 1000, float.Parse(rsize[1]) / 1000);
                }
                else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto(false) != null)
                {
                    shulJian = 0.1f;
                    string[] rsize = currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto(false).realSize.Split('_');
                    size = new Vector3(float.Parse(rsize[0]) / 1000, float.Parse(rsize[2]) / 1000, float.Parse(rsize[1]) / 1000);
                }

                ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 2 222");
                WallMeshInfo wallMeshInfo = t.GetComponent<WallMeshInfo>();
                // Without WallMeshInfo the method stops here, with the lines already cleared.
                if (wallMeshInfo == null)
                {
                    return;
                }
                wallLineJoint.onWall = true;

                mousePos = b.center;

                // The ray runs from the bounds center along the item's local back direction, and
                // the first hit in the array that is parentWall moves the start onto the wall
                // face. If no hit matches, the start stays at the center.
                ray = new Ray(mousePos, tempTransform.TransformDirection(Vector3.back * 100));
                tempTransform.position = mousePos;
                if (parentWall != null)
                {
                    RaycastHit[] hits = Physics.RaycastAll(ray);
                    for (int b1 = 0; b1 < hits.Length; b1++)
                    {
                        if (hits[b1].transform == parentWall.transform)
                        {
                            mousePos = hits[b1].point;
                            tempTransform.position = mousePos;
                            break;
                        }
                    }
                }

                Vector3 next = Vector3.zero;
                Vector3 prev = Vector3.zero;
                Vector3 next1 = Vector3.zero;
                Vector3 prev1 = Vector3.zero;
                // The wall mesh must list exactly four points; otherwise all four stay zero and
                // the lines end at the origin's x and z or at height 0.
                if (wallMeshInfo.points.Count == 4)
                {
                    next = wallMeshInfo.points[1];
                    prev = wallMeshInfo.points[0];
                    next1 = wallMeshInfo.points[2];
                    prev1 = wallMeshInfo.points[3];
                }
                ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 2 333");
                // Start points lie half the height above and below the wall hit point, shulJian
                // off the face toward the side the ray came from.
                Vector3 changeUpPos = tempTransform.position + tempTransform.TransformDirection(0, size.y / 2, shulJian);
                Vector3 changeDownPos = tempTransform.position + tempTransform.TransformDirection(0, -size.y / 2, shulJian);

                // up ends straight above at the height of points[0] and down straight below at the
                // height of points[2]. Take an upright item hit at y 1.2 with height 0.8,
                // points[0].y 2.8 and points[2].y 0: up runs from 1.6 to 2.8 (1.2) and down from
                // 0.8 to 0 (0.8). left ends at points[1] and right at points[0], at the start's
                // height.
                up = new LineJoint(changeUpPos, new Vector3(changeUpPos.x, prev.y, changeUpPos.z), true);

                down = new LineJoint(changeDownPos, new Vector3(changeDownPos.x, next1.y, changeDownPos.z), true);

                left = new LineJoint(tempTransform.position + tempTransform.TransformDirection(-size.x / 2, 0, shulJian), new Vector3(next.x, mousePos.y, next.z), true);
                right = new LineJoint(tempTransform.position + tempTransform.TransformDirection(size.x / 2, 0, shulJian), new Vector3(prev.x, mousePos.y, prev.z), true);
            }
            else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null
                && currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto().onZhuZiGUID != null
                && currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto().onZhuZiGUID.Length > 5

                )
            {
                // Products on a ZhuZi object use the same construction as the wall case, but from
                // the bounds center without a ray cast and with points from GetZhuZiMeshV3s, which
                // must return at least four.
                ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 3");

                RoomProductDto rpd = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                float shulJian = 0.001f;
                string[] rsize = rpd.realSize.Split('_');
                size = new Vector3(float.Parse(rsize[0]) / 1000, float.Parse(rsize[2]) / 1000, float.Parse(rsize[1]) / 1000);

                GameObject tempZhuzi = ShareMethods.shareMethods.GetOnZhuZiMeshGObj(rpd);
                // With no ZhuZi object found the method stops, with the lines already cleared.
                if (tempZhuzi == null)
                {
                    return;
                }

                wallLineJoint.onWall = true;

                mousePos = b.center;

                ray = new Ray(mousePos, mousePos + tempTransform.TransformDirection(Vector3.back * 100));
                tempTransform.position = mousePos;

                Vector3 next = Vector3.zero;
                Vector3 prev = Vector3.zero;
                Vector3 next1 = Vector3.zero;
                Vector3 prev1 = Vector3.zero;


                List<Vector3> temp1V3 = ShareMethods.shareMethods.GetZhuZiMeshV3s(tempZhuzi);
                ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 3 111");
                // Here up ends at the height of entry [2], down at the height of [0], left at [1]
                // and right at [2].
                next = temp1V3[1];
                prev = temp1V3[2];
                next1 = temp1V3[0];
                prev1 = temp1V3[3];

                Vector3 changeUpPos = tempTransform.position + tempTransform.TransformDirection(0, size.y / 2, shulJian);
                Vector3 changeDownPos = tempTransform.position + tempTransform.TransformDirection(0, -size.y / 2, shulJian);

                up = new LineJoint(changeUpPos, new Vector3(changeUpPos.x, prev.y, changeUpPos.z), true);

                down = new LineJoint(changeDownPos, new Vector3(changeDownPos.x, next1.y, changeDownPos.z), true);

                left = new LineJoint(tempTransform.position + tempTransform.TransformDirection(-size.x / 2, 0, shulJian), new Vector3(next.x, mousePos.y, next.z), true);
                right = new LineJoint(tempTransform.position + tempTransform.TransformDirection(size.x / 2, 0, shulJian), new Vector3(prev.x, mousePos.y, prev.z), true);

            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 4");
                // Room-plan case: onWall is false, so EndEditChangePos moves the item along world
                // z and x.
                wallLineJoint.onWall = false;
                mousePos = currentObj.transform.position;
                // The start height is moved 0.1 down when parentWall is tagged "Celling" and 0.02
                // up otherwise.
                mousePos.y = t.CompareTag("Celling") ? mousePos.y - 0.1f : mousePos.y + 0.02f;

                GameObject unrotated = null;
                // For a group drag a new helper with no local rotation, under the same parent and
                // at the same local position, is used instead of tempTransform; it is destroyed
                // once the side lines are built.
                if (tempIsGroup)
                {
                    unrotated = new GameObject();
                    unrotated.transform.parent = tempTransform.parent;
                    unrotated.transform.localPosition = tempTransform.localPosition;
                    unrotated.transform.localEulerAngles = new Vector3(0, 0, 0);
                    tempTransform = unrotated.transform;
                }


                tempTransform.position = mousePos;
                // Plan coordinates of the start: local x and z times exceptNum become plan x and
                // y. The four plan rays reach 10000 plan units in each direction.
                Vector3 mousePos1 = new Vector3(tempTransform.transform.localPosition.x * ShareMethods.exceptNum, tempTransform.transform.localPosition.z * ShareMethods.exceptNum, 0);
                Vector3 up1 = mousePos1 + new Vector3(0, 10000, 0);
                Vector3 down1 = mousePos1 + new Vector3(0, -10000, 0);
                Vector3 left1 = mousePos1 + new Vector3(-10000, 0, 0);
                Vector3 right1 = mousePos1 + new Vector3(10000, 0, 0);

                // size is converted to plan units here and back to world units in tempSize1, so
                // tempSize1 equals the original size.
                size = size * ShareMethods.exceptNum;


                // Lines run at the start height; for custom cabinets the item's height is added,
                // which raises them by size.y.
                float objHeight = tempTransform.position.y;
                RoomProductDto aimRpd = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                if (aimRpd != null && aimRpd.checkCustomCabinet())
                {
                    objHeight = objHeight + size.y / ShareMethods.exceptNum;
                }
                Vector3 tempSize1 = size / ShareMethods.exceptNum;
                // Side points lie half the size out along world z and x, whatever the item's
                // rotation.
                Vector3 upPos = new Vector3(tempTransform.position.x, objHeight, tempTransform.position.z + tempSize1.z / 2);
                Vector3 downPos = new Vector3(tempTransform.position.x, objHeight, tempTransform.position.z - tempSize1.z / 2);
                Vector3 leftPos = new Vector3(tempTransform.position.x - tempSize1.x / 2, objHeight, tempTransform.position.z);
                Vector3 rightPos = new Vector3(tempTransform.position.x + tempSize1.x / 2, objHeight, tempTransform.position.z);

                ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 4 111");
                // Each ray is cut at the nearest suitable wall of the room whose GUID is
                // ShareMethods.currentClickRoomGUID, then at facing products; the results come
                // back as world x and z.
                RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                up1 = CalculateIntersectionPoint(mousePos1, up1, roomDto, "up");
                down1 = CalculateIntersectionPoint(mousePos1, down1, roomDto, "down");
                left1 = CalculateIntersectionPoint(mousePos1, left1, roomDto, "left");
                right1 = CalculateIntersectionPoint(mousePos1, right1, roomDto, "right");
                //赋值墙状态
                IsUp = ((upPos.z <= up1.z && upPos.z >= down1.z) ? true : false);
                // A side counts only when its edge lies between the two opposite hits, ends
                // included. With the down hit at z -1 and the up hit at 2.0, an up edge at 1.5
                // passes and one at 2.2 does not; left and right use x in the same way.
                IsDown = ((downPos.z >= down1.z && downPos.z <= up1.z) ? true : false);
                IsLeft = ((leftPos.x >= left1.x && leftPos.x <= right1.x) ? true : false);
                IsRight = ((rightPos.x <= right1.x && rightPos.x >= left1.x) ? true : false);

                up = new LineJoint(upPos, new Vector3(up1.x, objHeight, up1.z), IsUp);
                down = new LineJoint(downPos, new Vector3(down1.x, objHeight, down1.z), IsDown);
                left = new LineJoint(leftPos, new Vector3(left1.x, objHeight, left1.z), IsLeft);
                right = new LineJoint(rightPos, new Vector3(right1.x, objHeight, right1.z), IsRight);

                if (unrotated != null)
                {
                    Destroy(unrotated);
                }

                ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 4 222");
                // Height lines are built only for custom cabinets in a known room. HeightUp runs
                // from the top center toward the room height, and HeightDown runs from
                // currentObj's unshifted position toward 0, each cut at products above or below.
                if (aimRpd != null && aimRpd.checkCustomCabinet() && roomDto != null)
                {
                    Vector3 HeightUpPos = new Vector3(tempTransform.position.x, objHeight, tempTransform.position.z);
                    Vector3 HeightDownPos = currentObj.transform.position;
                    float roomHeight = ShareMethods.returnRoomHeight(roomDto);
                    Vector3 HeightUp1 = new Vector3(tempTransform.position.x, roomHeight, tempTransform.position.z);
                    Vector3 HeightDown1 = new Vector3(tempTransform.position.x, 0, tempTransform.position.z);

                    HeightUp1 = CalculateIntersectionPoint(HeightUpPos, HeightUp1, roomDto, "HeightUp");
                    HeightDown1 = CalculateIntersectionPoint(HeightDownPos, HeightDown1, roomDto, "HeightDown");
                    // Each height line is kept only if it points the right way. HeightUp needs a
                    // start at or above 0 and an end not below it; HeightDown needs a start not
                    // above the room height and an end not above it.
                    if (HeightUpPos.y >= 0 && HeightUp1.y >= HeightUpPos.y)
                    {
                        HeightUp = new LineJoint(HeightUpPos, HeightUp1, true);
                    }

                    if (HeightDownPos.y <= roomHeight && HeightDown1.y <= HeightDownPos.y)
                    {
                        HeightDown = new LineJoint(HeightDownPos, HeightDown1, true);
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 55");
            wallLineJoint.up.setValue(up);
            wallLineJoint.down.setValue(down);
            wallLineJoint.left.setValue(left);
            wallLineJoint.right.setValue(right);
            // A height line not built in this pass keeps its old values but is hidden with
            // showLabel = false, which both OnGUI and drawWallSize check.
            if (HeightUp != null)
            {
                wallLineJoint.HeightUp.setValue(HeightUp);
            }
            else
            {
                wallLineJoint.HeightUp.showLabel = false;
            }
            if (HeightDown != null)
            {
                wallLineJoint.HeightDown.setValue(HeightDown);
            }
            else
            {
                wallLineJoint.HeightDown.showLabel = false;
            }

            // All six members are added even when hidden; OnGUI and drawWallSize skip hidden ones
            // by their flags.
            wallSizeLines.Add(wallLineJoint.up);
            wallSizeLines.Add(wallLineJoint.down);
            wallSizeLines.Add(wallLineJoint.left);
            wallSizeLines.Add(wallLineJoint.right);
            wallSizeLines.Add(wallLineJoint.HeightUp);
            wallSizeLines.Add(wallLineJoint.HeightDown);
        }
        ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize end");
    }

    /// <summary>
    /// Returns where a ray from StartPos toward EndPos stops. For up, down, left and right both
    /// points are plan coordinates (x, y) and the result is world (x, 0, z): the nearest crossing
    /// wall of the room, shifted by its thickness, then pulled in to any other product in the way.
    /// For HeightUp and HeightDown both are world points and only products can shorten the result.
    /// With no room it returns (0, 0, 0).
    /// </summary>
    private Vector3 CalculateIntersectionPoint(Vector3 StartPos, Vector3 EndPos, RoomDto _room, string Direct)
    {
        Vector3 retV3 = new Vector3();
        if (_room != null)
        {
            if (Direct != "HeightUp" && Direct != "HeightDown")
            {
                // Starting value if no wall is crossed: StartPos back in world units (plan y goes
                // to world z).
                retV3 = new Vector3(StartPos.x, 0, StartPos.y) / ShareMethods.exceptNum;
                // nearest holds the shortest distance found so far and starts above any real
                // distance, so the first accepted crossing always wins.
                float nearest = float.MaxValue;
                foreach (string wallGUID in _room.WallGUIDList)
                {
                    RoomWallDto tmpWall = ShareMethods.GetWallDataByGUID(wallGUID);

                    if (tmpWall == null || tmpWall.DeleteStatus == 1)
                    {
                        continue;
                    }

                    RoomPointDto beginPoint = null;
                    RoomPointDto endPoint = null;
                    ShareMethods.GetWallBeginAndEndPoint(tmpWall, out beginPoint, out endPoint);

                    if (beginPoint == null || endPoint == null || beginPoint.DeleteStatus == 1 || endPoint.DeleteStatus == 1)
                    {
                        continue;
                    }

                    Vector2 beginV2 = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                    Vector2 endV2 = new Vector2((float)endPoint.x, (float)endPoint.y);
                    UnityEngine.Vector2 centerV2 = UnityEngine.Vector2.zero;

                    // Only a result of 1 from GetIntersections is accepted below, and centerV2 is
                    // then taken as the crossing point.
                    int findIntersection = DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(beginV2, endV2, new Vector2(StartPos.x, StartPos.y), new Vector2(EndPos.x, EndPos.y), out centerV2);

                    float wallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(beginV2, endV2);
                    // Walls within 45 degrees of the x axis (below 45, between 135 and 225, above
                    // 315) are tried only for up and down. All others, including exactly 45, 135,
                    // 225 and 315, are tried only for left and right. So an up or down ray, which
                    // runs along plan y, meets only roughly horizontal walls.
                    if (
                        (wallAngle < 45 ||
                         (wallAngle < 225 && wallAngle > 135 ||
                          wallAngle > 315)))
                    {
                        if (Direct == "left" || Direct == "right")
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (Direct == "up" || Direct == "down")
                        {
                            continue;
                        }
                    }
                    float x1 = 0;
                    float y1 = 0;
                    if (Direct == "left" || Direct == "right")
                    {
                        // Mathf.Deg2Rad converts degrees to radians. Wall thickness is turned into
                        // an offset along the ray: thickness/sin(angle) along x. For example,
                        // thickness 240 on a 90 degree wall gives x1 = 240. The sign assumes the
                        // wall line lies on one face of the wall.
                        x1 = (float)tmpWall.thickness / Mathf.Sin(Mathf.Deg2Rad * wallAngle);
                    }
                    else
                    {
                        // For up and down the thickness is divided by cos(angle): thickness 240
                        // gives +240 at 0 degrees and -240 at 180, so the shift follows the
                        // direction in which the wall was drawn.
                        y1 = (float)tmpWall.thickness / Mathf.Cos(Mathf.Deg2Rad * wallAngle);
                    }
                    // When several walls cross the ray, the nearest one is used.
                    float distance = Vector2.Distance(centerV2, StartPos);
                    if (findIntersection == 1 && distance < nearest)
                    {
                        nearest = distance;
                        // Plan (x, y) becomes world (x, 0, z).
                        retV3 = new Vector3(centerV2.x - x1, retV3.y, centerV2.y + y1) / ShareMethods.exceptNum;
                    }
                }
            }
            else
            {
                retV3 = EndPos;
            }

            // The selected product itself is skipped by reference, so it never cuts its own rays.
            RoomProductDto rpControll = null;
            if (currentXNT != null && currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null)
            {
                rpControll =
                    currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto();
            }

            foreach (string productGUID in _room.RoomProductDtoGUIDList)
            {
                RoomProductDto tmpProductDto = ShareMethods.GetProductDataByGUID(productGUID);
                if (tmpProductDto == null || tmpProductDto.DeleteStatus == 1)
                {
                    continue;
                }
                if (rpControll != null)
                {
                    if (rpControll == tmpProductDto)
                    {
                        continue;
                    }
                }
                GameObject tmpGObj = ShareMethods.GetProduct3DGObj(productGUID);
                // Only products whose first child has a child named Furniture_XNT with a Renderer
                // take part; all others are ignored.
                if (tmpGObj != null && tmpGObj.transform.childCount > 0 && tmpGObj.transform.GetChild(0) != null && tmpGObj.transform.GetChild(0).Find("Furniture_XNT") != null
                    && tmpGObj.transform.GetChild(0).Find("Furniture_XNT").GetComponent<Renderer>() != null)
                {
                    Transform tmpT = tmpGObj.transform.GetChild(0).Find("Furniture_XNT");
                    Vector3 minV3 = tmpT.GetComponent<Renderer>().bounds.min;
                    Vector3 maxV3 = tmpT.GetComponent<Renderer>().bounds.max;
                    // For the plan directions mousePos is the start in world units, converted the
                    // same way as retV3 above.
                    Vector3 mousePos = StartPos;
                    if (Direct != "HeightUp" && Direct != "HeightDown")
                    {
                        mousePos = new Vector3(StartPos.x, 0, StartPos.y) / ShareMethods.exceptNum;
                    }
                    // length holds the x extent, width the y extent and height the z extent of the
                    // world bounds.
                    float length = (maxV3.x - minV3.x);
                    float width = (maxV3.y - minV3.y);
                    float height = (maxV3.z - minV3.z);
                    Vector3 cPos = tmpGObj.transform.position;

                    if (Direct == "up" || Direct == "down")
                    {
                        // For up and down a product matters when the start's x lies strictly
                        // inside its x range. If the start is inside its footprint, the product is
                        // skipped. Otherwise a product on the ray's side pulls the end to pivot z
                        // plus or minus half its z extent, when that is nearer. With pivot z 2 and
                        // extent 0.6, a down ray from z 3 whose wall end was 0.5 now ends at 2.3.
                        if (mousePos.x > minV3.x && mousePos.x < maxV3.x)
                        {
                            if (mousePos.z > minV3.z && mousePos.z < maxV3.z)
                            {
                                continue;
                            }
                            else
                            {
                                if (mousePos.z > cPos.z && Direct == "down" && retV3.z < cPos.z + height / 2)
                                {
                                    retV3 = new Vector3(retV3.x, retV3.y, cPos.z + height / 2);
                                }
                                else if (mousePos.z < cPos.z && Direct == "up" && retV3.z > cPos.z - height / 2)
                                {
                                    retV3 = new Vector3(retV3.x, retV3.y, cPos.z - height / 2);
                                }
                                continue;
                            }
                        }
                    }
                    if (Direct == "left" || Direct == "right")
                    {
                        // Left and right follow the same rule along x, using pivot x plus or minus
                        // half the x extent.
                        if (mousePos.z > minV3.z && mousePos.z < maxV3.z)
                        {
                            if (mousePos.x > minV3.x && mousePos.x < maxV3.x)
                            {
                                continue;
                            }
                            else
                            {
                                if (mousePos.x > cPos.x && Direct == "left" && retV3.x < cPos.x + length / 2)
                                {
                                    retV3 = new Vector3(cPos.x + length / 2, retV3.y, retV3.z);
                                }
                                else if (mousePos.x < cPos.x && Direct == "right" && retV3.x > cPos.x - length / 2)
                                {
                                    retV3 = new Vector3(cPos.x - length / 2, retV3.y, retV3.z);
                                }
                                continue;
                            }
                        }
                    }
                    if (Direct == "HeightUp" || Direct == "HeightDown")
                    {
                        // For heights, a product whose footprint contains the start affects the
                        // end. HeightDown is clamped to the product's top (pivot y plus the y
                        // extent) when the start is above the pivot, and HeightUp to the pivot y
                        // when the start is below it, each only when nearer. A start at y 2.0 over
                        // a product with pivot y 0 and y extent 0.9 gives a HeightDown end of 0.9
                        // instead of 0.
                        if (mousePos.x > minV3.x && mousePos.x < maxV3.x && mousePos.z > minV3.z && mousePos.z < maxV3.z)
                        {
                            if (mousePos.y > cPos.y && Direct == "HeightDown" && retV3.y < cPos.y + width)
                            {
                                retV3 = new Vector3(retV3.x, cPos.y + width, retV3.z);
                            }
                            else if (mousePos.y < cPos.y && Direct == "HeightUp" && retV3.y > cPos.y)
                            {
                                retV3 = new Vector3(retV3.x, cPos.y, retV3.z);
                            }

                        }
                    }
                }
            }
        }
        // Products are checked in list order and each can only move the end nearer to the start,
        // so the final value is the nearest limit among them.
        return retV3;
    }

    /// <summary>
    /// Returns the nearest hit that is a wall. It returns a default RaycastHit, whose transform is
    /// null, when nothing matches. Callers treat a null transform as "no wall in that direction".
    /// </summary>
    private RaycastHit raycastWall(Vector3 start, Vector3 dir)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("raycastWall start");
        Ray ray = new Ray(start, dir);

        RaycastHit[] raycastAll = Physics.RaycastAll(ray);
        // RaycastAll returns hits in no set order, so they are sorted by distance so that the
        // first match is the nearest.
        Array.Sort(raycastAll, (x, y) => x.distance.CompareTo(y.distance));
        RaycastHit tmpHit = new RaycastHit();
        for (int i = 0; i < raycastAll.Length; i++)
        {
            FurnitureInfo3D fur3D = raycastAll[i].transform.GetComponent<FurnitureInfo3D>();

            // Objects with FurnitureInfo3D count as walls by the tag of their dtoParms sort
            // ("wall" or "wallparent") and are never checked for the Wall tag. Other furniture is
            // passed over, so items in front do not stop the search.
            if (fur3D != null)
            {
                //其他部分

                if (fur3D.dtoParms != null)
                {
                    if (TypeManager.getTag(fur3D.dtoParms.proSort) == "wall" || TypeManager.getTag(fur3D.dtoParms.proSort) == "wallparent")
                    {
                        tmpHit = raycastAll[i];
                        break;
                    }
                }
            }
            else
            {
                //默认产品
                if (raycastAll[i].transform.CompareTag("Wall"))
                {
                    tmpHit = raycastAll[i];
                    break;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("raycastWall end");
        return tmpHit;
    }

    /// <summary>
    /// Draws the current distance lines in world space as red quads with matGL. A side line is
    /// drawn when it passes its InBounds test and its IsUp, IsDown, IsLeft or IsRight flag is true;
    /// a height line is drawn when its showLabel is on.
    /// </summary>
    private void drawWallSize()
    {
        GL.PushMatrix();
        List<Vector3> targetList = new List<Vector3>();
        if (wallLineJoint.upInBounds() && IsUp)
        {
            targetList.Add(wallLineJoint.up.begin);
            targetList.Add(wallLineJoint.up.end);
        }
        if (wallLineJoint.downInBounds() && IsDown)
        {
            targetList.Add(wallLineJoint.down.begin);
            targetList.Add(wallLineJoint.down.end);
        }
        if (wallLineJoint.leftInBounds() && IsLeft)
        {
            targetList.Add(wallLineJoint.left.begin);
            targetList.Add(wallLineJoint.left.end);
        }
        if (wallLineJoint.rightInBounds() && IsRight)
        {
            targetList.Add(wallLineJoint.right.begin);
            targetList.Add(wallLineJoint.right.end);
        }
        // Height lines depend only on showLabel, which refreshWallSize turns off when it did not
        // build them.
        if (wallLineJoint.HeightUp.showLabel == true)
        {
            targetList.Add(wallLineJoint.HeightUp.begin);
            targetList.Add(wallLineJoint.HeightUp.end);
        }
        if (wallLineJoint.HeightDown.showLabel == true)
        {
            targetList.Add(wallLineJoint.HeightDown.begin);
            targetList.Add(wallLineJoint.HeightDown.end);
        }
        int step = 2;
        float w = 1.0f / Screen.width * lineWidth * 0.5f;
        matGL.SetPass(0);
        GL.Color(Color.red);
        GL.Begin(GL.QUADS);
        for (int i = 0; i < targetList.Count; i += step)
        {
            Vector3 offset;
            offset = new Vector3();

            Vector3 start = new Vector3(targetList[i].x, targetList[i].y, targetList[i].z);
            Vector3 end = new Vector3(targetList[i + 1].x, targetList[i + 1].y, targetList[i + 1].z);

            // Vertical lines, those with equal x and z such as the height lines, get two crossed
            // quads, one widened along x and one along z, so they keep a visible width from any
            // side. Each quad is emitted twice with opposite windings, so it shows from both
            // faces.
            if (start.x == end.x && start.z == end.z)
            {

                // Swapping x and y of the difference turns a vertical difference (0, dy, 0) into
                // (dy, 0, 0), a widening along x; the second swizzle below turns it into (0, 0,
                // dy), a widening along z.
                offset = (new Vector3(targetList[i].y, targetList[i].x, targetList[i].z) - new Vector3(targetList[i + 1].y, targetList[i + 1].x, targetList[i + 1].z)).normalized * w;
                GL.Vertex(end - offset);
                GL.Vertex(end + offset);
                GL.Vertex(start + offset);
                GL.Vertex(start - offset);
                GL.Vertex(start - offset);
                GL.Vertex(start + offset);
                GL.Vertex(end + offset);
                GL.Vertex(end - offset);

                offset = (new Vector3(targetList[i].x, targetList[i].z, targetList[i].y) - new Vector3(targetList[i + 1].x, targetList[i + 1].z, targetList[i + 1].y)).normalized * w;

                GL.Vertex(end - offset);
                GL.Vertex(end + offset);
                GL.Vertex(start + offset);
                GL.Vertex(start - offset);

                GL.Vertex(start - offset);
                GL.Vertex(start + offset);
                GL.Vertex(end + offset);
                GL.Vertex(end - offset);
            }
            else
            {
                // Other lines use the (z, y, x) swizzle, which for a level line turns the
                // direction 90 degrees in the xz plane: a line along x gets an offset along z.
                offset = (new Vector3(targetList[i].z, targetList[i].y, targetList[i].x) - new Vector3(targetList[i + 1].z, targetList[i + 1].y, targetList[i + 1].x)).normalized * w;
                GL.Vertex(end - offset);
                GL.Vertex(end + offset);
                GL.Vertex(start + offset);
                GL.Vertex(start - offset);

                GL.Vertex(start - offset);
                GL.Vertex(start + offset);
                GL.Vertex(end + offset);
                GL.Vertex(end - offset);
            }
        }
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Draws the 12 edges of the axis-aligned box from min to max as one-pixel red GL lines with
    /// matGL, without the width that drawLine's quads have.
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


}
