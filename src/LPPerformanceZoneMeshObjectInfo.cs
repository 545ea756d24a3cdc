/*
 * Wraps a renderer and its mesh filter as a ScriptableObject so zone code can ask for a mesh's
 * world-scaled size and for nine world-space test points. Points come from the mesh's local bounds
 * center and corners through the renderer's transform; the mesh comes from the filter or, failing
 * that, a skinned renderer.
 */
using UnityEngine;
using System;

using Object = UnityEngine.Object;    

public class LPPerformanceZoneMeshObjectInfo : ScriptableObject
{
    public Renderer meshRenderer;

    [SerializeField]
    MeshFilter meshFilter;

    /// <summary>
    /// Filled on the first IntersectTestPoints call and kept, so later moves of the renderer's
    /// transform are not reflected.
    /// </summary>
    Vector3[] cachedIntersectPoints;



#region CreateMesehObjects

    public static LPPerformanceZoneMeshObjectInfo CreateNewMeshObjectInfo(Renderer meshRendererIn, MeshFilter meshFilterIn)
    {
        LPPerformanceZoneMeshObjectInfo performanceZoneMeshObjectInfo = ScriptableObject.CreateInstance<LPPerformanceZoneMeshObjectInfo>();
        performanceZoneMeshObjectInfo.meshRenderer = meshRendererIn;
        performanceZoneMeshObjectInfo.meshFilter = meshFilterIn;
        return performanceZoneMeshObjectInfo;

    }

#endregion CreateMesehObjects

#region Querying

    public Vector3[] IntersectTestPoints()
    {
        if (cachedIntersectPoints == null)
        {
            cachedIntersectPoints = WorldCornerPointsAndCenterForBounds(MeshForRenderer().bounds, this.meshRenderer.transform);
        }
        return cachedIntersectPoints;
    }

    /// <summary>
    /// Scales the local mesh bounds per axis by lossyScale and ignores rotation: size (2,1,4) with
    /// scale (0.5,2,1) gives (1,2,4).
    /// </summary>
    public Vector3 MeshWorldSize(){
        Vector3 meshSize = MeshForRenderer().bounds.size;
        Vector3 meshScale = this.meshRenderer.transform.lossyScale;
        return new Vector3( meshSize.x * meshScale.x, meshSize.y * meshScale.y, meshSize.z * meshScale.z);
    }
#endregion Querying

    #region MeshUtils
    Mesh MeshForRenderer()
    {
        // The filter's mesh wins; a skinned renderer is used only when no filter is set, and
        // otherwise null is returned with a warning.
        if (meshFilter != null) 
        {
            return meshFilter.sharedMesh;
        }
        else if (this.meshRenderer.GetType() == typeof(SkinnedMeshRenderer))
        {
            return ((SkinnedMeshRenderer) meshRenderer).sharedMesh;
        }else
        {
            Debug.LogWarning("MeshForRenderer() called where no sharedMesh could be found", this.meshRenderer.gameObject);
            return null;
        }
    }

    /// <summary>
    /// Returns nine points: index 0 is the center and 1 to 8 the corners, each moved from local to
    /// world space by the transform; ext is half the size.
    /// </summary>
    public static Vector3[] WorldCornerPointsAndCenterForBounds(Bounds bounds, Transform transform){
        Vector3 cent = bounds.center;
        Vector3 ext = bounds.size / 2;
        return new Vector3[] {
            transform.TransformPoint(cent),
            
            transform.TransformPoint(cent + new Vector3(ext.x, ext.y, ext.z)),
            transform.TransformPoint(cent + new Vector3(-ext.x, ext.y, ext.z)),
            transform.TransformPoint(cent + new Vector3(ext.x, ext.y, -ext.z)),
            transform.TransformPoint(cent + new Vector3(-ext.x, ext.y, -ext.z)),
            //the other way
            transform.TransformPoint(cent + new Vector3(ext.x, -ext.y, ext.z)),
            transform.TransformPoint(cent + new Vector3(-ext.x, -ext.y, ext.z)),
            transform.TransformPoint(cent + new Vector3(ext.x, -ext.y, -ext.z)),
            transform.TransformPoint(cent + new Vector3(-ext.x, -ext.y, -ext.z)),
        };

    }


    #endregion MeshUtils
}
