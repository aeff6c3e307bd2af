using System.Collections.Generic;

/// <summary>
/// A room of the plan: its outline (points and walls), its products, lights, sun, skirting and
/// crown line heights and saved viewpoints.
/// </summary>
public class RoomDto
{
    public string gUID;
    public string name;
    public int DeleteStatus;
    public List<string> PointGUIDList = new List<string>();
    public List<string> WallGUIDList = new List<string>();
    public List<string> RoomProductDtoGUIDList = new List<string>();
    public int tiJiaoXianHeight;
    public int dingXianheight;
    public List<LightDto> addLightList = new List<LightDto>();
    public SunDto sunDto;
    public bool isOpenedSetLight;
    public float ExposureControlValue;
    public List<RenderCameraDto> cameraList = new List<RenderCameraDto>();
    public List<RenderCameraDto> panoCameraList = new List<RenderCameraDto>();
    /// <summary>The room's floor border (波打线) areas.</summary>
    public List<BoDaXianDto> BoDaXianList = new List<BoDaXianDto>();

    /// <summary>
    /// Adds the 3D camera's current pose as a new viewpoint to the panorama or the room viewpoints.
    /// </summary>
    public RenderCameraDto addRenderCameraDto(bool isPano)
    {
        RenderCameraDto dto = RenderCameraDto.FromCurrentCamera();
        if (isPano)
        {
            panoCameraList.Add(dto);
        }
        else
        {
            cameraList.Add(dto);
        }
        return dto;
    }

    /// <summary>
    /// The panorama or room viewpoint with this GUID, or null.
    /// </summary>
    public RenderCameraDto loadRenderCamera(string guid, bool isPano)
    {
        foreach (RenderCameraDto dto in isPano ? panoCameraList : cameraList)
        {
            if (dto != null && dto.GUID == guid)
            {
                return dto;
            }
        }
        return null;
    }

    /// <summary>
    /// Removes the panorama or room viewpoint with this GUID.
    /// </summary>
    public void deleteRenderCamera(string guid, bool isPano)
    {
        (isPano ? panoCameraList : cameraList).RemoveAll(dto => dto != null && dto.GUID == guid);
    }
}
