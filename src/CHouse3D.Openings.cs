/*
 * Collects the doors, windows and holes on a wall and sorts them by their distance from one end of
 * the wall. It then turns them into vertical point columns on one face mesh of the wall.
 * GetDoorWinListByGaiaWall and GetDoorWinListByWall each build a list of MyDoorWinInWall entries,
 * with marginLeft as the position along the wall, and both sort it ascending.
 * GetDoorWinListByWall_new takes the second list and keeps only openings that overlap a height
 * band. It turns each opening's two side edges into columns of points running from the band top
 * down to the band bottom. returnLengthHeightMarginFlootByMyDoorWinInWall reads size, floor offset
 * and GUID from whichever source an entry carries.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using UnityEngine.UI;
using GaiaDrawingEnginee;
public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// 通过墙体线找到墙体对应孔洞，结果存入doorWinInWall
    /// </summary>
    public void GetDoorWinListByGaiaWall(GaiaWall _wall, out List<MyDoorWinInWall> doorWinInWall)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByGaiaWall start  " ,false);
        // The out list is created before the null check, so a null wall yields an empty list, not
        // null.
        doorWinInWall = new List<MyDoorWinInWall>();
        if (_wall == null)
        {
            return;
        }
        // Double-face attachments take precedence: the LWinB attachment is looked at only when
        // this list is empty, and then it forms the single entry.
        if (_wall.GetDoubleFaceAttachments().Count > 0)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByGaiaWall 1  ", false);
            List<Attachment.DoubleFaceAttachment> attachList = _wall.GetDoubleFaceAttachments();
            foreach (var tempDF in attachList)
            {
                MyDoorWinInWall myDoorWinInWall = new MyDoorWinInWall();
                myDoorWinInWall.doubleFaceAttachment = tempDF;
                // Holes are placed by half their specification length, with no 2D object lookup.
                if (tempDF.Type == Attachment.AttachmentType.Hole)
                {
                    myDoorWinInWall.marginLeft = tempDF.Specification.Length / 2;
                }
                else
                { 
                    // Other attachment types are measured as the planar distance from the wall
                    // start (its 3D x and z) to the 2D object whose name matches the attachment
                    // GUID. That object's local x and y are used. The front and back branches do
                    // the same computation, and an attachment tied to neither face keeps the
                    // marginLeft a new MyDoorWinInWall starts with.
                    if (tempDF.AttachedWallFaceGUID == _wall.GUID)
                    {
                        GameObject doorWinObject = ShareMethods.GetSubGameObjectOnAllChildrenBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, tempDF.GUID);
                        Vector2 wallStartPoint = new Vector2(_wall.StartingPoint.ToVector3().x ,_wall.StartingPoint.ToVector3().z);
                        Vector2 doorWinPoint = new Vector2(doorWinObject.transform.localPosition.x , doorWinObject.transform.localPosition.y);
                        myDoorWinInWall.marginLeft = Vector2.Distance(wallStartPoint, doorWinPoint);
                    }
                    else if (tempDF.AttachedWallBackGUID == _wall.GUID)
                    {
                        GameObject doorWinObject = ShareMethods.GetSubGameObjectOnAllChildrenBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, tempDF.GUID);
                        Vector2 wallStartPoint = new Vector2(_wall.StartingPoint.ToVector3().x, _wall.StartingPoint.ToVector3().z);
                        Vector2 doorWinPoint = new Vector2(doorWinObject.transform.localPosition.x, doorWinObject.transform.localPosition.y);
                        myDoorWinInWall.marginLeft = Vector2.Distance(wallStartPoint, doorWinPoint);
                    }
                }
                doorWinInWall.Add(myDoorWinInWall);
            }

        }
        else if (_wall.GetLWinBDoubleFaceAttachments() != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByGaiaWall 2  ", false);
            MyDoorWinInWall myDoorWinInWall = new MyDoorWinInWall();
            myDoorWinInWall.doubleFaceAttachment = _wall.GetLWinBDoubleFaceAttachments();
            // The LWinB entry uses half its LWinBSpecification length in raw units, with no
            // division by exceptNum.
            myDoorWinInWall.marginLeft = _wall.GetLWinBDoubleFaceAttachments().LWinBSpecification.Length / 2;
            doorWinInWall.Add(myDoorWinInWall);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByGaiaWall 3  ", false);
        // Exchange sort into ascending marginLeft. For example, margins 300, 100, 200 become 100,
        // 300, 200 after pass i=0, then 100, 200, 300 after pass i=1. Equal margins are never
        // swapped because the test is strictly greater.
        for (int i = 0; i < doorWinInWall.Count; i++)
        {
            for (int j = i + 1; j < doorWinInWall.Count; j++)
            {
                if (doorWinInWall[i].marginLeft > doorWinInWall[j].marginLeft)
                {
                    MyDoorWinInWall tempMyDoorWinInWall = doorWinInWall[i];
                    doorWinInWall[i] = doorWinInWall[j];
                    doorWinInWall[j] = tempMyDoorWinInWall;
                }
            }
        }
    }

    /// <summary>
    /// 通过墙体线找到墙体对应孔洞，结果存入doorWinInWallPoints
    /// </summary>
    public void GetDoorWinListByWall_new(RoomWallDto _wall, float bottomNum, float topNum, out List<MyDoorWinInWallPoints> doorWinInWallPoints, bool isMarginBP)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall_new start  ", false);
        doorWinInWallPoints = new List<MyDoorWinInWallPoints>();
        RoomPointDto beginPoint;
        RoomPointDto endPoint;
        // Nothing is produced unless both wall end points and the wall's 3D object are found;
        // otherwise the out list stays empty.
        ShareMethods.GetWallBeginAndEndPoint(_wall, out beginPoint, out endPoint);
        GameObject wall3DGObj = ShareMethods.GetWall3DGObj(_wall);
        if (beginPoint != null && endPoint != null && wall3DGObj != null)
        {
            GameObject WallMesh_AObj = null;
            // isMarginBP picks the face: WallMesh_A when true, WallMesh_B when false. The same
            // flag tells GetDoorWinListByWall which wall end to measure from.
            if (isMarginBP)
            {
                WallMesh_AObj = ShareMethods.GetSubGameObjectBySubName(wall3DGObj, "WallMesh_A");
            }
            else
            {
                WallMesh_AObj = ShareMethods.GetSubGameObjectBySubName(wall3DGObj, "WallMesh_B");
            }


            Mesh WallMesh_A_mesh = WallMesh_AObj.GetComponent<MeshFilter>().mesh;
            List<Vector3> tempWallMesh_A_Mesh_Vector3s = new List<Vector3>();
            // Only the first four vertices are kept. Vertex 0 is used for the overhang test below,
            // and the edge from vertex 3 to vertex 2 is the baseline along which all edge
            // positions are laid out.
            for (int tt = 0; tt < 4; tt++)
            {
                tempWallMesh_A_Mesh_Vector3s.Add(WallMesh_A_mesh.vertices[tt]);
            }

            List<MyDoorWinInWall> doorWinInWall;
            GetDoorWinListByWall(_wall, out doorWinInWall,isMarginBP);
            // Drops openings that miss the band: those whose floor offset is at or above topNum,
            // and those whose top (floor offset plus height) is at or below bottomNum. With
            // bottomNum 0 and topNum 2.8, a window at 0.9 with height 1.5 (top 2.4) is kept.
            // Iterating backwards keeps Remove from shifting entries not yet visited.
            for (int i = doorWinInWall.Count - 1; i >= 0; i--)
            {
                MyDoorWinInWall mydoorwininwall = doorWinInWall[i];
                float length;
                float height;
                float marginFloot;
                string guid;
                returnLengthHeightMarginFlootByMyDoorWinInWall(_wall, mydoorwininwall, out length, out height, out marginFloot, out guid);

                if (marginFloot >= topNum)
                {
                    doorWinInWall.Remove(mydoorwininwall);
                }
                else if ((bottomNum >= (marginFloot + height)))
                {
                    doorWinInWall.Remove(mydoorwininwall);
                }
            }


            List<MyDoorWinInWallSortData> myDoorWinInWallSortDatas = new List<MyDoorWinInWallSortData>();
            for (int i = 0; i < doorWinInWall.Count; i++)
            {
                MyDoorWinInWall mydoorwininwall = doorWinInWall[i];
                float length;
                float height;
                float marginFloot;
                string guid;
                returnLengthHeightMarginFlootByMyDoorWinInWall(_wall, mydoorwininwall, out length, out height, out marginFloot, out guid);
                float WallMeshLength_mLeft = 0;
                float WallMeshLength_mRight = 0;
                float WallMeshLength_WallRrim = 0;
                Vector2 firstZeroPoint = new Vector2((float)beginPoint.x / ShareMethods.exceptNum, (float)beginPoint.y / ShareMethods.exceptNum);
                Vector2 secondZeroPoint = new Vector2((float)endPoint.x / ShareMethods.exceptNum, (float)endPoint.y / ShareMethods.exceptNum);
                bool isOnSegment = false;
                // Projects mesh vertex 0 onto the wall line. If the foot falls outside the
                // segment, the face extends past the wall end. Twice the overhang (measured from
                // the end point for a _B mesh, from the begin point otherwise) is added to every
                // edge offset.
                Vector2 tempV2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPointExtensionCord(firstZeroPoint, secondZeroPoint, new Vector2(tempWallMesh_A_Mesh_Vector3s[0].x, tempWallMesh_A_Mesh_Vector3s[0].z), out isOnSegment);
                if (!isOnSegment)
                {
                    if (WallMesh_AObj.name.Contains("_B"))
                    {
                        WallMeshLength_WallRrim = Vector2.Distance(tempV2, secondZeroPoint) * 2;
                    }
                    else
                    {
                        WallMeshLength_WallRrim = Vector2.Distance(tempV2, firstZeroPoint) * 2;
                    }
                }

                // With ProviderVersion 2 the overhang correction is not applied.
                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                {
                    WallMeshLength_WallRrim = 0;
                }

                // marginLeft is treated as the opening centre. For example, marginLeft / exceptNum
                // = 1.5 with length 0.9 and no overhang gives a left edge at 1.05 and a right edge
                // at 1.95.
                WallMeshLength_mLeft = (float)mydoorwininwall.marginLeft / ShareMethods.exceptNum - length / 2 + WallMeshLength_WallRrim;
                WallMeshLength_mRight = (float)mydoorwininwall.marginLeft / ShareMethods.exceptNum + length / 2 + WallMeshLength_WallRrim;
                // Each opening yields two sort records, its begin edge (isBegin true) and its end
                // edge. Both share the GUID, floor offset, height and marginTop, and each
                // bottomPoint lies on the vertex 3 to vertex 2 baseline.
                MyDoorWinInWallSortData wallsortdata_left = new MyDoorWinInWallSortData();
                wallsortdata_left.bottomPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(tempWallMesh_A_Mesh_Vector3s[3], tempWallMesh_A_Mesh_Vector3s[2], WallMeshLength_mLeft);
                wallsortdata_left.doorWinData = mydoorwininwall;
                wallsortdata_left.isBegin = true;
                wallsortdata_left.mLeft = WallMeshLength_mLeft;
                wallsortdata_left.guid = guid;
                wallsortdata_left.marginFloor = marginFloot;
                wallsortdata_left.height = height;
                wallsortdata_left.marginTop = marginFloot + height;
                myDoorWinInWallSortDatas.Add(wallsortdata_left);

                MyDoorWinInWallSortData wallsortdata_right = new MyDoorWinInWallSortData();
                wallsortdata_right.bottomPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(tempWallMesh_A_Mesh_Vector3s[3], tempWallMesh_A_Mesh_Vector3s[2], WallMeshLength_mRight);
                wallsortdata_right.doorWinData = mydoorwininwall;
                wallsortdata_right.isBegin = false;
                wallsortdata_right.mLeft = WallMeshLength_mRight;
                wallsortdata_right.guid = guid;
                wallsortdata_right.marginFloor = marginFloot;
                wallsortdata_right.height = height;
                wallsortdata_right.marginTop = marginFloot + height;
                myDoorWinInWallSortDatas.Add(wallsortdata_right);
            }

            if (myDoorWinInWallSortDatas.Count > 0)
            {
                // _final orders records by opening top, highest first, and is used to visit
                // openings per column. _xzuobiao orders them by edge offset, largest first, and
                // decides which columns exist.
                List<MyDoorWinInWallSortData> myDoorWinInWallSortDatas_final = myDoorWinInWallSortDatas.OrderByDescending(p => p.marginTop).ToList();
                List<MyDoorWinInWallSortData> myDoorWinInWallSortDatas_xzuobiao = myDoorWinInWallSortDatas.OrderByDescending(p => p.mLeft).ToList();
                //删除集合中重复的元素
                for (int i = myDoorWinInWallSortDatas_xzuobiao.Count - 1; i >= 0; i--)
                {
                    MyDoorWinInWallSortData tempMyDoorWinInWallSortData = myDoorWinInWallSortDatas_xzuobiao[i];
                    if (i - 1 >= 0)
                    {
                        MyDoorWinInWallSortData nextMyDoorWinInWallSortData = myDoorWinInWallSortDatas_xzuobiao[i - 1];
                        if (Vector3.Distance(tempMyDoorWinInWallSortData.bottomPoint, nextMyDoorWinInWallSortData.bottomPoint) < 0.01f)
                        {
                            myDoorWinInWallSortDatas_xzuobiao.Remove(tempMyDoorWinInWallSortData);
                        }
                    }
                }
                // Counting i down through a descending list visits edges from the smallest offset
                // to the largest. Each surviving edge adds exactly one MyDoorWinInWallPoints to
                // the result.
                for (int i = myDoorWinInWallSortDatas_xzuobiao.Count - 1; i >= 0; i--)
                {
                    MyDoorWinInWallPoints myDoorWinInWallPoints = new MyDoorWinInWallPoints();
                    if (myDoorWinInWallPoints.pointsAndRelation == null)
                    {
                        myDoorWinInWallPoints.pointsAndRelation = new List<MyDoorWinInWallPointAndRelation>();
                    }


                    MyDoorWinInWallSortData currentdata = myDoorWinInWallSortDatas_xzuobiao[i];
                    Vector3 top_currentdata = new Vector3(currentdata.bottomPoint.x, topNum, currentdata.bottomPoint.z);
                    Vector3 bottom_currentdata = new Vector3(currentdata.bottomPoint.x, bottomNum, currentdata.bottomPoint.z);

                    // Each column starts with its point at topNum and ends with its point at
                    // bottomNum, added after the loop. The opening points found in between are
                    // inserted in order of opening top, highest first.
                    MyDoorWinInWallPointAndRelation myDoorWinInWallRelation = new MyDoorWinInWallPointAndRelation();
                    myDoorWinInWallRelation.point = top_currentdata;
                    myDoorWinInWallRelation.nexePointRelation = true;
                    myDoorWinInWallRelation.isBegin = false;
                    myDoorWinInWallPoints.pointsAndRelation.Add(myDoorWinInWallRelation);
                    List<string> exitList = new List<string>();
                    // exitList records a GUID only after an opening has passed the span tests. If
                    // an opening's first record is skipped, its other record is still tried, but
                    // an opening is never added twice to one column.
                    for (int j = 0; j < myDoorWinInWallSortDatas_final.Count; j++)
                    {
                        MyDoorWinInWallSortData sortdata = myDoorWinInWallSortDatas_final[j];
                        if (exitList.Contains(sortdata.guid))
                        {
                            continue;
                        }

                        float temp_length;
                        float temp_height;
                        float temp_marginFloot;
                        string temp_guid;
                        returnLengthHeightMarginFlootByMyDoorWinInWall(_wall, sortdata.doorWinData, out temp_length, out temp_height, out temp_marginFloot, out temp_guid);
                        // An opening reaching or crossing the band top is clipped to 0.001 below
                        // topNum, so its top point always stays under the column's first point.
                        if (temp_marginFloot + temp_height >= topNum)
                        {
                            temp_height = topNum - temp_marginFloot - 0.001f;
                        }
                        Vector3 top_point = Vector3.zero;
                        Vector3 bottom_top_point = Vector3.zero;
                        Vector3 bottom_point = Vector3.zero;
                        Vector3 bottom_bottom_point = Vector3.zero;
                        float wallOffset = 0.01f;
                        // For a begin record, the opening is skipped when it ends more than 0.01
                        // before this edge or starts more than 0.01 after it. So only openings
                        // spanning the edge's offset, within that tolerance, contribute points.
                        if (sortdata.isBegin)
                        {
                            if (sortdata.mLeft - wallOffset < currentdata.mLeft && sortdata.mLeft + temp_length + wallOffset < currentdata.mLeft)
                            {
                                continue;
                            }
                            if (sortdata.mLeft - wallOffset > currentdata.mLeft)
                            {
                                continue;
                            }

                            // The four corners are computed here: the begin edge at top and
                            // bottom, and the point length further along the baseline at top and
                            // bottom.
                            top_point = new Vector3(sortdata.bottomPoint.x, temp_marginFloot + temp_height, sortdata.bottomPoint.z);
                            bottom_top_point = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(tempWallMesh_A_Mesh_Vector3s[3], tempWallMesh_A_Mesh_Vector3s[2], sortdata.mLeft + temp_length);
                            bottom_top_point.y = temp_marginFloot + temp_height;

                            bottom_point = new Vector3(sortdata.bottomPoint.x, temp_marginFloot, sortdata.bottomPoint.z);
                            bottom_bottom_point = new Vector3(bottom_top_point.x, temp_marginFloot, bottom_top_point.z);

                        }
                        else
                        {
                            // For an end record the same span test is mirrored. The opening is
                            // skipped if it ends before this edge or starts after it, and its
                            // corners are built from the end edge back by length.
                            if (sortdata.mLeft + wallOffset < currentdata.mLeft)
                            {
                                continue;
                            }
                            if ((sortdata.mLeft - temp_length - wallOffset > currentdata.mLeft) && (sortdata.mLeft - wallOffset) > currentdata.mLeft)
                            {
                                continue;
                            }

                            top_point = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(tempWallMesh_A_Mesh_Vector3s[3], tempWallMesh_A_Mesh_Vector3s[2], sortdata.mLeft - temp_length);
                            top_point.y = temp_marginFloot + temp_height;

                            bottom_top_point = new Vector3(sortdata.bottomPoint.x, temp_marginFloot + temp_height, sortdata.bottomPoint.z);

                            bottom_point = new Vector3(top_point.x, temp_marginFloot, top_point.z);
                            bottom_bottom_point = new Vector3(sortdata.bottomPoint.x, temp_marginFloot, sortdata.bottomPoint.z);
                        }
                        // bottom_bottom_point is the opening's far (end) side in both branches.
                        // When the current edge lies within 0.02 of it horizontally, havenext is
                        // false and the points added below get isBegin false.
                        bool havenext = true;
                        if (Vector3.Distance(currentdata.bottomPoint, new Vector3(bottom_bottom_point.x, currentdata.bottomPoint.y, bottom_bottom_point.z)) < 0.02f)
                        {
                            havenext = false;
                        }


                        // Adds the opening's top at this column's x and z. nexePointRelation is
                        // true only when this column is the opening's own begin edge (within
                        // 0.01).
                        if (top_point.y < topNum)
                        {
                            MyDoorWinInWallPointAndRelation myDoorWinInWallRelation_top = new MyDoorWinInWallPointAndRelation();
                            myDoorWinInWallRelation_top.point = new Vector3(currentdata.bottomPoint.x, temp_marginFloot + temp_height, currentdata.bottomPoint.z);
                            if (sortdata.isBegin && Vector3.Distance(currentdata.bottomPoint, sortdata.bottomPoint) < 0.01f)
                            {
                                myDoorWinInWallRelation_top.nexePointRelation = true;
                            }
                            else
                            {
                                myDoorWinInWallRelation_top.nexePointRelation = false;
                            }
                            myDoorWinInWallRelation_top.isBegin = havenext;
                            myDoorWinInWallPoints.pointsAndRelation.Add(myDoorWinInWallRelation_top);
                        }
                        else
                        {
                            myDoorWinInWallRelation.nexePointRelation = false;
                            myDoorWinInWallRelation.isBegin = true;
                        }
                        if (temp_marginFloot + temp_height > topNum)
                        {
                            myDoorWinInWallRelation.nexePointRelation = false;
                        }
                        // A bottom point is added only when the opening sits above the band
                        // bottom. A door starting at or below bottomNum contributes just its top
                        // point.
                        if (bottom_bottom_point.y > bottomNum)
                        {
                            MyDoorWinInWallPointAndRelation myDoorWinInWallRelation_bottom = new MyDoorWinInWallPointAndRelation();
                            myDoorWinInWallRelation_bottom.point = new Vector3(currentdata.bottomPoint.x, temp_marginFloot, currentdata.bottomPoint.z);
                            myDoorWinInWallRelation_bottom.nexePointRelation = true;
                            myDoorWinInWallRelation_bottom.isBegin = havenext;
                            myDoorWinInWallPoints.pointsAndRelation.Add(myDoorWinInWallRelation_bottom);
                        }



                        exitList.Add(sortdata.guid);




                    }

                    MyDoorWinInWallPointAndRelation myDoorWinInWallRelation_bbb = new MyDoorWinInWallPointAndRelation();
                    myDoorWinInWallRelation_bbb.point = bottom_currentdata;
                    myDoorWinInWallRelation_bbb.nexePointRelation = false;
                    myDoorWinInWallRelation_bbb.isBegin = false;
                    myDoorWinInWallPoints.pointsAndRelation.Add(myDoorWinInWallRelation_bbb);
                    doorWinInWallPoints.Add(myDoorWinInWallPoints);

                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall_new end  ", false);
    }

    /// <summary>
    /// Reads an opening's length, height and floor offset, all divided by exceptNum, together with
    /// its GUID. The door, window, hole and double-face sources are checked in that order, and the
    /// first non-null one is used. If none is set, the outputs stay 0, 0, 0 and null.
    /// </summary>
    private void returnLengthHeightMarginFlootByMyDoorWinInWall(RoomWallDto _wall,MyDoorWinInWall _doorWinInWall , out float length, out float height, out float marginFloor, out string guid)
    {
        length = 0;
        height = 0;
        marginFloor = 0;
        guid = null;
        if (_doorWinInWall._myDoor != null)
        {
            // realSize is split on '_'. Part 0 is the length and part 2 the height, both divided
            // by furnitureScale and exceptNum; part 1 is not read. For example, a realSize of
            // "900_240_2100" takes 900 as the length and 2100 as the height before scaling.
            string[] tempSplitSize = _doorWinInWall._myDoor.realSize.Split('_');
            length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tempSplitSize[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
            height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tempSplitSize[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
            marginFloor = _doorWinInWall._myDoor.marginFloor / ShareMethods.exceptNum;
            guid = _doorWinInWall._myDoor.gUID;
        }
        else if (_doorWinInWall._myWin != null)
        {
            string[] tempSplitSize = _doorWinInWall._myWin.realSize.Split('_');
            length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tempSplitSize[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
            height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tempSplitSize[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
            marginFloor = _doorWinInWall._myWin.marginFloor / ShareMethods.exceptNum;
            guid = _doorWinInWall._myWin.gUID;
        }
        else if (_doorWinInWall._myHole != null)
        {
            string[] tempSplitSize = _doorWinInWall._myHole.realSize.Split('_');
            length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tempSplitSize[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
            height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tempSplitSize[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
            marginFloor = _doorWinInWall._myHole.marginFloor / ShareMethods.exceptNum;
            guid = _doorWinInWall._myHole.gUID;
        }
        else if (_doorWinInWall.doubleFaceAttachment != null)
        {
            // The double-face source is read only when the GaiaWall found by this wall's GUID has
            // an LWinB attachment. Otherwise the outputs keep their zero and null defaults.
            GaiaWall _gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wall.gUID);
            if (_gaiaWall.GetLWinBDoubleFaceAttachments() != null)
            {
                length = _doorWinInWall.doubleFaceAttachment.LWinBSpecification.Length / ShareMethods.exceptNum;
                height = _doorWinInWall.doubleFaceAttachment.LWinBSpecification.Height / ShareMethods.exceptNum;
                // Without HeightFromGround, the floor offset stays 0, which puts the opening at
                // floor level.
                if (_doorWinInWall.doubleFaceAttachment.HeightFromGround.HasValue)
                {
                    marginFloor = _doorWinInWall.doubleFaceAttachment.HeightFromGround.Value / ShareMethods.exceptNum;
                }
                guid = _doorWinInWall.doubleFaceAttachment.GUID;
            }
        }
    }


    public void GetDoorWinListByWall(RoomWallDto _wall, out List<MyDoorWinInWall> doorWinInWall, bool isMarginBP)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall start  ", false);
        doorWinInWall = new List<MyDoorWinInWall>();
        RoomPointDto beginPoint;
        RoomPointDto endPoint;
        ShareMethods.GetWallBeginAndEndPoint(_wall, out beginPoint, out endPoint);
        // The LWinB attachment is added first, at half its specification length, even when the end
        // points below are missing. In that case the list is returned unsorted, with only this
        // entry.
        GaiaWall _gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wall.gUID);
        if (_gaiaWall != null && _gaiaWall.GetLWinBDoubleFaceAttachments() != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall 4  ", false);
            MyDoorWinInWall myDoorWinInWall = new MyDoorWinInWall();
            myDoorWinInWall.doubleFaceAttachment = _gaiaWall.GetLWinBDoubleFaceAttachments();
            myDoorWinInWall.marginLeft = _gaiaWall.GetLWinBDoubleFaceAttachments().LWinBSpecification.Length / 2;
            doorWinInWall.Add(myDoorWinInWall);
        }
        if (beginPoint != null && endPoint != null)
        {
            // Positions are measured from the begin point when isMarginBP is true and from the end
            // point otherwise. This matches the A/B face choice in GetDoorWinListByWall_new.
            Vector2 firstPoint = new Vector2((float)beginPoint.x, (float)beginPoint.y);
            if (!isMarginBP)
            {
                firstPoint = new Vector2((float)endPoint.x, (float)endPoint.y);
            }
            if (_wall.WallDoorList != null && _wall.WallDoorList.Count > 0)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall 1  " ,false);
                foreach (RoomWallDoorDto tempDoor in _wall.WallDoorList)
                {
                    // Null entries and entries with DeleteStatus 1 are left out.
                    if (tempDoor != null && tempDoor.DeleteStatus != 1)
                    {
                        MyDoorWinInWall myDoorWinInWall = new MyDoorWinInWall();
                        myDoorWinInWall._myDoor = tempDoor;
                        // Under ProviderVersion 2, an opening may belong to this wall as its front
                        // or back wall. The matching distance field is converted to a point and
                        // measured from firstPoint. An opening matching neither wall GUID is still
                        // added with its initial marginLeft.
                        if (ShareMethods.currentProgramData.ProviderVersion == 2)
                        {
                            if (tempDoor.wallGUID == _wall.gUID)
                            {
                                Vector2 openingPoint = ShareMethods.GetDisStartPointLocation(_wall.gUID, tempDoor.distanceFromStart);
                                myDoorWinInWall.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(firstPoint, openingPoint);
                            }
                            else if (tempDoor.backWallGUID == _wall.gUID)
                            {
                                Vector2 openingPoint = ShareMethods.GetDisStartPointLocation(_wall.gUID, tempDoor.backWallDistanceFromStart);
                                myDoorWinInWall.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(firstPoint, openingPoint);
                            }
                        }
                        else
                        {
                            // Other provider versions always use distanceFromStart and subtract
                            // ShareMethods.lineWidth from the measured distance.
                            Vector2 openingPoint = ShareMethods.GetDisStartPointLocation(_wall.gUID, tempDoor.distanceFromStart);
                            myDoorWinInWall.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(firstPoint, openingPoint) - ShareMethods.lineWidth;
                        }
                        doorWinInWall.Add(myDoorWinInWall);
                    }
                }
            }

            if (_wall.WallWindowList != null && _wall.WallWindowList.Count > 0)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall 2  ", false);
                // Windows follow the same rules as doors, reading the same distance fields from
                // RoomWallWindowDto.
                foreach (RoomWallWindowDto tempWin in _wall.WallWindowList)
                {
                    if (tempWin != null && tempWin.DeleteStatus != 1)
                    {
                        MyDoorWinInWall myDoorWinInWall = new MyDoorWinInWall();
                        myDoorWinInWall._myWin = tempWin;
                        if (ShareMethods.currentProgramData.ProviderVersion == 2)
                        {
                            if (tempWin.wallGUID == _wall.gUID)
                            {
                                Vector2 openingPoint = ShareMethods.GetDisStartPointLocation(_wall.gUID, tempWin.distanceFromStart);
                                myDoorWinInWall.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(firstPoint, openingPoint);
                            }
                            else if (tempWin.backWallGUID == _wall.gUID)
                            {
                                Vector2 openingPoint = ShareMethods.GetDisStartPointLocation(_wall.gUID, tempWin.backWallDistanceFromStart);
                                myDoorWinInWall.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(firstPoint, openingPoint);
                            }
                        }
                        else
                        {
                            Vector2 openingPoint = ShareMethods.GetDisStartPointLocation(_wall.gUID, tempWin.distanceFromStart);
                            myDoorWinInWall.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(firstPoint, openingPoint) - ShareMethods.lineWidth;
                        }
                        doorWinInWall.Add(myDoorWinInWall);
                    }

                }

            }

            if ( _wall.WallHoleList != null && _wall.WallHoleList.Count > 0)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall 3  " ,false);
                // Holes follow the same rules as doors and windows.
                foreach (RoomWallHoleDto roomwallhole in _wall.WallHoleList)
                {
                    if (roomwallhole != null && roomwallhole.DeleteStatus != 1)
                    {
                        MyDoorWinInWall myDoorWinInWall = new MyDoorWinInWall();
                        myDoorWinInWall._myHole = roomwallhole;
                        if (ShareMethods.currentProgramData.ProviderVersion == 2)
                        {
                            if (roomwallhole.wallGUID == _wall.gUID)
                            {
                                Vector2 openingPoint = ShareMethods.GetDisStartPointLocation(_wall.gUID, roomwallhole.distanceFromStart);
                                myDoorWinInWall.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(firstPoint, openingPoint);
                            }
                            else if (roomwallhole.backWallGUID == _wall.gUID)
                            {
                                Vector2 openingPoint = ShareMethods.GetDisStartPointLocation(_wall.gUID, roomwallhole.backWallDistanceFromStart);
                                myDoorWinInWall.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(firstPoint, openingPoint);
                            }
                        }
                        else
                        {
                            Vector2 openingPoint = ShareMethods.GetDisStartPointLocation(_wall.gUID, roomwallhole.distanceFromStart);
                            myDoorWinInWall.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(firstPoint, openingPoint) - ShareMethods.lineWidth;
                        }
                        doorWinInWall.Add(myDoorWinInWall);
                    }
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall 5  ", false);
            // Same ascending exchange sort as in GetDoorWinListByGaiaWall. Doors, windows, holes
            // and the LWinB entry end up interleaved by marginLeft, which GetDoorWinListByWall_new
            // relies on only through its own re-sorting.
            for (int i = 0; i < doorWinInWall.Count; i++)
            {
                for (int j = i + 1; j < doorWinInWall.Count; j++)
                {
                    if (doorWinInWall[i].marginLeft > doorWinInWall[j].marginLeft)
                    {
                        MyDoorWinInWall tempMyDoorWinInWall = doorWinInWall[i];
                        doorWinInWall[i] = doorWinInWall[j];
                        doorWinInWall[j] = tempMyDoorWinInWall;
                    }

                }

            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall end  ", false);
    }


    public void Create3DRoom(List<RoomDto> _roomList, List<RoomWallDto> _wallList)
    {

    }

}
