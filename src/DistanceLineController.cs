/*
 * Keeps 2D distance rulers for a floor plan: each BiaoChi record in
 * ShareMethods.currentProgramData.preceptBiaoChiDto joins either two products or groups (OBJ1GUID,
 * OBJ2GUID) or one product or group and a wall (OBJ1GUID plus WallGUID), and names up to two NGUI
 * segment objects under DrawRoomScript.drawRoomScript.biaoChi through BiaoChiGUID1 and
 * BiaoChiGUID2. Object-to-object rulers go through createBiaoChi, which picks the closest corner
 * pair and draws an L of two segments. Wall rulers go through CreateBiaoChiContainsWall and
 * FurnitureDistanceFloor, which draw one segment from near the wall to the furniture outline. Both
 * paths end in createBiaoChiObj, which builds or reuses the segment objects and adds a new record
 * to the shared list. openCeJuRefresh and refreshMoveObjBiaoChi redraw stored records, the
 * deleteBiaoChi overloads destroy segment objects and drop records, and ClickMeasurMent turns a
 * tapped segment into a distance message for the host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;


/// <summary>
/// Holds no fields of its own; all ruler state lives in the shared record list and in scene objects
/// reached through static helpers.
/// </summary>
public class DistanceLineController : MonoBehaviour {
	public DistanceLineController()
	{
	}

	#region 2D标尺
	/// <summary>
	/// Redraws every stored ruler, then deletes those with an end inside a group. An object end can
	/// be drawn only when it is a product with no level-1 group, or a group without ParentGUID, and
	/// its DeleteStatus is 0. A grouped product or a nested group is collected instead. Deletions
	/// wait until the scan is over so the indexed list is not shrunk while it is walked.
	/// </summary>
	public void openCeJuRefresh()
	{
		List<string> ContianWallBiaoChiGUID = new List<string> ();
		for (int i = ShareMethods.currentProgramData.preceptBiaoChiDto.Count-1; i >=0 ; i--) 
		{
			BiaoChi curBiaoChiDto = ShareMethods.currentProgramData.preceptBiaoChiDto[i];
			if (curBiaoChiDto == null) 
			{
				continue;
			}
			// Wall rulers are redrawn by RefeshContainsWall, and the GUIDs it returns join the
			// delete list.
			if (!string.IsNullOrEmpty (curBiaoChiDto.WallGUID)) 
			{
				ContianWallBiaoChiGUID.AddRange (RefeshContainsWall (curBiaoChiDto));
				continue;
			}
			if (curBiaoChiDto.OBJ2GUID == null || curBiaoChiDto.OBJ1GUID == null)
			{
				continue;
			}
			// Both flags start false, so an end found neither as a product nor as a group keeps
			// the ruler from being drawn.
			bool lastGobjIsCS = false;
			bool currentIsCS = false;
			RoomProductDto lastRpDto = ShareMethods.GetProductDataByGUID (curBiaoChiDto.OBJ1GUID);
			if (lastRpDto != null) 
			{
				HouseGroupProduct level0Group1;
				HouseGroupProduct level1Group1;
				// A non-null level-1 group means the product sits inside a group, so its GUID is
				// queued for deletion instead of being drawn.
				GroupController.Instance.GetProductInGroupAndLevel1Group(curBiaoChiDto.OBJ1GUID, out level0Group1, out level1Group1);
				if (level1Group1 != null) 
				{
					ContianWallBiaoChiGUID.Add(curBiaoChiDto.OBJ1GUID);
				}
				else
				{
					lastGobjIsCS = lastRpDto.DeleteStatus == 0;
				}
			}
			else
			{
				// With no product record, the GUID is tried as a group; a group with ParentGUID is
				// nested and is queued like a grouped product.
				HouseGroupProduct fGroupPro = GroupController.Instance.GetHouseGroupProductByGUID(curBiaoChiDto.OBJ1GUID);
				if (fGroupPro != null) 
				{
					if (!string.IsNullOrEmpty(fGroupPro.ParentGUID)) 
					{
						ContianWallBiaoChiGUID.Add(curBiaoChiDto.OBJ1GUID);
					}
					else 
					{
						lastGobjIsCS = fGroupPro.DeleteStatus == 0;
					}
				}
			}
			RoomProductDto currentRpDto = ShareMethods.GetProductDataByGUID (curBiaoChiDto.OBJ2GUID);
			if (currentRpDto != null) 
			{
				HouseGroupProduct level0Group2;
				HouseGroupProduct level1Group2;
				GroupController.Instance.GetProductInGroupAndLevel1Group(curBiaoChiDto.OBJ2GUID, out level0Group2, out level1Group2);
				if (level1Group2 != null) 
				{
					ContianWallBiaoChiGUID.Add(curBiaoChiDto.OBJ2GUID);
				}
				else 
				{
					currentIsCS = currentRpDto.DeleteStatus == 0;
				}
			}
			else
			{
				HouseGroupProduct sGroupPro = GroupController.Instance.GetHouseGroupProductByGUID(curBiaoChiDto.OBJ2GUID);
				if (sGroupPro != null) 
				{
					if (!string.IsNullOrEmpty(sGroupPro.ParentGUID)) 
					{
						ContianWallBiaoChiGUID.Add(curBiaoChiDto.OBJ2GUID);
					}
					else 
					{
						currentIsCS = sGroupPro.DeleteStatus == 0;
					}
				}
			}
			// Example: a live product paired with a group whose DeleteStatus is 1 leaves
			// currentIsCS false, so the record stays in the list but is not redrawn.
			if(lastGobjIsCS && currentIsCS)
			{
				GameObject lastGobj = ShareMethods.GetProductGObj(curBiaoChiDto.OBJ1GUID);
				GameObject currentDrawLine2DProductObj = ShareMethods.GetProductGObj(curBiaoChiDto.OBJ2GUID);
				if (lastGobj != null && currentDrawLine2DProductObj != null) 
				{
					createBiaoChi(lastGobj, currentDrawLine2DProductObj, curBiaoChiDto);
				}
			}
		}
		// Each collected GUID removes every ruler that names it as either end, wall rulers
		// included because relationWall is true.
		foreach (string delGUID in ContianWallBiaoChiGUID) 
		{
			deleteBiaoChi (delGUID, true);
		}
	}


	// 在两个家具之间新建标尺
	public void dragBeginCreateDistanceLine(GameObject lastGobj,GameObject currentDrawLine2DProductObj,RoomProductDto lastGobjDto,RoomProductDto currentDrawLine2DProductObjDto)
	{

		// A product inside a level-1 group is measured from the group's 2D node, so both the
		// record lookup and the drawing below use the group's object and name.
		HouseGroupProduct level0Group1;
		HouseGroupProduct level1Group1;
		HouseGroupProduct level0Group2;
		HouseGroupProduct level1Group2;
		GroupController.Instance.GetProductInGroupAndLevel1Group (lastGobjDto.gUID, out level0Group1, out level1Group1);
		if (level1Group1!=null) 
		{
			lastGobj = GroupController.Instance.getGroupNodeObjIn2D(level1Group1.GUID);
		}
		GroupController.Instance.GetProductInGroupAndLevel1Group (currentDrawLine2DProductObjDto.gUID, out level0Group2, out level1Group2);
		if (level1Group2!=null) 
		{
			currentDrawLine2DProductObj = GroupController.Instance.getGroupNodeObjIn2D(level1Group2.GUID);
		}

		// Looks for a record that already joins the two names in either order, so dragging B to A
		// after A to B redraws the same ruler instead of adding a second one.
		foreach (BiaoChi curBiaoChiDto in ShareMethods.currentProgramData.preceptBiaoChiDto) 
		{
			if (curBiaoChiDto == null) 
			{
				continue;
			}
			if ((curBiaoChiDto.OBJ1GUID == lastGobj.name && curBiaoChiDto.OBJ2GUID == currentDrawLine2DProductObj.name)
				|| (curBiaoChiDto.OBJ2GUID == lastGobj.name && curBiaoChiDto.OBJ1GUID == currentDrawLine2DProductObj.name)) 
			{

				// Liveness is read from the product DTOs passed in, not from the groups; if either
				// is deleted the loop moves on and the final check below fails too, so nothing is
				// drawn.
				if (lastGobjDto.DeleteStatus == 0 && currentDrawLine2DProductObjDto.DeleteStatus == 0) 
				{
					// The current object is passed as the first end, so the L starts at one of its
					// corners; an existing record keeps its own OBJ1GUID and OBJ2GUID.
					createBiaoChi (currentDrawLine2DProductObj, lastGobj, curBiaoChiDto);
					return;
				}
			}
		}
		if (lastGobjDto.DeleteStatus == 0 && currentDrawLine2DProductObjDto.DeleteStatus == 0) 
		{
			// A null record makes createBiaoChi build a new one, with OBJ1GUID taken from the
			// current object's name.
			createBiaoChi (currentDrawLine2DProductObj, lastGobj, null);
		}
	}

	/// <summary>
	/// Draws an L-shaped ruler between the nearest corners of two 2D objects and returns early if
	/// either is null. Every corner pair (16 for two four-corner boxes) is measured and keyed by
	/// its four coordinates joined with underscores. The pair with the shortest distance becomes
	/// the ruler, and the record is either the one passed in or a new one named after the two
	/// objects.
	/// </summary>
	public void createBiaoChi(GameObject firstGobj,GameObject lastGobj,BiaoChi curBiaoChiDto)
	{  
		ShareMethods.shareMethods.AddLogStrMessage("createBiaoChi 11", false);
		if(firstGobj == null || lastGobj == null)
		{
			return ;
		}
		BiaoChi BiaoChiDto = null;
		if (curBiaoChiDto != null) 
		{
			BiaoChiDto = curBiaoChiDto;
		}
		else
		{
			BiaoChiDto = new BiaoChi ();
			// A Wall-tagged object is a child of the wall node, so the parent's name is the GUID
			// kept in the record.
			BiaoChiDto.OBJ1GUID = firstGobj.CompareTag ("Wall") ? firstGobj.transform.parent.name : firstGobj.name;
			BiaoChiDto.OBJ2GUID = lastGobj.CompareTag ("Wall") ? lastGobj.transform.parent.name : lastGobj.name;
		}

		ShareMethods.shareMethods.AddLogStrMessage("createBiaoChi 22", false);

		List<Vector2> lastCorner = new List<Vector2>();
		List<Vector2> currentCorner = new List<Vector2>();
		if (firstGobj != null) 
		{
			lastCorner = ShareMethods.get2DGObjBoxColliderFourCorners (firstGobj);
		}
		ShareMethods.shareMethods.AddLogStrMessage("createBiaoChi 33", false);
		if (lastGobj != null) 
		{
			currentCorner = ShareMethods.get2DGObjBoxColliderFourCorners (lastGobj);
		}

		ShareMethods.shareMethods.AddLogStrMessage("createBiaoChi 44", false);

		// Keys are coordinate strings, so two pairs with identical coordinates share one entry;
		// the overwrite stores the same distance again.
		Dictionary<string,float> dicDistance = new Dictionary<string, float> ();
		if(lastCorner!= null && lastCorner.Count > 0 &&	currentCorner!= null && currentCorner.Count > 0)
		{
			for(int i = 0 ; i < lastCorner.Count; i++)
			{
				for(int j = 0 ; j < currentCorner.Count; j++)
				{
					float distance = Vector2.Distance(lastCorner[i],currentCorner[j]);
					String keyString = lastCorner [i].x + "_" + lastCorner [i].y + "_" + currentCorner [j].x + "_" + currentCorner [j].y;
					if (!dicDistance.ContainsKey (keyString)) 
					{
						dicDistance.Add (keyString, distance);
					} else
					{
						dicDistance[keyString] = distance;
					}
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("createBiaoChi 55", false);

		if (dicDistance.Keys.Count >= 1) 
		{
			// After a descending sort the last key is the pair with the shortest distance; its
			// coordinates are then parsed back out of the key string.
			Dictionary<string, float> resultSortDic = dicDistance.OrderByDescending (p=>p.Value).ToDictionary(p => p.Key, o => o.Value);
			string[] orderPoint = resultSortDic.Keys.Last().Split('_');
			float BPX = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (orderPoint [0]);
			float BPY = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (orderPoint [1]);
			Vector2 bp = new Vector2 (BPX, BPY);
			float EP2X = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (orderPoint [2]);
			float EP2Y = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (orderPoint [3]);
			Vector2 ep2 = new Vector2 (EP2X, EP2Y);
			// The bend point takes bp's x and ep2's y, so the first segment is vertical and the
			// second horizontal. Example: bp (0,0) and ep2 (30,40) give ep1 (0,40), a segment 40
			// long followed by one 30 long.
			Vector2 ep1 = new Vector2 (bp.x, ep2.y);
            // Drawing goes through the controller held by ShareMethods.shareMethods rather than
            // through this instance directly.
            ShareMethods.shareMethods.distanceLineController.createBiaoChiObj(BiaoChiDto, bp, ep1, ep2);
		}
		ShareMethods.shareMethods.AddLogStrMessage("createBiaoChi end", false);
	}

	/// <summary>
	/// Redraws one wall ruler and returns GUIDs whose rulers the caller should delete. It returns
	/// null for a null record, a null OBJ1GUID or a null WallGUID, and an empty list when the wall
	/// object or its Sprite_B child is missing. The ruler is drawn against Sprite_B, which is
	/// passed on as the wall-side object.
	/// </summary>
	private List<string> RefeshContainsWall(BiaoChi jointLine)
	{
		if (jointLine == null) 
		{
			return null;
		}
		if (jointLine.OBJ1GUID == null) 
		{
			return null;
		}
		if (jointLine.WallGUID == null) 
		{
			return null;
		}
		ShareMethods.shareMethods.AddLogStrMessage("RefeshContainsWall start", false);
		List<string> ContainsWallDeleteGroupBiaoChi = new List<string> ();

		GameObject furniture = ShareMethods.GetProductGObj(jointLine.OBJ1GUID);
		GameObject wall = ShareMethods.GetSubGameObjectBySubName(GlobalObject.lines,jointLine.WallGUID);
		GameObject wallBackObj = null;
		if (wall != null && wall.transform.Find("Sprite_B") != null) 
		{
			ShareMethods.shareMethods.AddLogStrMessage("RefeshContainsWall wallObj != null ", false);
			wallBackObj = wall.transform.Find("Sprite_B").gameObject;

			FurnitureInfo3D furdata = null;
			if(furniture != null)
			{
				furdata = furniture.GetComponent<FurnitureInfo3D>();
			}
			// Furniture carrying FurnitureInfo3D is looked up by its myProGUID; if that product
			// sits in a level-1 group, the method returns the product GUID and one segment name
			// and draws nothing.
			if (furdata != null) 
			{
				ShareMethods.shareMethods.AddLogStrMessage("RefeshContainsWall furdata != null ", false);

				RoomProductDto rpDtoA = ShareMethods.GetProductDataByGUID (furdata.myProGUID);
				HouseGroupProduct level0Group1;
				HouseGroupProduct level1Group1;
				if (rpDtoA != null) 
				{
					GroupController.Instance.GetProductInGroupAndLevel1Group(rpDtoA.gUID, out level0Group1, out level1Group1);
					if (level1Group1 != null) 
					{
						ShareMethods.shareMethods.AddLogStrMessage("RefeshContainsWall furdata != null cHouseLeve1Group != null", false);
						ContainsWallDeleteGroupBiaoChi.Add(rpDtoA.gUID);

						BiaoChi curBiaoChi = null;
						// The loop has no break, so the last record naming this wall wins, and its
						// BiaoChiGUID1 is what gets returned.
						foreach (BiaoChi curBiaoChiDto in ShareMethods.currentProgramData.preceptBiaoChiDto) 
						{
							if (curBiaoChiDto == null) {
								continue;
							}
							if (string.IsNullOrEmpty (curBiaoChiDto.WallGUID)) {
								continue;
							}
							if (curBiaoChiDto.WallGUID.Equals (wall.name)) {
								curBiaoChi = curBiaoChiDto;
							}
						}
						if (curBiaoChi != null) {
							ContainsWallDeleteGroupBiaoChi.Add (curBiaoChi.BiaoChiGUID1);
						}
						return ContainsWallDeleteGroupBiaoChi;
					}
				}
			}
			else
			{
				ShareMethods.shareMethods.AddLogStrMessage("RefeshContainsWall furdata != null else", false);

				// Without FurnitureInfo3D the end is tried as a group; a nested group is queued
				// for deletion, yet execution still falls through and redraws the ruler.
				HouseGroupProduct fGroupPro = GroupController.Instance.GetHouseGroupProductByGUID(jointLine.OBJ1GUID);
				if (fGroupPro != null) 
				{
					if (!string.IsNullOrEmpty(fGroupPro.ParentGUID)) 
					{
						ShareMethods.shareMethods.AddLogStrMessage("RefeshContainsWall furdata != null else Group != null", false);
						ContainsWallDeleteGroupBiaoChi.Add(jointLine.OBJ1GUID);
					}
				}
			}
			// Reached for products outside a level-1 group and for every group end.
			CreateBiaoChiContainsWall (furniture, wallBackObj,jointLine);
		}

		return ContainsWallDeleteGroupBiaoChi;
	}

	/// <summary>
	/// Draws a wall ruler from firstGobj to the wall that owns lastGobj. lastGobj must be a child
	/// of the wall node, because its parent is what FurnitureDistanceFloor measures against. For a
	/// new record, the parent's name becomes WallGUID only when lastGobj is tagged Wall.
	/// </summary>
	public void CreateBiaoChiContainsWall(GameObject firstGobj,GameObject lastGobj,BiaoChi curBiaoChiDto)
	{
		ShareMethods.shareMethods.AddLogStrMessage("CreateBiaoChiContainsWall 11", false);

		if(firstGobj == null || lastGobj == null)
		{
			return ;
		}
		BiaoChi BiaoChiDto = null;
		GameObject wallGameobj = lastGobj;
		if (curBiaoChiDto != null) 
		{
			BiaoChiDto = curBiaoChiDto;
		}
		else
		{
			BiaoChiDto = new BiaoChi ();
			if (lastGobj.CompareTag ("Wall")) 
			{
				BiaoChiDto.WallGUID = lastGobj.transform.parent.name;
				BiaoChiDto.OBJ1GUID = firstGobj.name;
				wallGameobj = lastGobj;
			}
		}

		ShareMethods.shareMethods.AddLogStrMessage("CreateBiaoChiContainsWall 22", false);
		Vector2 minPoint = Vector2.zero;
		Vector2 pedalPoint = Vector2.zero;
		FurnitureDistanceFloor (firstGobj, wallGameobj.gameObject.transform.parent.gameObject,out pedalPoint,out minPoint);
		// No distance found (a wall of another room): no ruler is made or kept.
		if (pedalPoint == Vector2.zero && minPoint == Vector2.zero) return;
		// Passing minPoint twice makes the second segment zero long, so createBiaoChiObj draws
		// only segment 1, from the pedal point to the furniture outline, and destroys any old
		// segment 2.
		createBiaoChiObj (BiaoChiDto, pedalPoint, minPoint, minPoint);

	}

	/// <summary>
	/// Finds the two ends of a wall ruler: pedalPoint near the wall and minPoint on the furniture
	/// outline. Both outputs stay Vector2.zero on every early return, which callers read as no
	/// ruler. A live product or group whose room does not list the wall gets a toast and no result.
	/// A product record with nonzero DeleteStatus skips the room check.
	/// </summary>
	public void FurnitureDistanceFloor(GameObject furniture,GameObject wall,out Vector2 pedalPoint,out Vector2 minPoint)
	{
		pedalPoint = Vector2.zero;
		minPoint = Vector2.zero;
		if (wall == null || furniture == null) 
		{
			return ;
		}
		ShareMethods.shareMethods.AddLogStrMessage("FurnitureDistanceFloor 111", false);
		RoomWallDto wallDto = ShareMethods.GetWallDataByGUID (wall.name);
		RoomProductDto furDto = ShareMethods.GetProductDataByGUID (furniture.name);
		if (wallDto == null) 
		{
			return ;
		} 
		ShareMethods.shareMethods.AddLogStrMessage("FurnitureDistanceFloor 222", false);
		if (furDto != null && furDto.DeleteStatus == 0) 
		{
			if (wallDto != null && !IsContianWall (furDto.RoomDtoGuid, wallDto.gUID)) 
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请选择家具所在房间的墙壁", 0);
				ShareMethods.shareMethods.AddLogStrMessage("FurnitureDistanceFloor 333", false);
				return;
			}
		}
		else if (furDto == null) 
		{
			HouseGroupProduct furGroupDto = GroupController.Instance.GetHouseGroupProductByGUID (furniture.name);
			if (furGroupDto != null && furGroupDto.DeleteStatus == 0) 
			{
				if (wallDto != null && !IsContianWall (furGroupDto.RoomDtoGUID, wallDto.gUID)) 
				{
					CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请选择家具所在房间的墙壁", 0);
					ShareMethods.shareMethods.AddLogStrMessage("FurnitureDistanceFloor 444", false);
					return;
				}
			}
		}
        Vector2 furnitureLocalPos = furniture.transform.localPosition;
        Vector2 wallLocalStartPos = wallDto.MyBPV2();
        Vector2 wallLocalEndPos = wallDto.MyEPV2();
        bool isOnTheSegment = true;
        // Takes the foot of the perpendicular from the furniture position onto the wall line; the
        // on-segment flag from the helper is not used.
        pedalPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(wallLocalStartPos,
        wallLocalEndPos, furnitureLocalPos, out isOnTheSegment);
        // Moves the foot 5 units toward the furniture, or onto it if it is closer than 5. Example:
        // foot (0,0) and furniture (0,100) give (0,5).
        pedalPoint = Vector2.MoveTowards(pedalPoint, furnitureLocalPos, 5f);
		List<Vector2> points = new List<Vector2> ();
		points = ShareMethods.get2DGObjBoxColliderFourCorners (furniture);
		if (points == null || points.Count < 4) 
		{
			return ;
		}
		ShareMethods.shareMethods.AddLogStrMessage("FurnitureDistanceFloor 555", false);
		// 用坐标的循环做的判断，找固定顺序的坐标位置
		List<Vector2> circulatePointList = new List<Vector2> ();
		// Visiting corners 0,1,3,2 and closing from 2 back to 0 treats 0-1, 1-3, 3-2 and 2-0 as
		// the four outline edges.
		circulatePointList.Add (points [0]);
		circulatePointList.Add (points [1]);
		circulatePointList.Add (points [3]);
		circulatePointList.Add (points [2]);
		Vector2 pointIntersectARuleLine = Vector2.zero;
		List<Vector2> pointOnRuleline = new List<Vector2> ();
		for (int i = 0; i < circulatePointList.Count; i++) 
		{
			Vector2 point_A = circulatePointList[i];
			Vector2 point_B = Vector2.zero;
			int iIntersectAvailable = -2;
			if (i < 3) 
			{
				point_B = circulatePointList [i + 1];
			} 
			else 
			{
				point_B = points [0];
			}
			// Tests the line from the furniture position to the pedal point against each edge in
			// turn; the first edge that returns 1 supplies minPoint.
			iIntersectAvailable = DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(furnitureLocalPos, pedalPoint,point_A, point_B,out pointIntersectARuleLine);
			if (iIntersectAvailable == 1) 
			{
				break;
			}
		}
		// If no edge returned 1, minPoint is whatever the last call left in the out parameter.
		minPoint = pointIntersectARuleLine;
		ShareMethods.shareMethods.AddLogStrMessage("FurnitureDistanceFloor 666", false);
	}

	/// <summary>
	/// True only when both ids are non-empty, the room is found, and its WallGUIDList holds an
	/// entry equal to wallGUID. Find returns null when nothing matches, and IsNullOrEmpty turns
	/// that into false.
	/// </summary>
	bool IsContianWall(string roomGUID, string wallGUID)
	{
		bool isContians = false;
		if (string.IsNullOrEmpty(roomGUID)||string.IsNullOrEmpty(wallGUID)) 
		{
			return isContians;
		}
		RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID (roomGUID);
		if (roomDto != null && roomDto.WallGUIDList.Count > 0) 
		{
			return !string.IsNullOrEmpty (roomDto.WallGUIDList.Find (n => 
				n.Equals (wallGUID)));
		}
		return isContians;
	}

	/// <summary>
	/// Redraws rulers after moveObj has moved. Every wall ruler is refreshed on each call whatever
	/// moved, and the GUIDs RefeshContainsWall returns are dropped, so nothing is deleted here.
	/// Object rulers are redrawn only when moveObj is one of their ends and both end objects exist
	/// with DeleteStatus 0, read from the product record or else from the group.
	/// </summary>
	public void refreshMoveObjBiaoChi(GameObject moveObj)
	{
		if (moveObj == null) 
		{
			return;
		}
		for (int i = ShareMethods.currentProgramData.preceptBiaoChiDto.Count-1; i >=0 ; i--) 
		{
			BiaoChi biaoChiDto = ShareMethods.currentProgramData.preceptBiaoChiDto[i];
			if (biaoChiDto == null) 
			{
				continue;
			}
			// This tests WallGUID against null only, so a record with an empty WallGUID takes the
			// wall path here but the object path in openCeJuRefresh.
			if (biaoChiDto.WallGUID != null) 
			{
				RefeshContainsWall (biaoChiDto);
				continue;
			}
			if (biaoChiDto.OBJ2GUID == null || biaoChiDto.OBJ1GUID == null)
			{
				continue;
			}
			// Matching is by object name, so moveObj must be the object named with the product or
			// group GUID, such as a group's 2D node.
			if (biaoChiDto.OBJ1GUID == moveObj.name || biaoChiDto.OBJ2GUID == moveObj.name) 
			{
				if (biaoChiDto.OBJ2GUID != null) 
				{
					GameObject lastGobj = ShareMethods.GetProductGObj(biaoChiDto.OBJ1GUID);
					GameObject currentDrawLine2DProductObj = ShareMethods.GetProductGObj(biaoChiDto.OBJ2GUID);
					if (lastGobj != null && currentDrawLine2DProductObj != null) 
					{
						bool lastGobjIsCS = false;
						bool currentIsCS = false;
						RoomProductDto lastRpDto = ShareMethods.GetProductDataByGUID (lastGobj.name);
						if (lastRpDto != null) 
						{
							lastGobjIsCS = lastRpDto.DeleteStatus == 0;
						}
						else
						{
							HouseGroupProduct lastGroupPro = GroupController.Instance.GetHouseGroupProductByGUID(lastGobj.name);
							if (lastGroupPro != null) 
							{
								lastGobjIsCS = lastGroupPro.DeleteStatus == 0;
							}
						}
						RoomProductDto currentRpDto = ShareMethods.GetProductDataByGUID (currentDrawLine2DProductObj.name);
						if (currentRpDto != null) 
						{
							currentIsCS =  currentRpDto.DeleteStatus == 0;
						}
						else
						{
							HouseGroupProduct currentGroupPro = GroupController.Instance.GetHouseGroupProductByGUID(currentDrawLine2DProductObj.name);
							if (currentGroupPro != null) 
							{
								currentIsCS = currentGroupPro.DeleteStatus == 0;
							}
						}
						if(lastGobjIsCS && currentIsCS)
						{
							createBiaoChi(lastGobj, currentDrawLine2DProductObj, biaoChiDto);
						}
					}
				}
			}
		}
	}
	
	
	
	
	//创建标尺线  //根据bp p1 p2的三个点，来绘制两条标尺 bp->p1->p2
	public void createBiaoChiObj(BiaoChi BiaoChiDto,Vector2 bp,Vector2 ep1,Vector2 ep)
	{

		// Lays out the two segments bp→ep1 and ep1→ep. A segment is created or reused only when it
		// is longer than 5 units, and a shorter one has its existing object destroyed. A reused
		// object is found by the name kept in BiaoChiGUID1 or BiaoChiGUID2; a new one gets a fresh
		// Guid name that is written back into the record.
		GameObject BiaoChiGUID1Obj = null;
		double length1 = Vector2.Distance(ep1, bp);
		if(length1 > 5)
		{
			float line1Angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(bp, ep1);
			// The label is the length times ShareMethods.furnitureScale, rounded to a whole
			// number; a length of 40 with a scale of 10 reads 400.
			string resultLenth1 = (length1 * ShareMethods.furnitureScale).ToString("0");
			
			if (BiaoChiDto.BiaoChiGUID1 != null) 
			{
				BiaoChiGUID1Obj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, BiaoChiDto.BiaoChiGUID1);
			}
			if (BiaoChiGUID1Obj == null)
			{
				BiaoChiGUID1Obj = NGUITools.AddChild(DrawRoomScript.drawRoomScript.biaoChi,
				                                                  DrawRoomScript.drawRoomScript.biaoChiPrefab);
				BiaoChiGUID1Obj.name = System.Guid.NewGuid().ToString();
				BiaoChiDto.BiaoChiGUID1=BiaoChiGUID1Obj.name;
			}
			// The segment's origin is at its start point and it runs along local x, so the width
			// and collider size equal the length and the collider center sits at half of it.
			BiaoChiGUID1Obj.transform.localPosition = new Vector3(bp.x, bp.y, 0); //标尺创建一半

			UIButtonMessage uibutton = BiaoChiGUID1Obj.GetComponent<UIButtonMessage>();
			// Clicks on the segment are sent to the house parent object.
			uibutton.target = DrawRoomScript.drawRoomScript.houseParent.gameObject;

			BiaoChiGUID1Obj.GetComponent<UIWidget>().width = (int)(length1);  //宽
			// Rotation is the helper's angle plus 180 degrees; ClickMeasurMent later reads this z
			// angle to tell vertical from horizontal.
			BiaoChiGUID1Obj.transform.localRotation = Quaternion.Euler(new Vector3(0,0,line1Angle+180));  //角度
			BiaoChiGUID1Obj.GetComponent<UIWidget>().depth = 12;

			BoxCollider boxOBJ1 = BiaoChiGUID1Obj.GetComponent<BoxCollider>();
			boxOBJ1.size = new Vector3((float)length1, boxOBJ1.size.y, boxOBJ1.size.z);
			boxOBJ1.center = new Vector3((float)length1/2, boxOBJ1.center.y, boxOBJ1.center.z);

			UILabel lableobj1 = BiaoChiGUID1Obj.GetComponentInChildren<UILabel>();
			lableobj1.text = resultLenth1;
			// Places the label at the segment's midpoint, 10 units off the line.
			lableobj1.transform.localPosition = new Vector3((float)length1/2, 10, 0);

			// The label is turned only when the rotation is within 5 degrees of 180; otherwise it
			// keeps the rotation it already had.
			if((line1Angle+180) < 185 && (line1Angle+180) > 175)
			{
				lableobj1.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, line1Angle+180));
			}
		}
		else if (BiaoChiDto.BiaoChiGUID1 != null) 
		{
			BiaoChiGUID1Obj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, BiaoChiDto.BiaoChiGUID1);
			// The record keeps the destroyed object's name; a later redraw that finds nothing
			// under that name makes a new object and overwrites it.
			UnityEngine.Object.Destroy(BiaoChiGUID1Obj);
		}
		
		
		GameObject BiaoChiGUID2Obj = null;
		double length2 = Vector2.Distance(ep1, ep);
		if(length2 > 5)
		{
			float line2Angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(ep1, ep);
			//标尺创建另一半
			string resultLenth2 = (length2 * ShareMethods.furnitureScale).ToString("0");
			if (BiaoChiDto.BiaoChiGUID2 != null) 
			{
				BiaoChiGUID2Obj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, BiaoChiDto.BiaoChiGUID2);
			}

			if (BiaoChiGUID2Obj == null)
			{
				BiaoChiGUID2Obj = NGUITools.AddChild(DrawRoomScript.drawRoomScript.biaoChi,
				                                                  DrawRoomScript.drawRoomScript.biaoChiPrefab);
				BiaoChiGUID2Obj.name = System.Guid.NewGuid().ToString();
				BiaoChiDto.BiaoChiGUID2=BiaoChiGUID2Obj.name;
			} 
			BiaoChiGUID2Obj.transform.localPosition = new Vector3(ep1.x, ep1.y, 0);
			
			UIButtonMessage uibutton2 = BiaoChiGUID2Obj.GetComponent<UIButtonMessage>();
			uibutton2.target = DrawRoomScript.drawRoomScript.houseParent.gameObject;

			BiaoChiGUID2Obj.GetComponent<UIWidget>().width = (int)(length2);
			BiaoChiGUID2Obj.transform.localRotation = Quaternion.Euler(new Vector3(0,0,line2Angle+180));
			BiaoChiGUID2Obj.GetComponent<UIWidget>().depth = 12;

			BoxCollider boxOBJ2 = BiaoChiGUID2Obj.GetComponent<BoxCollider>();
			boxOBJ2.size = new Vector3((float)length2, boxOBJ2.size.y, boxOBJ2.size.z);
			boxOBJ2.center = new Vector3((float)length2/2, boxOBJ2.center.y, boxOBJ2.center.z);
			
			UILabel lableobj2 = BiaoChiGUID2Obj.GetComponentInChildren<UILabel>();
			lableobj2.text = resultLenth2;
			lableobj2.transform.localPosition = new Vector3((float)length2/2, 10, 0);

			if((line2Angle+180) < 185 && (line2Angle+180) > 175)
			{
				lableobj2.transform.localRotation = Quaternion.Euler(new Vector3(0,0, line2Angle+180));
			}
		}
		else if (BiaoChiDto.BiaoChiGUID2 != null) 
		{
			BiaoChiGUID2Obj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, BiaoChiDto.BiaoChiGUID2);
			UnityEngine.Object.Destroy(BiaoChiGUID2Obj);
		}

		BiaoChiGUID1Obj = null;
		BiaoChiGUID2Obj = null;
		// A new record joins the shared list here even when both segments were too short to draw;
		// a reused record is not added twice.
		if (!ShareMethods.currentProgramData.preceptBiaoChiDto.Contains (BiaoChiDto))
		{
			ShareMethods.currentProgramData.preceptBiaoChiDto.Add(BiaoChiDto);
		}

	}


	// 根据GUID删除标尺 //guid可能是房间里某个物体的
	public void deleteBiaoChi(string guid,bool relationWall, string wallGuid = null)
	{
		// Removes every ruler that has guid as OBJ1GUID or OBJ2GUID, destroying both segment
		// objects first. Records with an empty OBJ1GUID are never touched. Records with an empty
		// OBJ2GUID, such as wall rulers, are considered only when relationWall is true. A
		// non-empty wallGuid narrows the matches to rulers with that WallGUID.
		if (DrawRoomScript.drawRoomScript.biaoChi == null ||
			string.IsNullOrEmpty (guid) ||
			ShareMethods.currentProgramData.preceptBiaoChiDto == null) 
		{
			return;
		}
		// Walking backwards keeps the indices valid while matched records are removed inside the
		// loop.
		for (int i = ShareMethods.currentProgramData.preceptBiaoChiDto.Count-1; i >=0 ; i--) 
		{
			BiaoChi curBiaoChiDto = ShareMethods.currentProgramData.preceptBiaoChiDto[i];
			if (curBiaoChiDto == null || string.IsNullOrEmpty (curBiaoChiDto.OBJ1GUID)) 
			{
				continue;
			}
			if (string.IsNullOrEmpty (curBiaoChiDto.OBJ2GUID) && !relationWall) 
			{
				continue;
			}

			bool delType = false;
			if (curBiaoChiDto.OBJ1GUID == guid ||
			    curBiaoChiDto.OBJ2GUID == guid) {
				if (!string.IsNullOrEmpty (wallGuid)) {
					if (curBiaoChiDto.WallGUID == wallGuid) {
						delType = true;
					}
				} else {
					delType = true;
				}
			}
			if (delType) 
			{
				GameObject BiaoChiGUID1Obj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, curBiaoChiDto.BiaoChiGUID1);
				if(BiaoChiGUID1Obj != null)
				{
					UnityEngine.Object.Destroy(BiaoChiGUID1Obj);
				}
				
				GameObject BiaoChiGUID2Obj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, curBiaoChiDto.BiaoChiGUID2);
				if(BiaoChiGUID2Obj != null)
				{
					UnityEngine.Object.Destroy(BiaoChiGUID2Obj);
				}
				ShareMethods.currentProgramData.preceptBiaoChiDto.Remove(curBiaoChiDto);
			}
		}
	}

	// 传入标尺数据，删除对应的标尺
	public void deleteBiaoChi(List<DistanceLine> Dis,bool relationWall)
	{
		// Removes rulers whose two ends both appear among the GUIDs in Dis. A record with an empty
		// OBJ2GUID passes when relationWall is true, but it matches only if some entry in Dis has
		// that same null or empty GUID.
		if (DrawRoomScript.drawRoomScript.biaoChi == null ||
			Dis.Count == 0 ||
			ShareMethods.currentProgramData.preceptBiaoChiDto == null) 
		{
			return;
		}
		for (int i = ShareMethods.currentProgramData.preceptBiaoChiDto.Count-1; i >=0 ; i--) 
		{
			BiaoChi curBiaoChiDto = ShareMethods.currentProgramData.preceptBiaoChiDto[i];
			if (curBiaoChiDto == null || string.IsNullOrEmpty (curBiaoChiDto.OBJ1GUID)) 
			{
				continue;
			}
			if (string.IsNullOrEmpty (curBiaoChiDto.OBJ2GUID) && !relationWall) 
			{
				continue;
			}
			List<string> disGuids = new List<string> ();
			foreach (DistanceLine dl in Dis) 
			{
				disGuids.Add (dl.GUID);
			}

			if (disGuids.Contains (curBiaoChiDto.OBJ1GUID) &&
				disGuids.Contains (curBiaoChiDto.OBJ2GUID)) 
			{
				GameObject BiaoChiGUID1Obj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, curBiaoChiDto.BiaoChiGUID1);
				if(BiaoChiGUID1Obj != null)
				{
					UnityEngine.Object.Destroy(BiaoChiGUID1Obj);
				}
				
				GameObject BiaoChiGUID2Obj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, curBiaoChiDto.BiaoChiGUID2);
				if(BiaoChiGUID2Obj != null)
				{
					UnityEngine.Object.Destroy(BiaoChiGUID2Obj);
				}
				ShareMethods.currentProgramData.preceptBiaoChiDto.Remove(curBiaoChiDto);
			}
		}
	}

	public void MeasureClickWall(GameObject tapObj,string measuringDistanceName,GameObject lastGobj)
	{
		// Handles a tap on a wall while measuring: tapObj is the tapped wall child and
		// measuringDistanceName names the object picked first. The method redraws the ruler that
		// already joins that object and wall, or creates one, and clears
		// DrawLineTo2D.current.measuringDistanceName to end the pick.
		GameObject current = tapObj;
		// 当测量距离有值时有墙壁传入
		if (!string.IsNullOrEmpty (measuringDistanceName) && current != null) 
		{
			// When the picked name differs from the tapped wall's GUID, the picked object replaces
			// lastGobj.
			if (measuringDistanceName != current.transform.parent.name) 
			{
				lastGobj = ShareMethods.GetProductGObj(measuringDistanceName);
			}
		} 
		// 当测量距离为空时有创建标尺按钮传入，但是没有墙壁，这种情况直接返回
		else if (string.IsNullOrEmpty(measuringDistanceName))
		{
			return;
		}
		FurnitureInfo3D fInfo = null;
		if (lastGobj != null) 
		{
			fInfo = lastGobj.GetComponent<FurnitureInfo3D> ();
		}
		HouseGroupProduct groupDto = null;
		HouseGroupProduct cHouseLeve1Group = null;
		//只所以放到外面，是由于组合物体从房间里拉出来会脱节，这时房间document缺少相应的家具数据
		if (fInfo != null) 
		{
			RoomProductDto rpDto = ShareMethods.GetProductDataByGUID (fInfo.myProGUID);
			if (rpDto != null) 
			{
				GroupController.Instance.GetProductInGroupAndLevel1Group(rpDto.gUID, out groupDto, out cHouseLeve1Group);
			}
			if (cHouseLeve1Group != null) 
			{
				lastGobj = GroupController.Instance.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);
			}
		}
		if (lastGobj == null) 
		{
			return;
		}
		// Only a tapped object with a BoxCollider is measured; a null current skips all drawing.
		if (current != null && current.GetComponent<BoxCollider> () != null) 
		{
			measuringDistanceName = current.transform.parent.name;
			if(cHouseLeve1Group != null)
			{
				foreach (BiaoChi curBiaoChi in ShareMethods.currentProgramData.preceptBiaoChiDto) 
				{
					if (curBiaoChi == null) 
					{
						continue;
					}
					// An existing wall ruler for this group node and wall is redrawn in place, so
					// repeated taps do not add records.
					if (curBiaoChi.WallGUID == current.transform.parent.name &&
						curBiaoChi.OBJ1GUID == lastGobj.name &&
						cHouseLeve1Group.DeleteStatus == 0) 
					{
						DrawLineTo2D.current.measuringDistanceName = null;
						CreateBiaoChiContainsWall (lastGobj, tapObj, curBiaoChi);
						return;
					}
				}

				// In this branch liveness comes from the level-1 group; in the other branch it
				// comes from the product record.
				if (cHouseLeve1Group.DeleteStatus == 0) 
				{
					DrawLineTo2D.current.measuringDistanceName = null;
					CreateBiaoChiContainsWall (lastGobj, tapObj,null);
					lastGobj = null;
				}
			}
			else
			{
				// Outside a group the product is looked up by the object's name; a name with no
				// product record draws nothing.
				RoomProductDto rpDtoA = ShareMethods.GetProductDataByGUID (lastGobj.name);
				if (rpDtoA != null)
				{
					foreach (BiaoChi curBiaoChi in ShareMethods.currentProgramData.preceptBiaoChiDto) 
					{
						if (curBiaoChi == null) 
						{
							continue;
						}
						if (curBiaoChi.WallGUID == current.transform.parent.name &&
							curBiaoChi.OBJ1GUID == lastGobj.name &&
							rpDtoA.DeleteStatus == 0) 
						{
							DrawLineTo2D.current.measuringDistanceName = null;
							CreateBiaoChiContainsWall (lastGobj, tapObj, curBiaoChi);
							return;
						}
					}
					if (rpDtoA.DeleteStatus == 0) 
					{
						DrawLineTo2D.current.measuringDistanceName = null;
						CreateBiaoChiContainsWall (lastGobj, tapObj,null);
						lastGobj = null;
					}
				}
			}
		} 
	}


	//触碰测量线，
	public void ClickMeasurMent(GameObject current)
	{
		// Reports the tapped ruler segment as a measurement. The segment becomes
		// DrawLineTo2D.current.currentDrawLine2DProductObj, and nothing more happens unless
		// ShareMethods.shareMethods.isMeasuringDistance is set and rulers exist.
		if (current == null) 
		{
			return;
		}
		//当前按下的标尺画线对象

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClickMeasurMent", false);
        DrawLineTo2D.current.currentDrawLine2DProductObj = current;
		// localEulerAngles.z lies in [0,360), so rot lies in [-180,180) and isVertical holds
		// within 1 degree of z = 90 or 270. Example: z 270 gives rot 90 and Direction 1; z 180
		// gives rot 0 and Direction 2.
		float rot = Mathf.Abs(current.transform.localEulerAngles.z)-180;
		bool isVertical = Mathf.Abs (Mathf.Abs (rot) - 90) <= 1;
		if (ShareMethods.shareMethods.isMeasuringDistance && ShareMethods.currentProgramData.preceptBiaoChiDto.Count > 0)  
		{
			// 当前触碰的标尺
			string currentTapStandNameName = current.name;
			BiaoChi curBiaoChi = null;
			GameObject curSelectProductObj = null;
			foreach (BiaoChi curBiaoChiDto in ShareMethods.currentProgramData.preceptBiaoChiDto) 
			{

				if (curBiaoChiDto == null) 
				{
					continue;
				}
				if (!string.IsNullOrEmpty (curBiaoChiDto.WallGUID)) 
				{
					// A wall ruler draws only segment 1, so only BiaoChiGUID1 is compared. Its
					// message is handled inside the scan, and with no break the scan goes on.
					if (!string.IsNullOrEmpty(curBiaoChiDto.BiaoChiGUID1) && curBiaoChiDto.BiaoChiGUID1.Equals (current.name)) 
					{
						curBiaoChi = curBiaoChiDto;
	                    curSelectProductObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.lines, curBiaoChiDto.WallGUID);
					    RoomProductDto curRpDto = ShareMethods.GetProductDataByGUID (curBiaoChi.OBJ1GUID);
					    if (curRpDto != null) 
					    {
					    	GameObject curRpObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, curRpDto.gUID);
					        // Here any DeleteStatus other than 1 counts as present, while the
					        // other methods require 0.
					        if (curRpDto.DeleteStatus != 1 && curSelectProductObj != null) 
					        {
					    	    GameObject BiaoChiGUID1Obj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, current.name);
					            UILabel lableobj1 = BiaoChiGUID1Obj.GetComponentInChildren<UILabel>();
					            float distance = 0;
					            if (lableobj1 != null)
					        	{
						        	// The label text comes from createBiaoChiObj as a rounded
						        	// whole number, so the scaled distance is what gets parsed and
						        	// sent.
						        	distance = float.Parse(lableobj1.text);
					        	}	
					    	    FurnitureMarginLine.Instance.SetRangingValue(curSelectProductObj,curRpObj);
					            // Mobile devices get the distance through a native call; other
					            // platforms get a JSON DistanceLineData with the direction,
					            // distance, wall name and selected object name.
					            if (ShareMethods.curDeviceType == MyDeviceType.iOS || ShareMethods.curDeviceType == MyDeviceType.Android) 
					            {
					    	     	ZFTools._UserSetMargineLineDistance(distance.ToString(),null);
					            } 
					            else 
					            {
						            string jsonStr = JsonMapper.ToJson (new DistanceLineData () 
						            {
							          	Direction = isVertical?1:2,
							          	Distance =  distance,
							          	wallGUID =  curSelectProductObj.name,
							            SelectGUID = curRpObj.name
						            });
					  	            CSencesController.Instance.fnSendMeasureMentData (jsonStr);
					            }
					        }
					    } 
					    else 
					    {
					    	HouseGroupProduct curGroup = GroupController.Instance.GetHouseGroupProductByGUID(curBiaoChi.OBJ1GUID);
					    	if (curGroup != null) 
					    	{
						        //当前家具
					    		GameObject curGroupObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, curGroup.GUID);
						        if (curGroup.DeleteStatus != 1 && curSelectProductObj != null) 
						        {
						    	    GameObject BiaoChiGUID1Obj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, current.name);
						            UILabel lableobj1 = BiaoChiGUID1Obj.GetComponentInChildren<UILabel>();
						            float distance = 0;
						            if (lableobj1 != null)
						        	{
							        	distance = float.Parse(lableobj1.text);
						        	}	
						    	    FurnitureMarginLine.Instance.SetRangingValue(curSelectProductObj,curGroupObj);
						            if (ShareMethods.curDeviceType == MyDeviceType.iOS || ShareMethods.curDeviceType == MyDeviceType.Android) 
						            {
						    	     	ZFTools._UserSetMargineLineDistance(distance.ToString(),null);
						            } 
						            else 
						            {
							            string jsonStr = JsonMapper.ToJson (new DistanceLineData () 
							            {
								          	Direction = isVertical?1:2,
								          	Distance =  distance,
								          	wallGUID = curSelectProductObj.name,
								            SelectGUID = curGroupObj.name
							            });
						  	            CSencesController.Instance.fnSendMeasureMentData (jsonStr);
						            }
						        }
					    	}
					    }
					}
				} 
				else 
				{
					if (!string.IsNullOrEmpty(curBiaoChiDto.BiaoChiGUID1) && curBiaoChiDto.BiaoChiGUID1.Equals (current.name)) 
					{
						// Tapping segment 1 selects the OBJ2 end and tapping segment 2 selects the
						// OBJ1 end; below, that object's existence only gates the lookup of the
						// OBJ2 records.
						curBiaoChi = curBiaoChiDto;
						curSelectProductObj = ShareMethods.GetProductGObj(curBiaoChiDto.OBJ2GUID);
						break;
					}
				    else if (!string.IsNullOrEmpty(curBiaoChiDto.BiaoChiGUID2) && curBiaoChiDto.BiaoChiGUID2.Equals (current.name)) 
					{
						curBiaoChi = curBiaoChiDto;
						curSelectProductObj = ShareMethods.GetProductGObj(curBiaoChiDto.OBJ1GUID);
						break;
					}
				}
			
				
			}
			// Only object rulers reach this message, since wall rulers were handled during the
			// scan.
			if (curBiaoChi != null && curBiaoChi.WallGUID == null) 
			{
				RoomProductDto fRpDto = ShareMethods.GetProductDataByGUID (curBiaoChi.OBJ1GUID);
				RoomProductDto sRpDto = null;
				if (curSelectProductObj != null) 
				{
					sRpDto = ShareMethods.GetProductDataByGUID (curBiaoChi.OBJ2GUID);
				}
				DistanceLineData distanceLine = new DistanceLineData ();
				GameObject BiaoChiGUID1Obj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, current.name);

				UILabel lableobj1 = BiaoChiGUID1Obj.GetComponentInChildren<UILabel>();
				float distance = 0;
				if (lableobj1 != null) 
				{
					distance = float.Parse (lableobj1.text);
				}

				distanceLine.Direction =  isVertical?1:2;
				distanceLine.Distance = distance;

				// SelectGUID is the OBJ1 product, or the OBJ1 group in the group-first cases
				// below.
				if (fRpDto != null) 
				{
					distanceLine.SelectGUID = fRpDto.gUID;
				}
				// The two LineData entries follow OBJ1 then OBJ2, each a product or a group; when
				// neither the product pair nor any of the three mixed or group pairs resolves, no
				// message is sent.
				if (fRpDto != null && sRpDto != null) 
				{
					//标尺的对象
					Products fProduct = CSencesController.Instance.fnGetProducts (fRpDto.productID); 
					Products sProduct = CSencesController.Instance.fnGetProducts (sRpDto.productID);
					distanceLine.LineData.Add (MeasureMentData (fRpDto.gUID, fProduct));
					distanceLine.LineData.Add (MeasureMentData (sRpDto.gUID, sProduct));
					string jsonStr = JsonMapper.ToJson (distanceLine);
					CSencesController.Instance.fnSendMeasureMentData (jsonStr);
				} 
				else 
				{
					HouseGroupProduct fGroupDto = GroupController.Instance.GetHouseGroupProductByGUID (curBiaoChi.OBJ1GUID);
					HouseGroupProduct sGroupDto = null;
					if (curSelectProductObj != null) 
					{
						sGroupDto = GroupController.Instance.GetHouseGroupProductByGUID (curBiaoChi.OBJ2GUID);
					}
					if (fRpDto == null && sRpDto != null) 
					{
						if (fGroupDto != null) 
						{
							Products sProduct = CSencesController.Instance.fnGetProducts (sRpDto.productID);
							distanceLine.LineData.Add (MeasureMentData (fGroupDto.GUID, null, fGroupDto));
							distanceLine.LineData.Add (MeasureMentData (sRpDto.gUID, sProduct));
							distanceLine.SelectGUID = fGroupDto.GUID;
							string jsonStr = JsonMapper.ToJson (distanceLine);
							CSencesController.Instance.fnSendMeasureMentData (jsonStr);
						}
					} 
					else if (fRpDto != null && sRpDto == null) 
					{
						if (sGroupDto != null) 
						{
							Products fProduct = CSencesController.Instance.fnGetProducts (fRpDto.productID); 
							distanceLine.LineData.Add (MeasureMentData (fRpDto.gUID, fProduct));
							distanceLine.LineData.Add (MeasureMentData (sGroupDto.GUID, null, sGroupDto));
							string jsonStr = JsonMapper.ToJson (distanceLine);
							CSencesController.Instance.fnSendMeasureMentData (jsonStr);
						}
					} 
					else if (fGroupDto != null && sGroupDto != null) 
					{
						distanceLine.LineData.Add (MeasureMentData (fGroupDto.GUID, null, fGroupDto));
						distanceLine.LineData.Add (MeasureMentData (sGroupDto.GUID, null, sGroupDto));
						distanceLine.SelectGUID = fGroupDto.GUID;
						string jsonStr = JsonMapper.ToJson (distanceLine);
						CSencesController.Instance.fnSendMeasureMentData (jsonStr);
					}

				}
			}

		}

	} 

	/// <summary>
	/// Builds one LineData entry. A product supplies its ID and small image URL. A group gets a
	/// fixed literal as its ID and the image of its largest sub-product, if that product has one.
	/// With neither argument, only GUID is set.
	/// </summary>
	DistanceLine MeasureMentData(string guid, Products pro = null, HouseGroupProduct groupProduct = null)
	{
		DistanceLine dl = new DistanceLine ();
		dl.GUID = guid;
		if (pro != null)
		{
			dl.ID = pro.ID;
             dl.SamllImageUrl = pro.SmallImageURL;
		} 
		else if( groupProduct != null) 
		{
			dl.ID = "组合";
			dl.SamllImageUrl = null;
			List<string> groupAllSubPros = GroupController.Instance.GetGroupAllSubProduct (groupProduct);
			if (groupAllSubPros.Count > 0) 
			{
				string maxProductID = null;
				float maxVloume = 0;
				foreach (string proGuid in groupAllSubPros)
				{
					RoomProductDto rpDto = ShareMethods.GetProductDataByGUID (proGuid);
					if (rpDto != null) 
					{
						// realSize is read as three numbers separated by underscores; for example
						// "100_50_200" gives a volume of 1,000,000.
						float sizeX = float.Parse (rpDto.realSize.Split ('_') [0]);
						float sizeZ = float.Parse (rpDto.realSize.Split ('_') [2]);
						float sizeY = float.Parse (rpDto.realSize.Split ('_') [1]);
						float vloume = sizeX * sizeY * sizeZ;
						// Strictly greater keeps the first of equal volumes, and because the
						// maximum starts at 0, a sub-product with zero volume is never chosen.
						if (vloume > maxVloume) 
						{
							maxVloume = vloume;
							maxProductID = rpDto.productID;
						}
					}
				}
				if (maxProductID != null) 
				{
					Products big = CSencesController.Instance.fnGetProducts (maxProductID);
					if (big != null && !string.IsNullOrEmpty (big.SmallImageURL)) 
					{
                         dl.SamllImageUrl = big.SmallImageURL;
					}
				}
			}
		}
		return dl;
	}

	#endregion
}
