/*
 * Tests whether points and meshes lie inside a zone given by this GameObject's collider, and
 * converts box zones between a scale-baked form and a unit-size form. ContainsMeshObjectInfo
 * chooses between a renderer-bounds overlap and per-point ContainsPosition tests; Volume,
 * NormalizeScale and Visualize act only on BoxCollider zones and log a warning otherwise.
 */
using UnityEngine;

public class LPPerformanceZone : MonoBehaviour {

    /// <summary>
    /// Casts a ray from the point toward the collider's bounds center, limited to that distance and
    /// tested against this collider alone. A ray that starts inside the collider reports no hit on
    /// it, while one from outside strikes the surface first, so no hit means inside; a point
    /// exactly at the center gives distance 0 and also counts as inside.
    /// </summary>
    public bool ContainsPosition(Vector3 worldPos)
    {
        Vector3 rayOrigin = worldPos;
        Vector3 rayTarget = this.collider.bounds.center;
        Ray raythingy = new Ray(rayOrigin, rayTarget - rayOrigin);

        float distance = Vector3.Distance(rayOrigin, rayTarget); 

        RaycastHit hitInfo = new RaycastHit();
        bool raycastRetVal = this.collider.Raycast(raythingy, out hitInfo, distance);

        return !raycastRetVal;
    }

    public bool ContainsMeshObjectInfo(LPPerformanceZoneMeshObjectInfo meshObjInfo)
    {
        //If the world size of the mesh is bigger than the zone in any axis, use a bounds intersection,
        //otherwise test the mesh corner and center points against the zone
        Vector3 meshSizeWolrld = meshObjInfo.MeshWorldSize();
        Vector3 zoneSize = this.collider.bounds.size;
        bool useRendererIntersectBounds = false;
        // Compares every mesh axis against every zone axis, not just matching ones: a 5x1x1 mesh
        // and a 10x3x10 zone take the bounds path because 5 > 3.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (meshSizeWolrld[i] > zoneSize[j])
                {
                    useRendererIntersectBounds = true;
                    break;
                }

            }
            if (useRendererIntersectBounds) break;
        }

        if (useRendererIntersectBounds)
        {
            //Use Bounds results
            return meshObjInfo.meshRenderer.bounds.Intersects(this.collider.bounds);
        }else{
            //Do a test on all points in the mesh

            foreach(Vector3 testPoint in meshObjInfo.IntersectTestPoints())
            {
                if (this.ContainsPosition(testPoint))
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Multiplies the box size in the collider's local units, so transform scale is not included;
    /// non-box colliders yield 0.
    /// </summary>
    public float Volume()
    {
        if (this.collider.GetType() == typeof(BoxCollider))
        {
            BoxCollider boxCollider = (BoxCollider) this.collider;
            return boxCollider.size.x * boxCollider.size.y * boxCollider.size.z;
        }else 
        {
            Debug.LogWarning("Encountered non box collider on " + this.name, this.gameObject);
            return 0f;
        }
    }

    [ContextMenu ("Normalize Scale")]
    public void NormalizeScale()
    {
        // Bakes local scale into the box size and resets the scale, keeping the box's extent: size
        // (2,2,2) with scale (3,1,0.5) becomes size (6,2,1) with scale one.
        if (this.transform.localScale != Vector3.one)
        {
            if (this.collider.GetType() == typeof(BoxCollider))
            {
                BoxCollider boxCollider = (BoxCollider)this.collider;
                Vector3 curScale = this.transform.localScale;
                boxCollider.size = new Vector3(boxCollider.size.x * curScale.x,boxCollider.size.y * curScale.y,boxCollider.size.z * curScale.z);
                this.transform.localScale = Vector3.one;

            }else
            {
                Debug.LogWarning("Can't, collider is not Box, is of type " + this.collider.GetType());
            }
        }
    }

    [ContextMenu ("De-Normalize Scale")]
    public void Visualize()
    {
        // Normalizing first leaves scale at one, so moving the size into the scale keeps the
        // extent: size (6,2,1) becomes scale (6,2,1) on a unit box.
        NormalizeScale();
        if (this.collider.GetType() == typeof(BoxCollider))
        {
            BoxCollider boxCollider = (BoxCollider)this.collider;
            this.transform.localScale = boxCollider.size;
            boxCollider.size = Vector3.one;

        }
        else
        {
            Debug.LogWarning("Can't, collider is not Box, is of type " + this.collider.GetType());
        }
    }
}
