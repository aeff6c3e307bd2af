using System.Collections.Generic;

/// <summary>
/// A house layout solution: the plan the native app sends.
/// </summary>
public class HouseLayoutSolutionDto
{
    public int id;
    public string gUID;
    public string ClientGUID;
    public int ProviderType;
    public int basicsProviderType;
    public int ProviderVersion;
    public double Scale;
    public double houseHeight;
    public List<RoomPointDto> PointList = new List<RoomPointDto>();
    public List<RoomWallDto> WallList = new List<RoomWallDto>();
    public List<RoomDto> RoomList = new List<RoomDto>();
    public List<RoomProductDto> RoomProductDtoList = new List<RoomProductDto>();
    public List<BiaoChi> preceptBiaoChiDto = new List<BiaoChi>();
    public List<SolutionTexture> solutionTextures = new List<SolutionTexture>();
    public SunDto sunDto;
    public List<LightDto> addLightList = new List<LightDto>();
    public bool isSetHomeModelDefLight;
    public List<string> addedDefLightProGUID = new List<string>();
    public List<RenderCameraDto> homeModeCameraList = new List<RenderCameraDto>();
    /// <summary>The custom images placed in the house (ShareMethods.usedCustomImageDic by GUID).</summary>
    public List<HouseUsedCustomImage> usedCustomImageList = new List<HouseUsedCustomImage>();

    /// <summary>
    /// An image of the solution; one of them may be its main photo.
    /// </summary>
    public class SolutionTexture
    {
        public string gUID;
        public bool isMainPhoto;
    }

    /// <summary>
    /// Adds the 3D camera's current pose as a new whole-home viewpoint.
    /// </summary>
    public RenderCameraDto addHomeModelRenderCameraDto()
    {
        RenderCameraDto dto = RenderCameraDto.FromCurrentCamera();
        homeModeCameraList.Add(dto);
        return dto;
    }

    /// <summary>
    /// The whole-home viewpoint with this GUID, or null.
    /// </summary>
    public RenderCameraDto loadHomeModelRenderCamera(string guid)
    {
        foreach (RenderCameraDto dto in homeModeCameraList)
        {
            if (dto != null && dto.GUID == guid)
            {
                return dto;
            }
        }
        return null;
    }

    /// <summary>
    /// Removes the whole-home viewpoint with this GUID.
    /// </summary>
    public void deleteHomeModelRenderCamera(string guid)
    {
        homeModeCameraList.RemoveAll(dto => dto != null && dto.GUID == guid);
    }
}
