/*
 * Edits items selected in the 3D house view and passes double-click events on to the host UI.
 * ShowMatSameAs compares a mini-version item's product ID with the other live items in the clicked
 * room. The two strip edits read the selected strip object curTiJiaoXianAndDingXian, whose name
 * holds a GUID, a face letter and a kind, separated by underscores; they clear that selection at
 * the end of a full run. Changes go into the DTOs held by ShareMethods and are mirrored onto scene
 * objects, with undo entries stored through CHous3D_UndoAndRedo before the values change. The
 * TwoClick methods serialize a ChangeType with LitJson and hand the string to CSencesController.
 */
using System;
using System.Runtime.InteropServices;
using LitJson;
using UnityEngine;

public partial class CHouse3D : MonoBehaviour
{
	/// <summary>
	/// Only the first of the four arguments that is non-null, a mini version and has at least one
	/// miniModelChangeMat entry is handled; the others are left untouched. Its ShowMatSameAs is
	/// reset to false, then set true once another item in the clicked room with DeleteStatus 0 has
	/// the same product ID. Nothing changes when no room is clicked.
	/// </summary>
	public void ShowMatSameAs(RoomProductDto product,RoomWallDoorDto doorDto,RoomWallHoleDto holeDto,RoomWallWindowDto winDto)
	{
		RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
		if(roomDto != null)
		{
			if(product != null && product.isMiniVersion && product.miniModelChangeMat.Count > 0){
				product.ShowMatSameAs = false;
				// Checks the room's product list; the item itself is skipped by GUID, so a single
				// copy leaves the flag false.
				foreach(string curP in roomDto.RoomProductDtoGUIDList){
					if(curP == product.gUID){
						continue;
					}
					RoomProductDto curProduct = ShareMethods.GetProductDataByGUID(curP);
					if(curProduct != null && curProduct.DeleteStatus == 0 && product.productID == curProduct.productID){
						product.ShowMatSameAs = true;
						break;
					}
				}
			}else if(doorDto != null && doorDto.isMiniVersion && doorDto.miniModelChangeMat.Count > 0){
				doorDto.ShowMatSameAs = false;
				// Doors are not listed on the room, so every wall in the program is scanned and
				// only walls whose GUID is in the room's WallGUIDList count. The break only leaves
				// the inner door loop; later walls are still scanned, but they can only set the
				// flag to true again.
				foreach (RoomWallDto curW in ShareMethods.currentProgramData.WallList)
				{
					if(roomDto.WallGUIDList.Contains(curW.gUID))
					{
						foreach (RoomWallDoorDto curD in curW.WallDoorList)
						{
							if(curD != null && curD.DeleteStatus == 0 && doorDto.doorProductID == curD.doorProductID){
								// The item always matches its own ID, so it is skipped here, and a
								// second copy is needed to set the flag.
								if(doorDto.gUID == curD.gUID){
									continue;
								}
								doorDto.ShowMatSameAs = true;
								break;
							}
						}
					}
				}
			}else if(holeDto != null && holeDto.isMiniVersion && holeDto.miniModelChangeMat.Count > 0){
				holeDto.ShowMatSameAs = false;
				foreach (RoomWallDto curW in ShareMethods.currentProgramData.WallList)
				{
					if(roomDto.WallGUIDList.Contains(curW.gUID))
					{
						foreach (RoomWallHoleDto curD in curW.WallHoleList)
						{
							// Holes are matched through doorProductID, the same way as doors.
							if(curD != null && curD.DeleteStatus == 0 && holeDto.doorProductID == curD.doorProductID){
								if(holeDto.gUID == curD.gUID){
									continue;
								}
								holeDto.ShowMatSameAs = true;
								break;
							}
						}
					}
				}
			}else if(winDto != null && winDto.isMiniVersion && winDto.miniModelChangeMat.Count > 0){
				winDto.ShowMatSameAs = false;
				foreach (RoomWallDto curW in ShareMethods.currentProgramData.WallList)
				{
					if(roomDto.WallGUIDList.Contains(curW.gUID))
					{
						foreach (RoomWallWindowDto curD in curW.WallWindowList)
						{
							// Windows are also matched through doorProductID.
							if(curD != null && curD.DeleteStatus == 0 && winDto.doorProductID == curD.doorProductID){
								if(winDto.gUID == curD.gUID){
									continue;
								}
								winDto.ShowMatSameAs = true;
								break;
							}
						}
					}
				}
			}
		}
	}

	//改变踢脚线或者顶线的高度  IsRecord 是否记录
	public void ChangeTiJiaoXianAndDingXianHeight(int height,bool IsRecord)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ChangeTiJiaoXianAndDingXianHeight start ");
		if(curTiJiaoXianAndDingXian != null)
		{
			// The strip name is split on '_' into the owner GUID, the face letter and the kind; a
			// name with fewer than three parts throws IndexOutOfRangeException. For example,
			// "<guid>_a_tijiaoxian" gives face "a" and kind "tijiaoxian".
			string wallGUID = curTiJiaoXianAndDingXian.name.Split('_')[0];
			string AorBStr = curTiJiaoXianAndDingXian.name.Split('_')[1];
			string stringName = curTiJiaoXianAndDingXian.name.Split('_')[2];
			RoomWallDto curWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
			// The same GUID is also looked up as a product. Whether the wall lookup returns null
			// decides which path runs below.
			RoomProductDto curProductDto = ShareMethods.GetProductDataByGUID(wallGUID);
			if(IsRecord){
				// The undo kind is taken from the third part or, failing that, from anywhere in
				// the name, so product strips are recorded under the matching kind as well.
				if(stringName.ToLower() == "tijiaoxian" || curTiJiaoXianAndDingXian.name.ToLower().Contains("tijiaoxian")){
					CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeTiJiaoXian,curWallDto,curProductDto,null,null,null);
				}else if(stringName.ToLower() == "dingxian" || curTiJiaoXianAndDingXian.name.ToLower().Contains("dingxian")){
					CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeDingXian,curWallDto,curProductDto,null,null,null);
				}
			}
			// No wall has this GUID, so the strip belongs to a product. The product's zhuZi height
			// is set, and its strips are rebuilt from the DTO under the first child of the
			// product's scene object.
			if(curWallDto == null){
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ChangeTiJiaoXianAndDingXianHeight 1 ");
				if(curProductDto != null){
					if(curTiJiaoXianAndDingXian.name.ToLower().Contains("tijiaoxian")){
						curProductDto.zhuZiTiJiaoXianHeight = height;
					}else if(curTiJiaoXianAndDingXian.name.ToLower().Contains("dingxian")){
						curProductDto.zhuZiDingXianHeight = height;
					}
					GameObject curObj = ShareMethods.GetProduct3DGObj(wallGUID);
					if(curObj != null){
						DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(curProductDto,curObj.transform.GetChild(0).gameObject);
					}
				}
			}else{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ChangeTiJiaoXianAndDingXianHeight 2 ");
				GameObject curWallObj = ShareMethods.getWallObjectByGUID(wallGUID);
				GameObject subWallMesh = ShareMethods.GetSubGameObjectBySubName(curWallObj,"wallmesh_" + AorBStr);
				// Returning here skips the reset at the end, so the selection stays set.
				if(curWallObj == null || subWallMesh == null){
					return;
				}
				float Chache = 0.0f;  //缓存高度值
				// currentHeight is the new height in scene units and becomes the strip's Y scale;
				// Chache below is the change from the face's stored height, in the same units.
				float currentHeight = height / ShareMethods.exceptNum;
				if(stringName.ToLower() == "tijiaoxian"){
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ChangeTiJiaoXianAndDingXianHeight 3 ");
					if(AorBStr.ToLower() == "a"){
						// On the wall path a second, per-face undo entry is also stored, before
						// the DTO height is overwritten.
						if(IsRecord){
							CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.ChangeMeshATiJiaoXianHeight, curWallDto,null,null,null,null,null,null,null);
						}
						// Example: a stored height of 80 and a new height of 120 give a change of
						// 40 before scaling; the strip then moves by half of the scaled change.
						Chache = (height - curWallDto.WallMeshATiJiaoXianHeight) / ShareMethods.exceptNum;
						curWallDto.WallMeshATiJiaoXianHeight = height;
					}else{
						if(IsRecord){
							CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.ChangeMeshBTiJiaoXianHeight, curWallDto,null,null,null,null,null,null,null);
						}
						Chache = (height - curWallDto.WallMeshBTiJiaoXianHeight) / ShareMethods.exceptNum;
						curWallDto.WallMeshBTiJiaoXianHeight = height;
					}
					// Moving the centre up by half the change, together with the new Y scale,
					// makes the tijiaoxian strip grow from its lower side.
					curTiJiaoXianAndDingXian.transform.position += curTiJiaoXianAndDingXian.transform.TransformDirection(Vector3.up * (Chache / 2));
				}else if(stringName.ToLower() == "dingxian"){
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ChangeTiJiaoXianAndDingXianHeight 4 ");
					if(AorBStr.ToLower() == "a"){
						if(IsRecord){
							CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.ChangeMeshADingXianHeight,curWallDto,null,null,null,null,null,null,null);
						}
						Chache = (height - curWallDto.WallMeshADingXianHeight) / ShareMethods.exceptNum;
						curWallDto.WallMeshADingXianHeight = height;
					}else{
						if(IsRecord){
							CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.ChangeMeshBDingXianHeight,curWallDto,null,null,null,null,null,null,null);
						}
						Chache = (height - curWallDto.WallMeshBDingXianHeight) / ShareMethods.exceptNum;
						curWallDto.WallMeshBDingXianHeight = height;
					}
					// The dingxian strip moves down instead, so it grows from its upper side.
					curTiJiaoXianAndDingXian.transform.position += curTiJiaoXianAndDingXian.transform.TransformDirection(Vector3.down * (Chache / 2));
				}
				curTiJiaoXianAndDingXian.transform.localScale = new Vector3(curTiJiaoXianAndDingXian.transform.localScale.x,currentHeight,curTiJiaoXianAndDingXian.transform.localScale.z);
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ChangeTiJiaoXianAndDingXianHeight 5 ");
				// This is the room the clicked face looks into. Its stored height for this kind is
				// updated, and its other walls are brought to the same height.
				RoomDto seachData = ShareMethods.GetWallMeshInRoom(curWallDto,subWallMesh);
				if(seachData == null){
					return;
				}
				if(stringName.ToLower() == "tijiaoxian"){
					seachData.tiJiaoXianHeight = height;
				}else if(stringName.ToLower() == "dingxian"){
					seachData.dingXianheight = height;
				}
				//改变相连的高度
				foreach(string AdjoinWallGUID in seachData.WallGUIDList){
					// GUIDs are compared ignoring case, so the clicked wall is not processed a
					// second time.
					if(AdjoinWallGUID.ToLower() == wallGUID.ToLower()){
						continue;
					}
					RoomWallDto adjiorData = ShareMethods.GetWallDataByGUID(AdjoinWallGUID);
					GameObject curWallObj3 = ShareMethods.getWallObjectByGUID(AdjoinWallGUID);
					GameObject subWallMesh3A = ShareMethods.GetSubGameObjectBySubName(curWallObj3,"wallmesh_a");
					GameObject subWallMesh3B = ShareMethods.GetSubGameObjectBySubName(curWallObj3,"wallmesh_b");
					// A face counts when it lies in the same room as the clicked face; when both
					// faces do, only face a is updated.
					bool IsA = false;
					bool IsB = false;
					RoomDto seachData3A = ShareMethods.GetWallMeshInRoom(adjiorData,subWallMesh3A);
					if(seachData3A != null && seachData3A.gUID == seachData.gUID){
						IsA = true;
					}
					RoomDto seachData3B = ShareMethods.GetWallMeshInRoom(adjiorData,subWallMesh3B);
					if(seachData3B != null && seachData3B.gUID == seachData.gUID){
						IsB = true;
					}
					if(stringName.ToLower() == "tijiaoxian"){
						if(IsA){
							// Adjoining strips are found by name under the shared parent, get the
							// same Y scale and are shifted by the clicked face's Chache. Their DTO
							// height is set only when the strip object exists.
							GameObject curAdjiorData = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent,AdjoinWallGUID + "_a_" + stringName);
							if(curAdjiorData != null){
								curAdjiorData.transform.localScale  = new Vector3(curAdjiorData.transform.localScale.x ,currentHeight,curAdjiorData.transform.localScale.z);
								adjiorData.WallMeshATiJiaoXianHeight = height;
								curAdjiorData.transform.position += curAdjiorData.transform.TransformDirection(Vector3.up * (Chache / 2));
							}
						}else if(IsB){
							GameObject curAdjiorData = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent,AdjoinWallGUID + "_b_" + stringName);
							if(curAdjiorData != null){
								curAdjiorData.transform.localScale  = new Vector3(curAdjiorData.transform.localScale.x ,currentHeight,curAdjiorData.transform.localScale.z);
								adjiorData.WallMeshBTiJiaoXianHeight = height;
								curAdjiorData.transform.position += curAdjiorData.transform.TransformDirection(Vector3.up * (Chache / 2));
							}
						}
					}else if(stringName.ToLower() == "dingxian"){
						if(IsA){
							GameObject curAdjiorData = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent,AdjoinWallGUID + "_a_" + stringName);
							if(curAdjiorData != null){
								curAdjiorData.transform.localScale  = new Vector3(curAdjiorData.transform.localScale.x ,currentHeight,curAdjiorData.transform.localScale.z);
								adjiorData.WallMeshADingXianHeight = height;
								curAdjiorData.transform.position += curAdjiorData.transform.TransformDirection(Vector3.down * (Chache / 2));
							}
						}else if(IsB){
							GameObject curAdjiorData = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent,AdjoinWallGUID + "_b_" + stringName);
							if(curAdjiorData){
								curAdjiorData.transform.localScale  = new Vector3(curAdjiorData.transform.localScale.x ,currentHeight,curAdjiorData.transform.localScale.z);
								adjiorData.WallMeshBDingXianHeight = height;
								curAdjiorData.transform.position += curAdjiorData.transform.TransformDirection(Vector3.down * (Chache / 2));
							}
						}
					}
				}
			}
			// Clearing the selection means each pick is edited once; a later call without a new
			// pick does nothing.
			curTiJiaoXianAndDingXian = null;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ChangeTiJiaoXianAndDingXianHeight end ");
	}

	//删除踢脚线或者顶线
	public void DeleteTiJiaoXianAndDingXian(bool IsRecord){
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("DeleteTiJiaoXianAndDingXian start ");
		if(curTiJiaoXianAndDingXian != null)
		{
			// The name parsing, undo recording and wall-or-product choice work as in the height
			// change.
			string wallGUID = curTiJiaoXianAndDingXian.name.Split('_')[0];
			string AorBStr = curTiJiaoXianAndDingXian.name.Split('_')[1];
			string stringName = curTiJiaoXianAndDingXian.name.Split('_')[2];
			RoomWallDto curWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
			RoomProductDto curProductDto = ShareMethods.GetProductDataByGUID(wallGUID);
			if(IsRecord){
				if(stringName.ToLower() == "tijiaoxian" || curTiJiaoXianAndDingXian.name.ToLower().Contains("tijiaoxian")){
					CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeTiJiaoXian,curWallDto,curProductDto,null,null,null);
				}else if(stringName.ToLower() == "dingxian" || curTiJiaoXianAndDingXian.name.ToLower().Contains("dingxian")){
					CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeDingXian,curWallDto,curProductDto,null,null,null);
				}
			}
			if(curWallDto == null){
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("DeleteTiJiaoXianAndDingXian 1 ");
				if(curProductDto != null){
					if(curTiJiaoXianAndDingXian.name.ToLower().Contains("tijiaoxian")){
						ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("DeleteTiJiaoXianAndDingXian 2 ");
						curProductDto.zhuZiTiJiaoXianID = null;
						curProductDto.zhuZiTiJiaoXianHeight = 0;
						// Every child of the strip parent whose name contains the product GUID,
						// ignoring case, is destroyed. Destroy takes effect at the end of the
						// frame, so the child indices stay valid during the loop.
						for(int i = 0 ; i < GlobalObject.tijiaoxianParent.transform.childCount ; i ++){
							if(GlobalObject.tijiaoxianParent.transform.GetChild(i) == null){
								continue;
							}
							GameObject curObj = GlobalObject.tijiaoxianParent.transform.GetChild(i).gameObject;
							if(curObj!= null && curObj.name.ToLower().Contains(curProductDto.gUID.ToLower())){
								GameObject.Destroy(curObj);
							}
						}
					}else if(curTiJiaoXianAndDingXian.name.ToLower().Contains("dingxian")){
						ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("DeleteTiJiaoXianAndDingXian 3 ");
						curProductDto.zhuZiDingXianID = null;
						curProductDto.zhuZiDingXianHeight = 0;
						// The dingxian parent is cleared the same way.
						for(int i = 0 ; i < GlobalObject.dingxianParent.transform.childCount ; i ++){
							if(GlobalObject.dingxianParent.transform.GetChild(i) == null){
								continue;
							}
							GameObject curObj = GlobalObject.dingxianParent.transform.GetChild(i).gameObject;
							if(curObj != null && curObj.name.ToLower().Contains(curProductDto.gUID.ToLower())){
								GameObject.Destroy(curObj);
							}
						}
					}
				}
			}else{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("DeleteTiJiaoXianAndDingXian 4 ");
				// With no room clicked, the room is the one the strip's face looks into, as a
				// height change finds it.
				RoomDto curRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID)
					?? ShareMethods.GetWallMeshInRoom(curWallDto, ShareMethods.GetSubGameObjectBySubName(ShareMethods.getWallObjectByGUID(wallGUID), "wallmesh_" + AorBStr));
				// Strips of this kind are removed from every live wall of the room, not only from
				// the clicked one.
				foreach (RoomWallDto tempWallData in ShareMethods.currentProgramData.WallList)
				{
					if(tempWallData == null || tempWallData.DeleteStatus == 1){
						continue;
					}
					GameObject curWallObj = ShareMethods.getWallObjectByGUID(tempWallData.gUID);
					if(curWallObj == null){
						continue;
					}
					// A wall outside the room's wall list is still handled when both of its faces
					// lie in the room; otherwise it is skipped.
					if(!curRoomDto.WallGUIDList.Contains(tempWallData.gUID))
					{
						GameObject subWallMeshA = ShareMethods.GetSubGameObjectBySubName(curWallObj,"WallMesh_A");
						GameObject subWallMeshB = ShareMethods.GetSubGameObjectBySubName(curWallObj,"WallMesh_B");
						RoomDto curRoomDtoA = ShareMethods.GetWallMeshInRoom(tempWallData,subWallMeshA);
						RoomDto curRoomDtoB = ShareMethods.GetWallMeshInRoom(tempWallData,subWallMeshB);
						if(!(curRoomDtoA != null && curRoomDtoA.gUID == curRoomDto.gUID
							&& curRoomDtoB != null && curRoomDtoB.gUID == curRoomDto.gUID)){
							continue;
						}
					}
					// For ProviderVersion 2 only face a is cleared, without checking which face
					// lies in the room.
					if(ShareMethods.currentProgramData.ProviderVersion == 2){
						GameObject curTiJiaoXian = null;
						GameObject curDingxian = null;
						ShareMethods.GetWallTiJiaoXianAndDingXian(tempWallData.gUID,"a",out curTiJiaoXian,out curDingxian);
						if(stringName.ToLower() == "tijiaoxian")
						{
							// The ID is cleared first, then the texture is removed from the
							// material and the strip object is destroyed.
							tempWallData.WallMeshATiJiaoXianID = string.Empty;
							if(curTiJiaoXian != null){
								curTiJiaoXian.GetComponent<Renderer>().material.mainTexture = null;
								GameObject.Destroy(curTiJiaoXian);
							}
						}else if(stringName.ToLower() == "dingxian"){
							tempWallData.WallMeshADingXianID = string.Empty;
							if(curDingxian != null){
								curDingxian.GetComponent<Renderer>().material.mainTexture = null;
								GameObject.Destroy(curDingxian);
							}
						}
					}else{
						// Other versions clear each face on its own, and only when that face lies
						// in the room, so a wall shared with another room keeps its strip on the
						// other side.
						GameObject subWallMeshA2 = ShareMethods.GetSubGameObjectBySubName(curWallObj,"WallMesh_A");
						GameObject subWallMeshB2 = ShareMethods.GetSubGameObjectBySubName(curWallObj,"WallMesh_B");
						RoomDto curRoomDtoA2 = ShareMethods.GetWallMeshInRoom(tempWallData,subWallMeshA2);
						RoomDto curRoomDtoB2 = ShareMethods.GetWallMeshInRoom(tempWallData,subWallMeshB2);
						if(curRoomDtoA2 != null && curRoomDtoA2.gUID == curRoomDto.gUID && subWallMeshA2 != null){
							GameObject curTiJiaoXian = null;
							GameObject curDingxian = null;
							ShareMethods.GetWallTiJiaoXianAndDingXian(tempWallData.gUID,"a",out curTiJiaoXian,out curDingxian);
							if(stringName.ToLower() == "tijiaoxian")
							{
								tempWallData.WallMeshATiJiaoXianID = string.Empty;
								if(curTiJiaoXian != null){
									curTiJiaoXian.GetComponent<Renderer>().material.mainTexture = null;
									GameObject.Destroy(curTiJiaoXian);
								}
							}else if(stringName.ToLower() == "dingxian"){
								tempWallData.WallMeshADingXianID = string.Empty;
								if(curDingxian != null){
									curDingxian.GetComponent<Renderer>().material.mainTexture = null;
									GameObject.Destroy(curDingxian);
								}
							}
						}
						if(curRoomDtoB2 != null && curRoomDtoB2.gUID == curRoomDto.gUID && subWallMeshB2 != null){
							GameObject curTiJiaoXian = null;
							GameObject curDingxian = null;
							ShareMethods.GetWallTiJiaoXianAndDingXian(tempWallData.gUID,"b",out curTiJiaoXian,out curDingxian);
							if(stringName.ToLower() == "tijiaoxian")
							{
								tempWallData.WallMeshBTiJiaoXianID = string.Empty;
								if(curTiJiaoXian != null){
									curTiJiaoXian.GetComponent<Renderer>().material.mainTexture = null;
									GameObject.Destroy(curTiJiaoXian);
								}
							}else if(stringName.ToLower() == "dingxian"){
								tempWallData.WallMeshBDingXianID = string.Empty;
								if(curDingxian != null){
									curDingxian.GetComponent<Renderer>().material.mainTexture = null;
									GameObject.Destroy(curDingxian);
								}
							}
						}
					}
				}
			}
			// As after a height change, the selection is cleared.
			curTiJiaoXianAndDingXian = null;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("DeleteTiJiaoXianAndDingXian end ");
	}

	/// <summary>
	/// Sends the product's ID, lightRange and lightness as JSON to fnUserChickEventShadow3D. The UI
	/// hide runs on every device when cloud rendering and ceiling drawing are both off.
	/// </summary>
	public void TwoClickJiaYing(RoomProductDto product){
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TwoClickJiaYing start ");
		//隐藏IOS上的UI
		if(!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState){
			CSencesController.Instance.fnTwoClickCloseIOSUI("3");
		}

		ChangeType t = new ChangeType();
		t.methodType = string.Empty;
		t.paramsAry.productID = product.productID;
		t.paramsAry.rangeValue = product.lightRange;
		t.paramsAry.intensityValue = product.lightness;

		string stringvalues = JsonMapper.ToJson(t);
		CSencesController.Instance.fnUserChickEventShadow3D(stringvalues);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TwoClickJiaYing end  stringvalues =" + stringvalues);
	}

	/// <summary>
	/// Works like TwoClickJiaYing, but the UI hide runs only on iPad, MacOS or Windows, and the
	/// payload also carries the size, margin and mini-version flag.
	/// </summary>
	public void TwoClickXiDingDeng(RoomProductDto product){
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TwoClickXiDingDeng start ");
		//隐藏IOS上的UI
		if(ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
		{
			if(!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState){
				CSencesController.Instance.fnTwoClickCloseIOSUI("3");
			}
		}

		ChangeType t = new ChangeType();
		t.methodType = string.Empty;
		t.paramsAry.productID = product.productID;
		t.paramsAry.rangeValue = product.lightRange;
		t.paramsAry.intensityValue = product.lightness;
		string[] realSizeArr = product.realSize.Split('_');
		t.paramsAry.length = System.Convert.ToDouble(realSizeArr[0]);
		t.paramsAry.width = System.Convert.ToDouble(realSizeArr[1]);
		t.paramsAry.height = System.Convert.ToDouble(realSizeArr[2]);
		// marginFloor is multiplied by 10, so 2.5 is sent as 25.
		t.paramsAry.margin = product.marginFloor * 10d;
		t.paramsAry.isMiniVersion = product.isMiniVersion;
		string stringvalues = JsonMapper.ToJson(t);
		CSencesController.Instance.fnUserChickEventCeilingLight3D(stringvalues);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TwoClickXiDingDeng end  stringvalues =" + stringvalues);
	}

	/// <summary>
	/// Does nothing for a null image. The JSON carries the size, the index passed in and three 0/1
	/// flags chosen by ShowType, with at most one of them set to 1; any other ShowType leaves all
	/// three at 0.
	/// </summary>
	public void TwoClickCustomImage(HouseUsedCustomImage parms,int index){
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TwoClickCustomImage start");
		if(parms != null){
			//隐藏IOS上的UI
			if(!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState){
				CSencesController.Instance.fnTwoClickCloseIOSUI("3");
			}
			ChangeType t = new ChangeType();
			t.paramsAry.width =parms.Width;
			t.paramsAry.height = parms.Height;
			t.paramsAry.isPingPu = 0;
			t.paramsAry.isZhengPu = 0;
			t.paramsAry.isJuZhong = 0;
			if(parms.ShowType == CustomImageType.PingPu){
				t.paramsAry.isPingPu = 1;
			}else if(parms.ShowType == CustomImageType.ZhengPu){
				t.paramsAry.isZhengPu = 1;
			}else if(parms.ShowType == CustomImageType.JuZhong){
				t.paramsAry.isJuZhong = 1;
			}
			t.paramsAry.Customindex = index;
			string jsonvalue = JsonMapper.ToJson(t);
			CSencesController.Instance.fnUserChickEventCustomImage3D(jsonvalue);
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TwoClickCustomImage end  jsonvalue =" + jsonvalue);
		}
	}

	/// <summary>
	/// Builds the same size, margin, ID and mini-version fields as TwoClickXiDingDeng, but parses
	/// the size with shareMathD.StringToFloat, adds FlipStatus as MirrorValue, and sends the result
	/// to fnUserChickEventFurredCeiling3D.
	/// </summary>
	public void TwoClickDiaoDing(RoomProductDto product){
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TwoClickDiaoDing start");
		//隐藏IOS上的UI
		if(ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
		{
			if(!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState){
				CSencesController.Instance.fnTwoClickCloseIOSUI("3");
			}
		}

		ChangeType t = new ChangeType();
		t.methodType = string.Empty;
		string[] realSizeArr = product.realSize.Split('_');
		t.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeArr[0]);
		t.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeArr[1]);
		t.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeArr[2]);
		t.paramsAry.margin = product.marginFloor * 10d;
		t.paramsAry.productID = product.productID;
		t.paramsAry.isMiniVersion = product.isMiniVersion;
		t.paramsAry.MirrorValue = product.FlipStatus;
		// isCanEdit is true only for category IDs 22300 and 22290.
		if(product.categoryID == 22300 || product.categoryID == 22290 ){
			t.paramsAry.isCanEdit = true;
		}else{
			t.paramsAry.isCanEdit = false;
		}

		string stringvalues = JsonMapper.ToJson(t);
		CSencesController.Instance.fnUserChickEventFurredCeiling3D(stringvalues);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TwoClickDiaoDing end  stringvalues =" + stringvalues);
	}

	//解禁三维界面移动
	public void CancelDragEnabled_True(){
		// Turns camera orbit back on for every device type.
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CancelDragEnabled_True");
		ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
	}

	//禁止三维界面移动
	public void CancelDragEnabled_False(){
		// Orbit is turned off only on iPad, MacOS or Windows; on other devices the call does
		// nothing, while CancelDragEnabled_True turns orbit on for all.
		if(ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows){
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CancelDragEnabled_False");
			ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
		}
	}

	//删除选中的自定义图片
	public void DeleteCustomImageTransitionData()
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("DeleteCustomImageTransitionData");
		if(currentChooseProduct != null)
		{
			// The selected object's name is used as the custom image GUID.
			HouseUsedCustomImage parms = ShareMethods.GetUserCustomImageDataByGUID(currentChooseProduct.name);
			// A selection that is no custom image is left as it is. The undo entry is stored
			// before the state changes.
			if(parms == null){
				return;
			}
			CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeCustomerImage,parms,null,null,null,null,null);
			// The image data is kept and only its State becomes 1, while the scene object is
			// destroyed.
			parms.State = 1;
			GameObject.Destroy(currentChooseProduct);
		}
	}
}
