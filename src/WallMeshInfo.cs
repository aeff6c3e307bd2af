using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a 3D wall face: its four corners (mesh vertices; the 3D walls sit at the origin, so world
/// positions too), [0] and [1] along the top edge from its left end seen from in front, [2] and
/// [3] along the bottom edge back.
/// </summary>
public class WallMeshInfo : MonoBehaviour
{
    public List<Vector3> points = new List<Vector3>();
}
