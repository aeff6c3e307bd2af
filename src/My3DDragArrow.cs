using UnityEngine;

/// <summary>
/// The drag arrow shown on the selected 3D product: it follows its target, and a press that
/// starts on it belongs to it (the 3D camera then stays still). A drag that starts on it moves
/// the target with the finger (CHouse3D.OnDrag hands it the drag).
/// </summary>
public class My3DDragArrow : MonoBehaviour
{
    public bool isOpen;
    /// <summary>Whether the finger went down on the arrow and is still held.</summary>
    public bool isOverArrow;
    /// <summary>Whether a drag that started on the arrow is moving its target.</summary>
    public bool isDragging;
    public GameObject target;
    public RoomProductDto productDto;
    public HouseGroupProduct groupDto;

    // The camera's turn is held while the finger is down on the arrow.
    bool isHoldingCamera;
    // Where the target and the finger's point on its plane were when the drag began.
    Vector3 dragStartPos;
    Vector3 dragStartPoint;

    /// <summary>
    /// Opens the arrow on a target (a product, or the top group it belongs to) or closes it; it
    /// shows only while open.
    /// </summary>
    public void openOrCloseDragArrow(bool open, GameObject target = null, RoomProductDto productDto = null, object other = null, HouseGroupProduct groupDto = null)
    {
        isOpen = open;
        isOverArrow = false;
        isDragging = false;
        this.target = open ? target : null;
        this.productDto = open ? productDto : null;
        this.groupDto = open ? groupDto : null;
        gameObject.SetActive(open);
        setMyLocalPos();
    }

    /// <summary>
    /// Puts the arrow on its target.
    /// </summary>
    public void setMyLocalPos()
    {
        if (isOpen && target != null)
        {
            transform.position = target.transform.position;
        }
    }

    /// <summary>
    /// A drag that started on the arrow begins: the fine-adjust line shows.
    /// </summary>
    public void dragBegin(Vector2 fingerPos)
    {
        isDragging = true;
        dragStartPos = target.transform.position;
        dragStartPoint = pointOnDragPlane(fingerPos);
        GlobalObject.weiTiao3DLine.SetActive(true);
    }

    /// <summary>
    /// The target follows the finger: a wall item along its wall, anything else on the floor.
    /// The fine-adjust label shows the distance moved so far (mm) at the target.
    /// </summary>
    public void dragMove(Vector2 fingerPos)
    {
        Vector3 move = pointOnDragPlane(fingerPos) - dragStartPoint;
        if (isOnWall())
        {
            Vector3 along = target.transform.right;
            move = along * Vector3.Dot(move, along);
        }
        target.transform.position = dragStartPos + move;
        setMyLocalPos();
        DrawWallSizeInfo.current.setWeiTiaoNumAndPoint((int)(move.magnitude * ShareMethods.exceptNum * ShareMethods.furnitureScale), target.transform.position);
    }

    /// <summary>
    /// The drag ends: the fine-adjust line hides.
    /// </summary>
    public void dragEnd()
    {
        isDragging = false;
        GlobalObject.weiTiao3DLine.SetActive(false);
    }

    bool isOnWall()
    {
        return groupDto == null && productDto != null && !string.IsNullOrEmpty(productDto.wallGUID);
    }

    /// <summary>
    /// Where the finger's ray meets the plane the target moves in, through where it was when the
    /// drag began: upright along its wall for a wall item, level for anything else.
    /// </summary>
    Vector3 pointOnDragPlane(Vector2 fingerPos)
    {
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(fingerPos);
        Vector3 normal = isOnWall() ? target.transform.forward : Vector3.up;
        float enter = Vector3.Dot(dragStartPos - ray.origin, normal) / Vector3.Dot(ray.direction, normal);
        return ray.GetPoint(enter);
    }

    void Update()
    {
        if (!isOpen || GlobalObject.camera3D == null)
        {
            isOverArrow = false;
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            isOverArrow = false;
            foreach (RaycastHit hit in Physics.RaycastAll(GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition)))
            {
                for (Transform t = hit.transform; t != null; t = t.parent)
                {
                    if (t == transform)
                    {
                        isOverArrow = true;
                    }
                }
            }
            // A drag on the arrow moves its target, not the camera.
            if (isOverArrow)
            {
                isHoldingCamera = true;
                GlobalObject.camera3D.GetComponent<TBOrbit>().isrotate = false;
            }
        }
        else if (!Input.GetMouseButton(0))
        {
            isOverArrow = false;
            if (isHoldingCamera)
            {
                isHoldingCamera = false;
                GlobalObject.camera3D.GetComponent<TBOrbit>().isrotate = true;
            }
        }
    }
}
