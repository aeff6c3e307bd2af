using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Newtonsoft.Json;
public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Coroutine that traces a built-in wardrobe's outline with 360 rays, builds a fan mask mesh
    /// from the hits, and gives the wall, skirting, crown and waist lines a shared stencil value
    /// and render queue so the wall shows a matching hole. GetMeshPar under the parent marks the
    /// work as done, so a second call for the same parent does nothing.
    /// </summary>
    IEnumerator MakeWallHoleMeshCreateGObj(GameObject SetFurnture, GameObject XNTGObj, bool isDefModel)
    {
        // Only the default-layout path waits a frame here, so that child setup triggered while the
        // model group is instantiated has finished before the children are read.
        if (isDefModel)//因为套户型的在实例化模型组的时候是有等到子物体挂载了Mash脚本才会执行的逻辑，所以就在这儿稍作等待等到回调至少都删掉了
        {
            yield return new WaitForEndOfFrame();
        }

        ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 11 ");
        // Non-default models keep the meshes under the first child of SetFurnture; default models
        // use SetFurnture itself, which is reassigned below.
        Transform Parent = SetFurnture.transform.GetChild(0);
        if (isDefModel)
        {
            if (XNTGObj != null)
            {
                // XNTGObj is switched on for the trace so its collider can be hit, and is switched
                // off again at the end for default models.
                XNTGObj.SetActive(true);
            }

            if (SetFurnture != null)
            {
                Parent = SetFurnture.transform;
            }
            yield return new WaitForEndOfFrame();
            ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 22 ");
        }

        if (Parent != null && XNTGObj != null)
        {
            BoxCollider boxCollider = XNTGObj.GetComponent<BoxCollider>();
            // Only default models get a BoxCollider added when none exists; for other models a
            // missing collider fails on the next line.
            if (isDefModel && boxCollider == null)//为了怕某些模型没有设置碰撞体所以加了一下
            {
                boxCollider = XNTGObj.AddComponent<BoxCollider>();
            }
            // The box size drives everything below: z/2 lifts the ray centre, the larger of x and
            // z places the rotator, and x/2 with z/2 gives the ray circle radius.
            Vector3 BoundsSize = boxCollider.size;

            if (Parent.Find("GetMeshPar") == null)//GetMeshPar存储了套户型家具模型副本和射线击中点生成的Mesh
            {
                List<MeshCollider> rayColliders = new List<MeshCollider>();
                for (int i = 0; i < Parent.childCount; i++)
                {
                    if (Parent.GetChild(i) != null && Parent.GetChild(i).name == "Furniture_XNT")
                    {
                        continue;
                    }
                    // Children with a single triangle (three indices or fewer) are skipped because
                    // they need no collider.
                    if (Parent.GetChild(i).GetComponent<MeshFilter>().mesh != null && Parent.GetChild(i).GetComponent<MeshFilter>().mesh.triangles.Length <= 3)//只有单个三角面的结构是不需要加碰撞的
                    {
                        continue;
                    }
                    // Convex colliders are added so the rays have something to hit; they are
                    // removed again after the ray loop.
                    MeshCollider rayCollider = Parent.GetChild(i).gameObject.AddComponent<MeshCollider>();//这行不去判断是否为空，不管有没有碰撞强行加碰撞
                    rayCollider.inflateMesh = true;
                    rayCollider.convex = true;
                    rayColliders.Add(rayCollider);
                }
                // One frame is waited so the new colliders take part in the raycasts that follow.
                yield return new WaitForEndOfFrame();//等待一帧，让加上的碰撞体生效
                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 33 ");
                GameObject CenterToRay = new GameObject("CenterToRay");//创建坐标物体
                //如果不是默认模型的话是在3DDisplayForArea实例化3d模型组的OnAssetFinsish回调里面去调用的，是在Clone上的子物体下运行的属性得到的坐标也会不对，这里SetFurnture传进来的是父
                //亲类
                if (SetFurnture != null)
                {
                    CenterToRay.transform.position = SetFurnture.transform.position;
                }
                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 00 ");
                CenterToRay.transform.parent = Parent;
                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 11 ");
                // The fan centre is raised by half the box z size inside Parent, so for a box 2
                // high on z the centre sits 1 unit up.
                CenterToRay.transform.localPosition = new Vector3(CenterToRay.transform.localPosition.x, CenterToRay.transform.localPosition.y + BoundsSize.z / 2, CenterToRay.transform.localPosition.z);//把射线起点和原点设为Z轴的中心

                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 33 aa ");
                Vector3 CenterToRayPos = CenterToRay.transform.position;
                GameObject RotationToRay = new GameObject("RotationToRay");//移动射线转圈
                RotationToRay.transform.position = SetFurnture.transform.position;
                RotationToRay.transform.parent = Parent;
                float maxExtent = BoundsSize.z;
                if (BoundsSize.x > maxExtent)
                {
                    maxExtent = BoundsSize.x;
                }
                // This position is only a start value; the loop below sets the local position
                // again on every step.
                RotationToRay.transform.localPosition = new Vector3(RotationToRay.transform.localPosition.x, RotationToRay.transform.localPosition.y + maxExtent, RotationToRay.transform.localPosition.z);
                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 33 bb ");
                List<Vector3> RecordVertices = new List<Vector3>();
                // Index 0 must stay the fan centre, because every triangle below starts from
                // vertex 0.
                RecordVertices.Add(CenterToRayPos); //索引0为扇形三角面的中心点
                                              //对于n边形，n个顶点，显示为三角形的边数为n-2
                if (!isDefModel)//非套户型下Parent的Z向前挪0.05米
                {
                    // While tracing, a non-default Parent is pushed 0.05 forward on z and then put
                    // back at zero after the loop.
                    Parent.transform.localPosition = new Vector3(0, 0, 0.05f);
                }

                //衣柜宽除以2的平方加高除以2 的平方 开平方
                float radius = Mathf.Sqrt(Mathf.Pow(XNTGObj.GetComponent<BoxCollider>().size.x / 2, 2) + Mathf.Pow(XNTGObj.GetComponent<BoxCollider>().size.z / 2, 2));
                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 33 cc ");
                // One ray is cast per degree, giving at most 360 outline points, one per ray that
                // hits.
                for (int i = 0; i < 360; i++)
                {
                    //根据夹角求出圆上的点：x=r*cosa  y=r*sina  (a为偏转的角度)                
                    float offsetX = (radius + 1) * Mathf.Cos(i * Mathf.PI / 180);
                    float offsetY = (radius + 1) * Mathf.Sin(i * Mathf.PI / 180);
                    // The circle is centred at the same z/2 height as the fan centre, in the XY
                    // plane of Parent.
                    RotationToRay.transform.localPosition = new Vector3(offsetX, offsetY + XNTGObj.GetComponent<BoxCollider>().size.z / 2, 0);
                    Vector3 RayDir = CenterToRayPos - RotationToRay.transform.position;//计算方向
                    RayDir = RayDir.normalized;
                    Ray ray = new Ray(RotationToRay.transform.position, RayDir);
                    RaycastHit[] hits = Physics.RaycastAll(ray, 10000);
                    // maxDistance, the distance from the ray's start to the fan centre, caps the hits.
                    float maxDistance = Vector3.Distance(RotationToRay.transform.position, CenterToRay.transform.position);
                    float nearestDistance = Vector3.Distance(RotationToRay.transform.position, CenterToRay.transform.position);
                    Vector3 hitPoint = Vector3.zero;
                    if (hits.Length > 0)
                    {
                        bool searching = true;
                        RaycastHit hitMessage;
                        string hitName = null;
                        // First pass: the nearest hit on a Parent child other than Furniture_XNT
                        // is kept. The later Vector2.Distance calls drop the z difference.
                        foreach (var item in hits)//判断击中点是否有任何挨着窗户的家具
                        {
                            if (item.transform.parent == Parent && item.transform.name != "Furniture_XNT")
                            {
                                if (Vector2.Distance(RotationToRay.transform.position, item.point) <= maxDistance)
                                {
                                    if (searching)
                                    {
                                        nearestDistance = Vector2.Distance(RotationToRay.transform.position, item.point);
                                        hitPoint = item.point;
                                        hitMessage = item;
                                        searching = false;
                                        hitName = hitMessage.transform.name;
                                    }
                                    else if (Vector2.Distance(RotationToRay.transform.position, item.point) < nearestDistance)
                                    {
                                        nearestDistance = Vector2.Distance(RotationToRay.transform.position, item.point);
                                        hitPoint = item.point;
                                        hitMessage = item;
                                        hitName = hitMessage.transform.name;
                                    }
                                }
                            }
                        }
                        // The Furniture_XNT box is used only when this ray hit no other furniture,
                        // so the furniture outline wins over its bounding box.
                        if (searching)//判断击中点是否有任何挨着窗户的嵌入式衣柜家
                        {
                            foreach (var item in hits)
                            {

                                if (((item.transform.parent == null || item.transform.parent == Parent) && item.transform.name == "Furniture_XNT"))
                                {
                                    if (Vector2.Distance(RotationToRay.transform.position, item.point) <= maxDistance)
                                    {
                                        if (searching)
                                        {
                                            nearestDistance = Vector2.Distance(RotationToRay.transform.position, item.point);
                                            hitPoint = item.point;
                                            hitMessage = item;
                                            searching = false;
                                            hitName = hitMessage.transform.name;
                                        }
                                        else if (Vector2.Distance(RotationToRay.transform.position, item.point) < nearestDistance)
                                        {
                                            nearestDistance = Vector2.Distance(RotationToRay.transform.position, item.point);
                                            hitPoint = item.point;
                                            hitMessage = item;
                                            hitName = hitMessage.transform.name;
                                        }
                                    }
                                }
                            }
                        }
                        // A ray with no usable hit adds no vertex, so the fan can have fewer than
                        // 360 points and gaps between angles.
                        if (!searching)//将遍历到的击中点添加到顶点列表里
                        {
                            RecordVertices.Add(hitPoint);
                        }
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 44 ");
                if (!isDefModel)
                {
                    Parent.transform.localPosition = Vector3.zero;
                }
                // The colliders added for the trace are removed; the children keep their own.
                for (int i = 0; i < Parent.childCount; i++)//把加衣柜碰撞体删掉
                {
                    if (Parent.GetChild(i).name == "Furniture_XNT")
                    {
                        continue;
                    }
                    MeshCollider rayCollider = rayColliders.Find(c => c.gameObject == Parent.GetChild(i).gameObject);
                    if (rayCollider != null)
                    {
                        DestroyImmediate(rayCollider);
                    }
                }
                List<int> tri = new List<int>();
                // Each fan triangle is added in both windings so the mask shows from either side.
                // With n points after the centre there are n-1 pairs.
                for (int i = 0; i < RecordVertices.Count - 2; i++)//三角形破面索引规则
                {
                    tri.Add(0);
                    tri.Add(i + 1);
                    tri.Add(i + 2);
                    tri.Add(0);
                    tri.Add(i + 2);
                    tri.Add(i + 1);
                }
                // The closing triangle joins the last point, list index Count-1, back to point 1.
                // With fewer than two points this writes indices that do not exist, which is why
                // the mesh is filled only when there is more than one vertex.
                tri.Add(0);//为什么Index1和索引List长度 - 1要放在循环外执行呢，是因为在根据射线检测绘制Mesh的时候是有重叠点的就是说有些地方的三角面是多余的，比如在衣柜最右侧出现了复数个三角面叠在一起，放在循环外执行的话就能减少复数个 Index == 1的三角面占位，避免出现多余的三角面
                tri.Add(RecordVertices.Count - 1);
                tri.Add(1);
                tri.Add(0);
                tri.Add(1);
                tri.Add(RecordVertices.Count - 1);
                int[] triangles = tri.ToArray();
                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 55 ");
                Mesh MaskMesh = new Mesh();
                // With only the centre point the mesh is left empty.
                if (RecordVertices.Count > 1)
                {
                    MaskMesh.SetVertices(RecordVertices);
                    MaskMesh.triangles = triangles;
                    MaskMesh.RecalculateNormals();
                    MaskMesh.RecalculateBounds();
                }
                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 55 aa");
                // GetMeshPar holds the mask mesh and the flattened furniture copies, and its
                // presence stops a second pass.
                GameObject GetMeshPartent = new GameObject("GetMeshPar");
                GetMeshPartent.transform.parent = Parent;
                GetMeshPartent.transform.localPosition = Vector3.zero;
                GetMeshPartent.transform.localScale = Vector3.one;
                GameObject MaskMeshObj = new GameObject("MaskMesh");
                MaskMeshObj.AddComponent<MeshFilter>();
                MaskMeshObj.GetComponent<MeshFilter>().mesh = MaskMesh;
                MaskMeshObj.AddComponent<MeshRenderer>();
                MaskMeshObj.transform.parent = GetMeshPartent.transform;
                //将克隆的3D家具模型挂载到GetMeshPartent上处理
                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 55 bb");
                int ChildCount = Parent.childCount;

                // The walls are searched one level above Parent for default models and two levels
                // above for the others, matching their different nesting.
                GameObject WallMesh_A = null;//避免套户型中额外考虑SetFurnture层级不一样，直接取
                GameObject WallMesh_B = null;
                int nowStencil = 1;
                if (isDefModel)
                {
                    if (Parent.parent != null && Parent.parent.Find("WallMesh_A") != null)
                    {
                        WallMesh_A = Parent.parent.Find("WallMesh_A").gameObject;
                    }
                    if (Parent.parent != null && Parent.parent.Find("WallMesh_B") != null)
                    {
                        WallMesh_B = Parent.parent.Find("WallMesh_B").gameObject;
                    }
                }
                else
                {
                    if (Parent.parent != null && Parent.parent.parent != null && Parent.parent.parent.Find("WallMesh_A") != null)
                    {
                        WallMesh_A = Parent.parent.parent.Find("WallMesh_A").gameObject;
                    }
                    if (Parent.parent != null && Parent.parent.parent != null && Parent.parent.parent.Find("WallMesh_B") != null)
                    {
                        WallMesh_B = Parent.parent.parent.Find("WallMesh_B").gameObject;
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 66 ");
                if (WallMesh_A != null)
                {
                    nowStencil = WallMesh_A.GetComponent<Renderer>().material.GetInt("_Stencil");
                }
                // A wall stencil of 1 means this wall has no hole yet, so it gets the current
                // global Stencil and RenderQueen. Otherwise the existing hole's values are reused.
                if (nowStencil == 1)//如果是嵌入式衣柜且第一次挖洞就进到这儿
                {
                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 66 aa");
                    if (WallMesh_A != null)
                    {
                        WallMesh_A.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        WallMesh_A.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    if (WallMesh_B != null)
                    {
                        WallMesh_B.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        WallMesh_B.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    /*修改3D模型互换导致的腰线显示问题//查找当前墙体的腰线，将它的渲染队列都删成相同的,为了嵌入式衣柜在生成后不会互换  那个腰线过来把洞挖否则会导致箱特体隐藏异常*/
                    GameObject ChuTiJiaoXian = null;
                    GameObject ChuDingXian = null;
                    if (isDefModel)
                    {
                        // The wall is looked up by the name of the wall object, once for side "a"
                        // and once for side "b".
                        ShareMethods.GetWallTiJiaoXianAndDingXian(Parent.parent.name, "a", out ChuTiJiaoXian, out ChuDingXian);
                    }
                    else
                    {
                        ShareMethods.GetWallTiJiaoXianAndDingXian(Parent.parent.parent.name, "a", out ChuTiJiaoXian, out ChuDingXian);
                    }

                    if (ChuTiJiaoXian != null && ChuTiJiaoXian.GetComponent<Renderer>() != null)
                    {
                        ChuTiJiaoXian.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        ChuTiJiaoXian.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    if (ChuDingXian != null && ChuDingXian.GetComponent<Renderer>() != null)
                    {
                        ChuDingXian.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        ChuDingXian.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    // The outs are cleared so the side "b" lookup cannot leave side "a" objects in
                    // place.
                    ChuTiJiaoXian = null;//设置空无用引用，否则会越收集越多会导致挖二次洞的时候与X轴相反的宽度上的腰线显示异常
                    ChuDingXian = null;

                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 66 aa 11");
                    if (isDefModel)
                    {
                        ShareMethods.GetWallTiJiaoXianAndDingXian(Parent.parent.name, "b", out ChuTiJiaoXian, out ChuDingXian);
                    }
                    else
                    {
                        ShareMethods.GetWallTiJiaoXianAndDingXian(Parent.parent.parent.name, "b", out ChuTiJiaoXian, out ChuDingXian);
                    }

                    if (ChuTiJiaoXian != null && ChuTiJiaoXian.GetComponent<Renderer>() != null)
                    {
                        ChuTiJiaoXian.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        ChuTiJiaoXian.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    if (ChuDingXian != null && ChuDingXian.GetComponent<Renderer>() != null)
                    {
                        ChuDingXian.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                        ChuDingXian.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                    }

                    RoomWallDto roomWallDto = null;
                    if (isDefModel)
                    {
                        roomWallDto = ShareMethods.GetWallDataByGUID(Parent.parent.name);
                    }
                    else
                    {
                        roomWallDto = ShareMethods.GetWallDataByGUID(Parent.parent.parent.name);
                    }

                    if (roomWallDto != null)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 66 aa 22");
                        // Every waist line on this wall, and its texture object, gets the same
                        // stencil and queue as the wall, so they show the hole too.
                        foreach (var yaoXian in roomWallDto.YaoXianList)
                        {
                            GameObject SetYaoXian = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yaoXian.GUID);
                            if (SetYaoXian != null && SetYaoXian.GetComponent<Renderer>() != null)
                            {
                                SetYaoXian.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                                SetYaoXian.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                            }

                            GameObject SetYaoXianTex = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yaoXian.WallTex.GUID);
                            if (SetYaoXianTex != null && SetYaoXianTex.GetComponent<Renderer>() != null)
                            {
                                SetYaoXianTex.GetComponent<Renderer>().material.SetInt("_Stencil", Stencil);
                                SetYaoXianTex.GetComponent<Renderer>().material.renderQueue = RenderQueen;
                            }
                        }
                    }
                    /*是否创建一个同样的家具模型覆盖在洞的最上层*/
                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 66 aa 33");
                    for (int i = 0; i < ChildCount; i++)
                    {
                        if (Parent.GetChild(i).name != "Furniture_XNT" && Parent.GetChild(i).name.Contains("Furniture"))//开始克隆
                        {
                            // Each furniture child takes the wall's queue before it is cloned, so
                            // the clone starts with the same queue.
                            foreach (var item in Parent.GetChild(i).GetComponent<Renderer>().materials)
                            {
                                item.renderQueue = RenderQueen;
                            }

                            GameObject CloneObj = Instantiate((Parent.GetChild(i).gameObject), Parent);
                            CloneObj.name = "OrginMeshObj";
                            // The clone is flattened to zero height on y, so it stays as a flat
                            // copy in the hole.
                            CloneObj.transform.localScale = new Vector3(1, 0, 1);
                            CloneObj.transform.parent = GetMeshPartent.transform;
                        }
                    }

                    MeshRenderer[] MeshArr = GetMeshPartent.GetComponentsInChildren<MeshRenderer>();
                    foreach (var item in MeshArr)
                    {
                        item.enabled = true;
                        foreach (var mat in item.materials)
                        {
                            mat.shader = Shader.Find("Custom/Glass");
                            mat.SetInt("_Stencil", Stencil);
                            // The copies draw one queue step before the wall, so their stencil
                            // write comes first.
                            mat.renderQueue = RenderQueen - 1;
                        }
                    }

                    // Each new hole takes the next stencil value and moves two queues on, leaving
                    // room for the copies at queue minus one.
                    Stencil++;
                    RenderQueen = RenderQueen + 2;

                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 66 aa end");
                }
                else//嵌入式衣柜挖过洞了的话创建的副本模型被赋予和洞一样的渲染属性并且放到更底层显示
                {
                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 66 bb");
                    for (int i = 0; i < ChildCount; i++)
                    {
                        if (Parent.GetChild(i).name != "Furniture_XNT" && Parent.GetChild(i).name.Contains("Furniture"))//开始克隆
                        {
                            foreach (var item in Parent.GetChild(i).GetComponent<Renderer>().materials)
                            {
                                if (WallMesh_A != null)
                                {
                                    // A wall that already has a hole gives its queue to the
                                    // furniture; with no WallMesh_A the queues are left unchanged.
                                    item.renderQueue = WallMesh_A.GetComponent<Renderer>().material.renderQueue;
                                }

                            }

                            GameObject CloneObj = Instantiate((Parent.GetChild(i).gameObject), Parent);
                            CloneObj.name = "OrginMeshObj";
                            CloneObj.transform.localScale = new Vector3(1, 0, 1);
                            CloneObj.transform.parent = GetMeshPartent.transform;
                        }
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 66 bb 11");
                    MeshRenderer[] MeshArr = GetMeshPartent.GetComponentsInChildren<MeshRenderer>();
                    foreach (var item in MeshArr)
                    {
                        item.enabled = true;
                        foreach (var mat in item.materials)
                        {
                            mat.shader = Shader.Find("Custom/Glass");
                            // The copies reuse the wall's existing stencil, so they match the hole
                            // already cut.
                            mat.SetInt("_Stencil", nowStencil);
                            if (WallMesh_A != null)
                            {
                                mat.renderQueue = WallMesh_A.GetComponent<Renderer>().material.renderQueue - 1;
                            }

                        }
                    }

                    ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 66 bb end");
                }
                ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 77 ");
                // The Furniture_XNT mesh collider, if present, is made convex with a 0.05 skin
                // width.
                if (XNTGObj != null && XNTGObj.GetComponent<MeshCollider>() != null)
                {
                    XNTGObj.GetComponent<MeshCollider>().inflateMesh = true;
                    XNTGObj.GetComponent<MeshCollider>().convex = true;
                    XNTGObj.GetComponent<MeshCollider>().skinWidth = 0.05f;
                }

                Destroy(CenterToRay);
                Destroy(RotationToRay);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 88 ");
        if (isDefModel && XNTGObj != null)
        {
            XNTGObj.SetActive(false);
        }
    }

    /// <summary>
    /// The scene's DownloadAndCreateAssect, set in Awake.
    /// </summary>
    public static DownloadAndCreateAssect downloadAndCreateAssect;

    /// <summary>
    /// The plan has just been opened: the next switch to 3D builds it from the start.
    /// </summary>
    public bool isNewAndProgram;

    /// <summary>
    /// The stencil value and render queue the next wall hole takes. A wall on stencil 1 has no
    /// hole, so the counter starts above it.
    /// </summary>
    public static int Stencil = 2;
    public static int RenderQueen = 2001;

    /// <summary>
    /// Downloads waited for: object GUID (or GUID + "_3D") to product ID.
    /// </summary>
    public Dictionary<string, string> waitingLoadDic = new Dictionary<string, string>();

    /// <summary>
    /// The loading boxes shown while a model downloads, by object GUID: in 2D, in 3D, and others.
    /// </summary>
    public Dictionary<string, GameObject> loadingBoxs = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> _2DLoadingBoxDic = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> _3DLoadingBoxDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Doors, windows and holes being placed, waiting for their model, by GUID.
    /// </summary>
    public Dictionary<string, RoomWallDoorDto> _doorDtoDic = new Dictionary<string, RoomWallDoorDto>();
    public Dictionary<string, RoomWallWindowDto> _winDtoDic = new Dictionary<string, RoomWallWindowDto>();
    public Dictionary<string, RoomWallHoleDto> _holeDtoDic = new Dictionary<string, RoomWallHoleDto>();

    /// <summary>
    /// Product IDs a group being placed still waits for.
    /// </summary>
    public List<string> groupDownloadProIDs = new List<string>();

    void Awake()
    {
        downloadAndCreateAssect = this;
    }

    /// <summary>
    /// A product of a group being placed has arrived: it is no longer waited for.
    /// </summary>
    public void ChangeGroupDownloadProIDs(string proID)
    {
        groupDownloadProIDs.Remove(proID);
    }

    /// <summary>
    /// The download of an object's model: product productID for the object of data GUID guid
    /// (roomPro for a product, null for a door, window or hole). The download is waited for
    /// (waitingLoadDic, "_3D" in 3D) and a loading box stands where the object goes; a frame later
    /// the model has come (the plan's catalogue stands in for the product server) and
    /// downloadAssetEnd gets it, or the error when the catalogue lacks the product.
    /// </summary>
    public void DownloadAsset(string productID, RoomProductDto roomPro, string guid)
    {
        waitingLoadDic[ShareMethods.is3D ? guid + "_3D" : guid] = productID;
        (ShareMethods.is3D ? _3DLoadingBoxDic : _2DLoadingBoxDic)[guid] = CreateLoadingBox(roomPro, guid);
        StartCoroutine(FetchAsset(productID, roomPro, guid));
    }

    IEnumerator FetchAsset(string productID, RoomProductDto roomPro, string guid)
    {
        yield return null;
        Products pro = CSencesController.Instance.fnGetProducts(productID);
        downloadAssetEnd(pro ?? new Products { ID = productID }, roomPro, pro == null, guid);
    }

    /// <summary>
    /// A loading box (a BoxCollider of the object's realSize) where the plan puts the object: in
    /// 3D under CHouse3D, in 2D under houseAnchor (plan units).
    /// </summary>
    GameObject CreateLoadingBox(RoomProductDto roomPro, string guid)
    {
        Vector2 at = Vector2.zero;
        string realSize = "0_0_0";
        double marginFloor = 0;
        if (roomPro != null)
        {
            at = ParseV2(roomPro.coordinate);
            realSize = roomPro.realSize;
            marginFloor = roomPro.marginFloor;
        }
        else
        {
            RoomWallDoorDto door = ShareMethods.GetDoorDataByGUID(guid);
            RoomWallWindowDto win = ShareMethods.GetWindowDataByGUID(guid);
            RoomWallHoleDto hole = ShareMethods.GetHoleDataByGUID(guid);
            string wallGUID = door != null ? door.wallGUID : win != null ? win.wallGUID : hole != null ? hole.wallGUID : null;
            RoomWallDto wall = wallGUID == null ? null : ShareMethods.GetWallDataByGUID(wallGUID);
            if (wall != null)
            {
                double distance = door != null ? door.distanceFromStart : win != null ? win.distanceFromStart : hole.distanceFromStart;
                at = ShareMethods.WallBodyPoint(wall, (float)distance);
                realSize = door != null ? door.realSize : win != null ? win.realSize : hole.realSize;
                marginFloor = door != null ? door.marginFloor : win != null ? win.marginFloor : hole.marginFloor;
            }
        }
        string[] size = realSize.Split('_');
        GameObject box = new GameObject("LoadingBox");
        BoxCollider collider = box.AddComponent<BoxCollider>();
        if (ShareMethods.is3D)
        {
            float scale = ShareMethods.furnitureScale * ShareMethods.exceptNum;
            box.transform.SetParent(CHouse3D.cHouse3D.transform, false);
            box.transform.position = PlanTo3D(at, marginFloor);
            collider.size = new Vector3(float.Parse(size[0]) / scale, float.Parse(size[2]) / scale, float.Parse(size[1]) / scale);
            collider.center = new Vector3(0, collider.size.y / 2, 0);
        }
        else
        {
            box.transform.SetParent(GlobalObject.houseAnchor.transform, false);
            box.transform.localPosition = new Vector3(at.x, at.y, 0);
            collider.size = new Vector3(float.Parse(size[0]) / ShareMethods.furnitureScale, float.Parse(size[1]) / ShareMethods.furnitureScale, 1);
        }
        return box;
    }

    /// <summary>
    /// The download for an object is over: its waiting entries and loading boxes go.
    /// </summary>
    void EndWaiting(string guid)
    {
        waitingLoadDic.Remove(guid);
        waitingLoadDic.Remove(guid + "_3D");
        foreach (Dictionary<string, GameObject> boxes in new[] { _2DLoadingBoxDic, _3DLoadingBoxDic, loadingBoxs })
        {
            if (boxes.ContainsKey(guid))
            {
                DownloadBoxExtensions.Destroy(boxes, guid);
            }
        }
    }

    /// <summary>
    /// A blank model sized by realSize ("length_width_height", mm), shaped as the program reads a
    /// product model: an object named name (tag "Furniture", with FurnitureInfo3D), its child 0 the
    /// model (named by the product ID) holding the box mesh "Furniture" (tag "Furniture",
    /// collider) and the box mesh "Furniture_XNT" (the outline other products' distance lines
    /// stop at) on layer 15, which 3D taps pass through. With isXNT the XNT box is also a
    /// cabinet's collision body: a box collider and a mesh collider. Length runs along x, height
    /// along y, width along z; the base is at 0. The XNT box lies in a model's own z-up frame (x
    /// length, y width, z height), as MakeWallHoleMeshCreateGObj reads its size.
    /// </summary>
    GameObject CreateModelPlaceholder(string name, Products pro, string realSize, int myType, bool isXNT, out GameObject xntGObj)
    {
        string[] size = realSize.Split('_');
        float scale = ShareMethods.furnitureScale * ShareMethods.exceptNum;
        Vector3 s = new Vector3(float.Parse(size[0]) / scale, float.Parse(size[2]) / scale, float.Parse(size[1]) / scale);

        GameObject root = new GameObject(name);
        root.tag = "Furniture";
        GameObject model = new GameObject(pro.ID);
        model.transform.SetParent(root.transform, false);
        GameObject body = BoxObject("Furniture", model, s);
        body.tag = "Furniture";
        body.AddComponent<BoxCollider>().size = s;
        body.GetComponent<BoxCollider>().center = new Vector3(0, s.y / 2, 0);
        foreach (GameObject obj in new[] { root, body })
        {
            FurnitureInfo3D info = obj.AddComponent<FurnitureInfo3D>();
            info.myType = myType;
            info.myProGUID = name;
            info.myProSort = pro.proSort;
            info.dtoParms = pro;
        }
        List<Vector3> corners = new List<Vector3>();
        for (int i = 0; i < 8; i++)
        {
            corners.Add(new Vector3((i & 1) == 0 ? -s.x / 2 : s.x / 2, (i & 2) == 0 ? -s.z / 2 : s.z / 2, (i & 4) == 0 ? 0 : s.y));
        }
        xntGObj = BoxObject("Furniture_XNT", model, corners);
        xntGObj.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        xntGObj.layer = 15;
        if (isXNT)
        {
            xntGObj.AddComponent<BoxCollider>();
            xntGObj.AddComponent<MeshCollider>();
        }
        return root;
    }

    /// <summary>
    /// A child of parent with a box mesh of the given size standing on its origin.
    /// </summary>
    static GameObject BoxObject(string name, GameObject parent, Vector3 s)
    {
        List<Vector3> v = new List<Vector3>();
        for (int i = 0; i < 8; i++)
        {
            v.Add(new Vector3((i & 1) == 0 ? -s.x / 2 : s.x / 2, (i & 2) == 0 ? 0 : s.y, (i & 4) == 0 ? -s.z / 2 : s.z / 2));
        }
        return BoxObject(name, parent, v);
    }

    /// <summary>
    /// A child of parent with the box mesh of these eight corners (bit 0 of the index picks the
    /// x side, bit 1 the y side, bit 2 the z side).
    /// </summary>
    static GameObject BoxObject(string name, GameObject parent, List<Vector3> v)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent.transform, false);
        Mesh mesh = obj.AddComponent<MeshFilter>().mesh;
        mesh.SetVertices(v);
        mesh.triangles = new int[]
        {
            0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6,
            0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7,
            0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5
        };
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        obj.AddComponent<MeshRenderer>();
        return obj;
    }

    /// <summary>
    /// A plan point ("x_y" or x, y in plan units) at a height above the floor (plan units), in 3D.
    /// </summary>
    static Vector3 PlanTo3D(Vector2 p, double marginFloor)
    {
        return new Vector3(p.x / ShareMethods.exceptNum, (float)marginFloor / ShareMethods.exceptNum, p.y / ShareMethods.exceptNum);
    }

    static Vector2 ParseV2(string coordinate)
    {
        string[] c = coordinate.Split('_');
        return new Vector2(float.Parse(c[0]), float.Parse(c[1]));
    }

    /// <summary>
    /// The 3D object of a wall (under CHouse3D.all3DWallParent), or null.
    /// </summary>
    static GameObject Wall3D(string wallGUID)
    {
        return CHouse3D.all3DWallParent.Find(w => w != null && w.name == wallGUID);
    }

    /// <summary>
    /// A model mirrored as a FlipStatus "XZ" says: X along its length (x), Z along its width (z).
    /// </summary>
    static void Flip(GameObject obj, string flipStatus)
    {
        Vector2 flip = ChangeProduct.FlipSigns(flipStatus);
        obj.transform.localScale = new Vector3(flip.x, 1, flip.y);
    }

    /// <summary>
    /// A door, window or hole has arrived: its placement joins its wall's data, the 2D plan shows
    /// it, and in 3D its model stands in its wall's body, distanceFromStart along it, mirrored as
    /// its FlipStatus says.
    /// </summary>
    void PlaceOpening(Products pro, string guid, string wallGUID, string realSize, double distanceFromStart, float marginFloor, int myType, string flipStatus)
    {
        EndWaiting(guid);
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);
        if (wall == null)
        {
            return;
        }
        if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.lines, guid) == null)
        {
            GlobalObject.houseAnchor.GetComponent<CHouse2D>().DrawHouse();
        }
        GameObject wall3D = Wall3D(wallGUID);
        if (!ShareMethods.is3D || wall3D == null)
        {
            return;
        }
        GameObject old = ShareMethods.GetProduct3DGObj(guid);
        if (old != null)
        {
            DestroyImmediate(old);
        }
        GameObject xnt;
        GameObject obj = CreateModelPlaceholder(guid, pro, realSize, myType, false, out xnt);
        Vector2 b = wall.MyBPV2(), e = wall.MyEPV2();
        obj.transform.position = PlanTo3D(ShareMethods.WallBodyPoint(wall, (float)distanceFromStart), marginFloor);
        obj.transform.rotation = Quaternion.Euler(0, -Mathf.Atan2(e.y - b.y, e.x - b.x) * Mathf.Rad2Deg, 0);
        Flip(obj, flipStatus);
        obj.transform.SetParent(wall3D.transform, true);
    }

    /// <summary>
    /// A door model has arrived: the door waiting in _doorDtoDic (or already in the data) takes
    /// the product and is placed in its wall.
    /// </summary>
    IEnumerator CreateDoorGobj(Products pro, string guid)
    {
        yield return null;
        RoomWallDoorDto door;
        if (_doorDtoDic.TryGetValue(guid, out door))
        {
            _doorDtoDic.Remove(guid);
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(door.wallGUID);
            if (wall != null && !wall.WallDoorList.Contains(door))
            {
                wall.WallDoorList.Add(door);
            }
        }
        else
        {
            door = ShareMethods.GetDoorDataByGUID(guid);
        }
        if (door != null)
        {
            door.doorProductID = pro.ID;
            PlaceOpening(pro, guid, door.wallGUID, door.realSize, door.distanceFromStart, door.marginFloor, 1, door.FlipStatus);
        }
    }

    /// <summary>
    /// A window model has arrived: as CreateDoorGobj, for the window waiting in _winDtoDic.
    /// </summary>
    IEnumerator CreateWinGobj(Products pro, string guid)
    {
        yield return null;
        RoomWallWindowDto win;
        if (_winDtoDic.TryGetValue(guid, out win))
        {
            _winDtoDic.Remove(guid);
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(win.wallGUID);
            if (wall != null && !wall.WallWindowList.Contains(win))
            {
                wall.WallWindowList.Add(win);
            }
        }
        else
        {
            win = ShareMethods.GetWindowDataByGUID(guid);
        }
        if (win != null)
        {
            win.doorProductID = pro.ID;
            PlaceOpening(pro, guid, win.wallGUID, win.realSize, win.distanceFromStart, win.marginFloor, 2, win.FlipStatus);
        }
    }

    /// <summary>
    /// A wall-hole model has arrived: as CreateDoorGobj, for the hole waiting in _holeDtoDic.
    /// </summary>
    IEnumerator CreateHoleGobj(Products pro, string guid)
    {
        yield return null;
        RoomWallHoleDto hole;
        if (_holeDtoDic.TryGetValue(guid, out hole))
        {
            _holeDtoDic.Remove(guid);
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(hole.wallGUID);
            if (wall != null && !wall.WallHoleList.Contains(hole))
            {
                wall.WallHoleList.Add(hole);
            }
        }
        else
        {
            hole = ShareMethods.GetHoleDataByGUID(guid);
        }
        if (hole != null)
        {
            hole.doorProductID = pro.ID;
            PlaceOpening(pro, guid, hole.wallGUID, hole.realSize, hole.distanceFromStart, hole.marginFloor, 3, hole.FlipStatus);
        }
    }

    /// <summary>
    /// A product model has arrived: the product (data GUID guid) shows in the 2D plan, and in 3D
    /// its model stands at its coordinate, angle and height (mirrored as its FlipStatus says), in
    /// its wall when it hangs on one. A cabinet gets its collision body, and on a wall it cuts its
    /// hole in the wall.
    /// </summary>
    IEnumerator CreateProductGobj(Products pro, string guid)
    {
        yield return null;
        CreateProduct3D(pro, guid);
    }

    GameObject CreateProduct3D(Products pro, string guid)
    {
        EndWaiting(guid);
        RoomProductDto dto = ShareMethods.GetProductDataByGUID(guid);
        if (dto == null)
        {
            return null;
        }
        if (ShareMethods.GetProductGObj(guid) == null)
        {
            GlobalObject.houseAnchor.GetComponent<CHouse2D>().DrawHouse();
        }
        if (!ShareMethods.is3D)
        {
            return null;
        }
        GameObject old = ShareMethods.GetProduct3DGObj(guid);
        if (old != null)
        {
            DestroyImmediate(old);
        }
        GameObject wall3D = string.IsNullOrEmpty(dto.wallGUID) ? null : Wall3D(dto.wallGUID);
        GameObject xnt;
        bool isCabinet = dto.checkCustomCabinet();
        GameObject obj = CreateModelPlaceholder(guid, pro, dto.realSize, 0, isCabinet, out xnt);
        obj.transform.position = PlanTo3D(ParseV2(dto.coordinate), dto.marginFloor);
        obj.transform.rotation = Quaternion.Euler(0, -(float)dto.angle, 0);
        Flip(obj, dto.FlipStatus);
        obj.transform.SetParent(wall3D != null ? wall3D.transform : CHouse3D.cHouse3D.transform, true);
        if (wall3D != null && isCabinet)
        {
            StartCoroutine(MakeWallHoleMeshCreateGObj(obj, xnt, false));
        }
        return obj;
    }

    /// <summary>
    /// A wall covering (paper, tiles, whole-wall) has arrived: the face of its wall in 3D that looks
    /// into the covering's room shows it (a texture named by the product ID).
    /// </summary>
    void ModificationWallPaper(Products pro, RoomProductDto roomPro, string guid)
    {
        EndWaiting(guid);
        GameObject wall3D = roomPro == null ? null : Wall3D(roomPro.wallGUID);
        if (wall3D == null)
        {
            return;
        }
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(roomPro.wallGUID);
        foreach (string face in new[] { "WallMesh_A", "WallMesh_B" })
        {
            Transform t = wall3D.transform.Find(face);
            RoomDto faceRoom = t == null ? null : ShareMethods.GetWallMeshInRoom(wall, t.gameObject);
            Renderer renderer = t == null ? null : t.GetComponent<Renderer>();
            if (faceRoom != null && faceRoom.gUID == roomPro.RoomDtoGuid && renderer != null)
            {
                // The covering's own material takes the face's: a wall material without a hole.
                renderer.material = new Material(renderer.material.shader);
                renderer.material.SetInt("_Stencil", 1);
                SetProductTexture(renderer, pro);
            }
        }
        // Each product that has cut a hole in the wall cuts it in the new material too.
        foreach (Transform child in wall3D.transform)
        {
            if (child.childCount > 0 && child.GetChild(0).Find("GetMeshPar") != null)
            {
                RefreshWallHoleObj(wall, child.name);
            }
        }
    }

    /// <summary>
    /// A product's 3D object has been edited (size, turn, place): a built-in cabinet's hole is cut
    /// again as large and where the cabinet now stands, instead of being scaled and turned with it.
    /// An object without a hole is left as it is.
    /// </summary>
    public void RemakeWallHole(GameObject product3D)
    {
        Transform model = product3D.transform.GetChild(0);
        Transform meshParent = model.Find("GetMeshPar");
        if (meshParent == null)
        {
            return;
        }
        DestroyImmediate(meshParent.gameObject);
        StartCoroutine(MakeWallHoleMeshCreateGObj(product3D, model.Find("Furniture_XNT").gameObject, false));
    }

    /// <summary>
    /// The renderer's material shows the product's texture (a blank one named by the product ID).
    /// </summary>
    static void SetProductTexture(Renderer renderer, Products pro)
    {
        Texture2D tex = new Texture2D(1, 1);
        tex.name = pro.ID;
        renderer.material.mainTexture = tex;
    }

    /// <summary>
    /// The 3D objects tagged tag named by the room and suffix (the room's floor "GUID_3DFloor" or
    /// ceiling "GUID_3DCeiling"), outside the 2D plan.
    /// </summary>
    static List<Renderer> RoomSurfaces(string roomGUID, string suffix, string tag)
    {
        List<Renderer> result = new List<Renderer>();
        foreach (Renderer r in FindObjectsOfType<Renderer>())
        {
            if (r.name == roomGUID + suffix && r.CompareTag(tag) && !r.transform.IsChildOf(GlobalObject.houseAnchor.transform))
            {
                result.Add(r);
            }
        }
        return result;
    }

    /// <summary>
    /// A floor covering has arrived: the floor of its room (the product's RoomDtoGuid) in 3D shows
    /// it.
    /// </summary>
    IEnumerator ModificationFloorTexture(Products pro, string guid)
    {
        yield return null;
        EndWaiting(guid);
        RoomProductDto dto = ShareMethods.GetProductDataByGUID(guid);
        if (dto != null)
        {
            foreach (Renderer r in RoomSurfaces(dto.RoomDtoGuid, "_3DFloor", "Floor"))
            {
                SetProductTexture(r, pro);
            }
        }
    }

    /// <summary>
    /// A ceiling covering has arrived: the ceiling of its room in 3D shows it.
    /// </summary>
    IEnumerator ModificationCellingTexture(Products pro, string guid)
    {
        yield return null;
        EndWaiting(guid);
        RoomProductDto dto = ShareMethods.GetProductDataByGUID(guid);
        if (dto != null)
        {
            foreach (Renderer r in RoomSurfaces(dto.RoomDtoGuid, "_3DCeiling", "Celling"))
            {
                SetProductTexture(r, pro);
            }
        }
    }

    /// <summary>
    /// A diatom-mud (硅藻泥) product has arrived: its model is placed as a product's.
    /// </summary>
    IEnumerator CreateGuiZaoNiShangPin3DGobj(Products pro, string guid)
    {
        yield return null;
        CreateProduct3D(pro, guid);
    }

    /// <summary>
    /// A light in 3D from its data: an object named by its productGUID under
    /// GlobalObject.lightsParent at its coordinate (plan units) and height (marginFloor, mm, as
    /// RenderLight writes it), turned by angle and angleX, with child 0 tagged "MyLightTag"
    /// carrying a BoxCollider of its size ("l_w", mm).
    /// lightGObj, when given, is the object to set instead of a new one.
    /// </summary>
    public GameObject CreateLightByLightDto(GameObject lightGObj, LightDto lightDto)
    {
        if (lightGObj == null)
        {
            lightGObj = new GameObject(lightDto.productGUID);
            lightGObj.transform.SetParent(GlobalObject.lightsParent.transform, false);
            GameObject box = new GameObject("LightCollider");
            box.tag = "MyLightTag";
            box.transform.SetParent(lightGObj.transform, false);
            box.AddComponent<BoxCollider>();
        }
        lightGObj.transform.position = PlanTo3D(ParseV2(lightDto.coordinate), lightDto.marginFloor / ShareMethods.furnitureScale);
        lightGObj.transform.rotation = Quaternion.Euler(lightDto.angleX, -(float)lightDto.angle, 0);
        if (!string.IsNullOrEmpty(lightDto.size))
        {
            Vector2 size = ParseV2(lightDto.size) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
            lightGObj.transform.GetChild(0).GetComponent<BoxCollider>().size = new Vector3(size.x, 0.01f, size.y);
        }
        return lightGObj;
    }

    /// <summary>
    /// Skirting (踢脚线) and crown (顶线) around a column product, from its zhuZi* IDs and heights
    /// (divided by exceptNum, as a wall's lines): strips named "GUID_a_tijiaoxian" /
    /// "GUID_a_dingxian" under GlobalObject tijiaoxianParent / dingxianParent, each a box with its
    /// collider (a tap selects it as a wall's line), as wide and deep as the column object (a
    /// little out) and at its foot and top. Old strips of the product go first; an empty ID makes
    /// none.
    /// </summary>
    public void CreateTiJiaoXianAndDingXianByRoomProDto(RoomProductDto roomPro, GameObject columnGObj)
    {
        Bounds bounds = new Bounds(columnGObj.transform.position, Vector3.zero);
        foreach (Renderer r in columnGObj.GetComponentsInChildren<Renderer>())
        {
            bounds.Encapsulate(r.bounds);
        }
        float scale = ShareMethods.exceptNum;
        CreateColumnStrip(GlobalObject.tijiaoxianParent, roomPro.gUID + "_a_tijiaoxian", roomPro.zhuZiTiJiaoXianID, roomPro.zhuZiTiJiaoXianHeight / scale, bounds, bounds.min.y);
        CreateColumnStrip(GlobalObject.dingxianParent, roomPro.gUID + "_a_dingxian", roomPro.zhuZiDingXianID, roomPro.zhuZiDingXianHeight / scale, bounds, bounds.max.y - roomPro.zhuZiDingXianHeight / scale);
    }

    void CreateColumnStrip(GameObject parent, string name, string productID, float height, Bounds column, float bottom)
    {
        GameObject old = ShareMethods.GetSubGameObjectBySubName(parent, name);
        if (old != null)
        {
            DestroyImmediate(old);
        }
        if (string.IsNullOrEmpty(productID) || height <= 0)
        {
            return;
        }
        GameObject strip = BoxObject(name, parent, new Vector3(column.size.x + 0.02f, height, column.size.z + 0.02f));
        strip.transform.position = new Vector3(column.center.x, bottom, column.center.z);
        strip.AddComponent<BoxCollider>();
    }

    /// <summary>
    /// The points of a floor border as plan points, or with isTo3D in 3D units (x, z).
    /// </summary>
    public List<Vector2> getBoDaXianPointsVec(List<BoDaXianPointDto> points, bool isTo3D)
    {
        List<Vector2> result = new List<Vector2>();
        float scale = isTo3D ? ShareMethods.exceptNum : 1f;
        foreach (BoDaXianPointDto p in points)
        {
            result.Add(new Vector2((float)p.X / scale, (float)p.Y / scale));
        }
        return result;
    }

    /// <summary>
    /// The edge of a floor border by its GUID.
    /// </summary>
    public BoDaXianWallDto getBoDaXianWallDto(string guid, BoDaXianDto boDaXianDto)
    {
        return boDaXianDto.BoDaXianWalls.Find(w => w.GUID == guid);
    }

    /// <summary>
    /// The point of a floor border by its GUID.
    /// </summary>
    public BoDaXianPointDto getBoDaXianPointDto(string guid, BoDaXianDto boDaXianDto)
    {
        return boDaXianDto.BoDaXianPoints.Find(p => p.GUID == guid);
    }

    /// <summary>
    /// A decoration (饰品) or bedding is set on what it stands on: the product that lists it in
    /// OnProductGUIDList or as BeddingGUID. Its height above the floor becomes that product's top
    /// (marginFloor + height), in the data and on its 3D object.
    /// </summary>
    public void setShiPinHeightOrBedding(RoomProductDto shiPin, string instantiateId)
    {
        RoomProductDto under = ShareMethods.currentProgramData.RoomProductDtoList.Find(p => p.DeleteStatus == 0
            && (p.OnProductGUIDList.Contains(shiPin.gUID) || p.BeddingGUID == shiPin.gUID));
        if (under == null)
        {
            return;
        }
        shiPin.marginFloor = under.marginFloor + double.Parse(under.realSize.Split('_')[2]) / ShareMethods.furnitureScale;
        GameObject obj = ShareMethods.GetProduct3DGObj(shiPin.gUID);
        if (obj != null)
        {
            Vector3 pos = obj.transform.position;
            obj.transform.position = new Vector3(pos.x, (float)shiPin.marginFloor / ShareMethods.exceptNum, pos.z);
        }
    }
}
