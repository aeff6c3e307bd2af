using UnityEngine;

/// <summary>
/// The drag arrow shown on the selected 3D product: it follows its target, and a press that
/// starts on it belongs to it (the 3D camera then stays still).
/// </summary>
public class My3DDragArrow : MonoBehaviour
{
    public bool isOpen;
    /// <summary>Whether the finger went down on the arrow and is still held.</summary>
    public bool isOverArrow;
    public GameObject target;
    public RoomProductDto productDto;
    public HouseGroupProduct groupDto;

    /// <summary>
    /// Opens the arrow on a target (a product, or the top group it belongs to) or closes it.
    /// </summary>
    public void openOrCloseDragArrow(bool open, GameObject target = null, RoomProductDto productDto = null, object other = null, HouseGroupProduct groupDto = null)
    {
        isOpen = open;
        isOverArrow = false;
        this.target = open ? target : null;
        this.productDto = open ? productDto : null;
        this.groupDto = open ? groupDto : null;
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
        }
        else if (!Input.GetMouseButton(0))
        {
            isOverArrow = false;
        }
    }
}
