using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public partial class DrawRoomScript : MonoBehaviour {	

	/// <summary>
	/// 结束门窗量尺，回到矩形房间
	/// </summary>
	public void EndRectDrawRoom()
	{
		// The house image is told the rectangle room ended before the follow-mouse object, its
		// line and the 2D room points are removed.
		DrawHouseImage.current.EndRectRoom();
		ShareMethods.shareMethods.AddLogStrMessage("EndRectDrawRoom start", false);
		isDrawRectRoom = false;
		this.RemoveFollowMouseGObjAndLine();		
		ShareMethods.showOrHidden2DRoomPoint(false);
		ShareMethods.shareMethods.AddLogStrMessage("EndRectDrawRoom end", false);
		
	}
	/// <summary>
	/// 显示墙中线
	/// </summary>
	public void MarkWallCenter()
	{
		ShareMethods.shareMethods.AddLogStrMessage("MarkWallCenter", false);
		wallMarkingLineType = WallMarkingLine.CenterWall;
		ReloadWallMarkingLine();
	}
	/// <summary>
	/// 显示墙内线
	/// </summary>
	public void MarkWallInter()
	{
		ShareMethods.shareMethods.AddLogStrMessage("MarkWallInter", false);
		wallMarkingLineType = WallMarkingLine.InteriorWall;
		ReloadWallMarkingLine();
	}
	/// <summary>
	/// 删除房间
	/// </summary>
	public void DeleteRoom()
	{
		ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom start", false);

		//AP SDK
		if (ShareMethods.currentProgramData.ProviderVersion == 2)
		{
			// Provider type 1 (measuring finished) keeps the room and only shows the toast.
			if (AccurateDrawCreateGObj.current.curGaiaRoom != null && ShareMethods.currentProgramData.ProviderType != 1)
			{
				ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom 1", false);
				AccurateDrawCreateGObj.current.deleteGaiaRoom();
			}
			if (ShareMethods.currentProgramData.ProviderType == 1)
			{
				ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom 2", false);
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("您已完成量尺，无法删除房间", 0);
			}
		}
		else
		{
			ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom 3", false);
			this.DeleteSingleRoom();
		}
		
		ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom end", false);
		// Runs on every path so the drawing help message matches the state after the delete.
		setDrawWallHelpMessage();
	}
	/// <summary>
	/// 修改2D房间里墙及产品属性  传入jsonString格式
	/// </summary>
	/// <param name="jsonvalue">Jsonvalue.</param>
	public void Modification2DHouseParams(string jsonvalue)
	{
		ShareMethods.shareMethods.AddLogStrMessage("Modification2DHouseParams jsonvalue = " + jsonvalue, false);
		ChangeType ct = new ChangeType();
		ct = LitJson.JsonMapper.ToObject<ChangeType>(jsonvalue);
		// Dispatches on the command name sent by the host app; a name that matches no case is
		// ignored without a log beyond the one above.
		switch (ct.methodType)
		{
			case "sure_2DProduct"://修改产品后按确认   主要修改长宽高三个

				// The last two flags differ from the rotate and mirror calls, which pass false
				// then true.
				ChangeProduct.Instance.Modification2DProductScale(ct.paramsAry, currentChooseProduct, true, false);
				break;
			case "sure_2DGroup"://模型组修改完车子
				ChangeProduct.Instance.Modification2DGroup(ct.paramsAry, currentChooseProduct);
				break;
			case "rotation_2DProduct":
				ChangeProduct.Instance.fnRotateProduct(currentChooseProduct, ct.paramsAry.angle, false, true);
				break;
			case "finetuning_2DProduct":
				ChangeProduct.Instance.FurnitureFineTuning(ct.paramsAry.changeType, currentChooseProduct, false);
				break;
			case "finetuning_2DWall":
				OnClickFineTuning(ct.paramsAry.changeType);
				break;
			case "delete_2DProduct":
				ChangeProduct.Instance.DeleteFurniture(currentChooseProduct, true, false);
				break;
			case "copy_2DProduct":
				StartCoroutine(ChangeProduct.Instance.FurnitureCopyTo(currentChooseProduct, false));
				break;
			case "mirror_2DProduct":
				ChangeProduct.Instance.FurnitureMirrorImage(ct.paramsAry.MirrorValue, currentChooseProduct, false, true);
				break;
			// This command is accepted but does nothing.
			case "copy_2DDoorAndWindow":
				break;
			case "mirror_2DDoorAndWindow":
				// The door and window commands need a selection because they pass the selected
				// object's name; the product commands above pass currentChooseProduct without this
				// check.
				if (currentChooseProduct != null)
				{
					cChangeDoorWin.mirror_DoorAndWindow(ct.paramsAry.MirrorValue, currentChooseProduct.name, false, false);
				}
				break;
			case "delete_2DDoorAndWindow":
				if (currentChooseProduct != null)
				{
					cChangeDoorWin.delete_DoorAndWindow(currentChooseProduct.name, true);
				}
			break;
			case "sure_2DDoorAndWindow":
				if (currentChooseProduct != null)
				{
					cChangeDoorWin.sure_doorAndWindow(ct.paramsAry, currentChooseProduct.name);
				}
				break;
			
			case "separate_WallAndPoint":
				SplitWall(currentChooseWall);
				break;
			case "delete_WallAndPoint":
				ShareMethods.shareMethods.AddLogStrMessage("delete_WallAndPoint!!!!!!", false);
				DeleteWall(currentChooseWall, true, true);
				break;
			case "sure_WallAndPoint":
				SetWallLocation(currentChooseWall, ct.paramsAry.length);
				break;
			case "ChangeLightValue":
                // The light value is cast to float because the parsed parameter type is passed on
                // as is only after this conversion.
                CHouse3D.cHouse3D.ChangeNvironmentLight((float)ct.paramsAry.LightValue);
                break;
			
			case "delete_Room":
				DeleteRoom();
				break;
			case "sure_ChangeRoom":
				ModificationRoomName(ct.paramsAry);
				break;

		}
	}
	
	//开始或结束旋转产品
	public  void isStartOrEndRotateProduct(bool isStart)
	{
		ShareMethods.shareMethods.AddLogStrMessage("isStartOrEndRotateProduct isStart =" + isStart, false);
		if (isStart)
		{
			// Starting and ending must use the same selected product; if the selection changes in
			// between, EndRotateProduct gets a different object.
			cHouse2D.BeginRotateProduct(currentChooseProduct);
		}
		else
		{
			cHouse2D.EndRotateProduct(currentChooseProduct, true);
		}
		
	}

	/// <summary>
	/// The scene's DrawRoomScript, set in Awake.
	/// </summary>
	public static DrawRoomScript drawRoomScript;
	/// <summary>
	/// Plane geometry of the plan.
	/// </summary>
	public ShareMathD shareMathD = new ShareMathD();
	/// <summary>
	/// The 2D plan (the CHouse2D on houseAnchor) and the 3D house; taken from the scene in Start
	/// when the Inspector leaves them empty.
	/// </summary>
	public CHouse2D cHouse2D;
	public CHouse3D cHouse3D;
	/// <summary>
	/// The door, window and hole editor of the 2D commands.
	/// </summary>
	public CChangeDoorWin cChangeDoorWin = new CChangeDoorWin();
	/// <summary>
	/// The object the ruler buttons send their messages to (UIButtonMessage.target).
	/// </summary>
	public Transform houseParent;
	/// <summary>
	/// The parent of the ruler (标尺) widgets and the prefab of one ruler leg.
	/// </summary>
	public GameObject biaoChi;
	public GameObject biaoChiPrefab;
	/// <summary>
	/// The object tapped last in 2D.
	/// </summary>
	public GameObject ontapGObj;
	/// <summary>
	/// The 2D floor of the selected room.
	/// </summary>
	public GameObject currentChooseFloor;
	/// <summary>
	/// Rectangle-room drawing mode is on.
	/// </summary>
	public bool isDrawRectRoom;
	/// <summary>
	/// A plan is being loaded.
	/// </summary>
	public bool beginLoad;
	/// <summary>
	/// The wall dimensions show the centre-line length or the inner length.
	/// </summary>
	public WallMarkingLine wallMarkingLineType = WallMarkingLine.CenterWall;
	/// <summary>
	/// Single-room (area) or whole-home mode.
	/// </summary>
	public AppMode AppCurrentMode = AppMode.AreaMode;
	/// <summary>
	/// The business range of the user's company ("办公" for offices).
	/// </summary>
	public string UserCompanyRange;
	/// <summary>
	/// Category IDs of decoration items that stand on the floor.
	/// </summary>
	public System.Collections.Generic.List<string> floorShiPinCategorys = new System.Collections.Generic.List<string>();
	/// <summary>
	/// While walls are drawn: the point that follows the finger and the line to it.
	/// </summary>
	public GameObject followMouseGObj;
	public GameObject followMouseLine;

	/// <summary>
	/// The selected 2D product, door, window or hole: the 2D selection of DrawLineTo2D.
	/// </summary>
	public GameObject currentChooseProduct
	{
		get { return DrawLineTo2D.current != null ? DrawLineTo2D.current.currentDrawLine2DProductObj : null; }
	}

	/// <summary>
	/// The selected 2D wall: the tapped object when it is a wall.
	/// </summary>
	public GameObject currentChooseWall
	{
		get { return ontapGObj != null && ontapGObj.CompareTag("Wall") ? ontapGObj : null; }
	}

	void Awake()
	{
		drawRoomScript = this;
	}

	void Start()
	{
		if (cHouse2D == null)
		{
			cHouse2D = GlobalObject.houseAnchor.GetComponent<CHouse2D>();
		}
		if (cHouse3D == null)
		{
			cHouse3D = CHouse3D.cHouse3D;
		}
	}

	/// <summary>
	/// Drops the wall selection.
	/// </summary>
	public void clearCurChooseWall()
	{
		if (currentChooseWall != null)
		{
			ontapGObj = null;
		}
	}

	/// <summary>
	/// A tap on a room's floor selects the room, in a measured plan its measured room too; the
	/// native app is told which one.
	/// </summary>
	public void TapSelectRoom(RoomDto room)
	{
		if (room == null)
		{
			return;
		}
		ShareMethods.currentClickRoomGUID = room.gUID;
		currentChooseFloor = ShareMethods.GetFloorGObj(room.gUID);
		AccurateDrawCreateGObj.current.curGaiaRoom = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.Rooms.Find(r => r.GUID == room.gUID);
		NativeApp.Call("fnTapSelectRoom", room.gUID, room.name);
	}

	/// <summary>
	/// The room selection is dropped; the native app is told.
	/// </summary>
	public void UnselectedRoom()
	{
		currentChooseFloor = null;
		ShareMethods.currentClickRoomGUID = string.Empty;
		AccurateDrawCreateGObj.current.curGaiaRoom = null;
		NativeApp.Call("fnUnselectedRoom");
	}

	/// <summary>
	/// Ends wall drawing: the follow-finger point and its line go, the room points are hidden.
	/// </summary>
	public void EndDrawRoom()
	{
		RemoveFollowMouseGObjAndLine();
		ShareMethods.showOrHidden2DRoomPoint(false);
	}

	/// <summary>
	/// Removes the point that follows the finger while walls are drawn, and its line.
	/// </summary>
	public void RemoveFollowMouseGObjAndLine()
	{
		if (followMouseGObj != null)
		{
			Destroy(followMouseGObj);
			followMouseGObj = null;
		}
		if (followMouseLine != null)
		{
			Destroy(followMouseLine);
			followMouseLine = null;
		}
	}

	/// <summary>
	/// Tells the native app the help text for the drawing state: rectangle mode, an empty plan, or
	/// none.
	/// </summary>
	public void setDrawWallHelpMessage()
	{
		string message = string.Empty;
		if (isDrawRectRoom)
		{
			message = "拖动绘制矩形房间";
		}
		else if (ShareMethods.currentProgramData == null || !ShareMethods.currentProgramData.RoomList.Exists(r => r.DeleteStatus == 0))
		{
			message = "点击屏幕开始绘制墙体";
		}
		NativeApp.Call("fnSetDrawWallHelpMessage", message);
	}

	/// <summary>
	/// Writes each wall's length in mm on it ("WallMarkingLine" label beside the wall): the length
	/// of the middle of its body, or with InteriorWall of its body's face (the room side), each
	/// between the neighbouring walls.
	/// </summary>
	public void ReloadWallMarkingLine()
	{
		if (ShareMethods.currentProgramData == null)
		{
			return;
		}
		foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
		{
			GameObject wallObj = wall.DeleteStatus == 0 ? ShareMethods.GetWallGObj(wall) : null;
			if (wallObj == null)
			{
				continue;
			}
			Vector2 b = wall.MyBPV2(), e = wall.MyEPV2();
			List<Vector2> bounding, boundingToDrawPanel;
			RoomPointDto beginPoint, endPoint;
			List<Vector2> outline = ShareMethods.GetWallVertexs(wall, out bounding, out boundingToDrawPanel, out beginPoint, out endPoint);
			float length = Vector2.Distance((outline[0] + outline[3]) / 2, (outline[1] + outline[2]) / 2);
			if (wallMarkingLineType == WallMarkingLine.InteriorWall)
			{
				length = Vector2.Distance(outline[0], outline[1]);
			}
			GameObject mark = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMarkingLine");
			if (mark == null)
			{
				mark = new GameObject("WallMarkingLine");
				mark.transform.SetParent(wallObj.transform, false);
				mark.AddComponent<UILabel>();
			}
			Vector2 dir = (e - b).normalized;
			Vector2 pos = (b + e) / 2 + new Vector2(-dir.y, dir.x) * (float)wall.thickness;
			mark.transform.localPosition = new Vector3(pos.x, pos.y, PlatformDefaultValue.wallZNum - 1);
			mark.GetComponent<UILabel>().text = Mathf.RoundToInt(length * ShareMethods.furnitureScale).ToString();
		}
	}

	/// <summary>
	/// The plan is drawn anew from the data after a wall or room change, with its wall dimensions;
	/// a selected wall stays selected.
	/// </summary>
	void Redraw2D(RoomWallDto keepWall)
	{
		cHouse2D.DrawHouse();
		ReloadWallMarkingLine();
		ontapGObj = keepWall != null ? ShareMethods.GetWallGObj(keepWall) : null;
		currentChooseFloor = string.IsNullOrEmpty(ShareMethods.currentClickRoomGUID) ? null : ShareMethods.GetFloorGObj(ShareMethods.currentClickRoomGUID);
	}

	/// <summary>
	/// Splits a wall in two at its middle: a new point there, the second half a new wall with the
	/// openings and wall products beyond the middle, and the rooms around it take both.
	/// </summary>
	public void SplitWall(GameObject wallObj)
	{
		if (wallObj == null)
		{
			return;
		}
		HouseLayoutSolutionDto data = ShareMethods.currentProgramData;
		RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallObj.name);
		Vector2 b = wall.MyBPV2(), e = wall.MyEPV2();
		float half = Vector2.Distance(b, e) / 2;

		RoomPointDto mid = new RoomPointDto();
		mid.gUID = System.Guid.NewGuid().ToString();
		mid.x = (b.x + e.x) / 2;
		mid.y = (b.y + e.y) / 2;
		data.PointList.Add(mid);

		RoomWallDto second = Newtonsoft.Json.JsonConvert.DeserializeObject<RoomWallDto>(Newtonsoft.Json.JsonConvert.SerializeObject(wall));
		second.gUID = System.Guid.NewGuid().ToString();
		second.BeginPointGUID = mid.gUID;
		second.WallDoorList.Clear();
		second.WallWindowList.Clear();
		second.WallHoleList.Clear();
		second.YaoXianList.Clear();
		wall.EndPointGUID = mid.gUID;
		data.WallList.Add(second);

		foreach (RoomWallDoorDto door in wall.WallDoorList.FindAll(d => d.distanceFromStart > half))
		{
			wall.WallDoorList.Remove(door);
			door.distanceFromStart -= half;
			door.wallGUID = second.gUID;
			second.WallDoorList.Add(door);
		}
		foreach (RoomWallWindowDto win in wall.WallWindowList.FindAll(d => d.distanceFromStart > half))
		{
			wall.WallWindowList.Remove(win);
			win.distanceFromStart -= half;
			win.wallGUID = second.gUID;
			second.WallWindowList.Add(win);
		}
		foreach (RoomWallHoleDto hole in wall.WallHoleList.FindAll(d => d.distanceFromStart > half))
		{
			wall.WallHoleList.Remove(hole);
			hole.distanceFromStart -= half;
			hole.wallGUID = second.gUID;
			second.WallHoleList.Add(hole);
		}
		foreach (RoomProductDto pro in data.RoomProductDtoList)
		{
			if (pro.wallGUID == wall.gUID)
			{
				string[] c = pro.coordinate.Split('_');
				Vector2 p = new Vector2(float.Parse(c[0]), float.Parse(c[1]));
				if (Vector2.Dot(p - b, e - b) / Vector2.Distance(b, e) > half)
				{
					pro.wallGUID = second.gUID;
				}
			}
		}

		foreach (RoomDto room in data.RoomList)
		{
			int w = room.WallGUIDList.IndexOf(wall.gUID);
			if (w < 0)
			{
				continue;
			}
			room.WallGUIDList.Insert(w + 1, second.gUID);
			int n = room.PointGUIDList.Count;
			for (int i = 0; i < n; i++)
			{
				string p1 = room.PointGUIDList[i], p2 = room.PointGUIDList[(i + 1) % n];
				if ((p1 == wall.BeginPointGUID && p2 == second.EndPointGUID) || (p1 == second.EndPointGUID && p2 == wall.BeginPointGUID))
				{
					room.PointGUIDList.Insert(i + 1, mid.gUID);
					break;
				}
			}
		}
		Redraw2D(null);
	}

	/// <summary>
	/// Deletes a wall with its doors, windows and holes, and the points no other wall uses; with
	/// isDeleteRoom the rooms it bounds are deleted too, with their products; with isRefresh the
	/// plan is drawn anew.
	/// </summary>
	public void DeleteWall(GameObject wallObj, bool isDeleteRoom, bool isRefresh)
	{
		if (wallObj == null)
		{
			return;
		}
		HouseLayoutSolutionDto data = ShareMethods.currentProgramData;
		RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallObj.name);
		wall.DeleteStatus = (int)Enum_DeleteStatus.delete_personSign;
		wall.WallDoorList.ForEach(d => d.DeleteStatus = (int)Enum_DeleteStatus.delete_personSign);
		wall.WallWindowList.ForEach(d => d.DeleteStatus = (int)Enum_DeleteStatus.delete_personSign);
		wall.WallHoleList.ForEach(d => d.DeleteStatus = (int)Enum_DeleteStatus.delete_personSign);
		if (isDeleteRoom)
		{
			foreach (RoomDto room in data.RoomList)
			{
				if (room.WallGUIDList.Contains(wall.gUID))
				{
					room.DeleteStatus = (int)Enum_DeleteStatus.delete_personSign;
					DeleteRoomProducts(room);
					if (room.gUID == ShareMethods.currentClickRoomGUID)
					{
						ShareMethods.currentClickRoomGUID = string.Empty;
					}
				}
			}
		}
		DeleteUnusedPoints();
		if (isRefresh)
		{
			Redraw2D(null);
		}
	}

	/// <summary>
	/// The room's products are deleted.
	/// </summary>
	void DeleteRoomProducts(RoomDto room)
	{
		foreach (RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)
		{
			if (pro.RoomDtoGuid == room.gUID)
			{
				pro.DeleteStatus = (int)Enum_DeleteStatus.delete_personSign;
			}
		}
	}

	/// <summary>
	/// Points that no wall left uses are deleted.
	/// </summary>
	void DeleteUnusedPoints()
	{
		HouseLayoutSolutionDto data = ShareMethods.currentProgramData;
		foreach (RoomPointDto point in data.PointList)
		{
			if (!data.WallList.Exists(w => w.DeleteStatus == 0 && (w.BeginPointGUID == point.gUID || w.EndPointGUID == point.gUID)))
			{
				point.DeleteStatus = (int)Enum_DeleteStatus.delete_personSign;
			}
		}
	}

	/// <summary>
	/// Sets a wall's length (mm): its end point moves along the wall, taking the walls that share
	/// it along.
	/// </summary>
	public void SetWallLocation(GameObject wallObj, double length)
	{
		if (wallObj == null)
		{
			return;
		}
		RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallObj.name);
		Vector2 b = wall.MyBPV2();
		Vector2 e = b + (wall.MyEPV2() - b).normalized * (float)(length / ShareMethods.furnitureScale);
		RoomPointDto end = ShareMethods.GetPointDataByGUID(wall.EndPointGUID);
		end.x = e.x;
		end.y = e.y;
		Redraw2D(wall);
	}

	/// <summary>
	/// Moves the selected wall one plan unit (1 cm) "up", "down", "left" or "right", its points
	/// with it.
	/// </summary>
	public void OnClickFineTuning(string changeType)
	{
		if (currentChooseWall == null)
		{
			return;
		}
		RoomWallDto wall = ShareMethods.GetWallDataByGUID(currentChooseWall.name);
		Vector2 step = Vector2.zero;
		switch (changeType)
		{
			case "up":
				step = Vector2.up;
				break;
			case "down":
				step = Vector2.down;
				break;
			case "left":
				step = Vector2.left;
				break;
			case "right":
				step = Vector2.right;
				break;
		}
		foreach (string guid in new string[] { wall.BeginPointGUID, wall.EndPointGUID })
		{
			RoomPointDto point = ShareMethods.GetPointDataByGUID(guid);
			point.x += step.x;
			point.y += step.y;
		}
		Redraw2D(wall);
	}

	/// <summary>
	/// Renames the selected room.
	/// </summary>
	public void ModificationRoomName(ParamsAry paramsAry)
	{
		RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
		if (room != null)
		{
			room.name = paramsAry.roomName;
		}
	}

	/// <summary>
	/// Deletes the selected room with its products, the walls no other room uses and the points
	/// left without a wall, and draws the plan anew.
	/// </summary>
	public void DeleteSingleRoom()
	{
		HouseLayoutSolutionDto data = ShareMethods.currentProgramData;
		RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
		if (room == null)
		{
			return;
		}
		room.DeleteStatus = (int)Enum_DeleteStatus.delete_personSign;
		DeleteRoomProducts(room);
		foreach (string guid in room.WallGUIDList)
		{
			RoomWallDto wall = ShareMethods.GetWallDataByGUID(guid);
			if (wall != null && !data.RoomList.Exists(r => r.DeleteStatus == 0 && r.WallGUIDList.Contains(guid)))
			{
				wall.DeleteStatus = (int)Enum_DeleteStatus.delete_personSign;
			}
		}
		DeleteUnusedPoints();
		ShareMethods.currentClickRoomGUID = string.Empty;
		Redraw2D(null);
	}

	/// <summary>
	/// Builds the floor borders (波打线) of a room in 3D under GlobalObject.boDaXianParent: each
	/// area a flat outline tagged "boDaXianFenQu", each of its edges a flat strip (5 cm wide) named
	/// by the edge's GUID; both carry the area's BoDaXianDto. Deleted areas are skipped. With
	/// isClear the room's old ones go first; with isCreateCollider they can be tapped.
	/// </summary>
	public void createCurrentRoomBoDaXian(RoomDto room, bool isClear, bool isCreateCollider)
	{
		if (room == null || room.BoDaXianList == null)
		{
			return;
		}
		GameObject roomParent = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, room.gUID);
		if (roomParent != null && isClear)
		{
			DestroyImmediate(roomParent);
			roomParent = null;
		}
		if (roomParent == null)
		{
			roomParent = new GameObject(room.gUID);
			roomParent.transform.SetParent(GlobalObject.boDaXianParent.transform, false);
		}
		float exceptNum = ShareMethods.exceptNum;
		foreach (BoDaXianDto dto in room.BoDaXianList)
		{
			if (dto.DeleteStatus != 0)
			{
				continue;
			}
			GameObject area = new GameObject(dto.GUID);
			area.tag = "boDaXianFenQu";
			area.transform.SetParent(roomParent.transform, false);
			List<Vector3> vertices = new List<Vector3>();
			System.Collections.Generic.List<int> triangles = new System.Collections.Generic.List<int>();
			foreach (BoDaXianPointDto p in dto.BoDaXianPoints)
			{
				vertices.Add(new Vector3((float)p.X / exceptNum, 0.001f, (float)p.Y / exceptNum));
			}
			for (int i = 1; i + 1 < vertices.Count; i++)
			{
				triangles.AddRange(new int[] { 0, i, i + 1 });
			}
			Mesh mesh = area.AddComponent<MeshFilter>().mesh;
			mesh.SetVertices(vertices);
			mesh.triangles = triangles.ToArray();
			area.AddComponent<MeshRenderer>();
			area.AddComponent<FurnitureInfo3D>().boDaXianDto = dto;
			if (isCreateCollider)
			{
				area.AddComponent<MeshCollider>();
			}
			foreach (BoDaXianWallDto edge in dto.BoDaXianWalls)
			{
				BoDaXianPointDto bp = dto.BoDaXianPoints.Find(p => p.GUID == edge.BeginPointGUID);
				BoDaXianPointDto ep = dto.BoDaXianPoints.Find(p => p.GUID == edge.EndPointGUID);
				if (bp == null || ep == null)
				{
					continue;
				}
				Vector3 b = new Vector3((float)bp.X / exceptNum, 0.001f, (float)bp.Y / exceptNum);
				Vector3 e = new Vector3((float)ep.X / exceptNum, 0.001f, (float)ep.Y / exceptNum);
				GameObject strip = new GameObject(edge.GUID);
				strip.tag = "boDaXian";
				strip.transform.SetParent(roomParent.transform, false);
				strip.transform.localPosition = (b + e) / 2;
				strip.transform.localRotation = Quaternion.Euler(0, -Mathf.Atan2(e.z - b.z, e.x - b.x) * Mathf.Rad2Deg, 0);
				float half = Vector3.Distance(b, e) / 2;
				Mesh stripMesh = strip.AddComponent<MeshFilter>().mesh;
				stripMesh.SetVertices(new List<Vector3> { new Vector3(-half, 0, -0.025f), new Vector3(half, 0, -0.025f), new Vector3(half, 0, 0.025f), new Vector3(-half, 0, 0.025f) });
				stripMesh.triangles = new int[] { 0, 2, 1, 0, 3, 2 };
				strip.AddComponent<MeshRenderer>();
				strip.AddComponent<FurnitureInfo3D>().boDaXianDto = dto;
				if (isCreateCollider)
				{
					strip.AddComponent<BoxCollider>().size = new Vector3(Vector3.Distance(b, e), 0.002f, 0.05f);
				}
			}
		}
	}
}
