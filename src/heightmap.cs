/*
 * Casts a ray against a terrain height field exposed by the native AngelicaMobile library.
 * RayTraceHeightMap first rejects rays that miss the terrain's overall box, centered at x=z=0 and
 * spanning the min to max height. It then walks the ray's horizontal projection one unit at a time
 * along its dominant axis. At each step it gets four corner heights, boxes that cell, and takes
 * the first box the ray hits only if AutoMove reports the cell movable.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class heightmap
{
    private const string dll_name = "AngelicaMobile";

    [DllImport(dll_name)]
    public static extern float exp_GetHeightAt(float x, float z);

     [DllImport(dll_name)]
     public static extern bool  exp_GetHeightAt2(float x, float z, ref float h0, ref float h1, ref float h2, ref float h3);

     [DllImport(dll_name)]
     public static extern void exp_GetHeightMinMax(ref float min_hei, ref float max_hei);
    
     [DllImport(dll_name)]
     public static extern void exp_GetTerrainWL(ref float width, ref float height);

     /// <summary>
     /// Returns true with hit_pos set on a hit, and a zero hit_pos on failure; check_dist bounds
     /// the horizontal length walked.
     /// </summary>
     public static bool RayTraceHeightMap(Ray ray, float check_dist, out Vector3 hit_pos) {
         hit_pos = new Vector3();
         float w = 0f;
         float h = 0f;
         exp_GetTerrainWL(ref w, ref h);
         float min_hei = 0f;
         float max_hei = 0f;
         exp_GetHeightMinMax(ref min_hei, ref max_hei);

         // A terrain with no width or length can't be hit.
         if (w < float.Epsilon || h < float.Epsilon)
         {
             return false;
         }

         //提升一级精确度，主要是为了有些高度图可能下层很浅上层很深
         float ht = max_hei - min_hei;
         // For example, min 10 and max 50 give a height of 40 and a center of 30, so the box spans
         // y 10 to 50.
         float mid_y = min_hei + ht / 2;
         Bounds b = new Bounds(new Vector3(0, mid_y, 0), new Vector3(w, ht, h));
         if (!b.IntersectRay(ray))
         {
             return false;
         }
         float rx = ray.direction.x;
         float ry = ray.direction.y;
         float rz = ray.direction.z;

         // A vertical ray tests only the cell under its origin, and takes the sampled height
         // rather than an intersection point.
         if (System.Math.Abs(rx) < float.Epsilon && System.Math.Abs(rz) < float.Epsilon)
         {
             if (AutoMove.exp_GetPixel_Movable(ray.origin.x, ray.origin.z))
             {
                 hit_pos.x = ray.origin.x;
                 hit_pos.z = ray.origin.z;
                 hit_pos.y = exp_GetHeightAt(hit_pos.x, hit_pos.z);
                 return true;
             }
         }
         else if (System.Math.Abs(rx) > System.Math.Abs(rz))
         {
             double sqrt = System.Math.Sqrt(rx * rx + rz * rz);
             // Step count along x: check_dist times the x share of the horizontal direction. For
             // example, direction (0.8, y, 0.6) with check_dist 100 gives sqrt 1 and 80 steps,
             // each moving x by ±1 and z by 0.75.
             double limit = System.Math.Abs(rx / sqrt * check_dist);
             float bgx = ray.origin.x;
             float bgz = ray.origin.z;
             float rate = rz / rx;
             // Plus or minus one, so stepping follows the ray's x direction.
             float delta_x_negpos = rx / System.Math.Abs(rx);
             for (int cnt = 0; cnt < limit; ++cnt)
             {
                 float delta_x = cnt * delta_x_negpos;
                 float delta_z = rate * delta_x;

                 float x = bgx + delta_x;
                 float z = bgz + delta_z;

                 float y0 = 0f;
                 float y1 = 0f;
                 float y2 = 0f;
                 float y3 = 0f;
                 if (exp_GetHeightAt2(x, z, ref y0, ref y1, ref y2, ref y3))
                 {
                     // A box enclosing the cell's corners from x to x+1 and z to z+1, so the
                     // returned point lies on this box rather than on the exact surface.
                     Bounds square = new Bounds(new Vector3(x, y0, z), Vector3.zero);
                     square.Encapsulate(new Vector3(x, y0, z));
                     square.Encapsulate(new Vector3(x + 1, y1, z));
                     square.Encapsulate(new Vector3(x, y2, z + 1));
                     square.Encapsulate(new Vector3(x + 1, y3, z + 1));

                     float dist = 0f;
                     if (square.IntersectRay(ray, out dist))
                     {
                         if (AutoMove.exp_GetPixel_Movable(x, z))
                         {
                             hit_pos = ray.origin + ray.direction * dist;
                             return true;
                         }
                         // The first cell box the ray enters ends the search even if that cell
                         // isn't movable.
                         break;
                     }
                 }
             }
         }

         else
         {
             // Mirrors the x-major branch with z as the stepping axis; taken when |rz| is at least
             // |rx|.
             double sqrt = System.Math.Sqrt(rx * rx + rz * rz);
             double limit = System.Math.Abs(rz / sqrt * check_dist);
             float bgx = ray.origin.x;
             float bgz = ray.origin.z;
             float rate = rx / rz;
             float delta_z_negpos = rz / System.Math.Abs(rz);
             for (int cnt = 0; cnt < limit; ++cnt)
             {
                 float delta_z = cnt * delta_z_negpos;
                 float delta_x = rate * delta_z;

                 float x = bgx + delta_x;
                 float z = bgz + delta_z;

                 float y0 = 0f;
                 float y1 = 0f;
                 float y2 = 0f;
                 float y3 = 0f;
                 if (exp_GetHeightAt2(x, z, ref y0, ref y1, ref y2, ref y3))
                 {
                     Bounds square = new Bounds(new Vector3(x, y0, z), Vector3.zero);
                     square.Encapsulate(new Vector3(x, y0, z));
                     square.Encapsulate(new Vector3(x + 1, y1, z));
                     square.Encapsulate(new Vector3(x, y2, z + 1));
                     square.Encapsulate(new Vector3(x + 1, y3, z + 1));

                     float dist = 0f;
                     if (square.IntersectRay(ray, out dist))
                     {
                         if (AutoMove.exp_GetPixel_Movable(x, z))
                         {
                             hit_pos = ray.origin + ray.direction * dist;
                             return true;
                         }
                         break;
                     }
                 }
             }
         }
         return false;
     }
}
