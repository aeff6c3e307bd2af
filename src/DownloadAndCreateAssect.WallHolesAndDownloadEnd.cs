public partial class DownloadAndCreateAssect : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Coroutine that builds a flat mask mesh for the opening around XNTGObj. It casts rays inward
	/// toward a center point and records where each ray first meets the surrounding child meshes.
	/// It then puts the mask under a new GetMeshPar child and gives the mask and the wall renderers
	/// a matching stencil value and render queue. When isDefModel is true, SetFurnture itself is
	/// the parent, XNTGObj is shown for the pass and hidden at the end, and an extra frame passes
	/// first.
	/// </summary>
	private System.Collections.IEnumerator MakeWallHoleMeshCreateGObjV2(UnityEngine.GameObject SetFurnture, UnityEngine.GameObject XNTGObj, bool isDefModel)
	{
		if (isDefModel)
		{
			yield return new UnityEngine.WaitForEndOfFrame();
		}
		ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 11 ");
		// By default the rays run against SetFurnture's first child; the isDefModel branch below
		// swaps in SetFurnture's own transform. GetChild(0) is read before that branch, so
		// SetFurnture needs at least one child on both paths.
		UnityEngine.Transform parentTransform = SetFurnture.transform.GetChild(0);
		if (isDefModel)
		{
			if (XNTGObj != null)
			{
				// XNTGObj is activated so its collider can take part in the raycasts, and the
				// end-of-frame wait comes after this.
				XNTGObj.SetActive(true);
			}
			if (SetFurnture != null)
			{
				parentTransform = SetFurnture.transform;
			}
			yield return new UnityEngine.WaitForEndOfFrame();
			ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 22 ");
		}
		if (parentTransform != null && XNTGObj != null)
		{
			UnityEngine.BoxCollider boxCollider = XNTGObj.GetComponent<UnityEngine.BoxCollider>();
			// Only the isDefModel path adds a missing BoxCollider; on the other path XNTGObj must
			// already carry one, because its size is read next.
			if (isDefModel && boxCollider == null)
			{
				boxCollider = XNTGObj.AddComponent<UnityEngine.BoxCollider>();
			}
			// size is the opening's box: z sets how far the center is lifted, and x with z sets
			// the ray radius.
			UnityEngine.Vector3 size = boxCollider.size;
			// GetMeshPar is created further down, so if it is present this parent's mask already
			// exists and the whole pass is skipped.
			if (parentTransform.Find("GetMeshPar") == null)
			{
				float defaultScaleZ = parentTransform.localScale.z;
				// The parent is flattened to 0.001 on z so its child meshes form a thin slab for
				// the rays; defaultScaleZ is put back after the ray loop.
				parentTransform.transform.localScale = new UnityEngine.Vector3(parentTransform.transform.localScale.x, parentTransform.transform.localScale.y, 0.001f);
				System.Collections.Generic.List<UnityEngine.MeshCollider> rayColliders = new System.Collections.Generic.List<UnityEngine.MeshCollider>();
				// Every child except Furniture_XNT gets a temporary MeshCollider, kept in
				// rayColliders so it can be removed later. A Furniture_XNT child instead has its
				// BoxCollider enabled so rays can hit it. Each other child must have a MeshFilter.
				for (int i = 0; i < parentTransform.childCount; i++)
				{
					if (!(parentTransform.GetChild(i) != null) || !(parentTransform.GetChild(i).name == "Furniture_XNT"))
					{
						// A child whose mesh has only three triangle indices, a single triangle,
						// gets no collider.
						if (!(parentTransform.GetChild(i).GetComponent<UnityEngine.MeshFilter>().mesh != null) || parentTransform.GetChild(i).GetComponent<UnityEngine.MeshFilter>().mesh.triangles.Length > 3)
						{
							rayColliders.Add(parentTransform.GetChild(i).gameObject.AddComponent<UnityEngine.MeshCollider>());
						}
						continue;
					}
					UnityEngine.BoxCollider xntCollider = parentTransform.GetChild(i).gameObject.GetComponent<UnityEngine.BoxCollider>();
					xntCollider.enabled = true;
				}
				yield return new UnityEngine.WaitForEndOfFrame();
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 33 ");
				// CenterToRay marks the point all rays aim at: SetFurnture's position, raised by
				// half of size.z on the parent's local y. With size.z 1.5 the lift is 0.75. Its
				// world position becomes vertex 0, the hub of the mask's triangle fan.
				UnityEngine.GameObject centerObj = new UnityEngine.GameObject("CenterToRay");
				if (SetFurnture != null)
				{
					centerObj.transform.position = SetFurnture.transform.position;
				}
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 00 ");
				centerObj.transform.parent = parentTransform;
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 11 ");
				centerObj.transform.localPosition = new UnityEngine.Vector3(centerObj.transform.localPosition.x, centerObj.transform.localPosition.y + size.z / 2f, centerObj.transform.localPosition.z);
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 33 aa ");
				UnityEngine.Vector3 centerPos = centerObj.transform.position;
				// RotationToRay is the moving ray origin; the starting height set here is replaced
				// in the loop, which rewrites its whole localPosition for each angle.
				UnityEngine.GameObject rotationObj = new UnityEngine.GameObject("RotationToRay");
				rotationObj.transform.position = SetFurnture.transform.position;
				rotationObj.transform.parent = parentTransform;
				float maxExtent = size.z;
				if (size.x > maxExtent)
				{
					maxExtent = size.x;
				}
				rotationObj.transform.localPosition = new UnityEngine.Vector3(rotationObj.transform.localPosition.x, rotationObj.transform.localPosition.y + maxExtent, rotationObj.transform.localPosition.z);
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 33 bb ");
				System.Collections.Generic.List<UnityEngine.Vector3> recordVertices = new System.Collections.Generic.List<UnityEngine.Vector3>();
				recordVertices.Add(centerPos);
				// radius is half the diagonal of the BoxCollider's x-z footprint. For a box of 2
				// by 1.5 that is sqrt(1 + 0.5625) = 1.25, so the rays start 2.25 out, beyond the
				// opening.
				float radius = UnityEngine.Mathf.Sqrt(UnityEngine.Mathf.Pow(XNTGObj.GetComponent<UnityEngine.BoxCollider>().size.x / 2f, 2f) + UnityEngine.Mathf.Pow(XNTGObj.GetComponent<UnityEngine.BoxCollider>().size.z / 2f, 2f));
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 33 cc ");
				// There is one ray per whole degree, 360 in all, on a circle in the parent's local
				// x-y plane, lifted by half of size.z like the center. Each ray only reaches the
				// center, so only surfaces between the circle and the center count.
				for (int j = 0; j < 360; j++)
				{
					// At j = 90, cos is 0 and sin is 1, so for the 2 by 1.5 box the origin sits at
					// local (0, 2.25 + 0.75, 0) = (0, 3, 0), straight above the center.
					float offsetX = (radius + 1f) * UnityEngine.Mathf.Cos(((float)j * UnityEngine.Mathf.PI) / 180f);
					float offsetY = (radius + 1f) * UnityEngine.Mathf.Sin(((float)j * UnityEngine.Mathf.PI) / 180f);
					rotationObj.transform.localPosition = new UnityEngine.Vector3(offsetX, offsetY + XNTGObj.GetComponent<UnityEngine.BoxCollider>().size.z / 2f, 0f);
					UnityEngine.Vector3 direction = centerPos - rotationObj.transform.position;
					direction = direction.normalized;
					UnityEngine.Ray ray = new UnityEngine.Ray(rotationObj.transform.position, direction);
					UnityEngine.RaycastHit[] hits = UnityEngine.Physics.RaycastAll(ray, UnityEngine.Vector3.Distance(centerPos, rotationObj.transform.position));
					float maxDistance = UnityEngine.Vector3.Distance(rotationObj.transform.position, centerPos);
					float nearestDistance = UnityEngine.Vector3.Distance(rotationObj.transform.position, centerPos);
					UnityEngine.Vector3 hitPoint = UnityEngine.Vector3.zero;
					// An angle with no hit adds no vertex, so the outline can have fewer than 360
					// points.
					if (hits.Length <= 0)
					{
						continue;
					}
					bool searching = true;
					// When the only hit is the Furniture_XNT collider, its point is used directly.
					if (hits.Length == 1 && hits[0].transform.name == "Furniture_XNT")
					{
						hitPoint = hits[0].point;
						searching = false;
					}
					else
					{
						// Otherwise the nearest hit wins among direct children of parentTransform
						// other than Furniture_XNT. Nearness uses Vector2.Distance, which compares
						// only x and y after conversion, and hits beyond the ray length are
						// ignored.
						foreach (UnityEngine.RaycastHit hit in hits)
						{
							if (!(hit.transform.parent != parentTransform) && !(hit.transform.name == "Furniture_XNT") && !(UnityEngine.Vector2.Distance(rotationObj.transform.position, hit.point) > maxDistance))
							{
								if (searching)
								{
									nearestDistance = UnityEngine.Vector2.Distance(rotationObj.transform.position, hit.point);
									hitPoint = hit.point;
									searching = false;
								}
								else if (UnityEngine.Vector2.Distance(rotationObj.transform.position, hit.point) < nearestDistance)
								{
									nearestDistance = UnityEngine.Vector2.Distance(rotationObj.transform.position, hit.point);
									hitPoint = hit.point;
								}
							}
						}
						// Only when no such child was hit does the pass fall back to the nearest
						// Furniture_XNT hit, whose parent must be parentTransform or none.
						if (searching)
						{
							foreach (UnityEngine.RaycastHit hit in hits)
							{
								if ((hit.transform.parent == null || hit.transform.parent == parentTransform) && hit.transform.name == "Furniture_XNT" && !(UnityEngine.Vector2.Distance(rotationObj.transform.position, hit.point) > maxDistance))
								{
									if (searching)
									{
										nearestDistance = UnityEngine.Vector2.Distance(rotationObj.transform.position, hit.point);
										hitPoint = hit.point;
										searching = false;
									}
									else if (UnityEngine.Vector2.Distance(rotationObj.transform.position, hit.point) < nearestDistance)
									{
										nearestDistance = UnityEngine.Vector2.Distance(rotationObj.transform.position, hit.point);
										hitPoint = hit.point;
									}
								}
							}
						}
					}
					// Points are appended in angle order, which the triangle fan below relies on
					// to join neighbours.
					if (!searching)
					{
						recordVertices.Add(hitPoint);
					}
				}
				parentTransform.transform.localScale = new UnityEngine.Vector3(parentTransform.transform.localScale.x, parentTransform.transform.localScale.y, defaultScaleZ);
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 44 ");
				// For a non-default model the parent is also moved back to its local origin.
				if (!isDefModel)
				{
					parentTransform.transform.localPosition = UnityEngine.Vector3.zero;
				}
				yield return new UnityEngine.WaitForEndOfFrame();
				// Cleanup mirrors the setup loop: Furniture_XNT's BoxCollider is disabled again,
				// and each other child loses only the MeshCollider added for the rays.
				for (int l = 0; l < parentTransform.childCount; l++)
				{
					if (!(parentTransform.GetChild(l).name == "Furniture_XNT"))
					{
						// Only the collider added for the ray pass goes; a child's own one stays.
						UnityEngine.MeshCollider rayCollider = rayColliders.Find(c => c.gameObject == parentTransform.GetChild(l).gameObject);
						if (rayCollider != null)
						{
							UnityEngine.Object.DestroyImmediate(rayCollider);
						}
						continue;
					}
					UnityEngine.BoxCollider xntCollider = parentTransform.GetChild(l).gameObject.GetComponent<UnityEngine.BoxCollider>();
					xntCollider.enabled = false;
				}
				System.Collections.Generic.List<int> triangleList = new System.Collections.Generic.List<int>();
				// This builds a fan around vertex 0, giving each neighbouring pair of outline
				// points two triangles with opposite winding so the mask faces both ways. With 4
				// vertices, k runs 0 and 1, giving 0-1-2, 0-2-1, 0-2-3 and 0-3-2.
				for (int k = 0; k < recordVertices.Count - 2; k++)
				{
					triangleList.Add(0);
					triangleList.Add(k + 1);
					triangleList.Add(k + 2);
					triangleList.Add(0);
					triangleList.Add(k + 2);
					triangleList.Add(k + 1);
				}
				// The closing pair of triangles joins the last point, index Count-1, back to point 1.
				triangleList.Add(0);
				triangleList.Add(recordVertices.Count - 1);
				triangleList.Add(1);
				triangleList.Add(0);
				triangleList.Add(1);
				triangleList.Add(recordVertices.Count - 1);
				int[] triangles = triangleList.ToArray();
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 55 ");
				UnityEngine.Mesh maskMesh = new UnityEngine.Mesh();
				// Vertices and triangles go in only when at least one outline point was found.
				// With the center alone, the closing triangles would name index 1, which does not
				// exist, so an empty mesh is kept instead.
				if (recordVertices.Count > 1)
				{
					maskMesh.SetVertices(recordVertices);
					maskMesh.triangles = triangles;
					maskMesh.RecalculateNormals();
					maskMesh.RecalculateBounds();
				}
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 55 aa");
				// GetMeshPar holds the MaskMesh child; it is the marker tested at the start and
				// the node RefreshWallHoleObj looks up.
				UnityEngine.GameObject meshParent = new UnityEngine.GameObject("GetMeshPar");
				meshParent.transform.parent = parentTransform;
				meshParent.transform.localPosition = UnityEngine.Vector3.zero;
				meshParent.transform.localScale = UnityEngine.Vector3.one;
				UnityEngine.GameObject maskMeshObj = new UnityEngine.GameObject("MaskMesh");
				maskMeshObj.AddComponent<UnityEngine.MeshFilter>();
				maskMeshObj.GetComponent<UnityEngine.MeshFilter>().mesh = maskMesh;
				maskMeshObj.AddComponent<UnityEngine.MeshRenderer>();
				maskMeshObj.transform.parent = meshParent.transform;
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 55 bb");
				UnityEngine.GameObject wallMeshA = null;
				UnityEngine.GameObject wallMeshB = null;
				// A stencil of 1 is treated as a wall with no stencil assigned yet; it stays 1
				// when no WallMesh_A is found.
				int currentStencil = 1;
				if (isDefModel)
				{
					// On both paths the wall meshes are looked up under SetFurnture's parent:
					// parentTransform is SetFurnture here, and its child on the other path.
					if (parentTransform.parent != null && parentTransform.parent.Find("WallMesh_A") != null)
					{
						wallMeshA = parentTransform.parent.Find("WallMesh_A").gameObject;
					}
					if (parentTransform.parent != null && parentTransform.parent.Find("WallMesh_B") != null)
					{
						wallMeshB = parentTransform.parent.Find("WallMesh_B").gameObject;
					}
				}
				else
				{
					if (parentTransform.parent != null && parentTransform.parent.parent != null && parentTransform.parent.parent.Find("WallMesh_A") != null)
					{
						wallMeshA = parentTransform.parent.parent.Find("WallMesh_A").gameObject;
					}
					if (parentTransform.parent != null && parentTransform.parent.parent != null && parentTransform.parent.parent.Find("WallMesh_B") != null)
					{
						wallMeshB = parentTransform.parent.parent.Find("WallMesh_B").gameObject;
					}
				}
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 66 ");
				if (wallMeshA != null)
				{
					currentStencil = wallMeshA.GetComponent<UnityEngine.Renderer>().material.GetInt("_Stencil");
				}
				// A wall still at stencil 1 takes the current Stencil and RenderQueen. The same
				// values go to its lines on sides a and b and to the objects of its YaoXianList,
				// so all wall-side renderers share one stencil. The mask takes RenderQueen - 1 and
				// so draws before them.
				if (currentStencil == 1)
				{
					if (wallMeshA != null)
					{
						wallMeshA.GetComponent<UnityEngine.Renderer>().material.SetInt("_Stencil", Stencil);
						wallMeshA.GetComponent<UnityEngine.Renderer>().material.renderQueue = RenderQueen;
					}
					if (wallMeshB != null)
					{
						wallMeshB.GetComponent<UnityEngine.Renderer>().material.SetInt("_Stencil", Stencil);
						wallMeshB.GetComponent<UnityEngine.Renderer>().material.renderQueue = RenderQueen;
					}
					UnityEngine.GameObject tijiaoxianA = null;
					UnityEngine.GameObject dingxianA = null;
					if (isDefModel)
					{
						// The wall parent's name serves as its identifier here and again for
						// GetWallDataByGUID below.
						ShareMethods.GetWallTiJiaoXianAndDingXian(parentTransform.parent.name, "a", out tijiaoxianA, out dingxianA);
					}
					else
					{
						ShareMethods.GetWallTiJiaoXianAndDingXian(parentTransform.parent.parent.name, "a", out tijiaoxianA, out dingxianA);
					}
					if (tijiaoxianA != null && tijiaoxianA.GetComponent<UnityEngine.Renderer>() != null)
					{
						tijiaoxianA.GetComponent<UnityEngine.Renderer>().material.SetInt("_Stencil", Stencil);
						tijiaoxianA.GetComponent<UnityEngine.Renderer>().material.renderQueue = RenderQueen;
					}
					if (dingxianA != null && dingxianA.GetComponent<UnityEngine.Renderer>() != null)
					{
						dingxianA.GetComponent<UnityEngine.Renderer>().material.SetInt("_Stencil", Stencil);
						dingxianA.GetComponent<UnityEngine.Renderer>().material.renderQueue = RenderQueen;
					}
					// The same two locals are cleared and reused for side b.
					tijiaoxianA = null;
					dingxianA = null;
					if (isDefModel)
					{
						ShareMethods.GetWallTiJiaoXianAndDingXian(parentTransform.parent.name, "b", out tijiaoxianA, out dingxianA);
					}
					else
					{
						ShareMethods.GetWallTiJiaoXianAndDingXian(parentTransform.parent.parent.name, "b", out tijiaoxianA, out dingxianA);
					}
					if (tijiaoxianA != null && tijiaoxianA.GetComponent<UnityEngine.Renderer>() != null)
					{
						tijiaoxianA.GetComponent<UnityEngine.Renderer>().material.SetInt("_Stencil", Stencil);
						tijiaoxianA.GetComponent<UnityEngine.Renderer>().material.renderQueue = RenderQueen;
					}
					if (dingxianA != null && dingxianA.GetComponent<UnityEngine.Renderer>() != null)
					{
						dingxianA.GetComponent<UnityEngine.Renderer>().material.SetInt("_Stencil", Stencil);
						dingxianA.GetComponent<UnityEngine.Renderer>().material.renderQueue = RenderQueen;
					}
					RoomWallDto roomWallDto = null;
					if (isDefModel)
					{
						roomWallDto = ShareMethods.GetWallDataByGUID(parentTransform.parent.name);
					}
					else
					{
						roomWallDto = ShareMethods.GetWallDataByGUID(parentTransform.parent.parent.name);
					}
					if (roomWallDto != null)
					{
						// YaoXianList and each item's WallTex must be non-null. Both the item and
						// its WallTex object are found under GlobalObject.yaoXianParent by GUID.
						foreach (YaoXianDto yaoXian in roomWallDto.YaoXianList)
						{
							UnityEngine.GameObject yaoXianObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yaoXian.GUID);
							if (yaoXianObj != null && yaoXianObj.GetComponent<UnityEngine.Renderer>() != null)
							{
								yaoXianObj.GetComponent<UnityEngine.Renderer>().material.SetInt("_Stencil", Stencil);
								yaoXianObj.GetComponent<UnityEngine.Renderer>().material.renderQueue = RenderQueen;
							}
							UnityEngine.GameObject yaoXianTexObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yaoXian.WallTex.GUID);
							if (yaoXianTexObj != null && yaoXianTexObj.GetComponent<UnityEngine.Renderer>() != null)
							{
								yaoXianTexObj.GetComponent<UnityEngine.Renderer>().material.SetInt("_Stencil", Stencil);
								yaoXianTexObj.GetComponent<UnityEngine.Renderer>().material.renderQueue = RenderQueen;
							}
						}
					}
					UnityEngine.MeshRenderer[] renderers = meshParent.GetComponentsInChildren<UnityEngine.MeshRenderer>();
					foreach (UnityEngine.MeshRenderer meshRenderer in renderers)
					{
						meshRenderer.enabled = true;
						foreach (UnityEngine.Material material in meshRenderer.materials)
						{
							// Mask materials switch to the Custom/Glass shader and take this
							// wall's stencil.
							material.shader = UnityEngine.Shader.Find("Custom/Glass");
							material.SetInt("_Stencil", Stencil);
							material.renderQueue = RenderQueen - 1;
						}
					}
					// Stencil rises by 1 and RenderQueen by 2, so the next wall's mask slot stays
					// clear of this wall. For example, a wall at 3001 has its mask at 3000; the
					// next wall gets 3003 and its mask 3002.
					Stencil++;
					RenderQueen += 2;
				}
				else
				{
					// A wall that already has a stencil is shared: the mask takes that stencil and
					// a queue one below WallMesh_A's, and the counters do not advance. Without
					// WallMesh_A, the mask keeps its material's queue.
					UnityEngine.MeshRenderer[] renderers = meshParent.GetComponentsInChildren<UnityEngine.MeshRenderer>();
					foreach (UnityEngine.MeshRenderer meshRenderer in renderers)
					{
						meshRenderer.enabled = true;
						foreach (UnityEngine.Material material in meshRenderer.materials)
						{
							material.shader = UnityEngine.Shader.Find("Custom/Glass");
							material.SetInt("_Stencil", currentStencil);
							if (wallMeshA != null)
							{
								material.renderQueue = wallMeshA.GetComponent<UnityEngine.Renderer>().material.renderQueue - 1;
							}
						}
					}
				}
				ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 77 ");
				if (XNTGObj != null && XNTGObj.GetComponent<UnityEngine.MeshCollider>() != null)
				{
					XNTGObj.GetComponent<UnityEngine.MeshCollider>().inflateMesh = true;
					XNTGObj.GetComponent<UnityEngine.MeshCollider>().convex = true;
					XNTGObj.GetComponent<UnityEngine.MeshCollider>().skinWidth = 0.05f;
				}
				// Destroy removes the two helper objects at the end of the frame, after their last
				// use above.
				UnityEngine.Object.Destroy(centerObj);
				UnityEngine.Object.Destroy(rotationObj);
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 88 ");
		// On the default path XNTGObj is hidden again, even when the mesh pass was skipped.
		if (isDefModel && XNTGObj != null)
		{
			XNTGObj.SetActive(false);
		}
	}

	/// <summary>
	/// Syncs an existing product's hole mask with its wall. It finds WallMesh_A and WallMesh_B
	/// under the wall parent in CHouse3D.all3DWallParent whose name equals walldto.gUID, and gives
	/// them fresh counters if they are still at stencil 1. It then sets the GetMeshPar mask to the
	/// wall's stencil at queue - 1, and the furniture children to the wall's queue. It returns
	/// early when the product or either wall mesh is missing.
	/// </summary>
	public void RefreshWallHoleObj(RoomWallDto walldto, string GUID)
	{
		UnityEngine.GameObject product3DGObj = ShareMethods.GetProduct3DGObj(GUID);
		if (product3DGObj == null)
		{
			return;
		}
		// The mask and furniture are looked for under the product's first child, the parent used
		// by the non-default path of MakeWallHoleMeshCreateGObjV2.
		UnityEngine.Transform productRoot = product3DGObj.transform.GetChild(0);
		UnityEngine.GameObject wallMeshA = null;
		UnityEngine.GameObject wallMeshB = null;
		foreach (UnityEngine.GameObject wallParent in CHouse3D.all3DWallParent)
		{
			if (!(wallParent != null) || !(walldto.gUID == wallParent.name))
			{
				continue;
			}
			for (int i = 0; i < wallParent.transform.childCount; i++)
			{
				UnityEngine.GameObject child = wallParent.transform.GetChild(i).gameObject;
				if (child.name == "WallMesh_A")
				{
					wallMeshA = child;
				}
				else if (child.name == "WallMesh_B")
				{
					wallMeshB = child;
				}
				// The scan stops once both meshes are found, and the outer loop stops with it.
				if (wallMeshA != null && wallMeshB != null)
				{
					break;
				}
			}
			if (wallMeshA != null && wallMeshB != null)
			{
				break;
			}
		}
		if (!(product3DGObj != null) || !(wallMeshA != null) || !(wallMeshB != null))
		{
			return;
		}
		int stencil = wallMeshA.GetComponent<UnityEngine.Renderer>().material.GetInt("_Stencil");
		int renderQueue = wallMeshA.GetComponent<UnityEngine.Renderer>().material.renderQueue;
		// Only a wall still at 1 takes fresh counters, advanced as in MakeWallHoleMeshCreateGObjV2
		// (Stencil by 1, RenderQueen by 2); this method updates no line or YaoXian objects.
		if (stencil == 1)
		{
			wallMeshA.GetComponent<UnityEngine.Renderer>().material.SetInt("_Stencil", Stencil);
			wallMeshB.GetComponent<UnityEngine.Renderer>().material.SetInt("_Stencil", Stencil);
			stencil = Stencil;
			Stencil++;
			wallMeshA.GetComponent<UnityEngine.Renderer>().material.renderQueue = RenderQueen;
			wallMeshB.GetComponent<UnityEngine.Renderer>().material.renderQueue = RenderQueen;
			renderQueue = RenderQueen;
			RenderQueen += 2;
		}
		UnityEngine.Transform meshParent = productRoot.Find("GetMeshPar");
		if (meshParent != null)
		{
			// Mask materials keep their shader and take the wall's stencil, one queue slot ahead
			// of the wall.
			System.Collections.Generic.List<UnityEngine.Renderer> renderers = System.Linq.Enumerable.ToList(meshParent.GetComponentsInChildren<UnityEngine.Renderer>());
			foreach (UnityEngine.Renderer renderer in renderers)
			{
				foreach (UnityEngine.Material material in System.Linq.Enumerable.ToList(renderer.materials))
				{
					material.SetInt("_Stencil", stencil);
					material.renderQueue = renderQueue - 1;
				}
			}
		}
		for (int j = 0; j < productRoot.childCount; j++)
		{
			// Children whose name contains Furniture, apart from Furniture_XNT, draw at the wall's
			// own queue; each of them must have a Renderer.
			if (productRoot.GetChild(j).name != "Furniture_XNT" && productRoot.GetChild(j).name.Contains("Furniture"))
			{
				UnityEngine.Material[] materials = productRoot.GetChild(j).GetComponent<UnityEngine.Renderer>().materials;
				foreach (UnityEngine.Material material in materials)
				{
					material.renderQueue = renderQueue;
				}
			}
		}
	}

	/// <summary>
	/// Runs when a product asset download finishes. On error it shows a toast and undoes the
	/// bookkeeping kept for waitingGUID: the waitingLoadDic entry, the three loading box maps and
	/// any pending door, window or hole DTO. On success it records the ID and sends the product by
	/// proSort to its create or texture routine, mostly as coroutines.
	/// </summary>
	public void downloadAssetEnd(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID)
	{
		ShareMethods.shareMethods.AddLogStrMessage("downloadAssetEnd");
		if (isError)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downloadAssetEnd 1");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS("产品下载失败");
			// Lookups use a copy of waitingLoadDic, and an entry is removed only when it maps to
			// this product's ID. The key is waitingGUID first, then waitingGUID + "_3D": with
			// waitingGUID "w1" and only "w1_3D" present, that entry goes.
			System.Collections.Generic.Dictionary<string, string> waitingCopy = new System.Collections.Generic.Dictionary<string, string>(waitingLoadDic);
			string guid = waitingGUID;
			if (!string.IsNullOrEmpty(guid) && waitingCopy.ContainsKey(guid) && proDto != null && waitingCopy[guid] == proDto.ID)
			{
				waitingLoadDic.Remove(guid);
			}
			else if (!string.IsNullOrEmpty(guid) && waitingCopy.ContainsKey(guid + "_3D") && proDto != null && waitingCopy[guid + "_3D"] == proDto.ID)
			{
				waitingLoadDic.Remove(guid + "_3D");
			}
			if (!string.IsNullOrEmpty(guid) && _2DLoadingBoxDic.ContainsKey(guid))
			{
				DownloadBoxExtensions.Destroy(_2DLoadingBoxDic, guid);
			}
			if (!string.IsNullOrEmpty(guid) && _3DLoadingBoxDic.ContainsKey(guid))
			{
				DownloadBoxExtensions.Destroy(_3DLoadingBoxDic, guid);
			}
			if (!string.IsNullOrEmpty(guid) && loadingBoxs.ContainsKey(guid))
			{
				DownloadBoxExtensions.Destroy(loadingBoxs, guid);
			}
			if (proDto != null)
			{
				// Only the door, window-type and hole sorts keep a pending DTO to drop; the other
				// sorts have nothing to undo here.
				switch (proDto.proSort)
				{
				case ProduceSortList.defaultMenID:
					if (!string.IsNullOrEmpty(guid) && _doorDtoDic.ContainsKey(guid))
					{
						_doorDtoDic.Remove(guid);
					}
					break;
				case ProduceSortList.defaultChuangID:
				case ProduceSortList.defaultLuoDiChuangID:
				case ProduceSortList.defultYangTai:
					if (!string.IsNullOrEmpty(guid) && _winDtoDic.ContainsKey(guid))
					{
						_winDtoDic.Remove(guid);
					}
					break;
				case ProduceSortList.defaultWallHole:
					if (!string.IsNullOrEmpty(guid) && _holeDtoDic.ContainsKey(guid))
					{
						_holeDtoDic.Remove(guid);
					}
					break;
				}
			}
		}
		else
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downloadAssetEnd 2");
			// proDto is used without a null check, so the success path needs it.
			ChangeGroupDownloadProIDs(proDto.ID);
			switch (proDto.proSort)
			{
			case ProduceSortList.defaultMenID:
				StartCoroutine(CreateDoorGobj(proDto, waitingGUID));
				break;
			case ProduceSortList.defaultChuangID:
			case ProduceSortList.defaultLuoDiChuangID:
			case ProduceSortList.defultYangTai:
				StartCoroutine(CreateWinGobj(proDto, waitingGUID));
				break;
			case ProduceSortList.defaultWallHole:
				StartCoroutine(CreateHoleGobj(proDto, waitingGUID));
				break;
			case ProduceSortList.defaultQiangZhuanID:
			case ProduceSortList.defaultQiangZhiID:
			case ProduceSortList.defaultZhengQiang:
				ModificationWallPaper(proDto, roomProDto, waitingGUID);
				break;
			// defaultTiJiaoXian, defaultDingXian and defaultTianHuaBanID take no action here,
			// while any sort not listed goes to CreateProductGobj like the common ones.
			case ProduceSortList.defaultTiJiaoXian:
			case ProduceSortList.defaultDingXian:
				break;
			case ProduceSortList.defaultDiBanID:
			case ProduceSortList.defaultDiZhuanID:
				StartCoroutine(ModificationFloorTexture(proDto, waitingGUID));
				break;
			case ProduceSortList.defaultTianHuaBanID:
				break;
			case ProduceSortList.defaultPinHua:
			case ProduceSortList.defaultBedID:
			case ProduceSortList.defaultShiPinID:
			case ProduceSortList.defaultDiTanID:
			case ProduceSortList.defaultHuanRaoZhuo:
			case ProduceSortList.defaultHuanRaoYi:
			case ProduceSortList.defaultCommon:
				StartCoroutine(CreateProductGobj(proDto, waitingGUID));
				break;
			case ProduceSortList.defaultDingQi:
			case ProduceSortList.defaultKouBan:
				StartCoroutine(ModificationCellingTexture(proDto, waitingGUID));
				break;
			case ProduceSortList.defaultGuiZaoNiChanPin:
				StartCoroutine(CreateGuiZaoNiShangPin3DGobj(proDto, waitingGUID));
				break;
			default:
				StartCoroutine(CreateProductGobj(proDto, waitingGUID));
				break;
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downloadAssetEnd end");
	}
}
