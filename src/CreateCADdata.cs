/*
 * Turns the current house layout into a CAD export payload, serializes it with LitJson and passes
 * it to MobileController.Instance.persoonExportCAD. Create reads the request and the layout
 * bounds, then fills CAD_ExporttData in order. Calculate_Wall cuts each wall mesh outline into
 * solid lines and trims out door, window and hole gaps. It also splits walls into in-room walls,
 * whose pieces get labels, and outer walls, whose outlines feed four side dimension chains. The
 * outer walls it collects then set isOutWall in Calculate_DoorWinHoleList, before products and
 * room info are added. ExportCADcallback relays the outcome to native code as JSON. Most helpers
 * read shared state through ShareMethods.currentProgramData, DrawRoomScript.drawRoomScript and
 * scene GameObjects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CreateCADdata : MonoBehaviour {

	public static void Create(string json) {
		// Only Email, Format, WallAllethicMap and FurnitureDimensionMap are read from the request:
		// the first two go to the export call, and the two maps are copied unchanged into the
		// payload.
		CAD_RequestData request = LitJson.JsonMapper.ToObject<CAD_RequestData>(json);

		CAD_ExporttData exportData = new CAD_ExporttData();
		float midX = 0f, midY = 0f, midZ = 0f;
		// The three outs are read as extents: midY and midZ become the max length and width below,
		// and midX is not used afterwards. The returned point becomes the info point.
		Vector2 houseInfoPoint = ShareMethods.getRoomCenterAndMaxSize(null, out midX, out midY, out midZ); //使用现有方法获取数据来计算边界
		exportData.infoPointX = houseInfoPoint.x;
		exportData.infoPointY = houseInfoPoint.y;
		// Example: midY = 500 gives (500 + 1000) * 10 = 15000.
		exportData.houseMaxLength = (midY + 1000) * 10; //单位10mm，需往外推1000mm取整
		exportData.houseMaxWidth = (midZ + 1000) * 10; //单位10mm，需往外推1000mm取整

		// The layout held in memory supplies walls, products and rooms; the same
		// ShareMethods.currentProgramData is read again inside CheckWallInRoom, checkwallInRoom
		// and the window ceiling height.
		HouseLayoutSolutionDto houseLayoutSolution = ShareMethods.currentProgramData;

		exportData.WallAllethicMap = request.WallAllethicMap;
		exportData.FurnitureDimensionMap = request.FurnitureDimensionMap;

		List<CAD_LineData> WallLineList = new List<CAD_LineData>(); //墙实体线列表
		List<CAD_LineData> CommentsLineInRoomList = new List<CAD_LineData>(); //房间标注线列表
		Dictionary<string, List<CAD_LineData>> CommentsLineList = new Dictionary<string, List<CAD_LineData>>(); //外围标注线列表
		List<RoomWallDto> OutWallList = new List<RoomWallDto>();
		// OutWallList must be filled here before Calculate_DoorWinHoleList runs, since that method
		// uses it to set isOutWall.
		Calculate_Wall(houseLayoutSolution.WallList, ref OutWallList, ref WallLineList, ref CommentsLineInRoomList, ref CommentsLineList);

		exportData.WallLineList = WallLineList;
		exportData.CommentsLineInRoomList = CommentsLineInRoomList;
		exportData.CommentsLineList = CommentsLineList;

		exportData.DoorWinHoleList = Calculate_DoorWinHoleList(houseLayoutSolution.WallList, OutWallList);
		exportData.ProductsList = Calculate_ProductsList(houseLayoutSolution.RoomProductDtoList);
		exportData.RoominfoList = Calculate_RoominfoList(houseLayoutSolution.RoomList);

		string exportDataJson = LitJson.JsonMapper.ToJson(exportData); //转json

		// ExportCADcallback is handed over as the callback that receives the outcome of this call.
		MobileController.Instance.persoonExportCAD(houseLayoutSolution.gUID, houseLayoutSolution.ClientGUID, request.Email, request.Format, exportDataJson, ExportCADcallback); //发送到服务器处理
	}

	/// <summary>
	/// Working edge for Calculate_Wall. IsOutside is set only on a wall mesh's closing edge, from
	/// the first vertex to the last, and split pieces inherit it; outer walls feed only IsOutside
	/// pieces into the dimension outline. Opening spans keep the default false.
	/// </summary>
	public class line {
		public Vector2 point1 { get; set; }
		public Vector2 point2 { get; set; }
		public bool IsOutside { get; set; }
	}

	/// <summary>
	/// Whether p lies in another wall's 2D outline, or within 1 unit of its edges.
	/// </summary>
	static bool InOtherWall(List<RoomWallDto> WallList, RoomWallDto wall, Vector2 p) {
		foreach(RoomWallDto other in WallList) {
			// The wall itself, null entries and deleted walls map to null and are skipped.
			GameObject obj = other == wall || other == null || other.DeleteStatus == (int)Enum_DeleteStatus.delete_personSign ? null : ShareMethods.GetWallGObj(other);
			if(obj == null || obj.GetComponent<MeshFilter>() == null) {
				continue;
			}
			// The cast to Vector2 drops z, so the mesh vertices, in vertex order, serve as the 2D
			// outline.
			List<Vector2> outline = obj.GetComponent<MeshFilter>().mesh.vertices.Select(v => (Vector2)v).ToList();
			// A false result from the outer test means p is inside this outline.
			if(!DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(outline, p)) {
				return true;
			}
			// The modulo closes the outline by pairing the last vertex with the first; p within 1
			// unit of an edge foot or of a vertex counts as well.
			for(int i = 0; i < outline.Count; i++) {
				bool onEdge;
				Vector2 foot = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(outline[i], outline[(i + 1) % outline.Count], p, out onEdge);
				if((onEdge && Vector2.Distance(p, foot) < 1) || Vector2.Distance(p, outline[i]) < 1) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Fills LineList with every wall piece, CommentsLineInRoomList with labelled in-room pieces,
	/// CommentsLineList with four dimension chains and OutWallList with walls judged outer. The
	/// dictionary must not already hold the keys left, right, up or down, since Dictionary.Add
	/// throws on a duplicate key.
	/// </summary>
	public static void Calculate_Wall(List<RoomWallDto> WallList, ref List<RoomWallDto> OutWallList, ref List<CAD_LineData> LineList, ref List<CAD_LineData> CommentsLineInRoomList, ref Dictionary<string, List<CAD_LineData>> CommentsLineList) {
		List<line> mainLine = new List<line>();
		List<Vector2> mainPoints = new List<Vector2>();
		List<CAD_LineData> CommentsLine_left = new List<CAD_LineData>();
		List<Vector2> mainPoints_left = new List<Vector2>();
		// The side lists are registered before the empty-wall return below, so even that return
		// leaves four empty chains in the dictionary.
		CommentsLineList.Add("left", CommentsLine_left);
		List<CAD_LineData> CommentsLine_right = new List<CAD_LineData>();
		List<Vector2> mainPoints_right = new List<Vector2>();
		CommentsLineList.Add("right", CommentsLine_right);
		List<CAD_LineData> CommentsLine_up = new List<CAD_LineData>();
		List<Vector2> mainPoints_up = new List<Vector2>();
		CommentsLineList.Add("up", CommentsLine_up);
		List<CAD_LineData> CommentsLine_down = new List<CAD_LineData>();
		List<Vector2> mainPoints_down = new List<Vector2>();
		CommentsLineList.Add("down", CommentsLine_down);
		List<line> doorWinHoleLine = new List<line>();
		List<Vector2> doorWinHoleDots = new List<Vector2>();

		// GUIDs of walls that clearInRoomPointAndWall reports for some room; used only by the last
		// case of the in-room test.
		List<string> walls = checkwallInRoom();

		if(WallList == null || WallList.Count == 0) {
			return;
		}
		for(int i = 0; i < WallList.Count; i++) {
			List<CAD_LineData> r_LineList = new List<CAD_LineData>();
			RoomWallDto wall = WallList[i];
			if(wall == null || wall.DeleteStatus == (int)Enum_DeleteStatus.delete_personSign) {
				continue;
			}
			RoomPointDto BP, EP;
			ShareMethods.GetWallBeginAndEndPoint(wall, out BP, out EP);
			if(BP == null || EP == null) {
				continue;
			}
			GameObject wallObj = ShareMethods.GetWallGObj(wall);
			List<line> LineList_FS = new List<line>(); //墙实体线列表
			// Only a wall with a mesh gets outline edges. Without one LineList_FS stays empty: the
			// opening loops below still record spans but no dots, and the wall adds no lines.
			if(wallObj != null && wallObj.GetComponent<MeshFilter>() != null && wallObj.GetComponent<MeshFilter>().mesh != null) {
				Mesh wallMesh = wallObj.GetComponent<MeshFilter>().mesh;
				// Consecutive vertices form edges, and at the final step the closing edge from
				// vertex 0 to the last vertex is added and flagged IsOutside. Example: four
				// vertices give 0-1, 1-2, 2-3 and 0-3, with only 0-3 flagged.
				for(int j = 0; j < wallMesh.vertices.Length - 1; j++) {
					line addLine = new line();
					addLine.point1 = wallMesh.vertices[j];
					addLine.point2 = wallMesh.vertices[j + 1];
					LineList_FS.Add(addLine);
					if(j + 1 == wallMesh.vertices.Length - 1) {
						line addLine_last = new line();
						addLine_last.point1 = wallMesh.vertices[0];
						addLine_last.point2 = wallMesh.vertices[j + 1];
						addLine_last.IsOutside = true;
						LineList_FS.Add(addLine_last);
					}
				}

				// Removals are collected and applied after all tests, because changing LineList_FS
				// while a foreach enumerates it would throw. An edge caught by more than one test
				// is listed twice; the second Remove finds nothing.
				List<line> needRemove = new List<line>();
				// At a joint shared with other walls, the end-cap edge that passes within 1 unit
				// of the joint lies inside the wall junction, so it is dropped from the outline;
				// the face on the wall's line passes both ends and stays.
				if(BP.GetAllRelationPointGUIDs().Count > 1) {
					foreach(var item in LineList_FS) {
						float distance = DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(item.point1, item.point2, BP.MyV2());
						if(distance < 1 && DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(item.point1, item.point2, EP.MyV2()) >= 1) {
							needRemove.Add(item);
						}
					}
				}
				if(EP.GetAllRelationPointGUIDs().Count > 1) {
					foreach(var item in LineList_FS) {
						float distance = DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(item.point1, item.point2, EP.MyV2());
						if(distance < 1 && DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(item.point1, item.point2, BP.MyV2()) >= 1) {
							needRemove.Add(item);
						}
					}
				}
				// An end edge on or in another wall's outline (at a T, or where a wall goes on in
				// line) lies inside the junction too.
				foreach(var item in LineList_FS) {
					// The edge midpoint is tested, so an edge counts as inside the junction when
					// its middle does.
					if(InOtherWall(WallList, wall, (item.point1 + item.point2) / 2)) {
						needRemove.Add(item);
					}
				}
				foreach(var item in needRemove) {
					LineList_FS.Remove(item);
				}
			}

			//墙上的门不予参照
			for(int j = 0; j < wall.WallDoorList.Count; j++) {
				RoomWallDoorDto door = wall.WallDoorList[j];
				if(door == null || door.DeleteStatus == (int)Enum_DeleteStatus.delete_personSign) {
					continue;
				}
				string[] _size = door.realSize.Split('_');
				double length = System.Convert.ToDouble(_size[0]);
				List<Vector2> openingDots = new List<Vector2>();
				line openingLine = new line();
				// Each split replaces LineList_FS with its result, so doors, then windows, then
				// holes cut the pieces left by earlier openings. The opening's span and edge feet
				// are kept for the outline and for removing dots later.
				LineList_FS = Calculate_spliteWall(BP.MyV2(), EP.MyV2(), door.distanceFromStart, length, LineList_FS, out openingDots, out openingLine);
				doorWinHoleDots.AddRange(openingDots);
				doorWinHoleLine.Add(openingLine);
			}
			//墙上的窗不予参照
			for(int j = 0; j < wall.WallWindowList.Count; j++) {
				RoomWallWindowDto window = wall.WallWindowList[j];
				if(window == null || window.DeleteStatus == (int)Enum_DeleteStatus.delete_personSign) {
					continue;
				}
				string[] _size = window.realSize.Split('_');
				double length = System.Convert.ToDouble(_size[0]);
				List<Vector2> openingDots = new List<Vector2>();
				line openingLine = new line();
				LineList_FS = Calculate_spliteWall(BP.MyV2(), EP.MyV2(), window.distanceFromStart, length, LineList_FS, out openingDots, out openingLine);
				doorWinHoleDots.AddRange(openingDots);
				doorWinHoleLine.Add(openingLine);
			}
			//墙上的洞不予参照
			for(int j = 0; j < wall.WallHoleList.Count; j++) {
				RoomWallHoleDto hole = wall.WallHoleList[j];
				if(hole == null || hole.DeleteStatus == (int)Enum_DeleteStatus.delete_personSign) {
					continue;
				}
				string[] _size = hole.realSize.Split('_');
				double length = System.Convert.ToDouble(_size[0]);
				List<Vector2> openingDots = new List<Vector2>();
				line openingLine = new line();
				LineList_FS = Calculate_spliteWall(BP.MyV2(), EP.MyV2(), hole.distanceFromStart, length, LineList_FS, out openingDots, out openingLine);
				doorWinHoleDots.AddRange(openingDots);
				doorWinHoleLine.Add(openingLine);
			}

			// Every surviving piece becomes a solid wall line, whatever the in-room test below
			// decides.
			foreach(var item in LineList_FS) {
				CAD_LineData addLine = new CAD_LineData();
				addLine.StartPointX = item.point1.x;
				addLine.StartPointY = item.point1.y;
				addLine.EndPointX = item.point2.x;
				addLine.EndPointY = item.point2.y;
				r_LineList.Add(addLine);
			}
			LineList.AddRange(r_LineList);

			// With A the wall's own CheckWallInRoom() and B the static CheckWallInRoom(BP, EP)
			// count, a wall is in-room when A > 1, A = 0 with B >= 1, A = 1 with B > 1, or A = 1
			// with the wall absent from walls. It is outer when A = 1 with B <= 1 and the wall in
			// walls, or A = 0 with B = 0. Example: A = 1, B = 1 and the GUID in walls goes outer.
			if(wall.CheckWallInRoom() > 1 || (wall.CheckWallInRoom() == 0 && CheckWallInRoom(BP, EP) >= 1) || (wall.CheckWallInRoom() == 1 && CheckWallInRoom(BP, EP) > 1) || (wall.CheckWallInRoom() == 1 && !walls.Contains(wall.gUID))) {
				foreach(var item in LineList_FS) {
					CAD_LineData addLine = new CAD_LineData();
					addLine.StartPointX = item.point1.x;
					addLine.StartPointY = item.point1.y;
					addLine.EndPointX = item.point2.x;
					addLine.EndPointY = item.point2.y;

					Vector2 center = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(item.point1, item.point2);
					addLine.CenterPointX = center.x;
					addLine.CenterPointY = center.y;

					// Each label looks for a piece with the opposite IsOutside flag; the first one
					// that has a perpendicular foot from this piece's center wins.
					foreach(var otherLine in LineList_FS) {
						if(otherLine.IsOutside != !item.IsOutside) { //线不一致
							continue;
						}
						bool isfoot;
						Vector2 foot = GetVerticalIntersectionPoint(otherLine.point1.x, otherLine.point1.y, otherLine.point2.x, otherLine.point2.y, center.x, center.y, out isfoot);
						if(isfoot) {
							// A negative step moves away from the foot, so the label sits 10 units
							// beyond this piece, on the side away from the matched piece. Example:
							// center (0,0), foot (0,24) gives (0,-10). With no match the label
							// stays at the center.
							Vector2 labelCenter = Vector2.MoveTowards(center, foot, -10);
							addLine.CenterPointX = labelCenter.x;
							addLine.CenterPointY = labelCenter.y;
							break;
						}
					}
					CommentsLineInRoomList.Add(addLine);
				}
			} else if(wall.CheckWallInRoom() == 1 || (wall.CheckWallInRoom() == 0 && CheckWallInRoom(BP, EP) == 0)) {
				OutWallList.Add(wall);
				// Only the IsOutside pieces of an outer wall go into the outline used for the
				// dimension chains.
				foreach(var line in LineList_FS) {
					if(line.IsOutside){
						mainLine.Add(line);
					}
				}
			}
		}
		// Outline corners are collected once each; Contains compares with Equals, so only exactly
		// equal coordinates merge.
		foreach(var line in mainLine) {
			if(!mainPoints.Contains(line.point1)) {
				mainPoints.Add(line.point1);
			}
			if(!mainPoints.Contains(line.point2)) {
				mainPoints.Add(line.point2);
			}
		}
		// Opening spans join the segments only after the corners are taken, so they can block a
		// side but add no points of their own; opening edge feet still arrive as corners from
		// split outer pieces.
		mainLine.AddRange(doorWinHoleLine);
		// A point stays on a side when no other segment has its perpendicular foot on that side of
		// it. Example: point (0,0) and segment (-50,10)-(50,10) give foot (0,10), which clears up;
		// x is equal, so left and right stay. Segments ending at the point are skipped, with ==
		// comparing approximately.
		foreach(var item in mainPoints) {
			bool isleft = true, isright = true, isup = true, isdown = true;
			foreach(var line in mainLine) {
				if(item == line.point1 || item == line.point2) {
					continue;
				}
				bool isfoot = false;
				Vector2 foot = GetVerticalIntersectionPoint(line.point1.x, line.point1.y, line.point2.x, line.point2.y, item.x, item.y, out isfoot);
				if(isfoot) {
					if(foot.x < item.x) {
						isleft = false;
					} else if(foot.x > item.x) {
						isright = false;
					}
					if(foot.y < item.y) {
						isdown = false;
					} else if(foot.y > item.y) {
						isup = false;
					}
				}
			}
			if(isleft) {
				mainPoints_left.Add(item);
			}
			if(isright) {
				mainPoints_right.Add(item);
			}
			if(isup) {
				mainPoints_up.Add(item);
			}
			if(isdown) {
				mainPoints_down.Add(item);
			}
		}
		// An empty outline (no outer wall, though openings may have added their spans to mainLine)
		// returns before indexing [0] below. Non-empty sides are still required from here on.
		if(mainPoints.Count == 0) {
			return;
		}
		// Left and right chains run from top to bottom by y, up and down from right to left by x.
		mainPoints_left = mainPoints_left.OrderByDescending(p => p.y).ToList();
		mainPoints_right = mainPoints_right.OrderByDescending(p => p.y).ToList();
		mainPoints_up = mainPoints_up.OrderByDescending(p => p.x).ToList();
		mainPoints_down = mainPoints_down.OrderByDescending(p => p.x).ToList();
		//判断是否同长同宽
		if(mainPoints_up[0].x > mainPoints_down[0].x) {
			mainPoints_down.Add(mainPoints_up[0]);
		} else if(mainPoints_up[0].x < mainPoints_down[0].x) {
			mainPoints_up.Add(mainPoints_down[0]);
		}
		if(mainPoints_up[mainPoints_up.Count - 1].x < mainPoints_down[mainPoints_down.Count - 1].x) {
			mainPoints_down.Add(mainPoints_up[mainPoints_up.Count - 1]);
		} else if(mainPoints_up[mainPoints_up.Count - 1].x > mainPoints_down[mainPoints_down.Count - 1].x) {
			mainPoints_up.Add(mainPoints_down[mainPoints_down.Count - 1]);
		}
		if(mainPoints_left[0].y > mainPoints_right[0].y) {
			mainPoints_right.Add(mainPoints_left[0]);
		} else if(mainPoints_left[0].y < mainPoints_right[0].y) {
			mainPoints_left.Add(mainPoints_right[0]);
		}
		if(mainPoints_left[mainPoints_left.Count - 1].y < mainPoints_right[mainPoints_right.Count - 1].y) {
			mainPoints_right.Add(mainPoints_left[mainPoints_left.Count - 1]);
		} else if(mainPoints_left[mainPoints_left.Count - 1].y > mainPoints_right[mainPoints_right.Count - 1].y) {
			mainPoints_left.Add(mainPoints_right[mainPoints_right.Count - 1]);
		}
		//重新排序，便于下面操作
		mainPoints_left = mainPoints_left.OrderByDescending(p => p.y).ToList();
		mainPoints_right = mainPoints_right.OrderByDescending(p => p.y).ToList();
		mainPoints_up = mainPoints_up.OrderByDescending(p => p.x).ToList();
		mainPoints_down = mainPoints_down.OrderByDescending(p => p.x).ToList();

		// The lists are sorted descending, so [0] holds the largest value and the last entry the
		// smallest.
		float max_x = mainPoints_up[0].x;
		float min_x = mainPoints_up[mainPoints_up.Count - 1].x;
		float max_y = mainPoints_left[0].y;
		float min_y = mainPoints_left[mainPoints_left.Count - 1].y;

		// First tier, 120 units outside the outline, dimensions every corner including opening
		// edges; the later tiers sit at 140 and 160. Example: the left chain is drawn at x = min_x
		// - 120.
		AddCommentsLine(mainPoints_left, CommentsLine_left, min_x - 120, true);
		AddCommentsLine(mainPoints_right, CommentsLine_right, max_x + 120, true);
		AddCommentsLine(mainPoints_up, CommentsLine_up, max_y + 120, false);
		AddCommentsLine(mainPoints_down, CommentsLine_down, min_y - 120, false);
		//删除门窗位置多余的
		foreach(var item in doorWinHoleDots) {
			if(mainPoints_left.Contains(item)) {
				mainPoints_left.Remove(item);
			}
			if(mainPoints_right.Contains(item)) {
				mainPoints_right.Remove(item);
			}
			if(mainPoints_up.Contains(item)) {
				mainPoints_up.Remove(item);
			}
			if(mainPoints_down.Contains(item)) {
				mainPoints_down.Remove(item);
			}
		}

		AddCommentsLine(mainPoints_left, CommentsLine_left, min_x - 140, true);
		AddCommentsLine(mainPoints_right, CommentsLine_right, max_x + 140, true);
		AddCommentsLine(mainPoints_up, CommentsLine_up, max_y + 140, false);
		AddCommentsLine(mainPoints_down, CommentsLine_down, min_y - 140, false);
		// The 160 tier joins only the first and last point of each chain, giving one overall
		// dimension per side.
		AddCommentsLine(new List<Vector2>() { mainPoints_left[0], mainPoints_left[mainPoints_left.Count - 1] }, CommentsLine_left, min_x - 160, true);
		AddCommentsLine(new List<Vector2>() { mainPoints_right[0], mainPoints_right[mainPoints_right.Count - 1] }, CommentsLine_right, max_x + 160, true);
		AddCommentsLine(new List<Vector2>() { mainPoints_up[0], mainPoints_up[mainPoints_up.Count - 1] }, CommentsLine_up, max_y + 160, false);
		AddCommentsLine(new List<Vector2>() { mainPoints_down[0], mainPoints_down[mainPoints_down.Count - 1] }, CommentsLine_down, min_y - 160, false);
	}

	/// <summary>
	/// Joins consecutive points in list order at the fixed coordinate value: vertical lines at x =
	/// value spanning the two y values when isleftright is set, horizontal lines at y = value
	/// otherwise. Fewer than two points add nothing. Example: y values 500, 495, 0 give 500-495 and
	/// 495-0, and the cleanup drops the first because it is 5 long.
	/// </summary>
	public static void AddCommentsLine(List<Vector2> levelist, List<CAD_LineData> CAD_LineList, float value, bool isleftright = false) {
		for(int i = 0; i < levelist.Count - 1; i++) {
			CAD_LineData addLine = new CAD_LineData();
			if(isleftright) {
				addLine.StartPointX = value;
				addLine.StartPointY = levelist[i].y;
				addLine.EndPointX = value;
				addLine.EndPointY = levelist[i + 1].y;
			} else {
				addLine.StartPointX = levelist[i].x;
				addLine.StartPointY = value;
				addLine.EndPointX = levelist[i + 1].x;
				addLine.EndPointY = value;
			}
			CAD_LineList.Add(addLine);
		}
		// The cleanup runs over the whole side list, including lines from earlier tiers that were
		// already checked.
		CheckCommentsDistance(CAD_LineList);
	}

	/// <summary>
	/// Drops every line shorter than 10 units; removal happens after the scan because changing a
	/// List inside its foreach throws.
	/// </summary>
	public static void CheckCommentsDistance(List<CAD_LineData> CAD_LineList) {
		List<CAD_LineData> needRemove = new List<CAD_LineData>();
		foreach(var item in CAD_LineList) {
			float distance = Vector2.Distance(new Vector2((float)item.StartPointX, (float)item.StartPointY), new Vector2((float)item.EndPointX, (float)item.EndPointY));
			if(distance < 10) {
				needRemove.Add(item);
			}
		}
		foreach(var item in needRemove) {
			CAD_LineList.Remove(item);
		}
	}

	/// <summary>
	/// Places the opening's center at distanceFromStart from bp. Its edges then sit at that
	/// center's distance minus and plus half of _length / ShareMethods.furnitureScale. Example: a
	/// center 300 from bp and _length / furnitureScale = 90 give edges at 255 and 345, with
	/// leftPoint taking the smaller distance.
	/// </summary>
	public static void GetDoorWinHoleDot(Vector2 bp, Vector2 ep, double distanceFromStart, double _length, out Vector2 leftPoint, out Vector2 rightPoint) {
		Vector2 centerPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bp, ep, (float)distanceFromStart);
		float _distance = Vector2.Distance(bp, centerPoint);
		leftPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bp, ep, _distance - (float)_length / ShareMethods.furnitureScale / 2);
		rightPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bp, ep, _distance + (float)_length / ShareMethods.furnitureScale / 2);
	}

	/// <summary>
	/// Mutates and returns the same list. A piece holding both edge feet is split in two around the
	/// gap; a piece holding one foot is trimmed to it. Feet 1 and 2 are taken in the piece's own
	/// direction, so a piece running from ep toward bp is cut the same way. An end edge across the
	/// wall, where both feet fall on its corner, is left whole.
	/// </summary>
	public static List<line> Calculate_spliteWall(Vector2 bp, Vector2 ep, double distanceFromStart, double _length, List<line> lines, out List<Vector2> doorwinholeDots, out line doorwinholeline) {
		Vector2 leftPoint = new Vector2(), rightPoint = new Vector2();
		GetDoorWinHoleDot(bp, ep, distanceFromStart, _length, out leftPoint, out rightPoint);
		line _line = new line();
		_line.point1 = leftPoint;
		_line.point2 = rightPoint;
		// The span runs from the left edge to the right edge with IsOutside false; Calculate_Wall
		// adds it to the outline segments as a blocker.
		doorwinholeline = _line; 

		List<Vector2> _doorWinHoleDots = new List<Vector2>();
		List<line> newLines = new List<line>();
		for(int i = 0; i < lines.Count; i++) {
			// An absolute cosine below 0.5 means the piece is more than 60 degrees off the wall
			// axis.
			if(Mathf.Abs(Vector2.Dot((lines[i].point2 - lines[i].point1).normalized, (ep - bp).normalized)) < 0.5f) { //an end edge across the wall lies under no opening
				continue;
			}
			bool isfoot1 = false, isfoot2 = false;
			// Example: a piece from (0,0) to (1000,0) with edges at x = 400 and 600 splits into
			// 0-400 and 600-1000 and records both feet. Edges at 900 and 1100 put only foot 1 on
			// it, trimming it to 0-900. A piece with neither foot is kept as is.
			Vector2 tempfoot_1 = GetVerticalIntersectionPoint(lines[i].point1.x, lines[i].point1.y, lines[i].point2.x, lines[i].point2.y, leftPoint.x, leftPoint.y, out isfoot1); //左腿是否在线段上
			Vector2 tempfoot_2 = GetVerticalIntersectionPoint(lines[i].point1.x, lines[i].point1.y, lines[i].point2.x, lines[i].point2.y, rightPoint.x, rightPoint.y, out isfoot2);
			if(Vector2.Dot(lines[i].point2 - lines[i].point1, ep - bp) < 0) { //a piece running from ep toward bp meets the right edge first
				Vector2 tempfoot = tempfoot_1; tempfoot_1 = tempfoot_2; tempfoot_2 = tempfoot;
				bool isfoot = isfoot1; isfoot1 = isfoot2; isfoot2 = isfoot;
			}
			if(isfoot1 && isfoot2) { //都在
				line new_line_1 = new line();
				new_line_1.point1 = lines[i].point1;
				new_line_1.point2 = tempfoot_1;
				new_line_1.IsOutside = lines[i].IsOutside;
				line new_line_2 = new line();
				new_line_2.point1 = tempfoot_2;
				new_line_2.point2 = lines[i].point2;
				new_line_2.IsOutside = lines[i].IsOutside;
				// Removing at i and stepping back keeps the index on the next piece. The new
				// halves wait in newLines so they are not cut again in this pass.
				lines.Remove(lines[i]);
				i--;
				newLines.Add(new_line_1);
				newLines.Add(new_line_2);
				_doorWinHoleDots.Add(tempfoot_1);
				_doorWinHoleDots.Add(tempfoot_2);

			} else if(isfoot1) {
				// Only foot 1 lies on the piece: its end past the left edge is cut back to that
				// foot.
				lines[i].point2 = tempfoot_1;
				_doorWinHoleDots.Add(tempfoot_1);
			} else if(isfoot2) {
				// Only foot 2 lies on the piece: its start is moved up to the right edge.
				lines[i].point1 = tempfoot_2;
				_doorWinHoleDots.Add(tempfoot_2);
			}
			
		}

		// The halves join after the loop, at the end of the list, carrying their parent's
		// IsOutside flag.
		lines.AddRange(newLines);

		doorwinholeDots = _doorWinHoleDots;
		return lines;
	}


	/// <summary>
	/// Counts the rooms this wall touches. Each room's polygon uses its live points whose
	/// GetAllRelationPointGUIDs has more than one entry. A room counts when one end is inside and
	/// the other is a room point, both ends are inside, or both are room points; &amp;&amp; binds
	/// tighter than ||, giving four alternatives. Example: a wall whose two points are listed by
	/// two rooms returns 2.
	/// </summary>
	public static int CheckWallInRoom(RoomPointDto bP, RoomPointDto eP) {
		int result = 0;
		foreach(var room in ShareMethods.currentProgramData.RoomList) {
			List<Vector2> pList = new List<Vector2>();
			foreach(var pointGUID in room.PointGUIDList) {
				RoomPointDto point = ShareMethods.GetPointDataByGUID(pointGUID);
				if(point == null || point.DeleteStatus == (int)Enum_DeleteStatus.delete_personSign) {
					continue;
				}
				if(point != null && point.GetAllRelationPointGUIDs().Count > 1) {
					pList.Add(point.MyV2());
				}
			}
			Dest.Math.Polygon2 polygon = new Dest.Math.Polygon2(pList.Count);
			for(int i = 0; i < pList.Count; i++) {
				polygon[i] = pList[i];
			}
			// Edges are rebuilt after the vertices are written, before the containment tests use
			// the polygon.
			polygon.UpdateEdges();
			if(ShareMethods.contPoint2Polygon2(pList, bP.MyV2(), polygon) && room.PointGUIDList.Contains(eP.gUID) || ShareMethods.contPoint2Polygon2(pList, eP.MyV2(), polygon) && room.PointGUIDList.Contains(bP.gUID)
				|| ShareMethods.contPoint2Polygon2(pList, bP.MyV2(), polygon) && ShareMethods.contPoint2Polygon2(pList, eP.MyV2(), polygon)
				|| room.PointGUIDList.Contains(bP.gUID) && room.PointGUIDList.Contains(eP.gUID)) {
				result++;
			}
		}
		return result;
	}

	/// <summary>
	/// Gathers across all rooms the wall GUIDs that clearInRoomPointAndWall returns; a GUID may
	/// repeat, which does not affect the Contains check in Calculate_Wall.
	/// </summary>
	public static List<string> checkwallInRoom() {
		List<string> result = new List<string>();
		foreach(var room in ShareMethods.currentProgramData.RoomList) {
			List<string> inRoomPoints = new List<string>();
			List<string> inRoomWalls = new List<string>();
			ShareMethods.shareMethods.clearInRoomPointAndWall(room, out inRoomPoints, out inRoomWalls);
			result.AddRange(inRoomWalls);
		}
		return result;
	}

	/// <summary>
	/// Builds one CAD_DoorWinHole per live door, window and hole of each live wall. Each carries
	/// the center at distanceFromStart, the wall's angle, mirror flags from FlipStatus, the
	/// realSize length, width and height, and edge points from GetDoorWinHoleDot.
	/// </summary>
	public static List<CAD_DoorWinHole> Calculate_DoorWinHoleList(List<RoomWallDto> WallList, List<RoomWallDto> OutWallList) {
		// Outer wall GUIDs, deduplicated, for the isOutWall lookup.
		List<string> out_wallList_guid = new List<string>();
		foreach(var item in OutWallList) {
			if(item == null || item.DeleteStatus == (int)Enum_DeleteStatus.delete_personSign) {
				continue;
			}
			if(!out_wallList_guid.Contains(item.gUID)) {
				out_wallList_guid.Add(item.gUID);
			}
		}

		List<CAD_DoorWinHole> resultList = new List<CAD_DoorWinHole>();
		foreach(var item in WallList) {
			if(item == null || item.DeleteStatus == (int)Enum_DeleteStatus.delete_personSign) {
				continue;
			}
			foreach(var door in item.WallDoorList) {
				if(door == null || door.DeleteStatus == (int)Enum_DeleteStatus.delete_personSign) {
					continue;
				}
				CAD_DoorWinHole result = new CAD_DoorWinHole();
				result.isOutWall = false;
				if(out_wallList_guid.Contains(item.gUID)) {
					result.isOutWall = true;
				}
				RoomPointDto BP, EP;
				ShareMethods.GetWallBeginAndEndPoint(item, out BP, out EP);
				if(BP == null || EP == null) {
					continue;
				}
				Vector2 centerPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(BP.MyV2(), EP.MyV2(), (float)door.distanceFromStart);
				result.PointX = centerPoint.x;
				result.PointY = centerPoint.y;
				float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(BP.MyV2(), EP.MyV2());
				result.Angle = angle;
				// A missing or short FlipStatus is written back to the DTO as "00"; each of the
				// first two characters must be a digit, since double.Parse throws FormatException
				// otherwise.
				if(string.IsNullOrEmpty(door.FlipStatus) || door.FlipStatus.Length < 2) {
					door.FlipStatus = "00";
				}
				result.MirrorX = double.Parse(door.FlipStatus.Substring(0, 1)); //0:false,1,true
				result.MirrorZ = double.Parse(door.FlipStatus.Substring(1, 1));
				string[] _size = door.realSize.Split('_');
				// Items whose realSize has fewer than three fields are skipped, after FlipStatus
				// may already have been rewritten.
				if(_size.Length < 3) {
					continue;
				}
				double length = System.Convert.ToDouble(_size[0]);
				double width = System.Convert.ToDouble(_size[1]);
				double height = System.Convert.ToDouble(_size[2]);
				result.Length = length;
				result.Width = width;
				result.Height = height;


				Vector2 leftPoint = new Vector2(), rightPoint = new Vector2();
				GetDoorWinHoleDot(BP.MyV2(), EP.MyV2(), door.distanceFromStart, length, out leftPoint, out rightPoint);
				result.StartPointX = leftPoint.x;
				result.StartPointY = leftPoint.y;
				result.EndPointX = rightPoint.x;
				result.EndPointY = rightPoint.y;
				result.Type = CAD_DoorWinHoleType.door;
				// Categories 10000 and 7310 choose TuiLaMen and ShuangKaiMen; any other category,
				// or no product found, leaves the door type.
				Products pro = CSencesController.Instance.fnGetProducts(door.doorProductID);
				if(pro != null) {
					if(pro.CategoryID == 10000) { //推拉门
						result.Type = CAD_DoorWinHoleType.TuiLaMen;
					} else if(pro.CategoryID == 7310) { //双开门
						result.Type = CAD_DoorWinHoleType.ShuangKaiMen;
					}
				}
				resultList.Add(result);
			}
			foreach(var window in item.WallWindowList) {
				if(window == null || window.DeleteStatus == (int)Enum_DeleteStatus.delete_personSign) {
					continue;
				}
				CAD_DoorWinHole result = new CAD_DoorWinHole();
				result.isOutWall = false;
				if(out_wallList_guid.Contains(item.gUID)) {
					result.isOutWall = true;
				}
				RoomPointDto BP, EP;
				ShareMethods.GetWallBeginAndEndPoint(item, out BP, out EP);
				if(BP == null || EP == null) {
					continue;
				}
				Vector2 centerPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(BP.MyV2(), EP.MyV2(), (float)window.distanceFromStart);
				result.PointX = centerPoint.x;
				result.PointY = centerPoint.y;
				float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(BP.MyV2(), EP.MyV2());
				// Windows are turned a half turn relative to doors and holes. Example: a wall
				// angle of 30 gives 210.
				result.Angle = angle + 180;
				if(string.IsNullOrEmpty(window.FlipStatus) || window.FlipStatus.Length < 2) {
					window.FlipStatus = "00";
				}
				result.MirrorX = double.Parse(window.FlipStatus.Substring(0, 1)); //0:false,1,true
				result.MirrorZ = double.Parse(window.FlipStatus.Substring(1, 1));
				string[] _size = window.realSize.Split('_');
				if(_size.Length < 3) {
					continue;
				}
				double length = System.Convert.ToDouble(_size[0]);
				double width = System.Convert.ToDouble(_size[1]);
				double height = System.Convert.ToDouble(_size[2]);
				result.Length = length;
				result.Width = width;
				result.Height = height;
				// Example: marginFloor 90, houseHeight 2.8 and height 1500 give FloorHeight 900
				// and CeilHeight 2800 - 900 - 1500 = 400.
				result.FloorHeight = window.marginFloor * 10;
				result.CeilHeight = ShareMethods.currentProgramData.houseHeight * 1000 - result.FloorHeight - height;


				Vector2 leftPoint = new Vector2(), rightPoint = new Vector2();
				GetDoorWinHoleDot(BP.MyV2(), EP.MyV2(), window.distanceFromStart, length, out leftPoint, out rightPoint);
				result.StartPointX = leftPoint.x;
				result.StartPointY = leftPoint.y;
				result.EndPointX = rightPoint.x;
				result.EndPointY = rightPoint.y;
				// The window's product is looked up by its doorProductID; proSort defultYangTai
				// gives outwin, any other product or none gives win.
				Products pro = CSencesController.Instance.fnGetProducts(window.doorProductID);
				if(pro != null && pro.proSort == ProduceSortList.defultYangTai) { //阳台推拉门另判断
					result.Type = CAD_DoorWinHoleType.outwin;
				} else {
					result.Type = CAD_DoorWinHoleType.win;
				}
				resultList.Add(result);
			}
			foreach(var hole in item.WallHoleList) {
				if(hole == null || hole.DeleteStatus == (int)Enum_DeleteStatus.delete_personSign) {
					continue;
				}
				CAD_DoorWinHole result = new CAD_DoorWinHole();
				result.isOutWall = false;
				if(out_wallList_guid.Contains(item.gUID)) {
					result.isOutWall = true;
				}
				RoomPointDto BP, EP;
				ShareMethods.GetWallBeginAndEndPoint(item, out BP, out EP);
				if(BP == null || EP == null) {
					continue;
				}
				Vector2 centerPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(BP.MyV2(), EP.MyV2(), (float)hole.distanceFromStart);
				result.PointX = centerPoint.x;
				result.PointY = centerPoint.y;
				float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(BP.MyV2(), EP.MyV2());
				result.Angle = angle;
				if(string.IsNullOrEmpty(hole.FlipStatus) || hole.FlipStatus.Length < 2) {
					hole.FlipStatus = "00";
				}
				result.MirrorX = double.Parse(hole.FlipStatus.Substring(0, 1)); //0:false,1,true
				result.MirrorZ = double.Parse(hole.FlipStatus.Substring(1, 1));
				string[] _size = hole.realSize.Split('_');
				if(_size.Length < 3) {
					continue;
				}
				double length = System.Convert.ToDouble(_size[0]);
				double width = System.Convert.ToDouble(_size[1]);
				double height = System.Convert.ToDouble(_size[2]);
				result.Length = length;
				result.Width = width;
				result.Height = height;


				Vector2 leftPoint = new Vector2(), rightPoint = new Vector2();
				GetDoorWinHoleDot(BP.MyV2(), EP.MyV2(), hole.distanceFromStart, length, out leftPoint, out rightPoint);
				result.StartPointX = leftPoint.x;
				result.StartPointY = leftPoint.y;
				result.EndPointX = rightPoint.x;
				result.EndPointY = rightPoint.y;
				// Holes have no product lookup and always take the hole type.
				result.Type = CAD_DoorWinHoleType.hole;
				resultList.Add(result);
			}
		}
		return resultList;
	}

	/// <summary>
	/// Two passes over the same list. The first collects distinct product IDs, skipping empty and
	/// "0", so one fnGetProductsByIDs batch serves the second. The second builds a CAD_Product for
	/// each live item that isOnlyCreateIn3D does not exclude.
	/// </summary>
	public static List<CAD_Product> Calculate_ProductsList(List<RoomProductDto> roomproducts) {
		List<string> products = new List<string>();
		foreach(var item in roomproducts) {
			if(item == null || item.DeleteStatus == (int)Enum_DeleteStatus.delete_personSign) {
				continue;
			}

			if(ShareMethods.shareMethods.isOnlyCreateIn3D(item.categoryID)) { //不参与3d窗帘
				continue;
			}

			if(!string.IsNullOrEmpty(item.productID) && !products.Contains(item.productID) && item.productID != "0") {
				products.Add(item.productID);
			}
		}
		Dictionary<string, Products> productsDic = CSencesController.Instance.fnGetProductsByIDs(products);
		List<CAD_Product> result = new List<CAD_Product>();
		foreach(var item in roomproducts) {
			if(item == null || item.DeleteStatus == (int)Enum_DeleteStatus.delete_personSign) {
				continue;
			}

			if(ShareMethods.shareMethods.isOnlyCreateIn3D(item.categoryID)) { //不参与3d窗帘
				continue;
			}

			CAD_Product pro = new CAD_Product();
			pro.isShiPin = false;
			// Items whose ID was not looked up, such as "0", keep isShiPin false.
			if(!string.IsNullOrEmpty(item.productID) && productsDic.ContainsKey(item.productID)) {
				if(productsDic[item.productID].proSort == ProduceSortList.defaultShiPinID) {
					pro.isShiPin = true;
				}
			}
			pro.categoryID = item.categoryID;
			pro.isPillars = false;
			if(item.categoryID == 22160) { //承重柱
				pro.isPillars = true;
			}
			// Sizes need at least three fields; otherwise, or when TryParse fails, length and
			// width stay 0.
			string[] realSize = item.realSize.Split('_');
			string[] normalSize = item.originalSize.Split('_');
			double length = 0, width = 0;
			if(realSize.Length >= 3) {
				double.TryParse(realSize[0], out length);
				double.TryParse(realSize[1], out width);
			}
			double defLength = 0, defWidth = 0;
			if(normalSize.Length >= 3) {
				double.TryParse(normalSize[0], out defLength);
				double.TryParse(normalSize[1], out defWidth);
			}
			pro.ProductID = item.productID;
			pro.Length = length;
			pro.Width = width;
			pro.defLength = defLength;
			pro.defWidth = defWidth;

			GameObject furnitureGO = ShareMethods.GetProductGObj(item.gUID);
			double pointX = 0, pointY = 0, Angle = item.angle;
			if(string.IsNullOrEmpty(item.FlipStatus) || item.FlipStatus.Length < 2) {
				item.FlipStatus = "00";
			}
			double MirrorX = 0, MirrorZ = 0;
			// With a live object, position, z rotation and mirror flags come from its transform
			// relative to GlobalObject.houseAnchor. Setting parent keeps the world pose, so the
			// local values read while parented to the anchor are anchor-relative. The original
			// parent is restored afterwards. A negative x or y scale marks mirroring.
			if(furnitureGO != null) {
				Transform parent = furnitureGO.transform.parent;
				furnitureGO.transform.parent = GlobalObject.houseAnchor.transform;
				pointX = furnitureGO.transform.localPosition.x;
				pointY = furnitureGO.transform.localPosition.y;
				Angle = furnitureGO.transform.localRotation.eulerAngles.z;
				if(furnitureGO.transform.localScale.x < 0) {
					MirrorX = 1;
				}
				if(furnitureGO.transform.localScale.y < 0) {
					MirrorZ = 1;
				}
				furnitureGO.transform.parent = parent;
			} else {
				// Without a scene object the stored coordinate string and FlipStatus digits are
				// used; a coordinate with fewer than three fields leaves the position at 0,0.
				string[] _position = item.coordinate.Split('_');
				if(_position.Length >= 3) {
					double.TryParse(_position[0], out pointX);
					double.TryParse(_position[1], out pointY);
				}
				MirrorX = double.Parse(item.FlipStatus.Substring(0, 1)); //0:false,1,true
				MirrorZ = double.Parse(item.FlipStatus.Substring(1, 1));
			}
			pro.PointX = pointX; pro.PointY = pointY;
			pro.MirrorX = MirrorX; pro.MirrorZ = MirrorZ;
			pro.Angle = Angle;
			pro.isMiniPro = item.isMiniVersion;
			pro.ProductID = item.productID;
			pro.textureID = item.MakeupID;
			Vector2 position = new Vector2((float)pointX, (float)pointY);
			// The footprint rectangle uses the stored item.angle as 360 minus that angle: 90 gives
			// 270 degrees, about 4.71 radians. Its size is the real size divided by
			// ShareMethods.furnitureScale.
			List<Vector2> productRect = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex((float)length / ShareMethods.furnitureScale, (float)width / ShareMethods.furnitureScale, position, Mathf.Deg2Rad * (360 - (float)item.angle));
			if(productRect.Count == 4) {
				pro.Line1BeginX = productRect[2].x;
				pro.Line1BeginY = productRect[2].y;
				pro.Line1EndX = productRect[3].x;
				pro.Line1EndY = productRect[3].y;
				Vector2 line1Center = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(productRect[3], productRect[2]);
				line1Center = Vector2.MoveTowards(line1Center, position, -10);
				pro.Line1CenterX = line1Center.x;
				pro.Line1CenterY = line1Center.y;

				pro.Line2BeginX = productRect[3].x;
				pro.Line2BeginY = productRect[3].y;
				pro.Line2EndX = productRect[0].x;
				pro.Line2EndY = productRect[0].y;
				Vector2 line2Center = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(productRect[0], productRect[3]);
				line2Center = Vector2.MoveTowards(line2Center, position, -10);
				pro.Line2CenterX = line2Center.x;
				pro.Line2CenterY = line2Center.y;
			}
			result.Add(pro);
		}
		return result;
	}

	/// <summary>
	/// Exports name, area, label position and wall-length sum for each live room whose floor object
	/// has an AreaLabel with a UILabel.
	/// </summary>
	public static List<CAD_RoomInfo> Calculate_RoominfoList(List<RoomDto> rooms) {
		List<CAD_RoomInfo> result = new List<CAD_RoomInfo>();
		foreach(var item in rooms) {
			if(item == null || item.DeleteStatus == (int)Enum_DeleteStatus.delete_personSign) {
				continue;
			}
			GameObject floorGO = ShareMethods.GetFloorGObj(item.gUID);
			if(floorGO == null || floorGO.transform.Find("AreaLabel") == null || floorGO.transform.Find("AreaLabel").GetComponent<UILabel>() == null) {
				continue;
			}

			CAD_RoomInfo roomInfo = new CAD_RoomInfo();
			roomInfo.Name = item.name;

			Transform areaLbl = floorGO.transform.Find("AreaLabel");
			string area = areaLbl.GetComponent<UILabel>().text;
			double _area = 0;
			// The last character of the label text is dropped before parsing, so a number followed
			// by one suffix character parses to that number, and unparsable text gives 0. The text
			// must be non-empty, since Substring with length -1 throws.
			if(double.TryParse(area.Substring(0, area.Length - 1), out _area)) {
				roomInfo.Area = double.Parse(area.Substring(0, area.Length - 1));
			} else {
				roomInfo.Area = 0;
			}
			// The label's world position is converted into houseAnchor's local space, the same
			// frame as the anchor-relative product positions.
			Vector3 pos = GlobalObject.houseAnchor.transform.InverseTransformPoint(areaLbl.position);
			roomInfo.PointX = pos.x;
			roomInfo.PointY = pos.y;
			int circulesum = 0;
			foreach(var guid in item.WallGUIDList) {
				RoomWallDto wall = ShareMethods.GetWallDataByGUID(guid);
				if(wall == null || wall.DeleteStatus == (int)Enum_DeleteStatus.delete_personSign) {
					continue;
				}
				// Sums WallLength of each live wall listed by the room, as an int.
				circulesum += wall.WallLength();
			}
			roomInfo.Circumference = circulesum;
			result.Add(roomInfo);
		}
		return result;
	}

	/// <summary>
	/// The status comes from data.IsOperationSuccess; the isSuceess argument is not read.
	/// </summary>
	public static void ExportCADcallback(bool isSuceess, defaultAddData data) {
		ExportCADUnityCallStatus ecsR = new ExportCADUnityCallStatus();
		ecsR.status = data.IsOperationSuccess;
		ecsR.ErrorMessage = data.ErrorMessage;
		string result = LitJson.JsonMapper.ToJson(ecsR);

		//发送给Navtive 告诉保存还是失败
		CUserInterface.fnCADExportCommitComplete(result);
	}

	/// <summary>
	/// Projects the vertical point onto the segment, with k as the projection parameter. If the
	/// projection lies in the segment's bounding box, the foot is returned with isFoot true;
	/// otherwise the nearer endpoint comes back with isFoot false. Example: segment (0,0)-(10,0)
	/// and point (4,5) give k = 0.4 and foot (4,0); point (12,3) gives k = 1.2, outside, so (10,0)
	/// returns.
	/// </summary>
	public static Vector2 GetVerticalIntersectionPoint(double sPointX, double sPointY, double ePointX, double ePointY, double verticalPointX, double verticalPointY, out bool isFoot) {
		isFoot = false;
		double sub_x = ePointX - sPointX;
		double sub_y = ePointY - sPointY;
		// A zero-length segment divides 0 by 0, giving NaN; every bound test then fails and the
		// endpoint returns with isFoot false.
		double k = -((sPointX - verticalPointX) * sub_x + (sPointY - verticalPointY) * sub_y) / (sub_x * sub_x + sub_y * sub_y);
		double cA = k * sub_x + sPointX;
		double cB = k * sub_y + sPointY;
		Vector2 resultPoint = new Vector2();

		if(cB >= (sPointY > ePointY ? ePointY : sPointY) && cB <= (sPointY < ePointY ? ePointY : sPointY) && cA >= (sPointX > ePointX ? ePointX : sPointX) && cA <= (sPointX < ePointX ? ePointX : sPointX)) {
			// Within 0.15 of vertical or horizontal, the foot is taken by copying coordinates,
			// which avoids the slope formula's steep or infinite slope.
			if(sPointX <= (ePointX + 0.15) && sPointX >= (ePointX - 0.15)) {
				resultPoint.x = (float)sPointX;
				resultPoint.y = (float)verticalPointY;
			} else if(sPointY <= (ePointY + 0.15) && sPointY >= (ePointY - 0.15)) {
				resultPoint.x = (float)verticalPointX;
				resultPoint.y = (float)sPointY;
			} else {
				// General case: the foot on y = kx + c is x = (vx + k*vy - k*c) / (k*k + 1), with
				// y then taken from the line.
				double slopeOfLine = (sPointY - ePointY) / (sPointX - ePointX);//计算线段AB所在直线的k值          
				double c = sPointY - slopeOfLine * sPointX;//进一步确定AB所在的直线方程为y=kx+c
				double cC = verticalPointX + slopeOfLine * verticalPointY;
				resultPoint.x = (float)((cC - slopeOfLine * c) / (slopeOfLine * slopeOfLine + 1));
				resultPoint.y = (float)(slopeOfLine * resultPoint.x + c);
			}
			isFoot = true;
			return resultPoint;
		} else {
			float startDistance = Mathf.Sqrt((float)((sPointX - verticalPointX) * (sPointX - verticalPointX) + (sPointY - verticalPointY) * (sPointY - verticalPointY)));
			float endDistance = Mathf.Sqrt((float)((ePointX - verticalPointX) * (ePointX - verticalPointX) + (ePointY - verticalPointY) * (ePointY - verticalPointY)));
			isFoot = false;
			// On a tie the end point is returned.
			if(startDistance < endDistance) {
				return new Vector2((float)sPointX, (float)sPointY);
			} else {
				return new Vector2((float)ePointX, (float)ePointY);
			}
		}
	}
}
